using Aptitude;
using GameUtil;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    /// <summary>
    /// The TWC1 screen: a card wheel, the value on the outer wheel and the suit on the inner one,
    /// turns to the lucky card; when the inner wheel stops the win and the score card are shown.
    /// </summary>
    public class Game20C : GameScreen
    {
        public BetChipController_20C betChipsController;
        public AudioManager_20C audioManager;
        public bool playerBonus;

        [Space]
        public WheelController_20C wheelController;
        public ScoreCard_20C scoreCard;
        public Windialog_20C windialog;
        public InstructionPanel_20C instructionPanel;
        public InfoPanel_20C infoPanel;
        public Button infoBtn;

        string luckyNo;
        bool hasWin;
        TotalWinAmount totalWin;

        private void Awake()
        {
            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(() =>
            {
                infoPanel.EnablePanel(true);
            });
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        /// <summary>
        /// The bonus image comes with a power spin only for a player who has the bonus.
        /// </summary>
        protected override void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin)
        {
            luckyNo = luckyNumber;
            this.hasWin = hasWin;
            this.totalWin = totalWin;
            playerBonus = GameController.Instance.playerBonus;
            wheelController.bonusType = playerBonus && powerSpin > 1 ? WheelController_20C.BonusType.BONUS_2 : WheelController_20C.BonusType.NO_BONUS;
            wheelController.StartSpin(luckyNumber, powerSpin > 1, powerSpin);
        }

        /// <summary>
        /// Called when the inner wheel stops.
        /// </summary>
        public void SpinComplete()
        {
            if (hasWin)
            {
                windialog.SetWinData(winAmount, totalWin);
                wheelController.ThrowCoins();
                wheelController.highlight.ShowResult(int.Parse(luckyNo.Substring(0, 1)), winAmount);
            }
            ShowResult();
        }

        protected override void ShowLastResult(string luckyNumber)
        {
            wheelController.SetWinPos(luckyNumber);
        }

        protected override void ShowHistory()
        {
            Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
            for (int i = 0; i < spinHistory.Count; i++)
            {
                spinHistoryDict.Add(i, spinHistory[i]);
            }
            scoreCard.ShowSpinHistory(spinHistoryDict);
        }

        public override void UpdateStatusMsg(string data)
        {
            instructionPanel.UpdateStatusMsg(data);
        }
    }
}
