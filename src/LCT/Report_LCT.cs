/*
 * Builds a player's history report from a game server's HTTP endpoints. A request for a date range
 * feeds loadData, which parses the JSON into GameSummaryC entries in the shared gameSummary list.
 * loadData then chains into loadDataGH, which appends one entry per record from a second per-game
 * index request. Only after both requests finish does PopulateGameHistory total the list and write
 * the figures into the Text fields. Both entry points stop running coroutines first, so a new
 * request abandons any fetch still in progress. An error on either request ends the chain and
 * leaves the previous figures on screen.
 */
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UI;
using GameUtil;
using System;
using SFSLitJson;
using UnityEngine.UI;
using InfoComponets;

namespace LCT
{
    public class Report_LCT : MonoBehaviour
    {
        [Header("Calenders")]
        public CalendarController gameHistory0;
        public CalendarController gameHistory1;
        /// <summary>
        /// Rebuilt on every request: cleared at the start, filled by loadData and then loadDataGH,
        /// and finally read by PopulateGameHistory.
        /// </summary>
        public List<GameSummaryC> gameSummary = new List<GameSummaryC>();
        [Space]

        private string data;

        public GameObject reportHistoryPrefab;
        public Transform reportHistoryConstant;
        public GameObject reportHistoryTab;

        /// <summary>
        /// Searched by sprite name in JJResultProcess, so each sprite must be named with a rank
        /// letter followed by a suit letter.
        /// </summary>
        public Sprite[] resultImages;

        const string baseURL = "http://game-server.example:8080/history/";
        /// <summary>
        /// Running totals; PopulateGameHistory zeroes them all before summing, so nothing carries
        /// over between reports.
        /// </summary>
        private double playTotal = 0;
        private double wonTotal = 0;
        private double endPTotal = 0;
        private double totalClaim = 0;
        private double totalUnclaim = 0;
        private double totalNtpPer = 0;

        public Text date;
        public Text userName;
        public Text bet;
        public Text win;
        public Text endPoint;
        public Text commi;
        public Text claim;
        public Text unclaim;
        public Text ntp;
        public Text ntpPer;

        public string dateF;
        public string dateT;

        /// <summary>
        /// Looked up through the parent hierarchy on every access rather than cached.
        /// </summary>
        private GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }
        private double commiTotal = 0;
        private double totalNtp = 0;
        private string reportData;
        private void Start()
        {
            // Hidden at start; OnReportPressed hides it again before each load.
            reportHistoryTab.SetActive(false);
        }

