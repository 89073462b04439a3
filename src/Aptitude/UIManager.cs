using System;
using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UI;
using UnityEngine;

namespace Aptitude
{
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance { get; private set; }

        public GameObject frontPanel;
        public GameObject retryConPanel;
        public GameObject networkErrorPanel;
        public GameObject signupPanel;
        public GameObject lobby;
        public GameObject updateDialog;
        public LoginController login;
        public PasswordDialog passwordDialog;
        public PopupManager popupManager;
        public HeaderController header;
        public GameObject game;
        public GameType gameType;
        public GameDeviceType deviceType;
        public bool rememberMe;
        public int tutorialPlayed;
        public DateTime currentDate;

        public int gameTimeR { get { return 0; } }

        void Awake()
        {
            Instance = this;
        }

        public void EnableLoginUI(bool enable) { }
        public void EnableHeader(bool enable) { }
        public void RestLoginAndLobby(bool login, bool lobby) { }
        public void ShowPopup(PopupManager.PopupType type, string msg) { }
        public void ShowUpdateDialog() { }
        public void SaveUser() { }
        public void UpdateSelectedDeviceType(DeviceConfig deviceConfig) { }
        public void SwitchGame(GameType type, string roomName) { }
        public void UnloadGameScene(string sceneName) { }
        public void ClearGame() { }
        public void StopGame() { }
        public void UpdateGameTimer(int v, bool hideTimer) { }

        public void UpdateAdjustPointsResponse(float aPoint) { }
        public void UpdateTransferPointsResponse(float tPoint) { }
        public void UpdateInitResponse(string name, float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string spinID, string nextSpin, bool autoClaim, int totalGTime, string cardData, int roundData) { }
        public void UpdateCurrentTimeResponse(int sec) { }
        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) { }
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV) { }
        public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay) { }
        public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr) { }
        public void UpdateClearResponse(float bal, int betInplay) { }
        public void UpdateBetNotSavedResponse(float bal) { }
        public void UpdateResetResponse(ResetData rData, string spinID) { }
        public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis) { }
        public void UpdateClaimTicketResponse(string ticketID, float bal) { }
        public void UpdateAutoClaimResponse(bool autoC) { }
        public void UpdateClaimTodayTicketResponse(float bal) { }
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj) { }
        public void UpdateDeleteResponse(string tid, float balance) { }
        public void UpdateRebetResponse(ISFSArray seats, float bal, int betInplay) { }
        public void UpdateClrSbResponse(float bal, string seat, int bet, int betInplay) { }
        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal) { }
        public void UpdateClrMbResponse(ISFSArray bets, float bal, int betInplay) { }
        public void UpdateRandomBetResponse(ISFSArray bets, float bal, int betInplay) { }
        public void UpdateBetResponse(float bal, int betInplay) { }
        public void UpdateBetErrorResponse() { }
        public void UpdateStopBettingResponse() { }
    }
}
