/*
 * Drives an info panel with history, result, rules and report tabs. Opening the panel or its
 * history tab starts a web request whose JSON reply rebuilds the shared GameController gameHistory
 * list. That list then becomes rows made from historyPrefab, plus play, win and profit totals.
 * Only one tab panel is active at a time, and its button gets the enabled sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SFSLitJson;

namespace LCT{
public class InfoPanel_LCT : MonoBehaviour {

	/// <summary>
	/// Looked up on every access with GetComponentInParent, so the panel must sit under a GameLCT
	/// in the hierarchy.
	/// </summary>
	private GameLCT gameS
	{
		get {return GetComponentInParent<GameLCT>();}
	}

	[Space]
	public Button closeBtn;

    [Header("Buttons")]
	public Button historyBtn;	
	public Button resultBtn;
	public Button rulesBtn;
	public Button reportBtn;

    [Header("Sprite")]	
	public Sprite enableBtnBg;
	public Sprite disableBtnBg;

    [Header("Panels")]
	public GameObject historyPanel;	
	public GameObject resultPanel;
	public GameObject rulesPanel;
	public GameObject reportPanel;

    [Header("Loading panels")]
    public GameObject historyloadingpanel;

    [Header("Prefabs")]
	public GameObject historyPrefab;	
	public GameObject resultPrefab;	

    [Header("Constants")]
	public GameObject gameHistoryCont;	
	public GameObject resultCont;
    public Text playTotalT, wonTotalT, endPTotalT;

    /// <summary>
    /// totalPages is filled in by LoadData from totalCount, at 200 entries per page.
    /// </summary>
    public int totalPages,currentpageNumber,totalCurrentEntry,currentOffset;


	/// <summary>
	/// Removing the tab listeners first keeps Awake from stacking duplicate handlers on the tab
	/// buttons.
	/// </summary>
	void Awake ()
	{
	    historyBtn.onClick.RemoveAllListeners ();	
		resultBtn.onClick.RemoveAllListeners ();	
		rulesBtn.onClick.RemoveAllListeners ();	
		reportBtn.onClick.RemoveAllListeners ();	

	    historyBtn.onClick.AddListener (() => OnHistoryClicked(false));	
		resultBtn.onClick.AddListener (OnResultClicked);	
		rulesBtn.onClick.AddListener (OnRuleClicked);	
		reportBtn.onClick.AddListener (OnReportClicked);	

        closeBtn.onClick.AddListener(() => EnablePanel(false));

	}

	#region Histoy

	/// <summary>
	/// Shows the history tab, turns on the loader, and starts the fetch that LoadData finishes one
	/// or more frames later.
	/// </summary>
	internal void OnHistoryClicked(bool useData)
	{
        gameS.PlayMusic (GameUtil.Music.CHIPS);
		EnablePanel (PanelState.HISTORY, true);
        historyloadingpanel.SetActive(true);	

        // Counts the milliseconds from 1970-01-01 to local midnight today; the "####" format gives
        // a whole number, and the result is only logged.
        System.DateTime date = new System.DateTime(1970, 1, 1);
        System.DateTime cT = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        System.TimeSpan diff1 = cT - date;
        string timeIntervel1 = diff1.TotalMilliseconds.ToString("####");
        string timeIntervel2 = diff1.TotalMilliseconds.ToString("####");
        Debug.Log(timeIntervel1 + " " + timeIntervel2);

        historyloadingpanel.SetActive(true);
        
        // The query carries the current user name and this game's id.
        string url = "http://203.0.113.4:8090/casinoapp/gameHistoryREST/index?username=" + Aptitude.GameController.Instance.userName + "&gameName=" + gameS.gameID;
        Debug.Log(url);
        WWW www = new WWW(Aptitude.SFSConnect.Url(url));
        StartCoroutine(LoadData(www));
        // The panel object is activated so it is active when StartCoroutine runs.
        gameObject.SetActive(true);
	}

	private void OnResultClicked()
	{
        gameS.PlayMusic(GameUtil.Music.CHIPS);
        EnablePanel (PanelState.RESULT, true);	
	}

	private void OnRuleClicked()
	{
        gameS.PlayMusic(GameUtil.Music.CHIPS);
        EnablePanel (PanelState.RULES, true);
	}

	private void OnReportClicked()
	{
        gameS.PlayMusic(GameUtil.Music.CHIPS);
        EnablePanel (PanelState.REPORT, true);
    }

    /// <summary>
    /// Polls once per frame until the request finishes. On an error it only hides the loader and
    /// stops, so the previous history list and rows stay as they were.
    /// </summary>
    IEnumerator LoadData(WWW url)
    {
        while (!url.isDone)
            yield return null;

        string data = jsonData(url);
        if (!string.IsNullOrEmpty(url.error))
        {
            historyloadingpanel.SetActive(false);
            url.Dispose();
            yield break;
        }
        url.Dispose();
        
        JsonData jd = JsonMapper.ToObject(data);
        // Clears the shared list before refilling it, so it holds only the latest reply.
        Aptitude.GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData historyData = jd["data"];
        int totalEntrys = (int)jd["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        // Rounds totalCount up to pages of 200: 450 gives 3 pages, exactly 400 gives 2, and 0
        // gives 0.
        while (totalEntrys > 200)
        {
            totalPages += 1;
            totalEntrys -= 200;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }
        for (int i = 0; i < historyData.Count; i++)
        {
            int pCs = (int)historyData[i]["playedChips"];
            int wCs = (int)historyData[i]["winChips"];
            int gameIdd = (int)historyData[i]["gameId"];
            int PSV = (int)historyData[i]["bonusSpinVal"];
            string LN = (string)historyData[i]["luckyNo"];
            List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
            string gameid = gameIdd.ToString();
            // Puts "LC" in the middle of the numeric id: 123456 becomes "123LC456", and an odd
            // length leaves the longer half on the right, so 12345 becomes "12LC345".
            int mid = gameid.Length / 2;
            string part1 = gameid.Substring(0, mid);
            string part2 = gameid.Substring(mid, gameid.Length - mid);
            gameid = part1 + "LC" + part2;
            for (int j=0;j< historyData[i]["bets"].Count;j++)
            {
                string sNo = (string)historyData[i]["bets"][j]["seatNo"];
                int chips = (int)historyData[i]["bets"][j]["chips"];
                double prize = (double)historyData[i]["bets"][j]["prize"];
                GameUtil.Bets tempBets = new GameUtil.Bets(sNo, chips, prize);
                // Bets are sorted into lists by seat-number length; a seatNo whose length is not
                // 1, 2 or 3 is dropped.
                if (sNo.Length == 1) singleBets.Add(tempBets);
                else if (sNo.Length == 2) doubleBets.Add(tempBets);
                else if(sNo.Length==3) tripleBets.Add(tempBets);
            }
            // Each list is ordered by string comparison of seatNo.
            singleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y) {
                return x.seatNo.CompareTo(y.seatNo);
            });
            doubleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y) {
                return x.seatNo.CompareTo(y.seatNo);
            });
            tripleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y) {
                return x.seatNo.CompareTo(y.seatNo);
            });
            List<GameUtil.GroupBets> groupBets = new List<GameUtil.GroupBets>();
            for(int j=0;j< historyData[i]["groupBets"].Count; j++)
            {
                string group = (string)historyData[i]["groupBets"][j]["group"];
                string sNo = (string)historyData[i]["groupBets"][j]["seatNo"];
                int chips = (int)historyData[i]["groupBets"][j]["chips"];
                double prize = (double)historyData[i]["groupBets"][j]["prize"];
                GameUtil.GroupBets tempBets = new GameUtil.GroupBets(group,sNo, chips, prize);
                groupBets.Add(tempBets);
            }
            GameUtil.GameHistory temp = new GameUtil.GameHistory(pCs, wCs, gameid, PSV, LN, singleBets, doubleBets, tripleBets, groupBets);

            Aptitude.GameController.Instance.gameHistory.Add(temp);

        }

        // Rows are rebuilt only after the whole reply has been parsed into the shared list.
        PrepareGameHistory ();
    }

    

	private void PrepareGameHistory()
	{
        ClearGameHistory(gameHistoryCont);

		PopulateGameHistory (Aptitude.GameController.Instance.gameHistory);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so old rows still exist while the new rows are
	/// being added.
	/// </summary>
	private void ClearGameHistory(GameObject gameHistoryContainer)
    {        
		foreach (Transform trans in gameHistoryContainer.transform.GetChild(0).GetChild(0)) 
		{
			Destroy (trans.gameObject);
		}		
	}
    /// <summary>
    /// Turns a lucky number into its icon, so "5" gives numberIcons[4]. An empty value gives a null
    /// sprite, and the number must be between 1 and the icon count.
    /// </summary>
    private Sprite LC12ResultProcess(string data)
    {
        if (string.IsNullOrEmpty(data)) return null;
        int sNum = int.Parse(data);
       
        return gameS.numberIcons[sNum-1];
    }

    private void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
	{
        int count = 0;
		double totalBetAmt = 0;
		double totalRevAmt = 0;
		double totalProfitAmt = 0;
        // Keeps the content width and uses 50 as the row height unit.
        Vector2 rowSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50f);
        Debug.Log("count: "+gameHistoryList.Count);
        // The content height is 50 × 11 × the entry count, so 4 entries give 2200.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rowSize.x,rowSize.y*(gameHistoryList.Count+ gameHistoryList.Count*10));
        foreach(GameUtil.GameHistory gameHistory in gameHistoryList)
		{
			GameObject	go = Instantiate (historyPrefab);            
			go.transform.SetParent (gameHistoryCont.transform.GetChild (0).GetChild (0), false);
			// Serial numbers start at 1.
			go.GetComponent<HistoryItem_LCT> ().UpdateHistory (count+1, gameHistory,LC12ResultProcess(gameHistory.luckyNo));

			totalBetAmt += gameHistory.playedChips;
                totalRevAmt += gameHistory.winChips;
            // Profit is counted as played minus won, so a round with 100 played and 30 won adds
            // 70.
            double profAmt =  (gameHistory.playedChips - gameHistory.winChips);
			totalProfitAmt += profAmt;
			go.name = count+"H";
            go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);            
            // Each row is placed at x 50, one prefab height plus a 10-unit gap below the row
            // before it.
            go.transform.localPosition = new Vector3(50, -(count * go.GetComponent<RectTransform>().sizeDelta.y + count*10), 0);


            count++;
		}

		// Each total label is optional, and a null label is skipped.
		if (playTotalT != null) {
			playTotalT.text = totalBetAmt.ToString ();
		}

		if (wonTotalT != null) {
			wonTotalT.text = totalRevAmt.ToString ();
		}

		if (endPTotalT != null) {
			endPTotalT.text = totalProfitAmt.ToString ();
		}
        historyloadingpanel.SetActive(false);
    }

   

    /// <summary>
    /// Gives the reply text when the request is done and a placeholder otherwise. LoadData calls it
    /// only after isDone.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
            return url.text;
        else
            return "not loaded";
    }
    #endregion
   
	enum PanelState
    {
		HISTORY,RESULT, RULES, REPORT
    }

	/// <summary>
	/// Turns every tab off and resets every button sprite, then shows only the chosen panel. With
	/// enable false, the chosen button still gets the enabled sprite.
	/// </summary>
	private void EnablePanel(PanelState panelState, bool enable)
	{
		historyPanel.SetActive (false);
		resultPanel.SetActive (false);
		rulesPanel.SetActive (false);
		reportPanel.SetActive (false);


		historyBtn.image.sprite = disableBtnBg;
		resultBtn.image.sprite = disableBtnBg;
		rulesBtn.image.sprite = disableBtnBg;
		reportBtn.image.sprite = disableBtnBg;

		switch (panelState) 
		{
    
		case PanelState.HISTORY		:	
			{	
				historyPanel.SetActive (enable);
				historyBtn.image.sprite = enableBtnBg;
				break;
			}

		case PanelState.RESULT		:	
			{	
				resultPanel.SetActive (enable);
				resultBtn.image.sprite = enableBtnBg;
				break;
			}

		case PanelState.RULES		:
			{	
				rulesPanel.SetActive (enable);
				rulesBtn.image.sprite = enableBtnBg;
				break;
			}
					
		case PanelState.REPORT			:
			{	
				reportPanel.SetActive (enable);
				reportBtn.image.sprite = enableBtnBg;
				break;
			}
		}
	}

	/// <summary>
	/// The close button passes false, which only deactivates the panel. Passing true also reloads
	/// the history tab.
	/// </summary>
	internal void EnablePanel(bool enable)
	{	
		gameObject.SetActive (enable);
		if (enable) OnHistoryClicked (false);        
    }
}
}
