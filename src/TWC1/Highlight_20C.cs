/*
 * Shows and hides a wheel's win highlight: ShowResult turns on this object, its frame and
 * background and starts the frame's highlight animation, and ResetResult hides the frame and this
 * object.
 */
using UnityEngine;

namespace TWC1
{
    public class Highlight_20C : MonoBehaviour
    {


        public GameObject highlightFrame;
        public GameObject HighLightBG;

        /// <summary>
        /// HighLightBG is not switched off here, so it keeps whatever state ShowResult left it in.
        /// </summary>
        public void ResetResult()
        {
            highlightFrame.SetActive(false);
            gameObject.SetActive(false);
        }

        internal void ShowResult(int wheelIndex, float winAmount)
        {
            gameObject.SetActive(true);
            highlightFrame.SetActive(true);
            HighLightBG.SetActive(true);
            highlightFrame.GetComponent<Animator>().Play("WheelHighlight");
        }
    }
}
