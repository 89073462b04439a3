/*
 * Drives an information panel with five tabs (rules, payslip, game history, results and report),
 * switching which tab is shown and filling the data tabs from game-server HTTP requests. Every tab
 * handler follows the same path: it restyles the five tab buttons, calls TabsActivate, and, for
 * the data tabs, starts a WWW request whose coroutine waits for it to finish, parses the JSON and
 * rebuilds rows from prefabs. Game history rows are stored in GameController.Instance.gameHistory,
 * and DetailsPressed reads that list back by the row index picked through GHClicked. Paging state
 * and the playTotal/wonTotal fields are shared across tabs, so the order of calls decides what
 * they hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Aptitude;
using System.Linq;
using UnityEngine.Networking;
using SFSLitJson;
using System;
using System.Globalization;

namespace ABC_C {
	//Payslip and GameHistory behaviour for multiple tabs within info panel game option
	public class InfoPanelAB : MonoBehaviour {

		/// <summary>
		/// Looked up on every access with GetComponentInParent, so the panel must sit under a
		/// GameAB object whenever a handler plays music.
		/// </summary>
		private GameAB gameS { get { return GetComponentInParent<GameAB>(); } }

		[Header("Info Panel Tabs")]
		public GameObject rulesTab;
		public GameObject payCheckTab;
		public GameObject historyTab;
		public GameObject resultTab;
		public GameObject betDetailsTab;
		public GameObject reportPanel;

		[Header("Calenders")]
		public CalendarController resultCalendar;

		[Space]
		public Button resultViewBtn;

		[Header("Prefabs")]
		public GameObject paySlipSlotPrefab;
		public GameObject gameHistoryPrefab;
		public GameObject resultPrefab;
		public GameObject BetDetailsItem;

		[Space]
		public GameObject singlePaySlipCont;
		public GameObject doublePaySlipCont;
		public GameObject triplePaySlipCont;
		public GameObject gameHistoryCont;
		public GameObject resultCont;
		public GameObject betDetailsConstant;
		public GameObject resultLoadingPanel;
		public GameObject gameHistoryloadingPanel;

		public Button rulesBtn;
		public Button historyBtn;
		public Button resultBtn;
		public Button detailsBtn;
		public Button reportBtn;
		public Button paySlipBtn;
		public Transform buttonBG;
		public Sprite pressedSprite;
		public Sprite normalSprite;
		public Sprite historyPressedSprite;
		public Sprite historyNormalSprite;
		public Sprite payslipPressedSprite;
		public Sprite payslipNormalSprite;
		public Sprite rulesPressedSprite;
		public Sprite rulesNormalSprite;
		public string selectedTicket;

		[Header("Roulette")]
		public Image infoBG;
		public Sprite historyBG;
		public Sprite helpBG;

		List<ResultHistory> resulthistory = new List<ResultHistory>();

		//For Report
		[Header("Report Components")]
		public CalendarController reportCalender0;
		public CalendarController reportCalender1;
		public Button reportViewBtn;
		/// <summary>
		/// Raw response text written by every load coroutine; each coroutine parses it in the same
		/// step it assigns it, so overlapping requests never read each other's text.
		/// </summary>
		string data;
		/// <summary>
		/// Written by both PopulateGameHistory overloads, so PrintReport shows whichever of the
		/// report or game history tabs filled these last.
		/// </summary>
		double playTotal;
		double wonTotal;
		double endPTotal;
		double totalClaim;
		double totalUnclaim;
		public Text date, userName, bet, win, endPoint, commi, claim, unclaim, ntp, ntpPer;
		public string dateF;
		public string dateT;
		double commiTotal;
		double totalNtp;
		double totalNtpPer;
		string reportData;

		//For GameHistory Page
		[Space]
		public Button increaseBtn;

		[Space]
		public Button decreaseBtn;
		public Text pageNumberTxt;
		public GameObject blocker;

		//Result History Page
		[Space]
		public Button resultIncreaseBtn;

		[Space]
		public Button resultDecreaseBtn;
		public Text resultPageNumberTxt;
		public GameObject resultBlocker;

		/// <summary>
		/// The paging counters are shared by ChangeReportPage and ChangeResultPage. Only loadData
		/// sets totalPages, and it rounds up per 100 entries.
		/// </summary>
		public int totalPages;
		public int currentpageNumber;
		public int totalCurrentEntry;
		public int currentOffset;

		//for game History Total
		public Text playTotalT;
		public Text wonTotalT;
		public Text endPTotalT;

		/// <summary>
		/// Searched by sprite name in JJResultProcess, so each sprite must be named with the rank
		/// letter followed by the suit letter that method builds.
		/// </summary>
		public Sprite[] resultImages;

		/// <summary>
		/// Opens the report tab and fetches today's totals. View stays disabled until
		/// loadReportData re-enables it, so the user cannot start a second request.
		/// </summary>
		public void OnReportPressed() {
			reportCalender0.Reset ();
			reportCalender1.Reset ();

			gameS.PlayMusic (Music.INFO);
			if (buttonBG) {
				buttonBG.transform.localPosition = new Vector3(reportBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
			}

			if (infoBG) {
				infoBG.sprite = historyBG;
			}

			reportBtn.GetComponent<Animator> ().enabled = false;

			// The pressed tab gets normalSprite and the other four get pressedSprite, the same
			// pattern every tab handler uses.
			rulesBtn.GetComponent<Image>().sprite = pressedSprite;
			historyBtn.GetComponent<Image>().sprite = pressedSprite;
			resultBtn.GetComponent<Image>().sprite = pressedSprite;
			reportBtn.GetComponent<Image>().sprite = normalSprite;
			paySlipBtn.GetComponent<Image>().sprite = pressedSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = false; 
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = true;

			rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

			TabsActivate(false, false, false, false, true);
			reportViewBtn.interactable = false;

			this.gameObject.SetActive(true);

			string serverUrlA = "http://203.0.113.10:8090/gameserver/";
			// Today's local midnight, counted in milliseconds since 1970. The "####" format prints
			// it as a whole number with no separators, and the same value is sent as both fromDate
			// and toDate.
			DateTime unixBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan dateDiff = currentTime - unixBase;
			string unixTime = dateDiff.TotalMilliseconds.ToString("####");

			string time = dateDiff.TotalMilliseconds.ToString("####");

			var url = serverUrlA + "playerGames?username=" + GameController.Instance.userName + "&fromDate=" + unixTime + "&toDate=" + time;
			WWW urlP = new WWW (SFSConnect.Url(url));
			StartCoroutine (loadReportData(urlP));
		}

		/// <summary>
		/// The only caller runs after isDone, so it always gets the response text; "not loaded"
		/// comes back only if it is called while the request is still running.
		/// </summary>
		private string jsonDataParse(WWW url){
			string result;
			if (url.isDone) {
				result = url.text;
			} else {
				result = "not loaded";
			}
			return result;
		}

		#region LOAD DATA
		/// <summary>
		/// Polls once per frame until the request finishes. On an error it disposes the request,
		/// re-enables View and stops, leaving the previous figures on screen.
		/// </summary>
		IEnumerator loadReportData(WWW url){
			while (!url.isDone) {
				yield return null;
			}
			data = jsonDataParse(url);
			Debug.Log (url.url);
			if (!string.IsNullOrEmpty (url.error)) {
				url.Dispose ();
				reportViewBtn.interactable = true;
				yield break;
			}
			url.Dispose ();
			// Reads six numeric fields from the top-level report object and passes them straight
			// to the summary overload of PopulateGameHistory.
			JsonData report = JsonMapper.ToObject (data);

			//globalData listing
			double pCs = (double)report["playedChips"];
			double wCs = (double)report["winChips"];
			double claimedC = (double)report["claimedChips"];
			double unclaimedC = (double)report["unClaimedChips"];
			double comm = (double)report["stokezPoints"];
			double ntpC = (double)report["ntp"];
			PopulateGameHistory(pCs,wCs,claimedC, unclaimedC, comm, ntpC);
			reportViewBtn.interactable = true;
			reportViewBtn.interactable = true;
		}
		/// <summary>
		/// Maps indexes 0 to 4 to room codes; any other index returns an empty string.
		/// </summary>
		string GameRoomName(int index){
			string name = string.Empty;
			switch (index) {
			case 0:
				name = "TC1";
				break;
			case 1:
				name = "DC1";
				break;
			case 2:
				name = "STW1";
				break;
			case 3:
				name = "JJ1";
				break;
			case 4:
				name = "AB1";
				break;
			}
			return name;
		}
		/// <summary>
		/// Yields one frame and does nothing else.
		/// </summary>
		IEnumerator loadDataGH(){
			yield return null;
		}
		#endregion
		/// <summary>
		/// Summary overload: stores the report totals and writes them to the report Text fields.
		/// </summary>
		private void PopulateGameHistory(double playC, double winC, double claimedC, double unclaimedC, double commC, double ntpC){
			playTotal = playC;
			wonTotal = winC;
			endPTotal = 0;
			commiTotal = commC;
			totalClaim = claimedC;
			totalUnclaim = unclaimedC;

			totalNtp = ntpC;
			totalNtpPer = 0;

			// The end point and NTP are recomputed here, replacing the ntpC argument. Example:
			// play 1000, claim 600, commission 50 gives end 400, NTP 350 and NTP% 35.
			endPTotal = (playTotal - totalClaim);
			totalNtp = endPTotal - commiTotal;
			// Guards against a zero play total so the percentage shows 0 instead of dividing by
			// zero.
			totalNtpPer = playTotal == 0 ? 0 : (totalNtp * 100) / playTotal;

			userName.text = GameController.Instance.userName;
			bet.text = playTotal.ToString ("F");
			win.text = wonTotal.ToString ("F");
			endPoint.text = endPTotal.ToString ("F");
			commi.text = commiTotal.ToString("F");
			claim.text = totalClaim.ToString ("F");
			unclaim.text = totalUnclaim.ToString ("F");
			ntp.text = totalNtp.ToString ("F");
			ntpPer.text = totalNtpPer.ToString("F");

			reportBtn.interactable = true;
		}
		/// <summary>
		/// Sends the two calendar dates as the range, hides each calendar's first child, and reuses
		/// loadReportData to refresh the summary.
		/// </summary>
		public void OnViewReportPresed(){
			gameS.PlayMusic (Music.INFO);
			reportViewBtn.interactable = false;
			string serverUrlR = "http://203.0.113.10:8090/gameserver/";
			reportCalender0.transform.GetChild (0).gameObject.SetActive (false);
			reportCalender1.transform.GetChild (0).gameObject.SetActive (false);
			string fDate = reportCalender0.date;    
			string tDate = reportCalender1.date;
			string url = string.Empty;

			url = serverUrlR + "playerGames?username=" + GameController.Instance.userName + "&fromDate=" + fDate + "&toDate=" + tDate;

			WWW urlP = new WWW (SFSConnect.Url(url));
			StartCoroutine (loadReportData(urlP));
		}

		/// <summary>
		/// Builds the report text from the last stored totals and only writes it to the Unity log;
		/// it sends nothing anywhere.
		/// </summary>
		public void PrintReport(){
			dateF = reportCalender0.dateM;
			dateT = reportCalender1.dateM;
			reportData = "      RETAILER SALE REPORT\n" + 
				"Retailer Name : " + GameController.Instance.userName + "\n" + 
				"From Date : " + dateF + "\n" + 
				"To Date : " + dateT + "\n" + 
				"Sale Point : " + playTotal + "\n" + 
				"Win Point : " + wonTotal + "\n" + 
				"Claim Point : " + totalClaim + "\n" + 
				"Commi Point : " + commiTotal + "\n"+ 
				"NTP Point : " + totalNtp +"\n";
			UnityEngine.Debug.Log ("              For Amusement Only\n" + "\t   " + "PLAY JACKPOT" + "\n" + reportData);
		}


		#region SORTING
		/// <summary>
		/// Bubble sort in place by numeric seat number; it returns the same list it was given.
		/// </summary>
		public List<Bets> Sort(List<Bets> a){
			int i;
			// Each outer pass moves the largest remaining seat to the end, so the inner loop stops
			// i places short of the end.
			for (i = 1; i <= a.Count; i++) {
				for (int j = 0; j < a.Count-i; j++) {
					if (ParseStrin (a [j].seatNo) > ParseStrin (a[j+1].seatNo)) {
						Bets temp = a[j];
						a [j] = a [j + 1];
						a [j + 1] = temp;
					}
				}
			}
			return a;
		}
		/// <summary>
		/// A seat string that is not a number parses to 0 and sorts to the front.
		/// </summary>
		int ParseStrin(string data){
			int result;
			int.TryParse (data, out result);
			return result;
		}
		#endregion

		/// <summary>
		/// Hides the panel until one of the tab handlers turns it back on.
		/// </summary>
		public void Init() {
			this.gameObject.SetActive(false);
		}

		//Result History Processing
		void Start () 
		{
			// Wires both pagers once. RemoveAllListeners clears listeners added from script first,
			// so running this again does not stack duplicate handlers.
			resultLoadingPanel.SetActive (false);

			// add a funtion when the button is clicked
			blocker.SetActive(false);
			increaseBtn.onClick.RemoveAllListeners ();
			decreaseBtn.onClick.RemoveAllListeners ();
			increaseBtn.onClick.AddListener (delegate
				{ ChangeReportPage (true); });
			decreaseBtn.onClick.AddListener (delegate { ChangeReportPage (false); });

			//Result Page

			// add a funtion when the button is clicked
			resultBlocker.SetActive(false);
			resultIncreaseBtn.onClick.RemoveAllListeners ();
			resultDecreaseBtn.onClick.RemoveAllListeners ();
			resultIncreaseBtn.onClick.AddListener (delegate
				{ ChangeResultPage (true); });
			resultDecreaseBtn.onClick.AddListener (delegate { ChangeResultPage (false); });
		}
		/// <summary>
		/// Steps the game history page by 100 entries and fetches that page; loadData then rebuilds
		/// the rows and sets the arrow buttons.
		/// </summary>
		public void ChangeReportPage(bool increase){
			DateTime unixBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan dateDiff = currentTime - unixBase;
			string unixTime = dateDiff.TotalMilliseconds.ToString("####");

			string time = dateDiff.TotalMilliseconds.ToString("####");
			if (increase == true)
			{
				// Moves forward only from a page between 1 and totalPages minus 1. On page 0
				// neither branch runs, so the same offset is requested again.
				if(currentpageNumber < totalPages && currentpageNumber > 0){
					currentOffset = currentOffset + 100;
					currentpageNumber += 1;
				}
			} else
			{

				if(currentpageNumber > 0 && currentpageNumber <= totalPages){
					Debug.Log(""+currentpageNumber + " page no "+ totalCurrentEntry);
					currentOffset = currentOffset - 100;
					currentpageNumber -= 1;
				}

			}
			// Turns the blocker on after starting the request, and loadData turns it off on both
			// success and error.
			string serverUrlGH = "http://203.0.113.10:8090/gameserver/";
			String url = serverUrlGH + "index?username=" + GameController.Instance.userName + "&gameName="+"AB1" +"&offset="+currentOffset;
			Debug.Log (url);
			WWW urlP = new WWW (SFSConnect.Url(url));
			StartCoroutine (loadData(urlP));
			blocker.SetActive(true);
		}

		/// <summary>
		/// Uses the same page bounds and currentOffset as the history pager, but the offset is not
		/// sent. The request asks for today's games at the current UTC time.
		/// </summary>
		public void ChangeResultPage(bool increase){
			DateTime unixBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan dateDiff = currentTime - unixBase;
			string unixTime = dateDiff.TotalMilliseconds.ToString("####");

			string time = dateDiff.TotalMilliseconds.ToString("####");
			if (increase == true)
			{
				if(currentpageNumber < totalPages && currentpageNumber > 0){
					currentOffset = currentOffset + 100;
					currentpageNumber += 1;
				}
			} else
			{

				if(currentpageNumber > 0 && currentpageNumber <= totalPages){
					Debug.Log(""+currentpageNumber + " page no "+ totalCurrentEntry);
					currentOffset = currentOffset - 100;
					currentpageNumber -= 1;
				}

			}
			// Invariant culture keeps the timestamp layout the same on every device locale, for
			// example 2024-01-05 13:07:09.123 shape.
			string strFdt = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			String urlT = "http://203.0.113.10:8090/gameserver/listTodayGames?username=" + GameController.Instance.userName + "&game="+"AB1"+"&time="+strFdt;
			Debug.Log (urlT);
			WWW urlP = new WWW (SFSConnect.Url(urlT));
			StartCoroutine (loadResult(urlP));
			resultBlocker.SetActive(true);
		}

		/// <summary>
		/// Shows the rules tab with the help background; like every tab except report, it
		/// re-enables the report button.
		/// </summary>
		public void OnRulesPressed() {
			gameS.PlayMusic (Music.INFO);

			if (infoBG) {
				infoBG.sprite = helpBG;
			}

			if (buttonBG) {
				buttonBG.transform.localPosition = new Vector3(rulesBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
			}

			// Undoes the lock the report summary sets on the report button when it fills.
			reportBtn.interactable = true;

			rulesBtn.GetComponent<Animator> ().enabled = false;

			rulesBtn.GetComponent<Image>().sprite = normalSprite;
			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			historyBtn.GetComponent<Image>().sprite = pressedSprite;
			resultBtn.GetComponent<Image>().sprite = pressedSprite;
			paySlipBtn.GetComponent<Image>().sprite = pressedSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = true;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;

			historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

			// play music
			gameS.PlayMusic (Music.INFO);

			// turn on object
			this.gameObject.SetActive (true);

			TabsActivate (true, false, false, false, false);
		}

		/// <summary>
		/// Shows the payslip tab and rebuilds its three strips from the current bets through
		/// PreparePayslip.
		/// </summary>
		public void OnPayCheckPressed() {
			gameS.PlayMusic (Music.INFO);

			if (buttonBG) {
				buttonBG.transform.localPosition = new Vector3(paySlipBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
			}

			paySlipBtn.GetComponent<Animator> ().enabled = false;

			rulesBtn.GetComponent<Image>().sprite = pressedSprite;
			historyBtn.GetComponent<Image>().sprite = pressedSprite;
			resultBtn.GetComponent<Image>().sprite = pressedSprite;
			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			paySlipBtn.GetComponent<Image>().sprite = normalSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = true;

			rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

			this.gameObject.SetActive (true);

			TabsActivate (false, true, false, false, false);

			// Runs after TabsActivate, so the containers are already active when the slots are
			// created.
			PreparePayslip();
		}
		/// <summary>
		/// Same as jsonDataParse; used by the history and result coroutines after the request has
		/// finished.
		/// </summary>
		private string jsonData(WWW url){
			string result;
			if (url.isDone) {
				result = url.text;
			} else {
				result = "not loaded";
			}
			return result;
		}
		#region LOAD DATA
		/// <summary>
		/// Waits for a history page, parses every game into GameController.Instance.gameHistory,
		/// sets paging, then redraws the list.
		/// </summary>
		IEnumerator loadData(WWW url){
			while (!url.isDone) {
				yield return null;
			};
			data = jsonData(url);
			// On an error it drops both overlays and stops, leaving the old list and page controls
			// as they were.
			if (!string.IsNullOrEmpty (url.error)) {
				url.Dispose ();
				blocker.SetActive(false);
				gameHistoryloadingPanel.SetActive (false);
				yield break;
			}
			url.Dispose ();
			JsonData dataobj = JsonMapper.ToObject (data);

			// The shared list is cleared before parsing, so DetailsPressed indexes only into the
			// page just loaded.
			GameController.Instance.gameHistory.Clear();
			totalCurrentEntry = 0;

			JsonData historyData = dataobj ["data"];
			int totalEntrys = (int)dataobj ["totalCount"];
			totalPages = 0;
			Debug.Log(totalEntrys + " total entrys");

			
			// Works out the page count at 100 per page, rounding up. For example 250 entries give
			// 3 pages, 200 give 2 and 0 give 0.
			while (totalEntrys > 100) {
				totalPages++;
				totalEntrys-= 100;
			}
			if (totalEntrys > 0) {
				totalPages++;
			}

			// Each game's values are cast straight from the JSON, so every field listed must be
			// present in the response.
			for (int i = 0; i < historyData.Count; i++) {
				#region Receive_Data
				//globalData listing
				int pCs = (int)historyData [i]["playedChips"];
				int wCs = (int)historyData [i]["winChips"];
				int gameIdd = (int)historyData [i]["gameId"];
				int PSV = (int)historyData [i]["bonusSpinVal"];
				string LN = (string)historyData [i]["luckyNo"];
				int spoint = (int)historyData [i]["startChips"];
				int ePoint = (int)historyData [i]["endChips"];
                #endregion
				//bets key
				List<Bets> BS = new List<Bets>();
				List<Bets> BD = new List<Bets>();
				List<Bets> BT = new List<Bets>();

				#region SINGLE DIGIT / DUMMY VARIABLE
				// Splits the game id in half and inserts "AB". For example 123456 becomes
				// 123AB456, and 12345 becomes 12AB345 because the first half is rounded down.
				string gId = gameIdd.ToString ();
				int halfLength = gId.Length / 2;
				string Gfirst = gId.Substring (0, halfLength);
				string Gsecond = gId.Substring (halfLength, gId.Length - halfLength);
				gId = Gfirst + "AB" + Gsecond;
				int win = pCs - wCs;
				#endregion

				#region SORTING_BETS
				//sorting bets 
				for (int z = 0; z < historyData [i]["bets"].Count; z++) {
					#region inner_bets_data
					string seatNo = (string)historyData [i]["bets"] [z]["seatNo"];
					int chips = (int)historyData [i]["bets"] [z]["chips"];
					double prize = (double)historyData [i]["bets"] [z]["prize"];
					#endregion
					Bets bs = new Bets(seatNo, chips, prize);
					// Bets are grouped by seat length 1, 2 or 3; seats of any other length are
					// dropped.
					if(seatNo.Length == 1){
						BS.Add (bs);
					}else if (seatNo.Length == 2){
						BD.Add (bs);
					}else if(seatNo.Length == 3){
						BT.Add (bs);
					}
				}
				// Each group is sorted in place by the sort method below before it is stored.
				sort (BS);
				sort (BD);
				sort (BT);
				#endregion

				//sorting groupBets
				#region HALF_BET
				List<GroupBets> GroupBets = new List<GroupBets> ();
				// Group bets are kept in server order with their group name and seat;
				// DetailsPressed shows them as card sprites.
				for (int j = 0; j < historyData [i]["groupBets"].Count; j++) {
					#region inner_group_bets_data
					string gsName = (string)historyData [i]["groupBets"] [j]["group"];
					string seat = (string)historyData [i]["groupBets"] [j]["seatNo"];
					int chips = (int)historyData [i]["groupBets"] [j]["chips"];
					double prize = (double)historyData [i]["groupBets"] [j]["prize"];
					#endregion
					GroupBets gB = new GroupBets (gsName, seat, chips, prize);
					GroupBets.Add (gB);
				}
				#endregion

				GameHistory gh = new GameHistory(pCs, wCs, gId, PSV, LN, BS, BD, BT, GroupBets, spoint, ePoint);
				GameController.Instance.gameHistory.Add(gh);
			}

			// Arrow state for this page: on page 1 only next is enabled when more pages exist, a
			// single page disables both, the last page enables only previous, and any page in
			// between enables both.
			if (GameController.Instance.gameHistory.Count > 0) {
				pageNumberTxt.text = currentpageNumber.ToString();
				if (currentpageNumber == 1 && totalPages > 1) {
					decreaseBtn.interactable = false;
					increaseBtn.interactable = true;
				} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
					decreaseBtn.interactable = false;
					increaseBtn.interactable = false;
				} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
					decreaseBtn.interactable = true;
					increaseBtn.interactable = false;
				} else {
					decreaseBtn.interactable = true;
					increaseBtn.interactable = true;
				}
			}else{
				decreaseBtn.interactable = false;
				increaseBtn.interactable = false;
				pageNumberTxt.text = "0";
			}
			// The list is rebuilt only on success, after paging and the page label are set.
			blocker.SetActive(false);
			PrepareGameHistory();
		}
		#endregion

		//SORTING BETS
		public List<Bets> sort(List<Bets> a){
			// Bubble sort in place. A seat starting with A or B is compared by its second
			// character as a digit; any other seat is parsed as a whole number, so mixed or
			// non-numeric seats make int.Parse throw.
			int i;
			for (i = 1; i <= a.Count; i++) {
				for (int j = 0; j < a.Count-i; j++) {
					//check for main bets
					if (a [j].seatNo.Substring (0, 1) == "A" || a [j].seatNo.Substring (0, 1) == "B") {
						if (int.Parse (a [j].seatNo.Substring (1, 1)) > int.Parse (a [j + 1].seatNo.Substring (1, 1))) {
							Bets temp = a [j];
							a [j] = a [j + 1];
							a [j + 1] = temp;
						}
					} else {
						if (int.Parse (a [j].seatNo) > int.Parse (a [j + 1].seatNo)) {
							Bets temp = a [j];
							a [j] = a [j + 1];
							a [j + 1] = temp;
						}
					}
				}
			}
			return a;
		}
		/// <summary>
		/// Receives the row name from a history row click, such as "3H", and enables Details for
		/// it.
		/// </summary>
		internal void GHClicked(string a)
		{
			selectedTicket = a;
			detailsBtn.interactable = true;
		}
		/// <summary>
		/// Shows the history tab with the overlay on and requests the first history page with no
		/// offset.
		/// </summary>
		public void OnHistoryPressed() {
			gameS.PlayMusic (Music.INFO);
			// Positions the highlight using world position, unlike the other tabs, which use local
			// position.
			if (buttonBG) {
				buttonBG.transform.position = new Vector3(historyBtn.transform.position.x, buttonBG.transform.position.y, 0);
			}
			reportBtn.interactable = true;

			gameHistoryloadingPanel.SetActive (true);
			DateTime unixBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			DateTime currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan dateDiff = currentTime - unixBase;
			string unixTime = dateDiff.TotalMilliseconds.ToString("####");

			string time = dateDiff.TotalMilliseconds.ToString("####");

			historyBtn.GetComponent<Animator> ().enabled = false;

			historyBtn.GetComponent<Image>().sprite = normalSprite;
			rulesBtn.GetComponent<Image>().sprite = pressedSprite;
			resultBtn.GetComponent<Image>().sprite = pressedSprite;
			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			paySlipBtn.GetComponent<Image>().sprite = pressedSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = true;
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;

			rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

			this.gameObject.SetActive(true);

			TabsActivate (false, false, true, false, false);

			// No offset is sent, and currentpageNumber is not reset here, so the page label shows
			// whatever value paging last left.
			var url = "http://203.0.113.10:8090/gameserver/" + "index?username=" + GameController.Instance.userName + "&gameName="+"AB1";
			WWW urlP = new WWW (SFSConnect.Url(url));
			StartCoroutine (loadData(urlP));
		}


		/// <summary>
		/// Fetches results for the single calendar date, sent as both fromDate and toDate, along
		/// with the current UTC time.
		/// </summary>
		public void viewResultPressed(bool history){
			gameS.PlayMusic (Music.INFO);
			resultViewBtn.interactable = false;
			resultLoadingPanel.SetActive (true);
			string serverUrlR = "http://203.0.113.10:8090/gameserver/";
			string fDate = resultCalendar.date;
			resultCalendar.transform.GetChild (0).gameObject.SetActive (false);
			string strFdt = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			String urlT = serverUrlR+"listTodayGames?username=" + GameController.Instance.userName + "&game=" + "AB1" + "&fromDate="+ fDate +"&toDate="+fDate+ "&time="+strFdt;
			WWW urlP = new WWW (SFSConnect.Url(urlT));
			StartCoroutine (loadResult(urlP));
		}

        #region LOAD RESULT
        /// <summary>
        /// Parses an array of draws into resulthistory and redraws the result list; the list is
        /// cleared before the error check, so a failed request leaves it empty in memory.
        /// </summary>
        IEnumerator loadResult(WWW url){
			while (!url.isDone) {
				yield return null;
			}
			Debug.Log (url.url);
			resulthistory.Clear ();
			data = jsonData(url);
			if (!string.IsNullOrEmpty (url.error)) {
				url.Dispose ();
				resultBlocker.SetActive (false);
				resultLoadingPanel.SetActive (false);
				resultViewBtn.interactable = true;
				yield break;
			}
			url.Dispose ();
			JsonData dataobj = JsonMapper.ToObject (data);

			for (int i = 0; i < dataobj.Count; i++) {
				#region RECIEVE_VARIABLES
				string drawTime = (string)dataobj [i] ["spinTime"];
				string LN = (string)dataobj [i] ["luckyNo"];
				int PSV = (int)dataobj [i] ["bonusSpinVal"];
				string rs;
				// A bonus value of 1 is shown as "N" and any other value as value plus "X", for
				// example 3 becomes "3X".
				if (PSV == 1) {
					rs = "N";
				} else {
					rs = PSV + "X";
				}
                #endregion

                ResultHistory obj = new ResultHistory(drawTime, LN, rs);
				resulthistory.Add(obj);
			}
			PrepareResultHistory();

			// Same arrow rules as loadData, applied to the result pager with the shared page
			// counters.
			if (resulthistory.Count > 0) {
				resultPageNumberTxt.text = currentpageNumber.ToString();
				if (currentpageNumber == 1 && totalPages > 1) {
					resultDecreaseBtn.interactable = false;
					resultIncreaseBtn.interactable = true;
				} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
					resultDecreaseBtn.interactable = false;
					resultIncreaseBtn.interactable = false;
				} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
					resultDecreaseBtn.interactable = true;
					resultIncreaseBtn.interactable = false;
				} else {
					resultDecreaseBtn.interactable = true;
					resultIncreaseBtn.interactable = true;
				}
			}else{
				resultDecreaseBtn.interactable = false;
				resultIncreaseBtn.interactable = false;
				resultPageNumberTxt.text = "0";
			}
			resultBlocker.SetActive (false);
			resultViewBtn.interactable = true;
		}
		#endregion

		/// <summary>
		/// Resets the calendar and loads today's results. The request starts before the buttons are
		/// restyled, but the coroutine cannot finish before the next frame.
		/// </summary>
		public void OnResultPressed() {
			resultCalendar.Reset ();
			gameS.PlayMusic (Music.INFO);
			resultViewBtn.interactable = false;
			if (infoBG) {
				infoBG.sprite = historyBG;
			}

			if (buttonBG) {
				buttonBG.transform.localPosition = new Vector3(resultBtn.transform.localPosition.x, buttonBG.transform.localPosition.y, 0);
			}

			reportBtn.interactable = true;

			// The loading overlay is cleared by PopulateResultHistory on success and by loadResult
			// on error.
			resultLoadingPanel.SetActive (true);
			TabsActivate (false, false, false, true, false);
			string strFdt = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			String urlT = "http://203.0.113.10:8090/gameserver/"+"listTodayGames?username=" + GameController.Instance.userName + "&game=" + "AB1" + "&time="+strFdt;

			WWW url = new WWW(SFSConnect.Url(urlT));
			StartCoroutine(loadResult(url));


			resultBtn.GetComponent<Animator> ().enabled = false;

			paySlipBtn.GetComponent<Image>().sprite = pressedSprite;
			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			rulesBtn.GetComponent<Image>().sprite = pressedSprite;
			historyBtn.GetComponent<Image>().sprite = pressedSprite;
			resultBtn.GetComponent<Image>().sprite = normalSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = true;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;

			rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			historyBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
		}

		/// <summary>
		/// Opens the panel on the history tab with Details disabled and the details view hidden
		/// until a row is clicked.
		/// </summary>
		public void OnInfoPressed() {
			reportBtn.interactable = true;
			historyBtn.GetComponent<Animator> ().enabled = false;

			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			rulesBtn.GetComponent<Image>().sprite = pressedSprite;
			historyBtn.GetComponent<Image>().sprite = normalSprite;
			resultBtn.GetComponent<Image>().sprite = pressedSprite;
			paySlipBtn.GetComponent<Image>().sprite = pressedSprite;

			rulesBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			historyBtn.GetComponent<InfoPanelBtnAB>().selected = true;
			resultBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			reportBtn.GetComponent<InfoPanelBtnAB>().selected = false;
			paySlipBtn.GetComponent<InfoPanelBtnAB>().selected = false;

			rulesBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			resultBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			paySlipBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();
			reportBtn.GetComponent<InfoPanelBtnAB>().PlayAnim();

			this.gameObject.SetActive(true);
			detailsBtn.interactable = false;
			TabsActivate (false, false, true, false, false);
			betDetailsTab.SetActive (false);
			// Repeats the history styling and performs the actual fetch, so the steps above only
			// set up the details state.
			OnHistoryPressed ();
		}

		/// <summary>
		/// Hides the whole panel; the tab contents and loaded data stay in place for the next time
		/// it opens.
		/// </summary>
		public void OnCloseInfoDialog() {
			gameS.PlayMusic (Music.INFO);
			this.gameObject.SetActive(false);
		}
		/// <summary>
		/// Shows every bet of the clicked game in the details tab, rebuilding its rows each time.
		/// </summary>
		public void DetailsPressed(){
			gameS.PlayMusic (Music.INFO);
			betDetailsTab.SetActive (true);
			ClearGameHistory(betDetailsConstant);
			int i = 0;
			Vector2 perhistory = new Vector2 (644f, 50f);
			List<GameObject> allBetD = new List<GameObject>();
			int n = 0;
			// Takes the row index from the name by dropping its trailing "H": "3H" gives 3 and
			// "12H" gives 12. Names of any other length leave n at 0, so the first game is shown.
			if (selectedTicket.Length == 2) {
				int.TryParse (selectedTicket.Substring (0, 1), out n);
			} else if (selectedTicket.Length == 3) {
				int.TryParse (selectedTicket.Substring (0, 2), out n);
			} else if (selectedTicket.Length == 4) {
				int.TryParse (selectedTicket.Substring (0, 3), out n);
			} else if (selectedTicket.Length == 5) {
				int.TryParse (selectedTicket.Substring(0,4), out n);
			}
			Debug.Log (n+"selected bet");
			// The content height is based on the bet counts of game n; that game must exist in
			// gameHistory, or the index throws.
			betDetailsConstant.transform.GetChild (0).GetChild (0).GetComponent<RectTransform>().sizeDelta = new Vector2(perhistory.x,perhistory.y * ((GameController.Instance.gameHistory[n].BetS.Count+GameController.Instance.gameHistory [n].BetD.Count+GameController.Instance.gameHistory [n].BetT.Count) * 36 + (GameController.Instance.gameHistory[n].GroupBs.Count + GameController.Instance.gameHistory [n].GroupBs.Count * 35))); 
			betDetailsConstant.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
			// Single, double and triple bets are laid out in turn with one running counter i, so
			// all rows form a single column.
			foreach (Bets bets in GameController.Instance.gameHistory[n].BetS) {
				GameObject betD = Instantiate (BetDetailsItem);

				betD.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
				string betType = string.Empty;
				if (bets.seatNo.Length == 1) {
					betType = "Single : ";
				} else if (bets.seatNo.Length == 2) {
					betType = "Double : ";
				} else if (bets.seatNo.Length == 3) {
					betType = "Triple :";
				}
				betD.transform.GetChild (0).GetComponent<Text> ().text = betType+bets.seatNo;
				betD.transform.GetChild (1).GetComponent<Text> ().text = bets.chips.ToString();
				betD.transform.GetChild (2).GetComponent<Text> ().text = bets.prize.ToString ();
				betD.name = bets.seatNo+"D";
				allBetD.Add (betD);
				betD.transform.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				// Row i is placed at y = -(i*height + i*10 + 20). With a 50-high row, row 2 sits
				// at -140.
				betD.transform.localPosition = new Vector3 (322,-((i * betD.GetComponent<RectTransform>().sizeDelta.y) + (i * 10) + 20),0);
				i++;
			}
			foreach (Bets bets in GameController.Instance.gameHistory[n].BetD) {
				GameObject betD = Instantiate (BetDetailsItem);
				betD.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
				string betType = string.Empty;
				if (bets.seatNo.Length == 1) {
					betType = "Single : ";
				} else if (bets.seatNo.Length == 2) {
					betType = "Double : ";
				} else if (bets.seatNo.Length == 3) {
					betType = "Triple :";
				}
				betD.transform.GetChild (0).GetComponent<Text> ().text = betType + bets.seatNo;
				betD.transform.GetChild (1).GetComponent<Text> ().text = bets.chips.ToString();
				betD.transform.GetChild (2).GetComponent<Text> ().text = bets.prize.ToString ();
				betD.name = bets.seatNo+"D";
				allBetD.Add (betD);
				betD.transform.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				betD.transform.localPosition = new Vector3 (322,-((i * betD.GetComponent<RectTransform>().sizeDelta.y) + (i * 10) + 20),0);
				i++;
			}
			foreach (Bets bets in GameController.Instance.gameHistory[n].BetT) {
				GameObject betD = Instantiate (BetDetailsItem);
				betD.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
				string betType = string.Empty;
				if (bets.seatNo.Length == 1) {
					betType = "Single : ";
				} else if (bets.seatNo.Length == 2) {
					betType = "Double : ";
				} else if (bets.seatNo.Length == 3) {
					betType = "Triple :";
				}
				betD.transform.GetChild (0).GetComponent<Text> ().text = betType + bets.seatNo;
				betD.transform.GetChild (1).GetComponent<Text> ().text = bets.chips.ToString();
				betD.transform.GetChild (2).GetComponent<Text> ().text = bets.prize.ToString ();
				betD.name = bets.seatNo+"D";
				allBetD.Add (betD);
				betD.transform.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				betD.transform.localPosition = new Vector3 (322,-((i * betD.GetComponent<RectTransform>().sizeDelta.y) + (i * 10) + 20),0);
				i++;
			}
			// Group bet rows show a sprite from JJResultProcess in their first child in place of
			// the label text.
			foreach(GroupBets bets in GameController.Instance.gameHistory[n].GroupBs){
				GameObject betD = Instantiate (BetDetailsItem);
				betD.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
				betD.transform.GetChild (0).GetComponent<Image> ().sprite = JJResultProcess (bets.seatNo);
				betD.transform.GetChild (1).GetComponent<Text> ().text = bets.chips.ToString();
				betD.transform.GetChild (2).GetComponent<Text> ().text = bets.prize.ToString ();
				betD.name = bets.seatNo+"D";
				allBetD.Add (betD);
				betD.transform.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				betD.transform.localPosition = new Vector3 (322,-((i * betD.GetComponent<RectTransform>().sizeDelta.y) + (i * 10) + 20),0);
				i++;
			}
		}
		/// <summary>
		/// Rebuilds the three payslip strips from gameS.seatBetDict, which maps each seat to the
		/// chips placed on it.
		/// </summary>
		private void PreparePayslip() {
			ClearPayslip(singlePaySlipCont);
			ClearPayslip(doublePaySlipCont);
			ClearPayslip(triplePaySlipCont);

			LinkedList<PayslipSlot> sA = new LinkedList<PayslipSlot>();
			LinkedList<PayslipSlot> sB = new LinkedList<PayslipSlot>();
			LinkedList<PayslipSlot> triple = new LinkedList<PayslipSlot>();
			GameController gameC = GameController.Instance;
			Dictionary<string, int> slots = gameS.seatBetDict;
			// Two-character seats starting with "A" go to the first strip, other two-character
			// seats to the second, three-character seats to the third, and any other length is
			// skipped.
			foreach (string key in slots.Keys) {
				int chips = slots [key];
				// The prize is chips times the betPriceMap value for the seat length. For example
				// 10 chips with a map value of 9 gives 90.
				int oddsAmount = gameC.betPriceMap [key.Length];
				PayslipSlot slot = new PayslipSlot (key, chips, chips * oddsAmount);
				switch (key.Length) {
				case 2:
					if (key.Substring(0,1) == "A") {
						sA.AddLast (slot);
					}else{
						sB.AddLast (slot);
					}
					break;
				case 3:
					triple.AddLast (slot);
					break;
				}
			}
			// The two-character strips sort by their second character, and the third strip by the
			// whole seat, so each character used must be a digit or Convert.ToInt32 throws.
			List<PayslipSlot> sASort = sA.OrderBy (t => Convert.ToInt32 (t.seat.Substring(1,1))).ToList();
			List<PayslipSlot> sBSort = sB.OrderBy (t => Convert.ToInt32 (t.seat.Substring(1,1))).ToList();
			List<PayslipSlot> tripleSort = triple.OrderBy (t => Convert.ToInt32 (t.seat)).ToList ();
			PopulatePaySlip (sASort, 1);
			PopulatePaySlip (sBSort, 2);
			PopulatePaySlip (tripleSort, 3);
		}

		/// <summary>
		/// Sets each tab to its flag and skips any tab not assigned. The bet details tab is not
		/// handled here and is switched on its own.
		/// </summary>
		private void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report) {
			if (rulesTab) {
				rulesTab.SetActive (rules);
			}
			if (payCheckTab) {
				payCheckTab.SetActive (payCheck);
			}
			if (historyTab) {
				historyTab.SetActive (history);
			}
			if (resultTab) {
				resultTab.SetActive (result);
			}
			if (reportPanel) {
				reportPanel.SetActive (report);
			}
		}

		/// <summary>
		/// Destroy takes effect at the end of the frame, so the children can be destroyed while the
		/// loop is still iterating them.
		/// </summary>
		private void ClearPayslip(GameObject payslipContainer) {
			if (payslipContainer) {
				foreach (Transform payslip in payslipContainer.transform.GetChild(0).GetChild(0)) {
					Destroy (payslip.gameObject);
				}		
			}
		}
		/// <summary>
		/// Clears the result rows and redraws them from resulthistory; loadResult calls it only on
		/// success.
		/// </summary>
		private void PrepareResultHistory(){
			ClearResultHistory (resultCont);
			PopulateResultHistory (resulthistory);
		}

		/// <summary>
		/// Unlike ClearPayslip there is no null check, so resultCont must be assigned.
		/// </summary>
		private void ClearResultHistory(GameObject resultConstant){
			foreach(Transform resulthistory in resultConstant.transform.GetChild(0).GetChild(0)){
				Destroy (resulthistory.gameObject);
			}
		}
		/// <summary>
		/// Clears the history rows and redraws them with the list overload of PopulateGameHistory.
		/// </summary>
		private void PrepareGameHistory() {
			ClearGameHistory (gameHistoryCont);

			PopulateGameHistory (GameController.Instance.gameHistory);		
		}

		/// <summary>
		/// Also used on betDetailsConstant by DetailsPressed; the container must have a child with
		/// its own child, because that grandchild holds the rows.
		/// </summary>
		private void ClearGameHistory(GameObject gameHistoryContainer) {
			foreach (Transform gameHistory in gameHistoryContainer.transform.GetChild(0).GetChild(0)) {
				Destroy (gameHistory.gameObject);
			}
		}
		//Result Populate
		public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section) {
			// Lays out one payslip strip horizontally; section 1, 2 or 3 picks the container, and
			// any other section leaves paySlipSlot null.
			int i = 0;
			Vector2 psperslip = new Vector2 (89,69);
			switch(section){
			case 1:
				// The strip's content width is 89 per slot, for example 4 slots give 356.
				singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(psperslip.x * payslipSlots.Count,psperslip.y);
				break;
			case 2:
				doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(psperslip.x * payslipSlots.Count,psperslip.y);
				break;
			case 3:
				triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(psperslip.x * payslipSlots.Count,psperslip.y);
				break;
			}
			foreach (PayslipSlot payslipSlot in payslipSlots) {
				GameObject paySlipSlot = null;
				switch(section){
				case 1:
					paySlipSlot = Instantiate (paySlipSlotPrefab);
					paySlipSlot.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
				case 2:
					paySlipSlot = Instantiate (paySlipSlotPrefab);
					paySlipSlot.transform.SetParent (doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
				case 3:
					paySlipSlot = Instantiate (paySlipSlotPrefab);
					paySlipSlot.transform.SetParent (triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
					break;
				}
				paySlipSlot.transform.Find ("NumberTxt").GetComponent<Text> ().text = payslipSlot.seat;
				paySlipSlot.transform.Find ("BetTxt").GetComponent<Text> ().text = payslipSlot.chip.ToString();
				paySlipSlot.transform.Find ("PrizeTxt").GetComponent<Text> ().text = payslipSlot.winPrize.ToString();
				paySlipSlot.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				// Slot i is placed at x = 20 + i*width + i*10. With an 80-wide slot, slot 2 sits
				// at x = 200.
				paySlipSlot.transform.localPosition = new Vector3 (20 + (i * paySlipSlot.GetComponent<RectTransform> ().sizeDelta.x) + (i * 10),-50,0);
				i++;
			}
		}

		//for populate Game history
		private void PopulateGameHistory(List<GameHistory> gameHistoryList) {
			// List overload: resets the running totals, lays out one row per game and writes the
			// page totals.
			int sno = 0;
			playTotal = 0;
			wonTotal = 0;
			endPTotal = 0;
			//for making content sizeButton
			Vector2 perhistory = new Vector2 (((RectTransform)gameHistoryCont.transform.GetChild(0).GetChild(0)).sizeDelta.x,50);
			Debug.Log ("count: " + gameHistoryList.Count);
			// The content height is 50*(count + count*10), which is 550 per game. For example 3
			// games give 1650.
			gameHistoryCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (perhistory.x, perhistory.y * (gameHistoryList.Count + (gameHistoryList.Count * 10)));  
			foreach (GameHistory gameHistory in gameHistoryList) {
				GameObject historyItem = Instantiate (gameHistoryPrefab);
				historyItem.transform.SetParent (gameHistoryCont.transform.GetChild(0).GetChild(0), false);     
				historyItem.GetComponent<RectTransform> ().sizeDelta = new Vector2 (875, 50);
				Debug.Log (gameHistory.playedChips.ToString());
				historyItem.transform.Find ("SNOTxt").GetComponent<Text> ().text = (sno + 1).ToString();
				historyItem.transform.Find ("GameIdTxt").GetComponent<Text> ().text = gameHistory.gameId;
				historyItem.transform.Find ("BetTxt").GetComponent<Text> ().text = gameHistory.playedChips.ToString("F");
				historyItem.transform.Find ("WonTxt").GetComponent<Text> ().text = gameHistory.winChips.ToString("F");
				historyItem.transform.Find ("ResultTxt").GetComponent<Text> ().text = gameHistory.luckyNo.ToString();

				// The balance is played minus won, and it is summed into endPTotal for the footer.
				double bal = gameHistory.playedChips - gameHistory.winChips;
				//totals
				playTotal += gameHistory.playedChips;
				wonTotal += gameHistory.winChips;
				endPTotal += bal;
				historyItem.transform.Find ("BalTxt").GetComponent<Text> ().text = bal.ToString();
				historyItem.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				// Each row is forced to 50 high, so row sno sits at y = -(sno*60). For example row
				// 3 sits at -180.
				historyItem.transform.localPosition = new Vector3 (-10,-((sno * historyItem.GetComponent<RectTransform> ().sizeDelta.y) + (sno * 10)),0);
				historyItem.name = sno + "H";
				// The lambda captures this row's object, so each click passes its own name, such
				// as "3H", for DetailsPressed to decode.
				historyItem.GetComponent<Button> ().onClick.AddListener (() => GHClicked (historyItem.name));
				sno++;
			}


			// Totals cover only the rows on the current page, not every game on the server.
			playTotalT.text = playTotal.ToString ("F");
			wonTotalT.text = wonTotal.ToString ("F");
			endPTotalT.text = endPTotal.ToString ("F");
			gameHistoryloadingPanel.SetActive (false);

		}
		private void PopulateResultHistory(List<ResultHistory> resultHis){
			int sno = 0;
			Vector2 perHistory = new Vector2 (743,70);
			// The content height is 70 per result and the scroll position is reset to the top;
			// rows are placed using the prefab's own height plus a 10 gap.
			resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(perHistory.x,perHistory.y * resultHis.Count);   
			resultCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().localPosition = new Vector3 (0,0,0);
			foreach (ResultHistory result in resultHis) {
				GameObject resultItem = Instantiate (resultPrefab);
				resultItem.transform.SetParent (resultCont.transform.GetChild(0).GetChild(0), false);
				resultItem.transform.Find ("Time").GetComponent<Text> ().text = result.date;
				resultItem.transform.Find ("Result").GetComponent<Text> ().text = result.result;
				resultItem.name = sno + "R";
				resultItem.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				resultItem.transform.localPosition = new Vector3 (0,-((sno * resultItem.GetComponent<RectTransform>().sizeDelta.y) + (sno * 10)),0);
				sno++;
			}
			resultLoadingPanel.SetActive (false);
		}
		/// <summary>
		/// Builds a sprite name from the first two characters of a seat. The first digit 0, 1 or 2
		/// gives J, Q or K, and the second digit 0 to 3 gives H, S, D or C, so "12" looks up "QD".
		/// </summary>
		Sprite JJResultProcess(string data){
			string rank =string.Empty;
			string suit =string.Empty;

			// Any other digit leaves that letter empty, so the name matches no sprite and the
			// method returns null.
			switch (data.Substring (0, 1)) {
			case "0":
				rank = "J";
				break;
			case "1":
				rank = "Q";
				break;
			case "2":
				rank = "K";
				break;
			}
			switch (data.Substring (1, 1)) {
			case "0":
				suit = "H";
				break;
			case "1":
				suit = "S";
				break;
			case "2":
				suit = "D";
				break;
			case "3":
				suit = "C";
				break;
			}
			Sprite resultSprite = null;
			// The loop does not stop on a match, so if two sprites share a name the last one wins.
			foreach(Sprite sprit in resultImages){
				if (sprit.name == (rank + suit)) {
					resultSprite = sprit;
				}
			}
			return resultSprite;
		}

		/// <summary>
		/// Destroys the payslip and history rows with the panel. The result and bet detail rows are
		/// not cleared here.
		/// </summary>
		private void OnDestroy() {
			ClearPayslip(singlePaySlipCont);
			ClearPayslip(doublePaySlipCont);
			ClearPayslip(triplePaySlipCont);

			ClearGameHistory(gameHistoryCont);
		}

	}
}
