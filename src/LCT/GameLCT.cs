using System.Collections.Generic;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using DALVORA;

namespace LCT
{
    /// <summary>
    /// The 12-number slot screen (DALVORA rooms). Lucky numbers come as "01" to "12", the form of
    /// the red and black keys, as the reels, the number icons and the score card take them; the spin
    /// buttons are named by row-column keys "00" to "23" (four to a row).
    /// </summary>
    public class GameLCT : GameScreen
    {
        public AudioManager_LC audioManager;
        public Sprite betSprite;
        public Sprite winSprite;
        public BonusSprites powerValSprite;
        public Sprite[] numberIcons;
        public string[] blackButtonKeys;
        public string[] redButtonKeys;

        [Header("Panels")]
        public Slot_LCT slot;
        public SpinPanelLCT spinPanel;
        public ScoreCard_LCT scoreCard;
        public WinDialog_LCT winDialog;
        public InstructionPanel_LCT instructionPanel;
        public InfoPanel_LCT infoPanel;
        public Report_LCT report;

        [Header("Buttons")]
        public Button infoBtn;
        public Button reportBtn;

        void Awake()
        {
            infoBtn.onClick.AddListener(() => infoPanel.EnablePanel(true));
            reportBtn.onClick.AddListener(report.OnReportPressed);
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        /// <summary>
        /// The reels and the spin panel play the same number at once; the spin panel ends in
        /// HighlightWonNumber.
        /// </summary>
        protected override void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin)
        {
            audioManager.StartWheelSpin();
            slot.SpinTo(luckyNumber, powerSpin);
            spinPanel.StartSpin(ButtonKey(luckyNumber), win, powerSpin);
        }

        protected override void ShowLastResult(string luckyNumber)
        {
            slot.SpinTo(luckyNumber, powerSpinValue, false);
        }

        protected override void ShowHistory()
        {
            Dictionary<int, SpinHistory> history = new Dictionary<int, SpinHistory>();
            for (int i = 0; i < spinHistory.Count && i < scoreCard.gamePlayHis.Length; i++)
            {
                history.Add(i, spinHistory[i]);
            }
            scoreCard.Reset();
            scoreCard.ShowSpinHistory(history);
        }

        public override void UpdateStatusMsg(string data)
        {
            instructionPanel.Txt.text = data;
        }

        /// <summary>
        /// The spin panel's end: the power spin of the result (for a player with the bonus), the win
        /// dialog for a win, then the balance and the history.
        /// </summary>
        public void HighlightWonNumber(string lucky, int totalWin, GameObject button, int psv)
        {
            spinPanel.powerSpinImage.gameObject.SetActive(psv > 1 && GameController.Instance.playerBonus);
            if (totalWin > 0)
                winDialog.SetWinData(totalWin);
            ShowResult();
        }

        static string ButtonKey(string luckyNumber)
        {
            int index = int.Parse(luckyNumber) - 1;
            return (index / 4).ToString() + (index % 4);
        }
    }
}