        public void OnReportPressed()
        {
            gameObject.SetActive(true);
            gameSummary.Clear();
            reportHistoryTab.SetActive(false);

            // Today's local date at midnight is turned into milliseconds since 1970 for the query;
            // the date's ticks are subtracted as they stand, with no time-zone conversion.
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

            System.DateTime cur_time = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            System.TimeSpan timeSpan = cur_time - epochStart;

            // The format string rounds to a whole number with no separators; from and to get the
            // same value, so the default request covers a single day.
            string fromDate = timeSpan.TotalMilliseconds.ToString("####");
            string toDate = timeSpan.TotalMilliseconds.ToString("####");
          
            // Same endpoint as OnViewReultPresed; the two differ only in where the from and to
            // dates come from.
            string url = baseURL + "gameHistoryREST/playerGames?username=" + GameController.Instance.userName + "&fromDate=" + fromDate +"&toDate="+ toDate;
            WWW wwwApi = new WWW(SFSConnect.Url(url));
            StopAllCoroutines();
            StartCoroutine(loadData(wwwApi));
        }
        /// <summary>
        /// Converts a two-character result code into a card sprite. The first digit picks the rank
        /// (0 J, 1 Q, 2 K) and the second the suit (0 H, 1 S, 2 D, 3 C), so "12" looks for a sprite
        /// named "QD". Any other length returns null, and an unknown digit leaves that letter
        /// empty, so the lookup usually finds nothing. If several sprites share a name, the last
        /// one in the array wins.
        /// </summary>
        Sprite JJResultProcess(string data)
        {
            Sprite Image = null;
            if (data.Length == 2)
            {
                string rank = string.Empty, suit = string.Empty;
                switch (data.Substring(0, 1))
                {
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
                switch (data.Substring(1, 1))
                {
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
                foreach (Sprite sprite in resultImages)
                {
                    if (sprite.name == (rank + suit))
                    {
                        Image = sprite;
                       }
                }
            }
            return Image;
        }
        /// <summary>
        /// Both callers wait for isDone first, so in practice this returns the response text.
        /// </summary>
        string jsonDataParse(WWW url)
        {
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
            // Polls once per frame until the download completes.
            while (!url.isDone)
            {

                yield return null;
            }

            data = jsonDataParse(url);
            Debug.Log(url.url);
            // On error the request is released and the coroutine ends before gameSummary is
            // rebuilt or the totals are redrawn.
            if (!string.IsNullOrEmpty(url.error))
            {
                url.Dispose();
                yield break;
            }
            url.Dispose();
            // The response is expected to be an array of arrays: index 0 holds full ticket rows
            // and index 1 holds summary rows; any further arrays are skipped by the k checks
            // below.
            JsonData items = JsonMapper.ToObject(data);

            // Reused for every row and overwritten from that row's gameId before use.
            string gameID = string.Empty;

            gameSummary.Clear();
            for (int k = 0; k < items.Count; k++)
            { 
                if (k == 0)
                {
                    for (int i = 0; i < items[k].Count; i++)
                    {

                        // Each cast expects the field to be present with that JSON type.
                        int playCs = (int)items[k][i]["playedChips"];
                        int wonCs = (int)items[k][i]["winChips"];
                        int gameIdd = (int)items[k][i]["gameId"];
                        int pSV = (int)items[k][i]["bonusSpinVal"];
                        string lN = (string)items[k][i]["luckyNo"];
                        string gameName = (string)items[k][i]["gameName"];
                        string deviceType = (string)items[k][i]["deviceType"];
                        gameID = gameIdd.ToString();

                        double comm = (double)items[k][i]["stokezPoints"];

                        string agentName = (string)items[k][i]["agent"];
                        // For each listed game name, a two-letter code is spliced into the middle
                        // of the id. With id 12345, half the length is 2, so the result is "12" +
                        // code + "345". Names not listed keep the plain number.
                        switch (gameName)
                        {
                            case "Play Jeeto":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Khelo Jeeto":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Play Smart":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Double Chance":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "DC" + second;
                                }
                                break;
                            case "Spin2win":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "SW" + second;
                                }
                                break;
                            case "Lucky Win":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "LW" + second;
                                }
                                break;
                        }

                        int tId = (int)items[k][i]["ticketId"];
                        bool claimedd = (bool)items[k][i]["claimed"];
                        string drawTime = (string)items[k][i]["spinTime"];
                        string ticketTime = (string)items[k][i]["ticketTime"];
                        bool canceled = (bool)items[k][i]["cancelled"];

                        List<GameUtil.Bets> inBets = new List<Bets>();
                        List<Bets> outBets = new List<Bets>();
                        List<Bets> colBets = new List<Bets>();

                        // Bets are split by seat number length: one character goes to inBets, two
                        // to outBets and three to colBets; any other length is dropped.
                        for (int j = 0; j < items[k][i]["bets"].Count; j++)
                        {
                            string seatNo = (string)items[k][i]["bets"][j]["seatNo"];
                            int chips = (int)items[k][i]["bets"][j]["chips"];
                            double prize = (double)items[k][i]["bets"][j]["prize"];
                            Bets bets = new Bets(seatNo, chips, prize);
                            if (seatNo.Length == 1)
                            {
                                inBets.Add(bets);
                            }
                            else if (seatNo.Length == 2)
                            {
                                outBets.Add(bets);
                            }
                            else if (seatNo.Length == 3)
                            {
                                colBets.Add(bets);
                            }
                        }

                        // Orders each list in place by the numeric value of its seat numbers.
                        Sort(inBets);
                        Sort(outBets);
                        Sort(colBets);

                        // The local name shadows the field, which is why the next line uses
                        // this.gameSummary.
                        GameSummaryC gameSummary = new GameSummaryC(gameName, deviceType, gameID, playCs, wonCs, claimedd, tId, inBets, outBets, colBets, lN, pSV, drawTime, ticketTime, canceled, comm);
                        this.gameSummary.Add(gameSummary);
                    }
                }
                else if (k == 1)
                {
                    // Summary rows get the same id formatting but carry no ticket details or bets.
                    for (int i = 0; i < items[k].Count; i++)
                    {
                        int playCs = (int)items[k][i]["playedChips"];
                        int wonCs = (int)items[k][i]["winChips"];
                        int gameIdd = (int)items[k][i]["gameId"];
                        int pSV = (int)items[k][i]["bonusSpinVal"];
                        string lN = (string)items[k][i]["luckyNo"];
                        string gameName = (string)items[k][i]["gameName"];
                        string deviceType = (string)items[k][i]["deviceType"];
                        gameID = gameIdd.ToString();

                        double comm = (double)items[k][i]["stokezPoints"];
                        switch (gameName)
                        {
                            case "Play Jeeto":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Khelo Jeeto":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Play Smart":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "TC" + second;
                                }
                                break;
                            case "Double Chance":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "DC" + second;
                                }
                                break;
                            case "Spin2win":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "SW" + second;
                                }
                                break;
                            case "Lucky Win":
                                {
                                    int lenght = gameID.Length / 2;
                                    string first = gameID.Substring(0, lenght);
                                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                                    gameID = first + "LW" + second;
                                }
                                break;
                        }

