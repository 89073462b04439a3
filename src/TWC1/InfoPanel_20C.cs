/*
 * Runs the in-game info dialog, which has four exclusive tabs: history, result, rules and report.
 * The history tab sends a web request with the user name and game ID, waits for it in a coroutine,
 * and parses the JSON into GameUtil.GameHistory entries. Those entries replace the shared
 * GameController.Instance.gameHistory list, and rows and totals are then rebuilt from that list.
 * Opening the dialog through EnablePanel(bool) always lands on the rules tab.
 */
using Aptitude;
using SFSLitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class InfoPanel_20C : MonoBehaviour
    {

        enum PanelState { HISTORY, RESULT, RULES, REPORT }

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

        public Text playTotalT;
        public Text wonTotalT;
        public Text endPTotalT;

        /// <summary>
        /// Set by LoadData as the number of 200-entry pages in the server's totalCount.
        /// </summary>
        public int totalPages;
        public int currentpageNumber;
        public int totalCurrentEntry;
        public int currentOffset;




        Game20C gameS
        {
            get
            {
                return GetComponentInParent<Game20C>();
            }
        }

        /// <summary>
        /// RemoveAllListeners clears only listeners added from code, so handlers set in the
        /// Inspector still fire. The close button is not cleared before its listener is added.
        /// </summary>
        private void Awake()
        {
            historyBtn.onClick.RemoveAllListeners();
            resultBtn.onClick.RemoveAllListeners();
            rulesBtn.onClick.RemoveAllListeners();
            reportBtn.onClick.RemoveAllListeners();

            historyBtn.onClick.AddListener(
                () =>
                {
                    OnHistoryClicked(false);
                });

            resultBtn.onClick.AddListener(OnResultClicked);
            rulesBtn.onClick.AddListener(OnRuleClicked);
            reportBtn.onClick.AddListener(OnReportClicked);

            closeBtn.onClick.AddListener(() =>
            {
                EnablePanel(false);
            });
        }

        /// <summary>
        /// Returns as soon as the request starts. The loading panel stays up until LoadData either
        /// fails or finishes rebuilding the list.
        /// </summary>
        public void OnHistoryClicked(bool useDate)
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.HISTORY, true);

            historyloadingpanel.SetActive(true);
            DateTime epochStart = new DateTime(1970, 1, 1);


            // Midnight of today's local date, so from and to are both whole days since 1970 in
            // milliseconds. For example, one day after the epoch gives 86400000. Both values only
            // reach the log.
            DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            TimeSpan st = dt - epochStart;

            string from = st.TotalMilliseconds.ToString("####");

            string to = st.TotalMilliseconds.ToString("####");


            Debug.Log(from + " " + to);

            historyloadingpanel.SetActive(true);


            string url = "http://203.0.113.4:8090/service/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=" + gameS.gameID;

            Debug.Log(url);

            // WWW begins downloading when it is constructed. LoadData only polls it for
            // completion.
            WWW w = new WWW(SFSConnect.Url(url));
            StartCoroutine(LoadData(w));

            gameObject.SetActive(true);
        }




        void OnResultClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RESULT, true);
        }

        void OnRuleClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.RULES, true);
        }

        void OnReportClicked()
        {
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            EnablePanel(PanelState.REPORT, true);
        }
        /// <summary>
        /// Polls isDone once per frame. On a request error, the loading panel is hidden and the
        /// previous history list and rows are left untouched.
        /// </summary>
        IEnumerator LoadData(WWW url)
        {
            while (!url.isDone)
            {
                yield return null;
            }
            // isDone is already true at this point, so jsonData always returns the response text
            // here.
            string data = jsonData(url);
            if (!string.IsNullOrEmpty(url.error))
            {
                historyloadingpanel.SetActive(false);
                url.Dispose();
                yield break;
            }
            url.Dispose();



            JsonData dataV = JsonMapper.ToObject(data);
            // The shared list is emptied before parsing. If a later cast throws, the list is left
            // partly filled and the rows are not rebuilt.
            GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData historyData = dataV["data"];

            int totalEntrys = (int)dataV["totalCount"];

            totalPages = 0;

            Debug.Log(totalEntrys + " total entrys");
            // Ceiling division by 200. A totalCount of 450 gives two pages in the loop, with 50
            // left over, and then a third page. A totalCount of 400 gives exactly 2.
            while (totalEntrys > 200)
            {
                totalPages++;

                totalEntrys -= 200;
            }

            if (totalEntrys > 0)
            {
                totalPages++;
            }


            for (int i = 0; i < historyData.Count; i++)
            {
                // Each JSON field is cast to one exact type, so rows must carry these keys with
                // matching number and string types.
                int pCs = (int)historyData[i]["playedChips"];
                double wCs = (double)historyData[i]["winChips"];
                int gameIdd = (int)historyData[i]["gameId"];
                int PSV = (int)historyData[i]["bonusSpinVal"];
                string LN =
                (string)historyData[i]["luckyNo"];
                int spoint = (int)historyData[i]["startChips"];
                int ePoint =
                (int)historyData[i]["endChips"];


                List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
                List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
                string gameId = gameIdd.ToString();
                // Inserts JJ in the middle of the numeric ID, and any odd digit goes to the back
                // half. For example, 12345 gives gLen 2, front 12 and back 345, so the result is
                // 12JJ345.
                int gLen = gameId.Length / 2;

                string front = gameId.Substring(0, gLen);
                string back = gameId.Substring(gLen, gameId.Length - (gLen));
                gameId = front + "JJ" + back;

                for (int j = 0; j < historyData[i]["bets"].Count; j++)
                {
                    string seatNo = (string)historyData[i]["bets"][j]["seatNo"];
                    int chips = (int)historyData[i]["bets"][j]["chips"];
                    double prize = (double)historyData[i]["bets"][j]["prize"];


                    GameUtil.Bets b = new GameUtil.Bets(seatNo, chips, prize);
                    // The length of the seat number picks the bucket. Seat numbers of any length
                    // other than 1, 2 or 3 are dropped from this history entry.
                    if (seatNo.Length == 1)
                        singleBets.Add(b);
                    else if (seatNo.Length == 2)
                        doubleBets.Add(b);
                    else if (seatNo.Length == 3)
                        tripleBets.Add(b);
                }

                // These sorts compare strings, not numbers, so within one bucket "10" sorts before
                // "9".
                singleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                doubleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                tripleBets.Sort(delegate (GameUtil.Bets x, GameUtil.Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });

                List<GameUtil.GroupBets> groupBets = new List<GameUtil.GroupBets>();



                for (int j = 0; j < historyData[i]["groupBets"].Count; j++)
                {
                    string group = (string)historyData[i]["groupBets"][j]["group"];
                    string seatNo = (string)historyData[i]["groupBets"][j]["seatNo"];
                    int chips = (int)historyData[i]["groupBets"][j]["chips"];
                    double prize = (double)historyData[i]["groupBets"][j]["prize"];

                    GameUtil.GroupBets tempGB = new GameUtil.GroupBets(group, seatNo, chips, prize);

                    groupBets.Add(tempGB);
                }


                GameUtil.GameHistory tempGH = new GameUtil.GameHistory(pCs, wCs, gameId, PSV, LN, singleBets, doubleBets, tripleBets, groupBets, spoint, ePoint, string.Empty, string.Empty);

                GameController.Instance.gameHistory.Add(tempGH);
            }

            // The UI is rebuilt only after every row has parsed.
            PrepareGameHistory();

        }


        private void PrepareGameHistory()
        {
            ClearGameHistory(gameHistoryCont);
            PopulateGameHistory(GameController.Instance.gameHistory);
        }

        private void ClearGameHistory(GameObject gameHistoryContainer)
        {
            // Rows live under the container's first grandchild. Destroy takes effect at the end of
            // the frame, so the old rows still exist while the new ones are being added.
            foreach (Transform tr in gameHistoryContainer.transform.GetChild(0).GetChild(0))
            {
                Destroy(tr.gameObject);
            }
        }

        private void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
        {
            int sNo = 0;
            int tPly = 0;
            double wonTotal = 0;
            double endPoint = 0;


            // Only the width is read from the content rect. Each row slot is assumed to be 50
            // high.
            Vector2 rowSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);

            Debug.Log("count: " + gameHistoryList.Count);
            // The height is 50 × (n + 10n), which is 550 per entry. For example, 4 entries make a
            // content height of 2200.
            gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rowSize.x, rowSize.y * (gameHistoryList.Count + (gameHistoryList.Count * 10)));
            foreach (GameUtil.GameHistory gameHistory in gameHistoryList)
            {
                GameObject go = Instantiate(historyPrefab);
                go.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                go.GetComponent<HistoryItem_20C>().UpdateHistory(sNo + 1, gameHistory);

                tPly = tPly + gameHistory.playedChips;
                wonTotal = wonTotal + gameHistory.winChips;
                // Each game adds played minus won to the end-points total. For example, 100 played
                // and 30 won adds 70.
                double epPoint = gameHistory.playedChips - gameHistory.winChips;
                endPoint = endPoint + epPoint;


                go.name = sNo + "H";
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Rows are placed by hand at x 50, stepping down by the prefab height plus 10.
                // With a height of 40, the third row (sNo 2) sits at y −100.
                go.transform.localPosition = new Vector3(50, -((sNo) * go.GetComponent<RectTransform>().sizeDelta.y + (sNo * 10)), 0);
                sNo += 1;
            }
            // Unity's bool conversion skips total labels that are not assigned, so each total
            // label is optional.
            if (playTotalT)
            {
                playTotalT.text = tPly.ToString();
            }
            if (wonTotalT)
            {
                wonTotalT.text = wonTotal.ToString();

            }
            if (endPTotalT)
            {
                endPTotalT.text = endPoint.ToString();
            }

            historyloadingpanel.SetActive(false);
        }

        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }


        /// <summary>
        /// Makes the tabs exclusive. Every panel is hidden and every button is greyed first, then
        /// only the chosen tab gets enable and the active sprite. Passing false therefore hides all
        /// panels but still highlights the chosen button.
        /// </summary>
        private void EnablePanel(PanelState panelState, bool enable)
        {
            historyPanel.SetActive(false);
            resultPanel.SetActive(false);
            rulesPanel.SetActive(false);
            reportPanel.SetActive(false);

            historyBtn.image.sprite = disableBtnBg;
            resultBtn.image.sprite = disableBtnBg;
            rulesBtn.image.sprite = disableBtnBg;
            reportBtn.image.sprite = disableBtnBg;

            switch (
                panelState)
            {
                case PanelState.HISTORY:
                    historyPanel.SetActive(enable);
                    historyBtn.image.sprite = enableBtnBg;
                    break;

                case PanelState.RESULT:
                    resultPanel.SetActive(enable);
                    resultBtn.image.sprite = enableBtnBg;
                    break;

                case PanelState.RULES:
                    rulesPanel.SetActive(enable);
                    rulesBtn.image.sprite = enableBtnBg;
                    break;
                case PanelState.REPORT:
                    reportPanel.SetActive(enable);
                    reportBtn.image.sprite = enableBtnBg;
                    break;
            }
        }


        /// <summary>
        /// Shows or hides the whole dialog. The close button passes false, and opening always
        /// selects the rules tab, which also plays the chips sound.
        /// </summary>
        internal void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
            if (
                enable)
            {
                OnRuleClicked();
            }
        }
    }
}
