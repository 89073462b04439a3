/*
 * Keeps one game's round state in fields and redraws the shared texts whenever a server reply
 * changes it. A lucky reply stores the win, history and result balance and marks them pending. It
 * then hands the number to PlayResult, and ShowResult releases the pending values once, called
 * either by the screen or by the next reset. The countdown lives in timeLeft: server replies set
 * it through SetTimer, lag reduces it, and Update counts it down each frame. Bet replies write
 * seat-to-chips entries into seatBetDict and then go through UpdateBetResponse, which sets balance
 * and in-play and calls ShowBalance.
 */
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameUtil
{
    /// <summary>
    /// What every game screen does with the server's replies: balance, in-play, round, timer and
    /// status texts, the bets of the round (seat to chips) and the tickets of the session. Each
    /// screen plays its own result in PlayResult and calls ShowResult when it has been seen.
    /// </summary>
    public abstract class GameScreen : MonoBehaviour, GameCentre
    {
        [Header("Texts")]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text roundTxt;
        public Text timerTxt;
        public Text statusTxt;
        public Text winTxt;

        [Space]
        public string gameID;
        public GameDeviceType deviceType;
        public GameState gameState;
        public float balance;
        public int inPlay;
        public string spinNo;
        public string spinID;
        public string nextSpin;
        public int round;
        public bool powerSpinMode;
        /// <summary>
        /// Starts at 1, the value that stands for no power spin, until an init, lucky or bonus
        /// reply sets it.
        /// </summary>
        public int powerSpinValue = 1;
        public bool autoClaim;
        public int winAmount;
        public List<SpinHistory> spinHistory = new List<SpinHistory>();
        /// <summary>
        /// Maps a seat name to the chips on that seat for the current round. It is emptied by init,
        /// reset, clear and bet-not-saved replies.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Tickets saved in this session, removed by claim or delete replies that match their
        /// ticketId.
        /// </summary>
        public List<GameHistory> tickets = new List<GameHistory>();
        /// <summary>
        /// Seconds left on the countdown as a fraction; Update lowers it each frame.
        /// </summary>
        float timeLeft;
        /// <summary>
        /// The balance to show once the result has been played. ShowBalance keeps it equal to the
        /// last balance shown.
        /// </summary>
        float resultBalance;
        /// <summary>
        /// True from a lucky reply until ShowResult has run once for it.
        /// </summary>
        bool resultPending;

        /// <summary>
        /// Rounds up, so 4.2 seconds left reads 5 and only exactly 0 reads 0.
        /// </summary>
        public int gameTimeR { get { return Mathf.CeilToInt(timeLeft); } }

        public string gameNameR { get { return gameID; } }

        /// <summary>
        /// Ids of tickets the server reported as not yet claimed, with no duplicates added.
        /// </summary>
        public List<int> allClaimTickets { get; set; } = new List<int>();

        public abstract void PlayMusic(Music music);

        /// <summary>
        /// Plays the result of the spin; the screen calls ShowResult once it has been shown.
        /// </summary>
        protected abstract void PlayResult(string luckyNumber, bool hasWin, int win, TotalWinAmount totalWin, int powerSpin);

        /// <summary>
        /// Shows the last result at init, without playing it.
        /// </summary>
        protected virtual void ShowLastResult(string luckyNumber)
        {
        }

        /// <summary>
        /// Shows spinHistory, newest first.
        /// </summary>
        protected virtual void ShowHistory()
        {
        }

        protected virtual void Update()
        {
            // Once timeLeft reaches 0, the text stops being rewritten. The last write in this
            // branch shows 0, e.g. 0.01 left with a 0.02 s frame gives 0.
            if (timeLeft > 0f)
            {
                timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
                timerTxt.text = gameTimeR.ToString();
            }
        }

        /// <summary>
        /// The win, the balance after it and the history, once the screen has played the result;
        /// the next round's reset shows them if the screen has not yet.
        /// </summary>
        protected void ShowResult()
        {
            // This guard makes a second call do nothing, such as the call from the reset when the
            // screen has already shown the result.
            if (!resultPending)
                return;
            resultPending = false;
            // A balance shown after the lucky reply has already replaced resultBalance. For
            // example, a lucky bal of 100 followed by a claim to 150 shows 150 here, not 100.
            balance = resultBalance;
            ShowBalance();
            winTxt.text = winAmount.ToString();
            ShowHistory();
            gameState = GameState.SHOWING_RESULT;
        }

        /// <summary>
        /// A balance shown after the lucky reply is the one the result shows too.
        /// </summary>
        void ShowBalance()
        {
            resultBalance = balance;
            // The cast truncates, so 99.7 shows as 99. The header below gets the same truncated
            // value.
            balanceTxt.text = ((int)balance).ToString();
            inPlayTxt.text = inPlay.ToString();
            UIManager.Instance.header.UpdateBalChip((int)balance);
        }

        void SetTimer(int sec)
        {
            // A value of 0 stops Update's countdown at once. Enabling the text undoes a hide from
            // UpdateGameTimer.
            timeLeft = sec;
            timerTxt.enabled = true;
            timerTxt.text = sec.ToString();
        }

        void UpdateBets(ISFSArray seats, float bal, int betInplay)
        {
            foreach (ISFSObject seat in seats)
            {
                // Replaces rather than adds: a seat holding 20 chips with a reply of 40 ends at
                // 40. Seats missing from the array keep their chips.
                seatBetDict[seat.GetText("seat")] = seat.GetInt("chips");
            }
            UpdateBetResponse(bal, betInplay);
        }

        public void InitGame(string gameID, GameDeviceType gType)
        {
            // The lag flag and listener are set up before the spawn request is sent, so the
            // listener is in place before the request goes out.
            GameController.Instance.lagProcessed = false;
            this.gameID = gameID;
            deviceType = gType;
            GameController.Instance.AddListener();
            GameController.Instance.SendSpawnRequest();
        }

        public void StopGame()
        {
            // Zero stops Update's countdown. StopAllCoroutines also ends any result coroutine of
            // this component, such as GameR's SpinWheel, so a pending result then waits for the
            // next reset's ShowResult.
            timeLeft = 0f;
            gameState = GameState.STOP_COUNTDOWN;
            StopAllCoroutines();
            CancelInvoke();
        }

        /// <summary>
        /// Lag of v seconds: the timer loses them, and hideTimer hides it until the server's next
        /// time.
        /// </summary>
        public void UpdateGameTimer(int v, bool hideTimer)
        {
            // For example, 10 seconds left with v = 3 gives 7, and v = 15 gives 0. The text is
            // redrawn by Update on the next frame only while time remains.
            timeLeft = Mathf.Max(0f, timeLeft - v);
            timerTxt.enabled = !hideTimer;
        }

        public void ClearGame()
        {
            // Balance, tickets and history are left as they are.
            seatBetDict.Clear();
            inPlay = 0;
            winTxt.text = string.Empty;
            UpdateStatusMsg(string.Empty);
        }

        public virtual void UpdateStatusMsg(string data)
        {
            statusTxt.text = data;
        }

        public void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string spinID, string nextSpin, int totalGTime, string cardData, int roundData)
        {
            this.balance = balance;
            inPlay = inplay;
            spinNo = roomID;
            roundTxt.text = roomID;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            // The given list itself is held, not a copy.
            this.spinHistory = spinHistory;
            this.spinID = spinID;
            this.nextSpin = nextSpin;
            round = roundData;
            seatBetDict.Clear();
            // If two bets name the same seats, the later one's chips remain.
            foreach (BetDetails bet in previousSD.bets)
            {
                seatBetDict[bet.seats] = bet.chips;
            }
            gameState = gameStarted ? GameState.COUNTDOWN : GameState.INITIATED;
            // gameTime here is the seconds left in the running round.
            SetTimer(gameTime);
            // Also sets resultBalance to this balance, so a stale pending value from an earlier
            // round cannot return.
            ShowBalance();
            ShowHistory();
            ShowLastResult(cardData);
            UpdateStatusMsg("Place your bets");
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            SetTimer(sec);
        }

        public virtual void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
            // Holds the caller's dictionary itself, so later clears and edits here act on that
            // same object.
            seatBetDict = seatBet;
            SetTimer(sec);
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, float winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV)
        {
            // Truncates the float win, e.g. 12.9 becomes 12.
            this.winAmount = (int)winAmount;
            this.spinHistory = spinHistory;
            // The new balance is held back, not shown, until ShowResult runs.
            resultBalance = bal;
            resultPending = true;
            powerSpinMode = powerSpinM;
            powerSpinValue = powerSpinV;
            // Shows 0 and stops the countdown while the result plays.
            SetTimer(0);
            gameState = GameState.SPINNING;
            UpdateStatusMsg("Result " + luckyNumber);
            // Called last, so a screen that calls ShowResult at once, as GameFC does, finds every
            // field already set.
            PlayResult(luckyNumber, hasWin, (int)winAmount, TWA, powerSpinV);
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
            StopGame();
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            powerSpinMode = powerMode;
            powerSpinValue = powerValue;
        }

        /// <summary>
        /// The next round; its first ping checks the lag again.
        /// </summary>
        public virtual void UpdateResetResponse(ResetData rData, string spinID)
        {
            // Shows the previous round's pending result first, before the win text is cleared
            // below.
            ShowResult();
            GameController.Instance.lagProcessed = false;
            seatBetDict.Clear();
            inPlay = 0;
            spinNo = rData.spinNo;
            roundTxt.text = rData.spinNo;
            this.spinID = spinID;
            nextSpin = rData.nextSpin;
            winTxt.text = string.Empty;
            gameState = GameState.COUNTDOWN;
            SetTimer(rData.secs);
            ShowBalance();
            UpdateStatusMsg("Place your bets");
            ShowLastResult(rData.cardData);
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis)
        {
            // The ticket is kept for a later claim or delete reply to remove.
            tickets.Add(ticketData);
            this.balance = balance;
            ShowBalance();
            UpdateStatusMsg("Ticket " + ticketID + " saved");
        }

        /// <summary>
        /// A ticket id of "0" means nothing was claimed.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, float bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg("Nothing to claim");
                return;
            }
            // int.Parse throws on a non-numeric id. Remove takes out one matching id and does
            // nothing if it is absent.
            allClaimTickets.Remove(int.Parse(ticketID));
            // Ticket ids are compared in their string form, e.g. ticketId 42 matches "42".
            tickets.RemoveAll(t => t.ticketId.ToString() == ticketID);
            balance = bal;
            ShowBalance();
            UpdateStatusMsg("Ticket " + ticketID + " claimed");
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            autoClaim = autoC;
        }

        public void UpdateClaimTodayTicketResponse(float bal)
        {
            // Only the unclaimed-id list is emptied; the session's tickets list stays as it was.
            allClaimTickets.Clear();
            balance = bal;
            ShowBalance();
            UpdateStatusMsg("Today's tickets claimed");
        }

        /// <summary>
        /// The server names a ticket that is still to be claimed.
        /// </summary>
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            // The long id is cast to int before it is stored and compared.
            int ticketId = (int)obj.GetLong("ticket_id");
            if (!allClaimTickets.Contains(ticketId))
                allClaimTickets.Add(ticketId);
            UpdateStatusMsg("Ticket " + ticketId + " not claimed");
        }

        /// <summary>
        /// A ticket id of "0" means nothing was deleted.
        /// </summary>
        public void UpdateDeleteResponse(string tid, float balance)
        {
            // This returns without any status message, unlike a claim of "0".
            if (tid == "0")
                return;
            tickets.RemoveAll(t => t.ticketId.ToString() == tid);
            this.balance = balance;
            ShowBalance();
            UpdateStatusMsg("Ticket " + tid + " deleted");
        }

        public void UpdateBetResponse(float bal, int betInplay)
        {
            balance = bal;
            inPlay = betInplay;
            ShowBalance();
        }

        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg("Bet not accepted");
        }

        public void UpdateStopBettingResponse()
        {
            gameState = GameState.STOP_BETTING;
            UpdateStatusMsg("No more bets");
        }

        public void UpdateBetNotSavedResponse(float bal)
        {
            seatBetDict.Clear();
            inPlay = 0;
            // Passes 0 as in-play, matching the cleared bets.
            UpdateBetResponse(bal, 0);
            UpdateStatusMsg("Bets not saved");
        }

        public void UpdateClearResponse(float bal, int betInplay)
        {
            // Unlike bet-not-saved, this keeps the in-play amount from the reply.
            seatBetDict.Clear();
            UpdateBetResponse(bal, betInplay);
        }

        /// <summary>
        /// One seat's bet as it now stands, when the reply names the seat.
        /// </summary>
        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay)
        {
            if (dt.ContainsKey("seat"))
                seatBetDict[dt.GetText("seat")] = dt.GetInt("chips");
            UpdateBetResponse(bal, betInplay);
        }

        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            UpdateBets(seatsChipsDoubeArr, bal, betInplay);
        }

        public void UpdateRebetResponse(ISFSArray seats, float bal, int betInplay)
        {
            UpdateBets(seats, bal, betInplay);
        }

        /// <summary>
        /// Takes bet chips off the seat; a seat left without chips is no longer bet on.
        /// </summary>
        public void UpdateClrSbResponse(float bal, string seat, int bet, int betInplay)
        {
            int chips;
            // For example, 50 chips minus a bet of 20 leaves 30, and a bet of 50 or more removes
            // the seat. A seat not in the dictionary is left alone.
            if (seatBetDict.TryGetValue(seat, out chips))
            {
                if (chips - bet > 0)
                    seatBetDict[seat] = chips - bet;
                else
                    seatBetDict.Remove(seat);
            }
            UpdateBetResponse(bal, betInplay);
        }

        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
        {
            UpdateBets(bets, bal, betInplay);
        }

        public void UpdateClrMbResponse(ISFSArray bets, float bal, int betInplay)
        {
            foreach (ISFSObject seat in bets)
            {
                // Each listed seat is removed entirely, whatever chips the reply gives.
                seatBetDict.Remove(seat.GetText("seat"));
            }
            UpdateBetResponse(bal, betInplay);
        }

        public void UpdateRandomBetResponse(ISFSArray bets, float bal, int betInplay)
        {
            UpdateBets(bets, bal, betInplay);
        }

        public void UpdateTransferPointResponse(float tPoint)
        {
            // A transfer is applied exactly like an adjustment.
            UpdateAdjustPointResponse(tPoint);
        }

        /// <summary>
        /// The points go to GameController's playerBalance too: a lost round keeps it and the
        /// next reply builds on it.
        /// </summary>
        public void UpdateAdjustPointResponse(float aPoint)
        {
            // For example, a balance of 100 with aPoint of -20 becomes 80 here and on screen.
            GameController.Instance.playerBalance += aPoint;
            balance += aPoint;
            ShowBalance();
        }
    }
}
