/*
 * Shows the win amount in two labels and then hides the dialog three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class Windialog_20C : MonoBehaviour
    {

        public Text winTxt;
        public Text winSingleTxt;
        public void SetWinData(float winChips, GameUtil.TotalWinAmount totalWin)
        {
            gameObject.SetActive(true);
            winTxt.text = winChips.ToString();
            winSingleTxt.text = winChips.ToString();
            // Each call queues its own delayed hide, so a repeated call within three seconds hides
            // the dialog early.
            Invoke("DisablePanel", 3f);
        }

        internal void DisablePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