                        // Fixed values: these entries count as claimed and not cancelled, so their
                        // winChips go into totalClaim in PopulateGameHistory.
                        int tId = 1;
                        bool claimedd = true;
                        string drawTime = "spinTime";
                        string ticketTime = "ticketTime";
                        bool canceled = false;


                        List<GameUtil.Bets> inBets = new List<Bets>();
                        List<Bets> outBets = new List<Bets>();
                        List<Bets> colBets = new List<Bets>();

                        Sort(inBets);
                        Sort(outBets);
                        Sort(colBets);

                        GameSummaryC gameSummary = new GameSummaryC(gameName, deviceType, gameID, playCs, wonCs, claimedd, tId, inBets, outBets, colBets, lN, pSV, drawTime, ticketTime, canceled, comm);
                        this.gameSummary.Add(gameSummary);
                    }
                }
            }
            // Started only after parsing succeeds; the report is drawn at the end of loadDataGH,
            // not here.
            StartCoroutine(loadDataGH());
        }

        /// <summary>
        /// Returns the same room name for every index.
        /// </summary>
        string GameRoomName(int index)
        {
            return "LC";
        }
        IEnumerator loadDataGH()
        {
            // The loop body runs once, for index 0, requesting the index for the single room name.
            for (int i = 0; i < 1; i++)
            {
                string baseUrlGH = baseURL + "gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=" + GameRoomName(i);
                Debug.Log(baseUrlGH);
                WWW url = new WWW(SFSConnect.Url(baseUrlGH));
                while (!url.isDone)
                {

                    yield return null;
                }
                data = jsonDataParse(url);
                if (!string.IsNullOrEmpty(url.error))
                {
                    url.Dispose();
                    yield break;
                }
                url.Dispose();
                JsonData items = JsonMapper.ToObject(data);
                Debug.Log("count : "+ items.Count);
                // This response is a flat array of records, unlike the nested arrays handled in
                // loadData.
                for (int k = 0; k < items.Count; k++)
                {
                    int playCs = (int)items[k]["playedChips"];
                    int wonCs = (int)items[k]["winChips"];
                    int gameIdd = (int)items[k]["gameId"];

                    string result = (string)items[k]["luckyNo"];
                    List<GameUtil.Bets> inBets = new List<Bets>();
                    List<Bets> outBets = new List<Bets>();
                    List<Bets> colBets = new List<Bets>();

                    // Same midpoint splice as in loadData, with "LC" as the code: id 9876 becomes
                    // "98LC76".
                    string gameID = gameIdd.ToString();
                    int lenght = gameID.Length / 2;
                    string first = gameID.Substring(0, lenght);
                    string second = gameID.Substring(lenght, gameID.Length - lenght);
                    gameID = first + "LC" + second;

                    int prize = playCs - wonCs;

                    // Built with false flags and zero points in the same argument positions as
                    // ticket rows, so their winChips land in totalUnclaim and add nothing to
                    // commission.
                    GameSummaryC gameSummary = new GameSummaryC("gameName", "deviceType", gameID, playCs, wonCs, false, 0, inBets, outBets, colBets, "LN", 1, "drawTime", "ticketTime", false, 0);
                    this.gameSummary.Add(gameSummary);
                }
            }
            // Runs once, after both requests, over the combined list.
            PopulateGameHistory(gameSummary);
        }
        /// <summary>
        /// Cancelled entries are skipped entirely; the winnings of the rest are split by their
        /// claimed flag.
        /// </summary>
        void PopulateGameHistory(List<GameSummaryC> gameHistoryList)
        {       
            playTotal = 0;
            wonTotal = 0;
            endPTotal = 0;
            commiTotal = 0;
            totalClaim = 0;
            totalUnclaim = 0;
            totalNtp = 0;
            totalNtpPer = 0;
            var playerData = GameController.Instance;
            foreach (GameSummaryC gameHis in gameHistoryList)
            {
                if (gameHis.cancelled == false)
                {
                playTotal += gameHis.playedChips;
                wonTotal += gameHis.winChips;
                commiTotal += gameHis.stockzPoint;
                    if (gameHis.claimed) { totalClaim += gameHis.winChips; } else { totalUnclaim += gameHis.winChips; }
                }
            }
            
            // End points are stakes minus claimed wins, and NTP subtracts commission from that.
            // For example, played 100, claimed 30 and commission 5 give end points 70, NTP 65 and
            // NTP percent 65. With nothing played, the percentage is set to 0 rather than dividing
            // by zero.
            endPTotal = playTotal - totalClaim;
            totalNtp = endPTotal - commiTotal;
            totalNtpPer = playTotal != 0 ? (totalNtp * 100) / playTotal : 0;

            userName.text = playerData.userName;
            // "F" uses the current culture's default decimal count, which is two in most cultures.
            bet.text = playTotal.ToString("F");
            win.text = wonTotal.ToString("F");
            endPoint.text = endPTotal.ToString("F");
            commi.text = commiTotal.ToString("F");
            claim.text = totalClaim.ToString("F");
            // Rich-text tags colour the unclaimed amount blue whenever there is at least one
            // entry, even when that amount is zero.
            if (gameHistoryList.Count > 0)
            {
                unclaim.text = "<color=blue>" + (totalUnclaim.ToString("F")) + "</color>";
            }
            else
            {
                unclaim.text = totalUnclaim.ToString("F");
            }
            
            ntp.text = totalNtp.ToString("F");
            ntpPer.text = totalNtpPer.ToString("F");
            
        }

        /// <summary>
        /// Uses the date strings held by the two calendars, as they stand, for the from and to
        /// parameters.
        /// </summary>
        public void OnViewReultPresed()
        {
            // Hides the first child of each calendar before loading.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
            string date1 = gameHistory0.date;
            string date2 = gameHistory1.date;
            string url = string.Empty;
           
            url = baseURL + "gameHistoryREST/playerGames?username=" + GameController.Instance.userName + "&fromDate=" + date1 + "&toDate=" + date2;
            WWW wwwApi = new WWW(SFSConnect.Url(url));
            StopAllCoroutines();
            StartCoroutine(loadData(wwwApi));
        }
        /// <summary>
        /// Bubble sort in place by seat number value, returning the same list: seats "12", "3",
        /// "05" end up as "3", "05", "12". Seats that do not parse count as 0 and move to the
        /// front, and equal values keep their order.
        /// </summary>
        public List<GameUtil.Bets> Sort(List<GameUtil.Bets> sortList)
        {
            GameUtil.Bets temp;
            for (int i = 1; i <= sortList.Count; i++)
            {
                for (int j = 0; j < sortList.Count - i; j++)
                {
                    if (ParseStrin(sortList[j].seatNo) > ParseStrin(sortList[j + 1].seatNo))
                    {
                        temp = sortList[j];
                        sortList[j] = sortList[j + 1];
                        sortList[j + 1] = temp;
                    }
                }
            }

            return sortList;
        }
        /// <summary>
        /// Returns 0 when the text is not an integer.
        /// </summary>
        int ParseStrin(string data)
        {
            int c = 0;
            int.TryParse(data, out c);
            return c;
        }
    }
}
