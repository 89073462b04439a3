/*
 * Defines the contract a game screen implements to receive server replies, plus the enums those
 * games share for state, input, device, timers, buttons and sounds. Each reply from the server is
 * turned into one call on GameCentre, so an implementer reacts to events rather than polling. Most
 * methods take values already read out of the reply, such as balance and amount in play. A few
 * take the raw SmartFoxServer object or array instead and must read it themselves. Nothing in the
 * interface fixes the order of calls; that order comes from whatever dispatches the replies.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine.UI;

namespace GameUtil {
    /// <summary>
    /// Internal, so only types in this assembly can implement it.
    /// </summary>
    internal interface GameCentre {

        /// <summary>
        /// Read-only to callers, so the game time and name can only be changed by the implementer.
        /// </summary>
        int gameTimeR { get; }

        string gameNameR { get; }

        /// <summary>
        /// Has a setter, so callers can replace the whole list rather than only edit it.
        /// </summary>
        List<int> allClaimTickets { get; set; }

        /* COMMAND LIST */
        void StopGame();
        /// <summary>
        /// The same call both sets the time shown and decides whether the timer is visible.
        /// </summary>
        void UpdateGameTimer(int v, bool hideTimer);

        void ClearGame();
        
        /// <summary>
        /// gType picks the PRINT or NORMAL variant of the game.
        /// </summary>
        void InitGame(string gameID, GameDeviceType gType);
        void UpdateStatusMsg(string data);

        /// <summary>
        /// Carries the whole starting state in one call, so an implementer can rebuild its screen
        /// from this alone; cardData and roundData are only meaningful for card games.
        /// </summary>
        void UpdateInitResponse(float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string spinID, string nextSpin, int totalGTime, string cardData, int roundData);

        void UpdateCurrentTimeResponse(int sec);

        /// <summary>
        /// seatBet maps a seat key to its bet, one entry per seat.
        /// </summary>
        void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet);

        void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, float winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV);

        /// <summary>
        /// Receives the command name and raw object, unlike most methods here, so the implementer
        /// must parse the payload.
        /// </summary>
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);

        void UpdateStopResponse(string cmd, SFSObject obj);

        void UpdateBonusResponse(bool powerMode, int powerValue);
        
        void UpdateResetResponse(ResetData rData, string spinID);

        void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis);
        
        void UpdateClaimTicketResponse(string ticketID, float bal);
        
        void UpdateAutoClaimResponse(bool autoC);

        void UpdateClaimTodayTicketResponse(float bal);
        
        /// <summary>
        /// Also raw: the implementer reads the unclaimed-ticket data from obj.
        /// </summary>
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);

        void UpdateDeleteResponse(string tid, float balance);

        /* BETTING RESPONSE */
        void UpdateBetResponse(float bal, int betInplay);
        
        void UpdateBetErrorResponse();

        void UpdateStopBettingResponse();

        void UpdateBetNotSavedResponse(float bal);

        void UpdateClearResponse(float bal, int betInplay);
        
        /// <summary>
        /// dt is the raw betting payload; balance and amount in play arrive already parsed.
        /// </summary>
        void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay);

        /// <summary>
        /// seatsChipsDoubeArr lists the seats and chips after doubling, which the implementer must
        /// read item by item.
        /// </summary>
        void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr);

        void UpdateRebetResponse(ISFSArray seats, float bal, int betInplay);

        /// <summary>
        /// Clears a single seat, so only that seat and its bet are passed.
        /// </summary>
        void UpdateClrSbResponse(float bal, string seat, int bet, int betInplay);

        void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal);

        /// <summary>
        /// Clears several bets at once, passed as an array rather than one seat.
        /// </summary>
        void UpdateClrMbResponse(ISFSArray bets, float bal, int betInplay);

        void UpdateRandomBetResponse(ISFSArray bets, float bal, int betInplay);

        void UpdateTransferPointResponse(float tPoint);

        void UpdateAdjustPointResponse(float aPoint);
    }

    /// <summary>
    /// Numbered from zero in declared order; the enum itself does not enforce which state may
    /// follow which.
    /// </summary>
    public enum GameState {
		INITIATED,
		COUNTDOWN,
		WAITING_TO_END_TIME,
		SPINNING,
		SHOWING_RESULT,
        STOP_BETTING,
        STOP_COUNTDOWN
    }

    /// <summary>
    /// FULL, PARTIAL and NONE are the only modes a random bet can have.
    /// </summary>
    public enum RandomBet
    {
        FULL,
        PARTIAL,
        NONE
    }
    
    public enum InputType
    {
        MOUSE,
        KEYBOARD
    }
    
    public enum GameDeviceType
    {
        PRINT,
        NORMAL
    }
    
    
    public enum TimeFormat {
        SEC,
        MIN_SEC
    }
    
    public enum GameTimerType
    {
        TIMER,
        SPIN
    }
    
    public enum GameSpinState
    {
        SESSION,
        SPINNING
    }
    
    public enum InfoPanelType
    {
        COMMON,
        UNIQUE
    }
    
    public enum ButtonType
    {
        CLEAR,
        REPEAT,
        DOUBLE,
        INFO,
        ODD,
        EVEN,
        TRIPLE,
        EXIT,
        TAKE,
        BET,
        REMOVE
    }
    
    /// <summary>
    /// Unity serializes enum fields by their integer value, so adding a sound anywhere but the end
    /// shifts the number of every later sound.
    /// </summary>
    public enum Music {
		PLACE_BETS,
		WHEEL_SPIN,
		FINAL_CHANCE,
		WIN,
		COIN_ANIMATION,
		NO_MORE_BET,
		CHIPS,
		BUTTON,
		UNDO,
		WHEEL_STOP,
		INFO_BTN,
		RED,
		BLACK,
		GREEN,
		NO_WIN,
		FINAL_NUMBER,
		BET,
		ODD,
		EVEN,
		SEC30,
		PLAY_PLEASE,
		NO_MORE_BET_2,
		COUNTDOWN,
		INFO,
        HOUSE_CARD,
        ANDAR,
        BAHAR,
        AFTER_SPIN,
        GAME_BTN,
        BET_PLACED,
        GRP_BUTTON
    }

}
