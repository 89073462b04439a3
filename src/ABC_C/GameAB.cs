using System.Collections;
using System.Collections.Generic;
using GameUtil;
using TWC1;
using UnityEngine;
using UnityEngine.UI;

namespace ABC_C
{
    /// <summary>
    /// The Andar Bahar screen. A round has two betting rounds: R_2 starts round two with its own
    /// timer and bets, reset starts round one of the next game. cardTxt shows the cards of the
    /// round, andarWinTxt and baharWinTxt the win on each side.
    /// </summary>
    public class GameAB : GameScreen
    {
        public AudioManager_20C audioManager;
        public InfoPanelAB infoPanel;
        public Button infoBtn;
        public Text cardTxt;
        public Text andarWinTxt;
        public Text baharWinTxt;
        public Text[] historyTxts;
        public RoundState roundState;

        void Start()
        {
            infoBtn.onClick.AddListener(infoPanel.OnInfoPressed);
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        /// <summary>
        /// The cards and the side wins are shown at once; the win and the new balance follow
        /// after two seconds.
        /// </summary>
        protected override void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin)
        {
            cardTxt.text = luckyNumber;
            andarWinTxt.text = totalWin.andarWin.ToString();
            baharWinTxt.text = totalWin.baharWin.ToString();
            PlayMusic(hasWin ? Music.WIN : Music.NO_WIN);
            StartCoroutine(ShowWin());
        }

        IEnumerator ShowWin()
        {
            yield return new WaitForSeconds(2f);
            ShowResult();
        }

        /// <summary>
        /// At init: the card of the round and the round init names (2 is round two).
        /// </summary>
        protected override void ShowLastResult(string luckyNumber)
        {
            cardTxt.text = luckyNumber;
            roundState = round == 2 ? RoundState.ROUND2 : RoundState.ROUND1;
        }

        protected override void ShowHistory()
        {
            for (int i = 0; i < historyTxts.Length; i++)
            {
                historyTxts[i].text = i < spinHistory.Count ? spinHistory[i].luckyNo : string.Empty;
            }
        }

        public override void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
            base.UpdateRoundTwoResponse(sec, seatBet);
            roundState = RoundState.ROUND2;
            UpdateStatusMsg("Round 2: place your bets");
        }

        public override void UpdateResetResponse(ResetData rData, string spinID)
        {
            base.UpdateResetResponse(rData, spinID);
            roundState = RoundState.ROUND1;
            cardTxt.text = rData.cardData;
            andarWinTxt.text = string.Empty;
            baharWinTxt.text = string.Empty;
        }
    }
}
