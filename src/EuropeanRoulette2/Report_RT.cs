/*
 * Fetches a player's game records from a game server, turns the JSON reply into GameSummaryC
 * entries and shows sale totals in UI Text fields. OnReportPressed asks for today's range, and
 * OnViewReultPresed asks for the range picked on the two calendar controllers. Both hand a WWW
 * request to the loadData coroutine, which waits for it, parses the reply into gameSummary and
 * calls PopulateGameHistory. The report buttons are disabled while a request runs and turned back
 * on by loadData and PopulateGameHistory. PrintReport reads the totals fields, so it reflects the
 * last load that finished.
 */
using InfoComponets;
using System.Collections;
using System.Collections.Generic;
using SFSLitJson;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    public class Report_RT : MonoBehaviour
    {
        /// <summary>
        /// gameHistory0 supplies the start of the range and gameHistory1 the end, both for requests
        /// and for the printed report.
        /// </summary>
        [Header("Calenders")]
        public CalendarController gameHistory0;
        public CalendarController gameHistory1;
        [Space]
        public Button reportViewBtn;
        /// <summary>
        /// Raw reply text of the most recent request, kept between the download and the JSON parse.
        /// </summary>
        string data;

        /// <summary>
        /// The totals are rebuilt from zero on every PopulateGameHistory call and read again by
        /// PrintReport.
        /// </summary>
        private double playTotal;
        private double wonTotal;
        private double endPTotal;
        private double totalClaim;
        private double totalUnclaim;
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
        private double commiTotal;
        private double totalNtp;
        private double totalNtpPer;

        /// <summary>
        /// Plain-text report assembled by PrintReport from the current totals and calendar strings.
        /// </summary>
        private string reportData;

        /// <summary>
        /// Entries parsed from the last reply. loadData clears this list before parsing, so
        /// repeated requests do not pile up entries.
        /// </summary>
        public List<GameSummaryC> gameSummary = new List<GameSummaryC>();

        /// <summary>
        /// Starts a report for the current day. It resets the calendars, locks both report buttons
        /// and starts loadData. The from and to bounds carry the same timestamp.
        /// </summary>
        public void OnReportPressed()
        {
            gameHistory0.Reset();
            gameHistory1.Reset();

            reportViewBtn.interactable = false;
            gameObject.SetActive(true);
            gameSummary.Clear();

            // Locked here, and unlocked by PopulateGameHistory after totals are written or by
            // loadData when the request reports an error.
            GetComponentInParent<InfoPanel_RT>().reportBtn.interactable = false;

            string _webplay = "http://203.0.113.10:8090/gameserver/";
            // Each bound is the number of milliseconds from the epoch to local midnight of today;
            // a midnight one day after the epoch would give 86400000. The "####" format prints
            // that whole number with no separators or decimals.
            System.DateTime epochStart = new System.DateTime(1970, 1, 1);
            System.DateTime date = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            System.TimeSpan timeSpan = date - epochStart;
            string fromDate = timeSpan.TotalMilliseconds.ToString("####");
            string toDate = timeSpan.TotalMilliseconds.ToString("####");
            string webplay = _webplay + "playerGames?username=" + GameController.Instance.userName + "&fromDate=" + fromDate + "&toDate=" + toDate;

            // The URL passes through SFSConnect.Url before the download starts. The coroutine
            // receives the WWW object and disposes it.
            WWW url = new WWW(SFSConnect.Url(webplay));
            StartCoroutine(loadData(url));
        }

        /// <summary>
        /// Returns the reply body once the download is done, and the fixed text "not loaded"
        /// otherwise. loadData calls it only after waiting for isDone, so it gets the body.
        /// </summary>
        string jsonDataParse(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }

        /// <summary>
        /// Waits one frame at a time for the download, then reads the reply as a JSON array of
        /// sections. Section 0 holds ticket records with their bets, section 1 holds records
        /// without ticket details, and later sections are skipped. On a download error, both
        /// buttons are unlocked and nothing is parsed.
        /// </summary>
        IEnumerator loadData(WWW url)
        {
            while (!url.isDone)
            {
                yield return null;
            }

            data = jsonDataParse(url);
            Debug.Log(url.url);
            if (!string.IsNullOrEmpty(url.error))
            {
                reportViewBtn.interactable = true;
                GetComponentInParent<InfoPanel_RT>().reportBtn.interactable = true;
                url.Dispose();
                yield break;
            }
            url.Dispose();

            // The reply must be a JSON array whose items are themselves arrays of game records.
            SFSLitJson.JsonData data1 = SFSLitJson.JsonMapper.ToObject(data);

            string gameID = string.Empty;
            gameSummary.Clear();

            for (int i = 0; i < data1.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            for (int j = 0; j < data1[i].Count; j++)
                            {
                                // Each field is cast straight to its type, and a value of another
                                // JSON type makes the cast throw.
                                int pCs = (int)data1[i][j]["playedChips"];
                                int wCs = (int)data1[i][j]["winChips"];
                                int gameIdd = (int)data1[i][j]["gameId"];
                                int PSV = (int)data1[i][j]["bonusSpinVal"];
                                string LN = (string)data1[i][j]["luckyNo"];
                                string gameName = (string)data1[i][j]["gameName"];
                                string deviceType = (string)data1[i][j]["deviceType"];
                                gameID = gameIdd.ToString();
                                // The LitJson double cast needs a value stored as a double, so
                                // this field must arrive with a decimal point; an integer value
                                // makes the cast throw.
                                double comm = (double)data1[i][j]["stokezPoints"];
                                string agentName = (string)data1[i][j]["agent"];

                                // For the listed game names, a two-letter tag is inserted at the
                                // middle of the numeric game id; other names keep the plain id.
                                // With id 123456, mid is 3 and the result is "123" + tag + "456".
                                // With the odd-length id 12345, mid is 2, so the tag goes after
                                // "12".
                                switch (gameName)
                                {
                                    case "Play Jeeto":
                                    case "Khelo Jeeto":
                                    case "Play Smart":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "TC" + part2;
                                        }
                                        break;
                                    case "Double Chance":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "DC" + part2;
                                        }
                                        break;
                                    case "Spin2win":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "SW" + part2;
                                        }
                                        break;
                                    case "Lucky Win":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "LW" + part2;
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                int tId = (int)data1[i][j]["ticketId"];
                                bool claimedd = (bool)data1[i][j]["claimed"];
                                string drawTime = (string)data1[i][j]["spinTime"];
                                string ticketTime = (string)data1[i][j]["ticketTime"];
                                bool canceled = (bool)data1[i][j]["cancelled"];
                                // Bets are split by the length of seatNo: one, two or three
                                // characters. A seat of any other length is left out of all three
                                // lists.
                                List<GameUtil.Bets> rouletteBets = new List<GameUtil.Bets>();
                                List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                                List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
                                for (int k = 0; k < data1[i][j]["bets"].Count; k++)
                                {
                                    string seatNo = (string)data1[i][j]["bets"][k]["seatNo"];
                                    int chipss = (int)data1[i][j]["bets"][k]["chips"];
                                    double winningPrize = (double)data1[i][j]["bets"][k]["prize"];
                                    GameUtil.Bets bets = new GameUtil.Bets(seatNo, chipss, winningPrize);
                                    if (seatNo.Length == 1)
                                    {
                                        rouletteBets.Add(bets);
                                    }
                                    else if (seatNo.Length == 2)
                                    {
                                        doubleBets.Add(bets);
                                    }
                                    else if (seatNo.Length == 3)
                                    {
                                        tripleBets.Add(bets);
                                    }
                                }

                                // Each list is sorted in place by numeric seat value before it is
                                // stored in the summary.
                                Sort(rouletteBets);
                                Sort(doubleBets);
                                Sort(tripleBets);

                                GameSummaryC gameSummary0 = new GameSummaryC(gameName, deviceType, gameID, pCs, wCs, claimedd, tId, rouletteBets, doubleBets,
                                                           tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm);

                                gameSummary.Add(gameSummary0);

                            }
                        }
                        break;
                    // Records in this section carry game totals only. Ticket id, claim flag, times
                    // and cancel flag get fixed values, and the bet lists stay empty.
                    case 1:
                        {
                            for (int j = 0; j < data1[i].Count; j++)
                            {
                                int pCs = (int)data1[i][j]["playedChips"];
                                int wCs = (int)data1[i][j]["winChips"];
                                int gameIdd = (int)data1[i][j]["gameId"];
                                int PSV = (int)data1[i][j]["bonusSpinVal"];
                                string LN = (string)data1[i][j]["luckyNo"];
                                string gameName = (string)data1[i][j]["gameName"];
                                string deviceType = (string)data1[i][j]["deviceType"];
                                gameID = gameIdd.ToString();
                                double comm = (double)data1[i][j]["stokezPoints"];

                                switch (gameName)
                                {
                                    case "Play Jeeto":
                                    case "Khelo Jeeto":
                                    case "Play Smart":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "TC" + part2;
                                        }
                                        break;
                                    case "Double Chance":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "DC" + part2;
                                        }
                                        break;
                                    case "Spin2win":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "SW" + part2;
                                        }
                                        break;
                                    case "Lucky Win":
                                        {
                                            int mid = gameID.Length / 2;
                                            string part1 = gameID.Substring(0, mid);
                                            string part2 = gameID.Substring(mid, gameID.Length - mid);
                                            gameID = part1 + "LW" + part2;
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                // Because claimedd is true and canceled is false, these records'
                                // win chips count as claimed in PopulateGameHistory.
                                int tId = 1;
                                bool claimedd = true;
                                string drawTime = "spinTime";
                                string ticketTime = "ticketTime";
                                bool canceled = false;
                                List<GameUtil.Bets> rouletteBets = new List<GameUtil.Bets>();
                                List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                                List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();

                                Sort(rouletteBets);
                                Sort(doubleBets);
                                Sort(tripleBets);

                                GameSummaryC gameSummary1 = new GameSummaryC(gameName, deviceType, gameID, pCs, wCs, claimedd, tId, rouletteBets, doubleBets,
                                                            tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm);

                                gameSummary.Add(gameSummary1);

                            }
                        }
                        break;
                    default:
                        break;
                }
                // Runs after each section, so the totals are recomputed from all entries parsed so
                // far; after the last section they cover the whole reply.
                PopulateGameHistory(gameSummary);
            }
            // Unlocked here only when parsing reaches its end.
            reportViewBtn.interactable = true;
        }

        /// <summary>
        /// Maps 0 to 3 to the room codes used by loadDataGH; any other index gives an empty string.
        /// </summary>
        string GameRoomName(int index)
        {
            string name = string.Empty;
            switch (index)
            {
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
                default:
                    break;
            }
            return name;
        }

        /// <summary>
        /// Requests each of the four rooms in turn, one download at a time, and appends every
        /// record to gameSummary with an "RT" tag in the id. Only played chips, win chips and game
        /// id come from the reply; the other fields get fixed values. The list is not cleared here,
        /// so these records add to whatever it already holds.
        /// </summary>
        IEnumerator loadDataGH()
        {
            for (int k = 0; k < 4; k++)
            {
                string webplay = "http://203.0.113.10:8090/gameserver/index?username=" + GameController.Instance.userName + "&gameName=" + GameRoomName(k);
                Debug.Log(webplay);
                WWW url = new WWW(SFSConnect.Url(webplay));
                while (!url.isDone)
                {
                    yield return null;
                }

                data = jsonDataParse(url);
                url.Dispose();

                SFSLitJson.JsonData data1 = SFSLitJson.JsonMapper.ToObject(data);
                Debug.Log("count : " + data1.Count);
                for (int i = 0; i < data1.Count; i++)
                {
                    int pCs = (int)data1[i]["playedChips"];
                    int wCs = (int)data1[i]["winChips"];
                    int gameIdd = (int)data1[i]["gameId"];
                    string result = (string)data1[i]["luckyNo"];
                    List<GameUtil.Bets> rouletteBets = new List<GameUtil.Bets>();
                    List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
                    List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();
                    string gameID = gameIdd.ToString();
                    int mid = gameID.Length / 2; //get the middle of the string
                    string part1 = gameID.Substring(0, mid); //get the first part
                    string part2 = gameID.Substring(mid, gameID.Length - mid); // get the second part
                    gameID = part1 + "RT" + part2; //add 'RT' to the middle
                    // These entries are never cancelled or claimed, so PopulateGameHistory counts
                    // their wins as unclaimed.
                    GameSummaryC gameSummary0 = new GameSummaryC("gameName", "deviceType", gameID, pCs, wCs, false, 0, rouletteBets, doubleBets, tripleBets, "LN", 1, "drawTime", "ticketTime", false, 0);
                    gameSummary.Add(gameSummary0);
                }
            }

            PopulateGameHistory(gameSummary);
            reportViewBtn.interactable = true;
        }

        /// <summary>
        /// Recomputes every total from the list, writes the totals to the Text fields as
        /// fixed-point strings and unlocks the parent report button.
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

            GameController gameC = GameController.Instance;

            foreach (GameSummaryC game in gameHistoryList)
            {
                // Cancelled entries add nothing to any total.
                if (!game.cancelled)
                {
                    playTotal += game.playedChips;
                    wonTotal += game.winChips;
                    commiTotal += game.stockzPoint;
                    if (game.claimed)
                    {
                        totalClaim += game.winChips;
                    }
                    else
                    {
                        totalUnclaim += game.winChips;
                    }
                }
            }

            // End points subtract only claimed wins, and NTP then subtracts commiTotal. For
            // example, 1000 played, 600 claimed, 150 unclaimed and 50 commi gives end 400, NTP 350
            // and 35 percent; the 150 unclaimed is shown but not subtracted. With nothing played,
            // the percent is 0, which avoids dividing by zero.
            endPTotal = playTotal - totalClaim;
            totalNtp = endPTotal - commiTotal;
            totalNtpPer = playTotal != 0 ? (totalNtp * 100) / playTotal : 0;
            userName.text = gameC.userName;
            bet.text = playTotal.ToString("F");
            win.text = wonTotal.ToString("F");
            endPoint.text = endPTotal.ToString("F");
            commi.text = commiTotal.ToString("F");
            claim.text = totalClaim.ToString("F");
            unclaim.text = totalUnclaim.ToString("F");
            ntp.text = totalNtp.ToString("F");
            ntpPer.text = totalNtpPer.ToString("F");

            GetComponentInParent<InfoPanel_RT>().reportBtn.interactable = true;
        }

        /// <summary>
        /// Fetches the range chosen on the calendars after hiding the first child of each calendar.
        /// The calendar date strings go into the query unchanged.
        /// </summary>
        public void OnViewReultPresed()
        {
            reportViewBtn.interactable = false;
            string _webplay = "http://203.0.113.10:8090/gameserver/";

            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);

            string fromDate = gameHistory0.date;
            string toDate = gameHistory1.date;

            string webplay = _webplay + "playerGames?username=" + GameController.Instance.userName + "&fromDate=" + fromDate + "&toDate=" + toDate;

            WWW url = new WWW(SFSConnect.Url(webplay));
            StartCoroutine(loadData(url));
        }

        /// <summary>
        /// Meant to run after a load. It copies the dateM strings from both calendars and the
        /// current totals into reportData. The numbers use default double formatting, unlike the
        /// fixed-point strings on screen.
        /// </summary>
        public void PrintReport()
        {
            dateF = gameHistory0.dateM;
            dateT = gameHistory1.dateM;
            reportData = "      RETAILER SALE REPORT\n" +
                         "Retailer Name : " + GameController.Instance.userName +
                         "\nFrom Date : " + dateF +
                         "\nTo Date : " + dateT +
                         "\nSale Point : " + playTotal +
                         "\nWin Point : " + wonTotal +
                         "\nClaim Point : " + totalClaim +
                         "\nCommi Point : " + commiTotal +
                         "\nNTP Point : " + totalNtp + "\n";
        }

        /// <summary>
        /// Bubble sort on the numeric value of seatNo that swaps neighbours whose left seat is
        /// larger. The list is changed in place and also returned. Seats "9", "3", "7" end as "3",
        /// "7", "9".
        /// </summary>
        public List<GameUtil.Bets> Sort(List<GameUtil.Bets> bets)
        {
            for (int i = 1; i <= bets.Count; i++)
            {
                for (int j = 0; j < bets.Count - i; j++)
                {
                    if (ParseStrin(bets[j].seatNo) > ParseStrin(bets[j + 1].seatNo))
                    {
                        GameUtil.Bets temp = bets[j];
                        bets[j] = bets[j + 1];
                        bets[j + 1] = temp;
                    }
                }
            }
            return bets;
        }

        /// <summary>
        /// A seat that is not a whole number parses to 0, so it sorts ahead of seat 1.
        /// </summary>
        int ParseStrin(string data)
        {
            int.TryParse(data, out int res);
            return res;
        }
    }
}
