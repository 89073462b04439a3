/*
 * Shows the win amount in a panel that hides itself three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

using Aptitude;
using UnityEngine.SceneManagement;

namespace LCT
{
    public class WinDialog_LCT : MonoBehaviour
    {
        public Text winTxt;

        public void SetWinData(float winChips)
        {
            this.gameObject.SetActive(true);
            this.winTxt.text = winChips.ToString();
            // Invoke finds DisablePanel by name, so renaming that method means changing this
            // string too; each call schedules its own hide.
            Invoke("DisablePanel", 3f);
        }

        internal void DisablePanel()
        {
            this.gameObject.SetActive(false);
        }

    }
}
