/*
 * Drives an in-game info panel with tabs for rules, game history, daily results and a report,
 * switching which tab object is visible and which tab button shows the pressed sprite. The history
 * and result tabs request JSON over HTTP with WWW, wait for it in coroutines, and parse it with
 * LitJson into GameHistory or ResultHistory records. Game history lives in
 * GameController.Instance.gameHistory and is shown as clickable rows. Clicking a row stores its
 * name in selectedTicket, and DetailsPressed later turns that name back into a list index to show
 * that game's bets. Each populate step first destroys the rows under the container's grandchild
 * content transform, then instantiates prefabs, places them by hand and resizes the content rect
 * to fit.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameUtil;
using System.Linq;
using System;
using System.Globalization;
using SFSLitJson;

namespace EuropeanRoulette2
{
	public class InfoPanel_RT : MonoBehaviour {
		public GameObject rulesTab, historyTab,resultTab;
		public Report_RT reportPanel;
		[Header ("Calenders")]
		public CalendarController resultCalendar;
		[Space]
		public Button resultViewBtn;
		[Header ("Prefabs")]
		public GameObject gameHistoryPrefab,resultPrefab,BetDetailsItem;
		[Space]
		public GameObject gameHistoryCont,resultCont ,betDetailsConstant;
		public GameObject resultLoadingPanel, gameHistoryloadingPanel;
		public Button rulesBtn, historyBtn, resultBtn, detailsBtn, reportBtn;
		public Sprite pressedSprite, normalSprite; 
		public string selectedTicket;

		[Header("Roulette")]
		public Image infoBG;
		public Sprite historyBG, helpBG;

		/// <summary>
		/// Parsed rows from the latest result request. loadResult clears it before checking for an
		/// error, so after a failed request it is empty while the rows on screen stay as they were.
		/// </summary>
		private List<ResultHistory> resulthistory = new List<ResultHistory>();
		/// <summary>
		/// totalPages is set by loadData as the number of 200-entry pages in the server's
		/// totalCount.
		/// </summary>
		public int totalPages, currentpageNumber, totalCurrentEntry, currentOffset;
		/// <summary>
		/// Raw response text, shared by both coroutines and overwritten by whichever finishes last.
		/// </summary>
		string data;
		public Text playTotalT,wonTotalT,endPTotalT;
		/// <summary>
		/// Running sums rebuilt by PopulateGameHistory on every refresh and shown through the three
		/// Text fields above.
		/// </summary>
		double playTotal, wonTotal, endPTotal;

		private GameR gameS
		{
			// Looked up with GetComponentInParent on every access rather than cached, so the panel
			// must sit under a GameR in the hierarchy whenever music is played.
			get{ return GetComponentInParent<GameR>(); }
		}


		public Sprite[] resultImages;

		public void Init()
		{
			// Starts hidden; the tab handlers below activate the panel again when a tab is chosen.
			gameObject.SetActive(false);
		}

		void Start()
		{
			if (resultLoadingPanel) 
			{
				resultLoadingPanel.SetActive (false);
			}
		}



		public void OnRulesPressed()
		{
			if (infoBG) 
			{
				infoBG.sprite = helpBG;
			}
			// Each tab handler sets its own button to pressedSprite and the other tab buttons to
			// normalSprite, so exactly one tab looks selected. resultBtn is optional here and
			// checked before use.
			reportBtn.interactable = true;
			rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
			reportBtn.GetComponent<Image> ().sprite = normalSprite;
			historyBtn.GetComponent<Image> ().sprite = normalSprite;
			if (resultBtn) {
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
			}

			gameS.PlayMusic (Music.CHIPS);
			gameObject.SetActive (true);
			// The panel is activated before TabsActivate so the chosen tab object becomes visible
			// inside an active parent.
			TabsActivate (true, false, false, false,false);

		}
		public void OnPayCheckPressed()
		{
			rulesBtn.GetComponent<Image> ().sprite = normalSprite;
			historyBtn.GetComponent<Image> ().sprite = normalSprite;
			if (resultBtn) {
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
			}
			gameObject.SetActive(true);
			TabsActivate(false, true, false, false,false);
		}
		public void OnReportPressed()
		{
			if (reportPanel) 
			{
				// The report panel builds its own content; this handler only forwards the press
				// and updates the tab visuals.
				reportPanel.OnReportPressed ();
			}

			rulesBtn.GetComponent<Image> ().sprite = normalSprite;
			historyBtn.GetComponent<Image> ().sprite = normalSprite;
			if (resultBtn) {
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
			}
			reportBtn.GetComponent<Image>().sprite = pressedSprite;
			TabsActivate(false, false, false, false,true);
		}

		private string jsonData(WWW url)
		{
			// Falls back to the literal text "not loaded" when the request has not finished. Both
			// coroutines only call this after waiting for isDone.
			if (url.isDone) 
			{
				return url.text;
			}
			else
			{
				return "not loaded";
			}

		}

		IEnumerator loadData(WWW url)
		{

			// Polls once per frame until the request completes; the coroutine belongs to this
			// MonoBehaviour and stops if the object is disabled or destroyed.
			while (!url.isDone)
			{
				yield return null;
			}
			Debug.Log (url.url);
			data = jsonData (url);
			// On a request error the loading panel is hidden and the stored history is left
			// untouched, so the previous rows stay on screen.
			if (!string.IsNullOrEmpty (url.error)) {
				gameHistoryloadingPanel.SetActive (false);
				url.Dispose ();
				yield break;
			}
			url.Dispose ();
			JsonData jgame = JsonMapper.ToObject (data);
			// The shared history list is cleared only after a successful response, then rebuilt
			// from the "data" array.
			GameController.Instance.gameHistory.Clear ();
			totalCurrentEntry = 0;
			JsonData jitems = jgame ["data"];
			int totalEntrys = (int)jgame["totalCount"];
			totalPages = 0;
			Debug.Log (totalEntrys + " total entrys");
			// Ceiling division by a page size of 200. For example, a totalCount of 450 goes to 250
			// and then 50, giving 2 pages, and the leftover 50 adds a third; 400 gives 2 and 0
			// gives 0.
			while (totalEntrys > 200)
			{
				totalPages++;
				totalEntrys -= 200;
			}
			if (totalEntrys > 0)
			{
				totalPages ++;
			}
			// Each entry must carry playedChips, winChips, gameId, bonusSpinVal, luckyNo, bets and
			// groupBets. The casts throw if a field is missing or has a different JSON type.
			for (int i = 0; i < jitems.Count; i++) 
			{
				int PC = (int)jitems [i] ["playedChips"];
				int WC = (int)jitems [i] ["winChips"];
				int gameId = (int)jitems [i] ["gameId"];
				int PSV = (int)jitems [i] ["bonusSpinVal"];
				string LN =(string)jitems [i] ["luckyNo"];
				List<Bets> singles = new List<Bets> ();
				List<Bets> doubles = new List<Bets> ();
				List<Bets> triples = new List<Bets> ();


				string gameIdS = gameId.ToString();
				// Builds the displayed id by inserting "RT" at the midpoint of the numeric id. For
				// example, 12345 has length 5 and midpoint 2, giving "12" + "RT" + "345" =
				// "12RT345".
				int mid = gameIdS.Length/2;
				string part1  =gameIdS.Substring(0,mid);
				string part2  =gameIdS.Substring(mid,(gameIdS.Length - mid));
				gameIdS = part1 +"RT"+ part2;
				int correctLimit = PC - WC;
				for (int j = 0; j < jitems[i]["bets"].Count; j++) 
				{
					string seatNo = (string)jitems [i] ["bets"] [j] ["seatNo"];
					int chips = (int)jitems [i] ["bets"] [j] ["chips"];
					double prize = (double)jitems [i] ["bets"] [j] ["prize"];
					Bets b = new Bets (seatNo, chips, prize);
					// Bets are split by seatNo length into lists of 1, 2 and 3 characters. A bet
					// with any other length is dropped and never reaches the details view.
					if (seatNo.Length == 1)
					{
						singles.Add (b);
					}
					else if (seatNo.Length == 2) 
					{
						doubles.Add (b);
					}
					else if (seatNo.Length == 3) 
					{
						triples.Add (b);
					}
				}
				// Each list is sorted in place by numeric seat number, so DetailsPressed shows
				// singles, doubles and triples in ascending order.
				sort(singles);
				sort(doubles);
				sort(triples);
				List<GroupBets> tGroupB = new List<GroupBets> ();
				for (int k = 0; k < jitems[i]["groupBets"].Count; k++) 
				{
					string groupS= (string)jitems [i] ["groupBets"] [k] ["group"];
					string seatNo = (string)jitems [i] ["groupBets"] [k] ["seatNo"];
					int chips = (int)jitems [i] ["groupBets"] [k] ["chips"];
					double prize = (double)jitems [i] ["groupBets"] [k] ["prize"];
					// Group bets are kept in server order without sorting; their seatNo is later
					// turned into a card sprite by JJResultProcess.
					GroupBets tB = new GroupBets (groupS,seatNo, chips, prize);
					tGroupB.Add (tB);
				}
				GameHistory g = new GameHistory (PC,WC,gameIdS,PSV,LN,singles,doubles,triples,tGroupB);
				GameController.Instance.gameHistory.Add (g);
			}
			PrepareGameHistory ();
		}
		/// <summary>
		/// Bubble sort, ascending by int.Parse of seatNo. It changes the passed list in place and
		/// returns that same list. Every seatNo must parse as an integer or int.Parse throws. For
		/// example, seats "7", "3", "5" end as "3", "5", "7".
		/// </summary>
		public List<Bets> sort(List<Bets> allBets)
		{
			int i;
			Bets temp;
			for (i = 1; i <= allBets.Count; i++) 
			{
				for (int j = 0; j < allBets.Count-i; j++) 
				{
					if (int.Parse (allBets [j].seatNo) > int.Parse (allBets [j+1].seatNo)) 
					{
						temp = allBets [j];
						allBets [j] = allBets [j + 1];
						allBets [j + 1] = temp;
					}
				}
			}
			return allBets;
		}

		/// <summary>
		/// Called by a history row's click listener with the row's name, such as "4H".
		/// DetailsPressed relies on this having run first.
		/// </summary>
		internal void GHClicked(string name)
		{
			selectedTicket = name;
			detailsBtn.interactable = true;
		}

		public void OnHistoryPressed(bool useData)
		{
			reportBtn.interactable = true;
			// The loading panel stays visible until PopulateGameHistory hides it, or until
			// loadData hides it on a request error.
			gameHistoryloadingPanel.SetActive(true);
			System.DateTime epochStart = new System.DateTime(1970, 1, 1);
			System.DateTime today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
			System.TimeSpan tSpan = today - epochStart;
			string fromDate = tSpan.TotalMilliseconds.ToString("####");
			string toDate = tSpan.TotalMilliseconds.ToString("####");
			Debug.Log (fromDate + " " + toDate);

			infoBG.sprite = historyBG;
			gameS.PlayMusic (Music.CHIPS);
			gameObject.SetActive (true);
			TabsActivate (false,false, true,false,false);
			// The request carries the user name and this game's gameID. Any earlier request still
			// running keeps going, and whichever finishes last fills the list.
			string url = "http://203.0.113.4:8090/casinoserver/gameHistoryREST/index?username="+GameController.Instance.userName+"&gameName="+gameS.gameID;

			WWW jsonData = new WWW (SFSConnect.Url(url));

			StartCoroutine (loadData (jsonData));
		}


		public void viewResultPressed(bool history)
		{
			// The view button stays disabled until loadResult finishes, on success or on error,
			// which stops overlapping requests from this button.
			resultViewBtn.interactable = false;
			resultLoadingPanel.SetActive(true);
			// The same calendar date is sent as both fromDate and toDate, so the request covers
			// that single day.
			string fromD=resultCalendar.date;
			resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
			// The current UTC time is sent in a fixed invariant-culture format, so the query
			// string does not change with the device locale.
			string currentTimeS = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

			string url = "http://203.0.113.4:8090/casinoserver/listTodayGames?username="+GameController.Instance.userName+"&game=RT1&fromDate="+fromD+"&toDate="+fromD+"&time="+ currentTimeS;

			WWW jsonData = new WWW (SFSConnect.Url(url));

			StartCoroutine (loadResult (jsonData));
		}

		IEnumerator loadResult(WWW url)
		{

			while (!url.isDone)
			{
				yield return null;
			}
			Debug.Log (url.url);
			resulthistory.Clear ();
			data = jsonData (url);
			if (!string.IsNullOrEmpty (url.error)) {
				resultLoadingPanel.SetActive (false);
				resultViewBtn.interactable = true;
				url.Dispose ();
				yield break;
			}
			url.Dispose ();
			JsonData jgame = JsonMapper.ToObject (data);
			for (int i = 0; i < jgame.Count; i++) 
			{
				string drawTime = (string)jgame [i] ["spinTime"];
				string LN = (string)jgame [i] ["luckyNo"];
				int PSV = (int)jgame [i] ["bonusSpinVal"];
				string PSVV;
				if (PSV == 1) 
				{
					PSVV = "N";
				}
				else
				{
					PSVV = PSV + "X";
				}

				ResultHistory r = new ResultHistory (drawTime,LN,PSVV);
				resulthistory.Add (r);
			}
			PrepareResultHistory ();
			resultViewBtn.interactable = true;
			
		}

		public void OnResultPressed()
		{
			// Opening the tab resets the calendar and requests the default list, which sends no
			// date range, unlike viewResultPressed.
			resultCalendar.Reset();
			resultViewBtn.interactable = false;
			reportBtn.interactable = true;
			resultLoadingPanel.SetActive(true);
			TabsActivate(false, false, false,true,false);
			string url = string.Empty;



			string currentTimeS = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			url = "http://203.0.113.4:8090/casinoserver/listTodayGames?username="+GameController.Instance.userName+"&game=RT1&time="+ currentTimeS;



			WWW jsonData = new WWW (SFSConnect.Url(url));

			StartCoroutine (loadResult (jsonData));

			reportBtn.GetComponent<Image> ().sprite = normalSprite;
			rulesBtn.GetComponent<Image> ().sprite = normalSprite;
			historyBtn.GetComponent<Image> ().sprite = normalSprite;
			resultBtn.GetComponent<Image> ().sprite = pressedSprite;
		}

		public void OnInfoPressed()
		{
			reportBtn.interactable = true;
			gameObject.SetActive(true);
			// The info button opens the panel straight onto the history tab.
			OnHistoryPressed(false);
		}

		public void OnCloseInfoDialog()
		{
			gameObject.SetActive(false);
		}
		public void DetailsPressed()
		{
			// Removes the previous details rows before building new ones, so switching tickets
			// does not stack rows.
			ClearGameHistory(betDetailsConstant);
			int x = 0;
			Vector2 rowSize = new Vector2(644, 50);
			List<GameObject> allBetD = new  List<GameObject> ();

			int selectedT = 0;
			// Turns the row name back into a history index by dropping its final character, as in
			// "12H" to 12. Names of length 2 to 5 cover indices up to four digits; any other
			// length leaves index 0.
			if (selectedTicket.Length == 2) 
			{
				int.TryParse(selectedTicket.Substring (0,1), out selectedT);
			} else if (selectedTicket.Length == 3) 
			{
				int.TryParse(selectedTicket.Substring (0,2), out selectedT);
			}
			else if (selectedTicket.Length == 4)
			{
				int.TryParse(selectedTicket.Substring (0,3), out selectedT);
			}
			else if (selectedTicket.Length == 5) 
			{
				int.TryParse(selectedTicket.Substring (0,4), out selectedT);
			}
			Debug.Log (selectedT + "selected bet");
			// Sets the content height to 36 row heights per bet across the four lists. For
			// example, 2 singles and 1 group bet give 50 * (2 + 70 + 1 + 35) = 5400.
			betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = 
				new Vector2 (rowSize.x,rowSize.y * ((GameController.Instance.gameHistory[selectedT].BetS.Count) + (GameController.Instance.gameHistory[selectedT].BetS.Count*35) + (GameController.Instance.gameHistory[selectedT].BetD.Count) + (GameController.Instance.gameHistory[selectedT].BetD.Count*35) + (GameController.Instance.gameHistory[selectedT].BetT.Count) + (GameController.Instance.gameHistory[selectedT].BetT.Count*35) + (GameController.Instance.gameHistory[selectedT].GroupBs.Count) + (GameController.Instance.gameHistory[selectedT].GroupBs.Count*35)));
			// Moves the content back to the top so a new list does not open at the scroll position
			// of the old one.
			betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
			foreach (Bets b in GameController.Instance.gameHistory[selectedT].BetS) 
			{
				GameObject gamehistory  = Instantiate(BetDetailsItem);
				gamehistory.transform.SetParent (betDetailsConstant.transform.GetChild(0).GetChild(0), false);
				string single_Double_Triple = string.Empty;
				// Only length 1 is expected in BetS, but the same labelling is repeated in every
				// loop. The doubles and triples loops rely on the length split made in loadData.
				if (b.seatNo.Length == 1) 
				{
					single_Double_Triple = "Single : ";
				} 
				else if(b.seatNo.Length == 2)
				{
					single_Double_Triple = "Double : ";
				}
				else if (b.seatNo.Length == 3) 
				{
					single_Double_Triple = "Triple :";
				}
				gamehistory.transform.GetChild(0).GetComponent<Text>().text = single_Double_Triple + b.seatNo;
				gamehistory.transform.GetChild(1).GetComponent<Text>().text = b.chips.ToString();
				gamehistory.transform.GetChild(2).GetComponent<Text>().text = b.prize.ToString();
				gamehistory.name = b.seatNo +"D";
				allBetD.Add(gamehistory);
				gamehistory.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				// Rows are stacked downward with a 10-unit gap and a 20-unit top margin. With a
				// 50-high prefab, row 0 sits at y = -20 and row 1 at y = -80. x continues across
				// all four loops, so later lists follow earlier ones.
				gamehistory.transform.localPosition = new Vector3 (322, (-(x *gamehistory.GetComponent<RectTransform>().sizeDelta.y)-((x*10)+20)), 0);
				x++;
			}
			foreach (Bets b in GameController.Instance.gameHistory[selectedT].BetD) 
			{
				GameObject gamehistory  = Instantiate(BetDetailsItem);
				gamehistory.transform.SetParent (betDetailsConstant.transform.GetChild(0).GetChild(0), false);
				string single_Double_Triple = string.Empty;
				if (b.seatNo.Length == 1) 
				{
					single_Double_Triple = "Single : ";
				} 
				else if(b.seatNo.Length == 2)
				{
					single_Double_Triple = "Double : ";
				}
				else if (b.seatNo.Length == 3) 
				{
					single_Double_Triple = "Triple :";
				}
				gamehistory.transform.GetChild(0).GetComponent<Text>().text = single_Double_Triple + b.seatNo;
				gamehistory.transform.GetChild(1).GetComponent<Text>().text = b.chips.ToString();
				gamehistory.transform.GetChild(2).GetComponent<Text>().text = b.prize.ToString();
				gamehistory.name = b.seatNo +"D";
				allBetD.Add(gamehistory);
				gamehistory.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				gamehistory.transform.localPosition = new Vector3 (322, (-(x *gamehistory.GetComponent<RectTransform>().sizeDelta.y)-((x*10)+20)), 0);
				x++;
			}
			foreach (Bets t in GameController.Instance.gameHistory[selectedT].BetT) 
			{
					GameObject gamehistory  = Instantiate(BetDetailsItem);
					gamehistory.transform.SetParent (betDetailsConstant.transform.GetChild(0).GetChild(0), false);
					string single_Double_Triple = string.Empty;
					if (t.seatNo.Length == 1) 
					{
						single_Double_Triple = "Single : ";
					} 
					else if(t.seatNo.Length == 2)
					{
						single_Double_Triple = "Double : ";
					}
					else if (t.seatNo.Length == 3) 
					{
						single_Double_Triple = "Triple :";
					}
					gamehistory.transform.GetChild(0).GetComponent<Text>().text = single_Double_Triple + t.seatNo;
					gamehistory.transform.GetChild(1).GetComponent<Text>().text = t.chips.ToString();
					gamehistory.transform.GetChild(2).GetComponent<Text>().text = t.prize.ToString();
					gamehistory.name = t.seatNo +"D";
					allBetD.Add(gamehistory);
					gamehistory.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
					gamehistory.transform.localPosition = new Vector3 (322, (-(x *gamehistory.GetComponent<RectTransform>().sizeDelta.y)-((x*10)+20)), 0);
					x++;
			}
			foreach (GroupBets tB in GameController.Instance.gameHistory[selectedT].GroupBs) 
			{
					GameObject gamehistory  = Instantiate(BetDetailsItem);
					gamehistory.transform.SetParent (betDetailsConstant.transform.GetChild(0).GetChild(0), false);
					// Group bet rows show a card sprite in their first child in place of a text
					// label.
					gamehistory.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(tB.seatNo);
					gamehistory.transform.GetChild(1).GetComponent<Text>().text = tB.chips.ToString();
					gamehistory.transform.GetChild(2).GetComponent<Text>().text = tB.prize.ToString();
					gamehistory.name = tB.seatNo +"D";
					allBetD.Add(gamehistory);
					gamehistory.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
					gamehistory.transform.localPosition = new Vector3 (322, (-(x *gamehistory.GetComponent<RectTransform>().sizeDelta.y)-((x*10)+20)), 0);
					x++;
			}
		}
		/// <summary>
		/// Each target is skipped when unassigned, so a scene may leave out some tabs. The payCheck
		/// flag is passed in by callers but no object here is switched by it.
		/// </summary>
		void TabsActivate(bool rules,bool payCheck, bool history,bool result, bool report)
		{
			if (rulesTab) 
			{
				rulesTab.SetActive (rules);
			}
			if (historyTab) 
			{
				historyTab.SetActive (history);
			}
			if (resultTab) 
			{
				resultTab.SetActive (result);
			}
			if (reportPanel) 
			{
				reportPanel.gameObject.SetActive (report);
			}
				
		}

		void PrepareResultHistory()
		{
			ClearResultHistory(resultCont);
			PopulateResultHistory(resulthistory);
		}

		void ClearResultHistory(GameObject resultConstant)
		{
			// Rows sit under the first child of the first child of the container, the scroll
			// view's content transform; every populate and clear step uses that same path.
			foreach (Transform pre in resultConstant.transform.GetChild(0).GetChild(0))
			{
				Destroy(pre.gameObject);
			}
		}

		void PrepareGameHistory()
		{
			ClearGameHistory(gameHistoryCont);
			PopulateGameHistory (GameController.Instance.gameHistory);
		}

		void ClearGameHistory(GameObject gameHistoryContainer)
		{
			foreach (Transform pre in gameHistoryContainer.transform.GetChild(0).GetChild(0))
			{
				Destroy(pre.gameObject);
			}
		}
		void PopulateGameHistory(List<GameHistory> gameHistoryList)
		{
			int i = 0;
			playTotal = 0;
			wonTotal = 0;
			endPTotal = 0;
			Vector2 rowSize = new Vector2(743, 50);
			Debug.Log ("count: " + gameHistoryList.Count);
			// Content height is 11 row heights per entry, which leaves room for the 10-unit gaps
			// between rows.
			gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (rowSize.x , rowSize.y*(gameHistoryList.Count + (gameHistoryList.Count*10)));
			foreach (GameHistory gH in gameHistoryList) 
			{
				GameObject gamehistory  = Instantiate(gameHistoryPrefab);
				// Parented with worldPositionStays true, unlike the other lists; scale and local
				// position are set explicitly right after, so the final layout does not depend on
				// the prefab's world transform.
				gamehistory.transform.SetParent (gameHistoryCont.transform.GetChild(0).GetChild(0), true);
				gamehistory.transform.Find ("SNOTxt").GetComponent<Text> ().text = (i + 1).ToString();
				gamehistory.transform.Find ("GameIdTxt").GetComponent<Text> ().text = gH.gameId;
				gamehistory.transform.Find ("ResultTxt").GetComponent<Text> ().text = gH.luckyNo;
				gamehistory.transform.Find ("BetTxt").GetComponent<Text> ().text =gH.playedChips.ToString();
				gamehistory.transform.Find ("WonTxt").GetComponent<Text> ().text = gH.winChips.ToString();
				// Net result per game is played minus won, shown only as part of the endP total.
				// For example, 100 played and 30 won adds 70.
				double endP = gH.playedChips - gH.winChips;
				playTotal += gH.playedChips;
				wonTotal += gH.winChips;
				endPTotal += endP;
				gamehistory.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				// Rows start 45 units below the top with a 10-unit gap between them. With a
				// 50-high prefab, row 2 sits at -(100) - 20 - 45 = -165.
				gamehistory.transform.localPosition = new Vector3 (600, -(i * gamehistory.GetComponent<RectTransform>().sizeDelta.y)-((i*10))-45, 0);
				gamehistory.name = i +"H";
				// The lambda reads the row's name when clicked, which is the "iH" name set just
				// above, and passes it to GHClicked.
				gamehistory.GetComponent<Button> ().onClick.AddListener (() => GHClicked (gamehistory.name));
				i++;
			}
			if (playTotalT) 
			{
				playTotalT.text = playTotal.ToString ();
			}
			if (wonTotalT) 
			{
				wonTotalT.text = wonTotal.ToString ();
			}
			if (endPTotalT) 
			{
				endPTotalT.text = endPTotal.ToString ();
			}

			gameHistoryloadingPanel.SetActive (false);
		}

		void PopulateResultHistory(List<ResultHistory> resultHis)
		{
			int i = 0;
			// Keeps the content's current width and uses a fixed 70-unit row height, so the
			// content grows by 70 per result.
			Vector2 rowSize = new Vector2(resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta.x , 70);
			resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (rowSize.x , rowSize.y*(resultHis.Count));
			resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
			foreach (ResultHistory rH in resultHis) 
			{
				GameObject resultItem  = Instantiate(resultPrefab);
				resultItem.transform.SetParent (resultCont.transform.GetChild(0).GetChild(0), false);
				resultItem.transform.Find ("Time").GetComponent<Text> ().text = rH.date;
				resultItem.transform.Find ("Result").GetComponent<Text> ().text = rH.result;
				resultItem.name = i +"R";
				resultItem.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				// Each row is placed at i times the prefab height plus a 10-unit gap per row. The
				// content height above leaves out these gaps, so the last rows can extend past the
				// content bottom.
				resultItem.transform.localPosition = new Vector3 (0, -(i * resultItem.GetComponent<RectTransform>().sizeDelta.y)-(i*10), 0);
				i++;
			}
			// The loading panel is hidden only after the rows are built. loadResult then enables
			// the view button again.
			resultLoadingPanel.SetActive (false);
		}

		/// <summary>
		/// Maps a two-character code to a sprite name. The first digit 0, 1 or 2 gives J, Q or K,
		/// and the second digit 0 to 3 gives H, S, D or C. For example, "21" looks up "KS". The
		/// input needs at least two characters.
		/// </summary>
		Sprite JJResultProcess(string winData)
		{
			string valS = string.Empty;
			string siT = string.Empty;
			switch (winData.Substring (0, 1)) 
			{
			case "0":
				valS = "J"; 
				break;
			case "1":
				valS = "Q"; 
				break;
			case "2":
				valS = "K"; 
				break;
			}
			switch (winData.Substring (1, 1)) 
			{
			case "0":
				siT = "H"; 
				break;
			case "1":
				siT = "S"; 
				break;
			case "2":
				siT = "D"; 
				break;
			case "3":
				siT = "C"; 
				break;
			}
			Sprite tSprite = null;
			// Scans all sprites without stopping early, so the last sprite with a matching name
			// wins. The result is null when nothing matches, including codes outside the digits
			// above.
			foreach (Sprite s in resultImages) 
			{
				if (s.name == (valS + siT)) 
				{
					tSprite = s;
				}
			}
			return tSprite;
		}

		void OnDestroy()
		{
			// Only the history rows are destroyed here; result rows and bet detail rows are not
			// cleared here.
			ClearGameHistory(gameHistoryCont);
		}
	}
}
