/*
 * Acts as the single scene-wide object (Instance) through which login, lobby, popup and game code
 * reach the main scene. Awake restores the remembered login, tutorial count and date from
 * PlayerPrefs, and SaveUser writes them back under the same keys and in the same formats.
 * SwitchGame loads a game scene additively, finds its root object and keeps that root's GameCentre
 * in screen. UnloadGameScene clears game, gameType and screen together. Between those two calls,
 * the Update…Response methods forward server data to screen, and the handler subscribed in Start
 * turns a password-change reply into an alert.
 */
using System;
using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Aptitude
{
	/// <summary>
	/// Switches the panels of the main scene, keeps the player's settings in PlayerPrefs, loads the
	/// game scene of a joined room and hands every server reply to its screen. With no screen open
	/// the replies change nothing.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake. Other components can therefore use it from their own Start onward. A
		/// second UIManager would replace the first.
		/// </summary>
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
		/// <summary>
		/// Not serialized, so it stays empty until SwitchGame finds a loaded game root.
		/// UnloadGameScene sets it back to null.
		/// </summary>
		[NonSerialized]
		public GameObject game;
		public GameType gameType;
		public GameDeviceType deviceType;
		/// <summary>
		/// The spin type (stype) of the user, passed to JoinRoom as gameTime.
		/// </summary>
		public int gameTime;
		/// <summary>
		/// Restored in Awake and written back by SaveUser. Nothing in this class changes it.
		/// </summary>
		public int tutorialPlayed;
		/// <summary>
		/// Stored as its tick count in a string. With nothing saved, Awake reads "0", which gives
		/// DateTime's zero value.
		/// </summary>
		public DateTime currentDate;
		/// <summary>
		/// Set by SwitchGame from the game root's GameCentre component and cleared by
		/// UnloadGameScene. Null means no game is open.
		/// </summary>
		GameCentre screen;

		public bool rememberMe { get { return login.rememberMe.isOn; } }

		/// <summary>
		/// Seconds left on the open game's countdown, or 0 when no game is open.
		/// </summary>
		public int gameTimeR { get { return screen != null ? screen.gameTimeR : 0; } }

		/// <summary>
		/// Loads what SaveUser kept; a remembered name fills the login fields and turns the toggle on.
		/// </summary>
		void Awake()
		{
			Instance = this;
			string user = PlayerPrefs.GetString("user", string.Empty);
			if (user != string.Empty) {
				login.nameInput.text = user;
				login.passInput.text = PlayerPrefs.GetString("password", string.Empty);
				login.rememberMe.isOn = true;
			}
			tutorialPlayed = PlayerPrefs.GetInt("tutorialPlayed", 0);
			// long.Parse throws if the stored text is not a whole number. SaveUser writes
			// Ticks.ToString(), which parses back to the same instant.
			currentDate = new DateTime(long.Parse(PlayerPrefs.GetString("currentDate", "0")));
		}

		void Start()
		{
			// Subscribed in Start rather than Awake, so SFSConnect.Instance must be set by the
			// time Start runs. The handler is not removed anywhere in this class.
			SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
		}

		/// <summary>
		/// The server's answer to a password change made while logged in: its message.
		/// </summary>
		void OnExtensionResponse(string cmd, ISFSObject dt)
		{
			// Any other command is ignored here.
			if (cmd == "password_change")
				ShowPopup(PopupManager.PopupType.ALERT, dt.GetText("message"));
		}

		public void EnableLoginUI(bool enable)
		{
			login.EnableLoginUI(enable);
		}

		public void EnableHeader(bool enable)
		{
			header.gameObject.SetActive(enable);
		}

		/// <summary>
		/// The parameters share their names with the fields, so the fields are reached through
		/// this.
		/// </summary>
		public void RestLoginAndLobby(bool login, bool lobby)
		{
			this.login.gameObject.SetActive(login);
			this.lobby.SetActive(lobby);
		}

		public void ShowPopup(PopupManager.PopupType type, string msg)
		{
			popupManager.ShowPopup(type, msg);
		}

		public void ShowUpdateDialog()
		{
			updateDialog.SetActive(true);
		}

		/// <summary>
		/// The typed name and password are kept only with rememberMe; the tutorial count always.
		/// </summary>
		public void SaveUser()
		{
			// With rememberMe off, empty strings are written. This erases a login remembered
			// earlier, because Awake treats an empty user as nothing saved.
			PlayerPrefs.SetString("user", rememberMe ? login.nameInput.text : string.Empty);
			PlayerPrefs.SetString("password", rememberMe ? login.passInput.text : string.Empty);
			PlayerPrefs.SetInt("tutorialPlayed", tutorialPlayed);
			PlayerPrefs.SetString("currentDate", currentDate.Ticks.ToString());
			// Flushes the four keys above to storage at once instead of waiting for the
			// application to quit.
			PlayerPrefs.Save();
		}

		public void UpdateSelectedDeviceType(DeviceConfig deviceConfig)
		{
			// Only the exact string "P" selects PRINT; any other value, including null, gives
			// NORMAL.
			deviceType = deviceConfig.deviceType == "P" ? GameDeviceType.PRINT : GameDeviceType.NORMAL;
			// If spinType is not an integer, TryParse leaves gameTime at 0. For example, "30"
			// gives 30 and "x" gives 0.
			int.TryParse(deviceConfig.spinType, out gameTime);
		}

		/// <summary>
		/// Unloads a game still open (a lost connection leaves it), then loads the scene named after
		/// the game type; if it loaded, its root's screen is started.
		/// </summary>
		public void SwitchGame(GameType type, string roomName)
		{
			if (game != null)
				UnloadGameScene(game.name);
			SceneManager.LoadScene(type.ToString(), LoadSceneMode.Additive);
			// The leading slash makes Find match only a root object, and its name must equal the
			// game type's name, which is also the scene name.
			GameObject root = GameObject.Find("/" + type);
			// Returning here leaves no game open, since any previous game was already unloaded
			// above. frontPanel stays as it was.
			if (root == null)
				return;
			game = root;
			gameType = type;
			screen = root.GetComponent<GameCentre>();
			// The front panel is hidden before InitGame sends the spawn request for the room.
			frontPanel.SetActive(false);
			screen.InitGame(roomName, deviceType);
		}

		/// <summary>
		/// The game is hidden at once; its scene is gone at the end of the frame.
		/// </summary>
		public void UnloadGameScene(string sceneName)
		{
			// Unloading is only requested when a game is open, but the fields below are reset in
			// every case, so a call with no game just clears them.
			if (game != null) {
				game.SetActive(false);
				SceneManager.UnloadSceneAsync(sceneName);
			}
			game = null;
			gameType = GameType.NO_GAME;
			screen = null;
		}

		public void ClearGame() { if (screen != null) screen.ClearGame(); }
		public void StopGame() { if (screen != null) screen.StopGame(); }
		public void UpdateGameTimer(int v, bool hideTimer) { if (screen != null) screen.UpdateGameTimer(v, hideTimer); }

		public void UpdateAdjustPointsResponse(float aPoint) { if (screen != null) screen.UpdateAdjustPointResponse(aPoint); }
		public void UpdateTransferPointsResponse(float tPoint) { if (screen != null) screen.UpdateTransferPointResponse(tPoint); }

		/// <summary>
		/// The name goes to the header and autoClaim to the screen's UpdateAutoClaimResponse.
		/// </summary>
		public void UpdateInitResponse(string name, float balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string spinID, string nextSpin, bool autoClaim, int totalGTime, string cardData, int roundData)
		{
			// Without a screen, even the header's name is left unchanged.
			if (screen == null)
				return;
			header.UpdateUsername(name);
			// Passes every value except name and autoClaim, which go to the header and to
			// UpdateAutoClaimResponse.
			screen.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, previousSD, spinID, nextSpin, totalGTime, cardData, roundData);
			screen.UpdateAutoClaimResponse(autoClaim);
		}

		public void UpdateCurrentTimeResponse(int sec) { if (screen != null) screen.UpdateCurrentTimeResponse(sec); }
		public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) { if (screen != null) screen.UpdateRoundTwoResponse(sec, seatBet); }
		public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, float bal, string gID, bool powerSpinM, int powerSpinV) { if (screen != null) screen.UpdateLuckyResponse(luckyNumber, hasWin, betAmount, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV); }
		public void UpdateBettingResponse(ISFSObject dt, float bal, int betInplay) { if (screen != null) screen.UpdateBettingResponse(dt, bal, betInplay); }
		public void UpdateDoubleResponse(float bal, int betInplay, ISFSArray seatsChipsDoubeArr) { if (screen != null) screen.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr); }
		public void UpdateClearResponse(float bal, int betInplay) { if (screen != null) screen.UpdateClearResponse(bal, betInplay); }
		public void UpdateBetNotSavedResponse(float bal) { if (screen != null) screen.UpdateBetNotSavedResponse(bal); }
		public void UpdateResetResponse(ResetData rData, string spinID) { if (screen != null) screen.UpdateResetResponse(rData, spinID); }
		public void UpdateBetSavedResponse(GameHistory ticketData, float balance, string ticketID, string nextSpinHis) { if (screen != null) screen.UpdateBetSavedResponse(ticketData, balance, ticketID, nextSpinHis); }
		public void UpdateClaimTicketResponse(string ticketID, float bal) { if (screen != null) screen.UpdateClaimTicketResponse(ticketID, bal); }
		public void UpdateAutoClaimResponse(bool autoC) { if (screen != null) screen.UpdateAutoClaimResponse(autoC); }
		public void UpdateClaimTodayTicketResponse(float bal) { if (screen != null) screen.UpdateClaimTodayTicketResponse(bal); }
		public void UpdateNotClaimedResponse(string cmd, SFSObject obj) { if (screen != null) screen.UpdateNotClaimedResponse(cmd, obj); }
		public void UpdateDeleteResponse(string tid, float balance) { if (screen != null) screen.UpdateDeleteResponse(tid, balance); }
		public void UpdateRebetResponse(ISFSArray seats, float bal, int betInplay) { if (screen != null) screen.UpdateRebetResponse(seats, bal, betInplay); }
		public void UpdateClrSbResponse(float bal, string seat, int bet, int betInplay) { if (screen != null) screen.UpdateClrSbResponse(bal, seat, bet, betInplay); }
		public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal) { if (screen != null) screen.UpdateBetArrResponse(bets, betInplay, bal); }
		public void UpdateClrMbResponse(ISFSArray bets, float bal, int betInplay) { if (screen != null) screen.UpdateClrMbResponse(bets, bal, betInplay); }
		public void UpdateRandomBetResponse(ISFSArray bets, float bal, int betInplay) { if (screen != null) screen.UpdateRandomBetResponse(bets, bal, betInplay); }
		public void UpdateBetResponse(float bal, int betInplay) { if (screen != null) screen.UpdateBetResponse(bal, betInplay); }
		public void UpdateBetErrorResponse() { if (screen != null) screen.UpdateBetErrorResponse(); }
		public void UpdateStopBettingResponse() { if (screen != null) screen.UpdateStopBettingResponse(); }
	}
}
