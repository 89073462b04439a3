/*
 * Connects the SmartFox client wrapper SFSConnect to the UI layer UIManager for a multi-room
 * betting game. The component subscribes to ping, connection, UDP, login, lobby, room and leave
 * events in Awake and Start, then starts a connection attempt. Game-command responses are routed
 * only while AddListener has attached OnExtensionResponse. That handler reads each command's
 * ISFSObject fields and keeps shared state such as playerBalance, spinID, nextSpin and ticketID.
 * It then passes the values to the matching UIManager Update method. The lag, stop, logout,
 * room-leave and connection-lost paths each detach the listener and reset the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;

using Sfs2X.Core;
using Aptitude;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;
namespace Aptitude{
	public class GameController :MonoBehaviour
	{

		/// <summary>
		/// Backing field for Instance; holds the first GameController found in the scene.
		/// </summary>
		private static GameController gameController;

		public bool gameActive;
		string rules;
		/// <summary>
		/// Guards OnPingPong so that lag is acted on once; in this class only OnPingPong touches
		/// it, setting it to true.
		/// </summary>
		internal bool lagProcessed=false;
		/// <summary>
		/// Set from the server's "psa" flag in both the init and lucky responses.
		/// </summary>
		public bool playerBonus;
		[HideInInspector]
		public string nextSpin;
		[HideInInspector]
		public string nextSpinHis;
		[HideInInspector]
		public string ticketID;
		public string gameID;
		public string spinID;
		internal string data;
		DateTime requesTime;
		DateTime responceTime;
		/// <summary>
		/// Kept as a float, but every assignment in this class stores a whole number, cast or read
		/// as int, so it holds whole chips.
		/// </summary>
		public float playerBalance{ get; set;}
		public string userName{ get; set;}
		/// <summary>
		/// Maps a section to its prize, filled from the init response's prize_chips. A section
		/// already present keeps its first prize, and nothing here clears the map, so later init
		/// responses cannot change an existing entry.
		/// </summary>
		public Dictionary<int,int> betPriceMap=new Dictionary<int,int>();
		public List <GameUtil.GameHistory> gameHistory=new List<GameUtil.GameHistory> ();
		/// <summary>
		/// Room names from the lobby data, replaced on each lobby update.
		/// </summary>
		public List<string> assginedGames=new List<string>();
		#region Accessors
		/// <summary>
		/// Lazily finds the scene's GameController with FindObjectOfType and caches it. While none
		/// exists the getter returns null and searches again on the next access.
		/// </summary>
		public static GameController Instance
		{
			get
			{
				if (gameController == null) {
					gameController = FindObjectOfType(typeof(GameController)) as GameController;
				}

				return gameController;
			}
		}
		#endregion

		/// <summary>
		/// Subscribes to ping results in Awake so lag reports can reach this component before Start
		/// runs; SFSConnect.Instance must already be usable at this point.
		/// </summary>
		private void Awake(){
			SFSConnect.Instance.onPingPong+=OnPingPong;
		}

		/// <summary>
		/// Keeps the application running while unfocused, so network callbacks still arrive. All
		/// handlers are attached before Reconnect so the connection result cannot be missed.
		/// </summary>
		void Start ()
		{ 
			Application.runInBackground = true;
			SFSConnect.Instance.onConnection += OnConnection;
			SFSConnect.Instance.onConnectionLost += OnConnectionLost;
			SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
			SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;

			SFSConnect.Instance.onLoginError += OnLoginError;
			SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
			SFSConnect.Instance.onLogout += OnLogout;
			SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
			SFSConnect.Instance.onRoomJoined+=OnRoomJoined;
			SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;
			SFSConnect.Instance.onUserLeaveRoom+= OnUserLeaveRoom;
			Reconnect();
		}


		/// <summary>
		/// Disables the login UI until a connection result arrives. If the client was never
		/// initialised, or is initialised but disconnected, it initialises and connects. If it is
		/// already connected, it calls OnConnection(true) directly, which re-enables the login UI
		/// without a new connection.
		/// </summary>
		public void Reconnect(){
			UIManager.Instance.EnableLoginUI(false);
			if (!SFSConnect.IsInitialized){
				SFSConnect.Instance.InitSmartFox();
				SFSConnect.Instance.Connect();
			}else{
				if (SFSConnect.IsConnected)
					OnConnection(true);
				else{
					SFSConnect.Instance.InitSmartFox();
					SFSConnect.Instance.Connect();
				}
			}


		}
		//AddListener
		public void AddListener(){
			SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
		}

		//RemoveListerner
		public void RemoveListener(){
			SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
		}

		//Handling Extension Responce

		public void OnPingPong(int lagValue){
			if(UIManager.Instance.gameTimeR>0 && !lagProcessed){
				float lagValueSec=lagValue/1000f;

				if(lagValueSec>5){
					Debug.Log("Lag greater than 5 secs");
					// Detaches the response handler first so late server messages cannot update a
					// game that is being torn down.
					RemoveListener ();


					UIManager.Instance.ClearGame ();
					UIManager.Instance.StopGame();
					StopAllCoroutines ();
					SFSConnect.Instance.CancelInvoke ();
					UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner=true;
					UIManager.Instance.EnableHeader (false);
					UIManager.Instance.RestLoginAndLobby (true,false);
					UIManager.Instance.frontPanel.SetActive (true);
					UIManager.Instance.retryConPanel.SetActive (true);
					UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT,"Unable to connect server...");
					UIManager.Instance.popupManager.AddQuitListioner ();
                }else{
					UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lagValueSec), true);
				}
				// Set after either branch, so only the first qualifying ping is acted upon.
				lagProcessed=true;
			}

		}

		/// <summary>
		/// Dispatches on the command name. A missing key or a wrong type throws, and the catch at
		/// the end only logs it, so the rest of that case is skipped while UI calls already made
		/// remain in effect.
		/// </summary>
		void OnExtensionResponse (string cmd, ISFSObject dt){
			try
			{
                Debug.Log("OnExtensionResponse :cmd - " + cmd);
				switch (cmd) {

                    case "adjust_points":
                        // The float is cast to int before being stored, dropping any fraction;
                        // 12.75 becomes 12.
                        float adjPoints = (int)dt.GetFloat("adjust_points");
                        UIManager.Instance.UpdateAdjustPointsResponse(adjPoints);
                        break;
                    case "transfer_points":
						float transferPoints = (int)dt.GetFloat("transfer_points");
                        UIManager.Instance.UpdateTransferPointsResponse(transferPoints);
                        break;
                    // Full room snapshot: player, balance, timers, past results, limits, prizes,
                    // pending bets and the next spin.
                    case "init":
                        int id = dt.GetInt("id");
                        User user = SFSConnect.Instance.GetUserById(id);
                        playerBonus = dt.GetBool ("psa");
                        string name = user.Name;
						playerBalance = (int)dt.GetFloat("balance");
                        int inPlay = dt.GetInt("inPlay");
                        int spinNum = dt.GetInt("spin_no");
                        string spinNumStr = spinNum.ToString();
                        int secs = dt.GetInt("sec");
                        int time = dt.GetInt("game_time");
                        List<GameUtil.SpinHistory> spinHistoryList = new List<GameUtil.SpinHistory>();
                        // Each entry of "result" becomes a SpinHistory built from its lucky
                        // number, bonus and time text.
                        ISFSArray lucky_nos_array = dt.GetSFSArray("result");
						foreach (ISFSObject lucky_obj in lucky_nos_array) {
							string dateTime = lucky_obj.GetText ("time");
							GameUtil.SpinHistory spinHistory = new GameUtil.SpinHistory(lucky_obj.GetText("lucky_no"), lucky_obj.GetInt("bonus"),dateTime );;
							spinHistoryList.Add(spinHistory);
						}

						rules = dt.GetText("rules");
						float singleBetLimit = dt.GetFloat("single_bet_limit");
						float doubleBetLimit = dt.GetFloat("double_bet_limit");
						float tripleBetLimit = dt.GetFloat("triple_bet_limit");
                        bool powerSpinMode = dt.GetBool("power_spin_mode");
                        // Defaults to 1; "power_spin_value" is read only when power spin mode is
                        // on.
                        int powerSpinValue = 1;
                        if (powerSpinMode)
                        {
                            powerSpinValue = dt.GetInt("power_spin_value");
                        }
						Debug.Log ("powerSpinMode: "+powerSpinMode);
						Debug.Log("powerSpinValue: "+powerSpinValue);
						ISFSArray prizeChips=dt.GetSFSArray("prize_chips");
						// prize_chips is optional; only sections not yet in betPriceMap are added.
						if(prizeChips!=null && prizeChips.Count>0){
							foreach (SFSObject obj in prizeChips) {
								int prize=obj.GetInt("prize");

								int sec=obj.GetInt("section");
								if (!betPriceMap.ContainsKey(sec)) {
									betPriceMap.Add(sec,prize);
								}
							}

						}
                        bool start = dt.GetBool ("started");


                        // Defaults used when the optional keys below are absent: not claimed, zero
                        // unclaimed chips, no bets and ids of 0.
                        bool readyClaim = false;
                        long unClaimedChips = 0;
                        List<GameUtil.BetDetails> playerBetsDetails=new List<GameUtil.BetDetails>();
                        long gameId = 0;
                 		long lastGameId = 0;
						if(dt.ContainsKey("claimed")){
							readyClaim=dt.GetBool ("claimed");
						}
						if(dt.ContainsKey("un_claimed_chips")){
							unClaimedChips=(int)dt.GetFloat ("un_claimed_chips");;
							Debug.Log (unClaimedChips);
						}

						if(dt.ContainsKey("bets")){
							ISFSArray Bets=dt.GetSFSArray("bets");
							foreach (SFSObject bet in Bets) {
                                // A bet without "grp_id" gets an empty group id.
                                string groupID = bet.ContainsKey("grp_id")? bet.GetText("grp_id"):string.Empty;
							string seats = bet.GetText("seats");
							int betChips = bet.GetInt("chips");
							GameUtil.BetDetails betDetails = new GameUtil.BetDetails(groupID,seats,betChips);
							playerBetsDetails.Add(betDetails);
							}
						}
						if(dt.ContainsKey("game_id")){
							gameId = dt.GetLong("game_id");
						}
						if(dt.ContainsKey("last_game_id")){
							lastGameId = dt.GetLong("last_game_id");
						}
							
						// unClaimedChips is narrowed to int here.
						GameUtil.PreviousSpinDetails playerPrevBetDetails=new GameUtil.PreviousSpinDetails(readyClaim,(int)unClaimedChips,playerBetsDetails,gameId,lastGameId);

                        nextSpin = dt.GetText("next_spin");

                        // spinID is the server's game_id as text.
                        spinID = dt.GetLong("game_id").ToString();
						bool autoClaim = dt.GetBool ("auto_claim");
						Debug.Log(dt.ContainsKey("auto_claim")+" has autoClaim");
						Debug.Log(autoClaim+" autoClaim");
						string cardData = dt.GetText ("lucky_no");
						Debug.Log ("Card Data: "+cardData);
                        Debug.Log(nextSpin + " nextSpin");
						int round =dt.GetInt("round");
						// The three bet limits are truncated to int before reaching the UI.
						UIManager.Instance.UpdateInitResponse(name, playerBalance, inPlay, spinNumStr, secs,rules,(int)singleBetLimit,(int)doubleBetLimit,(int)tripleBetLimit,powerSpinMode,powerSpinValue, spinHistoryList,start,playerPrevBetDetails,spinID,nextSpin,autoClaim,time,cardData,round);
                        break;
                    case "timer":
                        break;
                    case "current_time":
                        int timeSecs = dt.GetInt("sec");
						secs=timeSecs;
                        UIManager.Instance.UpdateCurrentTimeResponse(timeSecs);
                        break;
                    // Builds a seat-to-chips map for round two. A seat repeated in "bet" makes
                    // Dictionary.Add throw, which the outer catch logs, and the UI update is
                    // skipped. Each chip count is narrowed from long to int, and "sec" defaults to
                    // 0.
                    case "R_2":
						int secs2=0;
						Dictionary<string,int> betDict=new Dictionary<string, int>();
						ISFSArray betArr=dt.GetSFSArray("bet");
						if(dt.ContainsKey("bet")){
							foreach(ISFSObject obj in betArr){
								betDict.Add(obj.GetText("seat"),(int)obj.GetLong("chip"));
							}
						}
						if(dt.ContainsKey("sec")){
							secs2 = dt.GetInt("sec");
						}
						UIManager.Instance.UpdateRoundTwoResponse(secs2,betDict);
                        break;
                    // A power spin value above 1 turns power spin mode on; for example, psv 2
                    // gives true and psv 1 gives false.
                    case "lucky":
						int powerSpinValue1 = dt.GetInt("psv");
						Debug.Log(powerSpinValue1 + " psv");

						if(powerSpinValue1>1){
							powerSpinMode=true;
						}
						else
							powerSpinMode=false;
						
						playerBonus = dt.GetBool ("psa");
						string totalCards=dt.GetText("tc");
                        bool isWon = false;

                        int totalWin=0;
						int singleSetWinAmount=0;
						int doubleSetWinAmount=0;
						int tripleSetWinAmount=0;
						int andharSetWinAmount=0;
						int baharSetWinAmount=0;
						GameUtil.TotalWinAmount totalWinAmount=new GameUtil.TotalWinAmount();
						// Win amounts and the new balance are read only when "win" is present; on
						// a loss the balance stays as it was. The andhar and bahar amounts are
						// optional and keep the TotalWinAmount defaults when missing.
						if (dt.ContainsKey("win"))
						{
							isWon = true;
							totalWin=(int)dt.GetFloat("win");
							Debug.Log (totalWin);
							singleSetWinAmount=(int)dt.GetFloat("single_bet_won");
							doubleSetWinAmount=(int)dt.GetFloat("double_bet_won");
							tripleSetWinAmount=(int)dt.GetFloat("triple_bet_won");
							totalWinAmount.singleWin=singleSetWinAmount;
							totalWinAmount.doubleWin=doubleSetWinAmount;
							totalWinAmount.tripleWin=tripleSetWinAmount;
							if(dt.ContainsKey("andhar_bet_won")){
								andharSetWinAmount=(int)dt.GetFloat("andhar_bet_won");
								totalWinAmount.andarWin=andharSetWinAmount;
							}
							if(dt.ContainsKey("bahar_bet_won")){
								baharSetWinAmount=(int)dt.GetFloat("bahar_bet_won");
								totalWinAmount.baharWin=baharSetWinAmount;
							}
							playerBalance = (int)dt.GetFloat("balance");

						}
						string gameCount=dt.GetInt("gid").ToString();

                        ISFSArray lucky_nos_Array = dt.GetSFSArray("lucky_nos");
                        List<GameUtil.SpinHistory> luckySpinHistoryList = new List<GameUtil.SpinHistory>();
						foreach (ISFSObject lucky_obj in lucky_nos_Array) {
							string dateTime = lucky_obj.GetText ("time");
							GameUtil.SpinHistory spinHistory = new GameUtil.SpinHistory(lucky_obj.GetText("lucky_no"), lucky_obj.GetInt("bonus"),dateTime);
							luckySpinHistoryList.Add(spinHistory);
						}

						// Total amount bet this round, truncated to int.
						int bets=(int)dt.GetFloat("bet");
						UIManager.Instance.UpdateLuckyResponse(totalCards,isWon,bets,totalWin,totalWinAmount,luckySpinHistoryList,playerBalance,gameCount,powerSpinMode,powerSpinValue1);

                        break;
                    case "betting":
						// Unlike most cases, the balance is read directly as an int here.
						playerBalance = dt.GetInt ("balance");
						int inplay = dt.GetInt ("inplay");
						UIManager.Instance.UpdateBettingResponse (dt,playerBalance,inplay);
                        break;

                    case "double":
                        ISFSArray doubleSeats = dt.GetSFSArray("seats");
                        playerBalance = (int)dt.GetFloat("balance");
						// inplay is the switch-wide local declared in the betting case; each case
						// assigns it before use.
						inplay = dt.GetInt ("inplay");
                        UIManager.Instance.UpdateDoubleResponse (playerBalance,inplay,doubleSeats);
                        break;

                    case "clear":
						playerBalance = (int)dt.GetFloat("balance");
						inplay = dt.GetInt ("inplay");
                        UIManager.Instance.UpdateClearResponse (playerBalance,inplay);

                        break;

                    // The server ended the game: same teardown as the lag path, returning to the
                    // login screen with a retry panel and an alert.
                    case "stop":
                        Debug.Log("Game Stopped");
                        UIManager.Instance.ClearGame();
                        UIManager.Instance.StopGame();
                        StopAllCoroutines();
                        SFSConnect.Instance.CancelInvoke();

						RemoveListener();


						UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner=true;
						UIManager.Instance.EnableHeader (false);
						UIManager.Instance.RestLoginAndLobby (true,false);
						UIManager.Instance.frontPanel.SetActive (true);
						UIManager.Instance.retryConPanel.SetActive (true);
						UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT,"Unable to connect server...");
						UIManager.Instance.popupManager.AddQuitListioner ();

                        break;

                    case "bonus":
                        break;
					case "bet_not_saved":

                        playerBalance = (int)dt.GetFloat("balance");
						UIManager.Instance.UpdateBetNotSavedResponse (playerBalance);

                        break;
					// Refreshes round fields for a new game. Of these, only the spin number,
					// seconds, spin ID, next spin and card data reach UpdateResetResponse, with
					// spinID also passed separately.
					case "reset":
						powerSpinMode = false;
						powerSpinValue = 1;
						rules = dt.GetText("rules");
						singleBetLimit = dt.GetFloat("single_bet_limit");
						doubleBetLimit = dt.GetFloat("double_bet_limit");
						tripleBetLimit = dt.GetFloat("triple_bet_limit");
						spinNumStr = dt.GetInt("spin_no").ToString();
						secs = dt.GetInt("sec");
						spinID = dt.GetLong("game_id").ToString();
						spinID = dt.GetLong("game_id").ToString();
						nextSpin = dt.GetText("next_spin");
						 cardData = dt.GetText ("lucky_no");
						UIManager.Instance.UpdateResetResponse(new GameUtil.ResetData(spinNumStr,secs,spinID,nextSpin,cardData),spinID);
						break;
                    case "history":
                        break;
                    case "max":
                        break;

					case "bet_saved":
						SFSObject betData = (SFSObject)dt.GetSFSObject ("bet_data");
						string betGameId=betData.GetInt ("game_id").ToString();
						int length=betGameId.Length / 2;
						string first=betGameId.Substring(0,length);
						string second=betGameId.Substring(length,betGameId.Length-length);
						long ticketId = betData.GetLong ("ticket_id");
						string ticketNextSpin=betData.GetText("next_spin");
						string ticketTime=betData.GetText ("ticket_time");
                        int chips = 0;
                        SFSArray seatsArr = (SFSArray)betData.GetSFSArray ("seats");
                        List<GameUtil.Bets> SingleseatDataList = new List<GameUtil.Bets> ();
                        List<GameUtil.Bets> doubleseatDataList = new List<GameUtil.Bets> ();
                        List<GameUtil.Bets> tripleseatDataList = new List<GameUtil.Bets> ();
						List <GameUtil.GroupBets> groupBetList=new List<GameUtil.GroupBets>();
						// Sums chips over all seats. Grouped game types record a GroupBets with
						// its group id. Other game types bucket each seat by its text length: "7"
						// is a single, "12" a double, "123" a triple. Seats of any other length
						// are left out of the lists but still counted in the total.
						foreach (SFSObject obj in seatsArr) {
							string seat = obj.GetText ("seat");
							int chipPerSeat = (int)obj.GetFloat ("chips");
							string group=obj.GetText ("groupId");
							chips = chips + chipPerSeat;
							switch (UIManager.Instance.gameType) {
							case GameType.JJ1:
							case GameType.RT1:
							case GameType.RT2:
							case GameType.FC1:
							case GameType.ABC1:
							case GameType.TFC1:
							case GameType.TWC1:
							case GameType.ABC2:
							case GameType.ABC_C1:
								GameUtil.GroupBets gbets = new GameUtil.GroupBets (group,seat,chipPerSeat,0);
								groupBetList.Add(gbets);
								break;
                            case GameType.SC1:
                                GameUtil.GroupBets gbets1 = new GameUtil.GroupBets(group, seat, chipPerSeat, 0);
                                groupBetList.Add(gbets1);
                                break;
                            default:
								GameUtil.Bets seatBet = new GameUtil.Bets (seat, chipPerSeat, 0);
								switch (seat.Length) {
								case 1:
									SingleseatDataList.Add (seatBet);
									break;
								case 2:
									doubleseatDataList.Add (seatBet);
									break;
								case 3:
									tripleseatDataList.Add (seatBet);
									break;
								}
								break;
							}

						}
						// History entry for the saved ticket, with zero or false for the result
						// fields that are not known yet.
						GameUtil.GameHistory gameHistory = new GameUtil.GameHistory (betGameId, chips, 0, false, (int) ticketId, SingleseatDataList, doubleseatDataList, tripleseatDataList, string.Empty, 0, ticketNextSpin,ticketTime, false, 0, groupBetList,true,0,0);
						playerBalance = (int)dt.GetFloat ("balance");
						// ticketID and nextSpinHis come from the top-level object, not from
						// bet_data.
						ticketID = dt.GetLong ("ticket_id").ToString();
						Debug.Log(ticketID + " bet saved");
						nextSpinHis=dt.GetText ("next_spin");
						UIManager.Instance.UpdateBetSavedResponse (gameHistory, playerBalance,ticketID,nextSpinHis);
                        break;

					case "claim_ticket":
						ticketID = dt.GetLong ("ticket_id").ToString();
						// 0 + "" is the string "0", so the balance is updated only when the server
						// returned a real ticket id; with ticket_id 0 the previous balance is
						// passed on.
						if(ticketID != 0 + ""){
							playerBalance = (int)dt.GetFloat ("balance");
						}
						UIManager.Instance.UpdateClaimTicketResponse (ticketID,playerBalance);
                        break;

					case "auto_claim":
						// Reuses the autoClaim local from the init case.
						autoClaim = dt.GetBool ("auto_claim");
						Debug.Log ("res AutoClaim: "+autoClaim);
					UIManager.Instance.UpdateAutoClaimResponse(autoClaim);
						Debug.Log(dt.GetBool ("auto_claim") + " auto claim");
                        break;
					case "claim_today_tickets":
						playerBalance = (int)dt.GetFloat ("balance");
						UIManager.Instance.UpdateClaimTodayTicketResponse (playerBalance);
                        break;
					case "not_claimed":
						// The whole response object is passed on for the UI to read.
						UIManager.Instance.UpdateNotClaimedResponse (cmd,(SFSObject)dt);
                        break;
					case "delete":
						string deletedTicketId=dt.GetLong ("ticket_id").ToString();
						// Same rule as claim_ticket: a ticket id of 0 leaves playerBalance
						// unchanged.
						if(dt.GetLong ("ticket_id").ToString() != 0 + ""){
							playerBalance = (int)dt.GetFloat ("balance");
						}
						UIManager.Instance.UpdateDeleteResponse (deletedTicketId,playerBalance);
                        break;
					case "reBet":
						ISFSArray seatsArr1=dt.GetSFSArray("seats");
						playerBalance = (int)dt.GetFloat ("balance");
						inplay = dt.GetInt ("inplay");
						UIManager.Instance.UpdateRebetResponse (seatsArr1,playerBalance,inplay);
						break;

					case "clrsb":
						playerBalance = (int)dt.GetFloat ("balance");
						string seatno=dt.GetText("seatno");
						// Clears the bet on a single seat; the seat's bet is read as an int.
						int seatbet=dt.GetInt("bet");
						inplay =dt.GetInt ("inplay");
						UIManager.Instance.UpdateClrSbResponse (playerBalance,seatno,seatbet,inplay);
						break;

					case "betarr":
						ISFSArray seatArray=dt.GetSFSArray("bets");
						inplay = dt.GetInt ("inplay");
						playerBalance = (int)dt.GetFloat ("balance");
						UIManager.Instance.UpdateBetArrResponse (seatArray,inplay,playerBalance);
						break;

					case "clrmb":
						ISFSArray singlebets=dt.GetSFSArray("bets");
						playerBalance = (int)dt.GetFloat ("balance");
						inplay = dt.GetInt ("inplay");
						UIManager.Instance.UpdateClrMbResponse (singlebets,playerBalance,inplay);
						break;

					case "randomBet":
						ISFSArray randBets=dt.GetSFSArray("bets");
						playerBalance = (int)dt.GetFloat ("balance");
						inplay = dt.GetInt ("inplay");
						UIManager.Instance.UpdateRandomBetResponse (randBets,playerBalance,inplay);
						break;

					case "paySlip":
						break;

					case "bet":
						Debug.Log ("balkance: " + (int)dt.GetFloat ("balance"));
						Debug.Log ("inplay: " + dt.GetInt ("inplay"));
						playerBalance = (int)dt.GetFloat ("balance");
						inplay = dt.GetInt ("inplay");
						UIManager.Instance.UpdateBetResponse (playerBalance,inplay);
						break;

					case "bet_error":
						UIManager.Instance.UpdateBetErrorResponse ();
						break;

					case "stop_betting":
						UIManager.Instance.UpdateStopBettingResponse ();
						break;
					// Unknown commands are ignored, as are the empty cases above.
					default:
						break;
				}
			}
			catch (Exception e)
			{
				Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
			}
		}


		/// <summary>
		/// Maps the joined room name to the game type to load. Several names differ from their enum
		/// value, for example RT5 loads RT1 and AB1 loads DC_AB1. A room name not listed here loads
		/// nothing.
		/// </summary>
		private void OnRoomJoined(string roomName){
			Debug.Log ("roomName: "+roomName);
			switch (roomName) {
			case "TC1":
				UIManager.Instance.SwitchGame (GameType.TC1, roomName);
				break;

			case "STW1":
				UIManager.Instance.SwitchGame (GameType.STW1, roomName);
                break;
            case "TSTW2":
            UIManager.Instance.SwitchGame(GameType.STW2, roomName);
            break;
            case "JJ1":
				UIManager.Instance.SwitchGame (GameType.JJ1, roomName);
				break;
            case "DC1":
            UIManager.Instance.SwitchGame(GameType.DC1, roomName);
            break;
			case "AB1":
				UIManager.Instance.SwitchGame (GameType.DC_AB1, roomName);
				break;
			case "RT5":
				UIManager.Instance.SwitchGame (GameType.RT1, roomName);
				break;
			case "RT6":
				UIManager.Instance.SwitchGame (GameType.RT2, roomName);
				break;
			case "STW12":
				UIManager.Instance.SwitchGame (GameType.DALVORA_1, roomName);
				break;
			case "STW10":
				UIManager.Instance.SwitchGame (GameType.LC10_1, roomName);
				break;
			case "FC1":
				UIManager.Instance.SwitchGame (GameType.FC1, roomName);
				break;
			case "SC1":
				UIManager.Instance.SwitchGame (GameType.SC1, roomName);
				break;
			case "HR1":
				UIManager.Instance.SwitchGame (GameType.HR1, roomName);
				break;
			case "ABC1":
				UIManager.Instance.SwitchGame (GameType.ABC1, roomName);
				break;
			case "ABSS1":
				UIManager.Instance.SwitchGame (GameType.ABC2, roomName);
				break;
			case "ABRC1":
				UIManager.Instance.SwitchGame (GameType.ABC_C1, roomName);
				break;
			case "STW12_2":
				UIManager.Instance.SwitchGame (GameType.DALVORA_2, roomName);
				break;
			case "TFC1":
				UIManager.Instance.SwitchGame (GameType.TFC1, roomName);
				break;
			case "TWC1":
				UIManager.Instance.SwitchGame (GameType.TWC1, roomName);
				break;
            case "JM1":
                UIManager.Instance.SwitchGame(GameType.JM1, roomName);
                break;
            }


		}

		/// <summary>
		/// rooms is a comma-separated list; its names replace those of an earlier login in
		/// assginedGames.
		/// </summary>
		void OnLobbyDataRecieved(string username, string balance, string rooms,DeviceConfig deviceConfig){
			// Split does not trim, so spaces around commas stay in the names, and an empty rooms
			// string yields a single empty entry.
			string[] games = rooms.Split (',');
			assginedGames.Clear ();
			foreach (string game in games) {
				assginedGames.Add (game);
			}
			UIManager.Instance.header.UpdateUsername (username.ToString());
			userName = username;
			// The server writes the balance with a dot decimal, so it is read in the invariant culture;
			// float.Parse throws on text it cannot read. The result is truncated to whole chips for
			// both the header and playerBalance.
			UIManager.Instance.header.UpdateBalChip ((int)float.Parse( balance, System.Globalization.CultureInfo.InvariantCulture));
			playerBalance =(int)float.Parse (balance, System.Globalization.CultureInfo.InvariantCulture);
			UIManager.Instance.UpdateSelectedDeviceType (deviceConfig);
		}
		/// <summary>
		/// Shows the server message, then handles known codes. Convert.ToInt32 throws on
		/// non-numeric text, so such a code ends the handler after the message is shown. Codes not
		/// listed leave only the message. 206 replaces the message with its own text.
		/// </summary>
		private void OnLoginError(string msg, string errorCode){
			UIManager.Instance.login.loginErrorTxt.text = msg;
            UIManager.Instance.login.StopLoaderAnim();
            switch (Convert.ToInt32(errorCode)) {

			case 204:

				// Code 204 opens the update dialog and starts its upgrade.
				UIManager.Instance.ShowUpdateDialog ();
				UIManager.Instance.updateDialog.GetComponent<UpdateDialog> ().Upgrade ();
				break;
			case 206:
				UIManager.Instance.login.loginErrorTxt.text = "Contact Admin";
				break;
			case 207:
				UIManager.Instance.ShowPopup (PopupManager.PopupType.MESSAGE, msg);
				break; 
			case 208:
				// Codes 208 and 209 open the expired-password panel, and 210 closes it.
				UIManager.Instance.passwordDialog.EnablePanel(true,PassPanelState.EXPIRED_PASS);
				break;
			case 209:
				UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, Constants.INCORRECT_OLD_PASSWORD);
				UIManager.Instance.passwordDialog.EnablePanel(true,PassPanelState.EXPIRED_PASS);
				break;
			case 210:
				UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_EXP);
				UIManager.Instance.passwordDialog.EnablePanel(false,PassPanelState.EXPIRED_PASS);
				break;
			}

		}

		/// <summary>
		/// Saves the user before the inputs are cleared; when rememberMe is off, the name and
		/// password fields are emptied afterwards.
		/// </summary>
		private void OnLoginSuccess(){
			Debug.Log("OnLogin Success");
			UIManager.Instance.SaveUser ();
			if (!UIManager.Instance.rememberMe) {
				UIManager.Instance.login.nameInput.text = string.Empty;
				UIManager.Instance.login.passInput.text = string.Empty;
			}


			UIManager.Instance.login.loginErrorTxt.text = string.Empty;
			UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner=true;
            UIManager.Instance.login.StopLoaderAnim();
        }



		private void OnLogout(){

			// Resolves the controller through the GameObject named "Main Camera" rather than this
			// instance; Unity's Find returns null if no such object exists, which would make the
			// next line throw.
			GameController gameController=GameObject.Find("Main Camera").GetComponent<GameController>();
			gameController.RemoveListener();

			gameController.StopAllCoroutines ();
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner=true;
			UIManager.Instance.EnableHeader (false);
			UIManager.Instance.frontPanel.SetActive (true);
			UIManager.Instance.RestLoginAndLobby (true,false);
			// Unloads the scene named after the current game, or passes an empty name when no game
			// is loaded.
			UIManager.Instance.UnloadGameScene (UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);

		}

		/// <summary>
		/// The player left the game room: tears the game down and returns to the lobby rather than
		/// the login screen, then rejoins the lobby view.
		/// </summary>
		private void OnUserLeaveRoom(){


			GameController gameController=GameObject.Find("Main Camera").GetComponent<GameController>();
			gameController.RemoveListener();
			UIManager.Instance.ClearGame();
			UIManager.Instance.StopGame();
			gameController.StopAllCoroutines ();
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.frontPanel.SetActive (true);
			UIManager.Instance.RestLoginAndLobby (false,true);
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
			UIManager.Instance.UnloadGameScene (UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);


		}

		/// <summary>
		/// A successful UDP setup opens the lobby.
		/// </summary>
		private void OnUDPInitSuccess(){
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
		}
		private void OnUDPInitFailure(string message){
			UIManager.Instance.ShowPopup (PopupManager.PopupType.MESSAGE,message);

		}
		/// <summary>
		/// Same teardown as the server stop command, without the alert popup; the retry panel lets
		/// the player reconnect.
		/// </summary>
		private void OnConnectionLost(string message){
		
			GameController gameController=GameObject.Find("Main Camera").GetComponent<GameController>();
			gameController.RemoveListener();
			UIManager.Instance.ClearGame ();
			UIManager.Instance.StopGame();
			gameController.StopAllCoroutines ();
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner=true;
			UIManager.Instance.EnableHeader (false);
			UIManager.Instance.RestLoginAndLobby (true,false);
			UIManager.Instance.frontPanel.SetActive (true);
			UIManager.Instance.retryConPanel.SetActive (true);



		}

		public void OnUpdateConnectionStatus(string message){
		}

		/// <summary>
		/// On success, hides the retry panel and enables login. On failure, shows the network error
		/// panel instead.
		/// </summary>
		void OnConnection (bool connected){
			if (connected) {
				UIManager.Instance.retryConPanel.SetActive (false);
				UIManager.Instance.EnableLoginUI(true);
			} else {
				UIManager.Instance.retryConPanel.SetActive (false);
				UIManager.Instance.networkErrorPanel.SetActive (true);
			}
		}

		public void SendHistoryRequest(){
		}

		public void SendPaySlipRequest(){
		}

		/// <summary>
		/// Records the request time, then sends a "spawnMe" payload whose request name depends on
		/// the device type. Device types other than PRINT and NORMAL send nothing.
		/// </summary>
		public void SendSpawnRequest(){
			requesTime = DateTime.Now;
			Debug.Log (requesTime+" : reques time");

			ISFSObject dt = new SFSObject ();

			dt.PutUtfString("cmd", "spawnMe");
			switch (UIManager.Instance.deviceType) {
			case GameUtil.GameDeviceType.PRINT:
				SFSConnect.Instance.SendExtensionRequest ("PRINTER_SPAWN_ME", dt);
				break;
			case GameUtil.GameDeviceType.NORMAL:
				SFSConnect.Instance.SendExtensionRequest ("spawnMe", dt);
				break;

			}
		}

		/// <summary>
		/// Separate overload taking a BaseEvent; the parameterless OnUserLeaveRoom is the one
		/// subscribed in Start.
		/// </summary>
		void OnUserLeaveRoom(BaseEvent evt){
			Debug.Log("OnUserLeaveRoom");
		}

		/// <summary>
		/// Detaches the response handler, then uses SFSConnect's quit routine to close the
		/// connection.
		/// </summary>
		public void Disconnect(){
			Debug.Log("player ------------ Disconnect");
			RemoveListener();
			SFSConnect.Instance.OnApplicationQuit ();

		}
		/// <summary>
		/// Unity calls this when the application exits; it hands the connection shutdown to
		/// SFSConnect.
		/// </summary>
		private void OnApplicationQuit()
		{
			SFSConnect.Instance.OnApplicationQuit ();

		}
			
	}
}
