using System.Collections;
using GameUtil;
using TWC1;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    /// <summary>
    /// European roulette screen. The ball wheel plays each result, the second wheel shows the last
    /// result at init and the score card the history; the info panel opens from its button.
    /// </summary>
    public class GameR : GameScreen
    {
        public AudioManager_20C audioManager;
        public Wheel_RT wheel;
        public SpinWheelRoulette_RT spinWheel;
        public ScoreCard_RT scoreCard;
        public Windialog_RT windialog;
        public InfoPanel_RT infoPanel;
        public Button infoBtn;
        [Header("Roulette")]
        public string[] blackButtonID;
        public string[] redButtonID;
        public BonusSprites powerSpinImages;

        void Start()
        {
            infoPanel.Init();
            infoBtn.onClick.AddListener(infoPanel.OnInfoPressed);
        }

        /// <summary>
        /// Cues the audio manager does not list play nothing.
        /// </summary>
        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        public void ShowWindialog(string winAmount)
        {
            windialog.SetWinAmount(winAmount);
            windialog.gameObject.SetActive(true);
        }

        protected override void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin)
        {
            StartCoroutine(SpinWheel(luckyNumber, win));
        }

        /// <summary>
        /// The wheel keeps its ball enabled until it lies in the drawn pocket.
        /// </summary>
        IEnumerator SpinWheel(string luckyNumber, int win)
        {
            wheel.SpinWheelSeq1(luckyNumber, win);
            while (wheel.ball.enabled)
            {
                yield return null;
            }
            ShowResult();
        }

        protected override void ShowLastResult(string luckyNumber)
        {
            spinWheel.startRotationImmediate(luckyNumber, 0);
        }

        protected override void ShowHistory()
        {
            scoreCard.Reset();
            for (int i = 0; i < spinHistory.Count && i < scoreCard.gamePlayHis.Length; i++)
            {
                scoreCard.UpdateGamePlayHistory(i, spinHistory[i].luckyNo, spinHistory[i].bonusSpin, spinHistory[i].drawTime);
            }
        }

        public override void UpdateResetResponse(ResetData rData, string spinID)
        {
            windialog.gameObject.SetActive(false);
            base.UpdateResetResponse(rData, spinID);
        }
    }
}
