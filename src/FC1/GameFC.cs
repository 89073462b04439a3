using GameUtil;
using UnityEngine;
using UnityEngine.UI;

namespace FC1
{
    /// <summary>
    /// The FC1 screen: its chips, its audio, and the lucky number of the round as the result.
    /// </summary>
    public class GameFC : GameScreen
    {
        public BetChipController_FC betChipsController;
        public AudioManager_FC audioManager;

        [Space]
        public Text luckyTxt;
        public Text historyTxt;

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        /// <summary>
        /// Shows the lucky number; ShowResult then shows its win beside it.
        /// </summary>
        protected override void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin)
        {
            luckyTxt.text = luckyNumber;
            ShowResult();
        }

        protected override void ShowLastResult(string luckyNumber)
        {
            luckyTxt.text = luckyNumber;
        }

        /// <summary>
        /// The lucky numbers in the order the server lists them.
        /// </summary>
        protected override void ShowHistory()
        {
            string history = string.Empty;
            foreach (SpinHistory spin in spinHistory)
            {
                history += (history == string.Empty ? string.Empty : " ") + spin.luckyNo;
            }
            historyTxt.text = history;
        }
    }
}
