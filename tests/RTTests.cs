/*
 * Drives the European roulette screen from start to finish. Each test opens a Session, logs in and
 * clicks the RT5 lobby button, then feeds game replies through Reply. It then polls with
 * Session.Until, or steps frames, until GameR's texts, state and child objects match. Open is the
 * shared first step: it returns GameR only after the screen exists and init has been applied. Join
 * and Texts flatten UI text into single strings so that whole rows compare in one assertion.
 */
using System;
using System.Linq;
using System.Reflection;
using Aptitude;
using EuropeanRoulette2;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The European roulette screen of room RT5 (scene RT1) as the program joins it, driven by the server
// stand-in's replies (written here with ' for ") and its HTTP files in data/http.
public class RTTests
{
    /// <summary>
    /// Every test starts from this init reply: balance 5000, spin 12, 30 seconds, and four past
    /// results, the first with bonus 2. The first test expects these to show as 17, 00, 0 and 5, so
    /// lucky_no 37 is displayed as 00.
    /// </summary>
    const string Init = "init {'id':1,'psa':true,'balance':5000,'inPlay':0,'spin_no':12,'sec':30,'game_time':60,"
        + "'single_bet_limit':100,'double_bet_limit':100,'triple_bet_limit':100,'power_spin_mode':false,'started':true,'game_id':99,"
        + "'auto_claim':false,'round':1,'lucky_no':'17','result':[{'time':'t1','lucky_no':'17','bonus':2},"
        + "{'time':'t2','lucky_no':'37','bonus':1},{'time':'t3','lucky_no':'0','bonus':1},{'time':'t4','lucky_no':'5','bonus':1}]}";

    /// <summary>
    /// Sends each line, in order, through the server's Operator, turning every single quote into a
    /// double quote so JSON can be written without escaping. A payload that needs a real apostrophe
    /// would be changed too.
    /// </summary>
    static void Reply(Session s, params string[] lines)
    {
        foreach (string line in lines) s.Server.Operator(line.Replace('\'', '"'));
    }

    /// <summary>
    /// Builds a lucky reply for pocket n with n as both tc and the single lucky_nos entry. win is
    /// spliced in before the closing brace, so it must start with a comma or be empty for a round
    /// without a win.
    /// </summary>
    static string Lucky(string n, string win) =>
        "lucky {'psv':1,'psa':true,'tc':'" + n + "','gid':100,'bet':20,'lucky_nos':[{'time':'t','lucky_no':'" + n + "','bonus':1}]" + win + "}";

    // Logs in, opens RT5 from the lobby and sends init.
    static GameR Open(Session s)
    {
        // Login must succeed first, because the lobby and its RT5 button, found by child name,
        // exist only after it.
        Assert.True(s.Login());
        UIManager.Instance.lobby.GetComponent<LobbyCS>().container.Find("RT5").GetComponent<Button>().onClick.Invoke();
        // The game screen appears on a later frame, so GameR is read only once UIManager.game is
        // set.
        Assert.True(s.Until(() => UIManager.Instance.game != null));
        GameR game = UIManager.Instance.game.GetComponent<GameR>();
        Reply(s, Init);
        // Waiting for the balance to read 5000 shows that init was applied, so callers can assert
        // on a filled screen.
        Assert.True(s.Until(() => game.balanceTxt.text == "5000"));
        return game;
    }

    /// <summary>
    /// Space-joins the current texts, so four fields compare as one string such as "5000 0 12 30".
    /// </summary>
    static string Join(params Text[] texts) => string.Join(" ", texts.Select(t => t.text));

    /// <summary>
    /// For each child row of parent, joins the named children's texts with '/' and the rows with
    /// '|'. A missing child name makes Find return null and the call throw, so a layout change
    /// fails loudly.
    /// </summary>
    static string Texts(Transform parent, params string[] children) =>
        string.Join("|", parent.Cast<Transform>().Select(r => string.Join("/", children.Select(c => r.Find(c).GetComponent<Text>().text))));

    [Fact]
    public void JoiningRT5SpawnsAndInitShowsTheRoundColouredHistoryAndLastResult()
    {
        using (var s = new Session())
        {
            GameR game = Open(s);
            // spawnMe must be sent for the RT5 room. The request goes out asynchronously, hence
            // the polling.
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "RT5")));
            Assert.Equal("5000 0 12 30", Join(game.balanceTxt, game.inPlayTxt, game.roundTxt, game.timerTxt));
            Text[] numbers = game.scoreCard.gamePlayHis.Select(h => h.GetChild(0).GetComponent<Text>()).ToArray();
            // Five history slots are read; the fifth is empty because init carried only four
            // results.
            Assert.Equal(new[] { "17", "00", "0", "5", "" }, numbers.Take(5).Select(t => t.text));
            // Colours are checked only on the four filled slots: 17 yellow, 00 and 0 green, 5 red.
            Assert.Equal(new[] { Color.yellow, Color.green, Color.green, Color.red }, numbers.Take(4).Select(t => t.color));
            // Child 2 of a history slot holds the bonus image, and bonus 2 selects the sprite
            // named 2X.
            Assert.Equal("2X", game.scoreCard.gamePlayHis[0].GetChild(2).GetComponent<Image>().sprite.name);
            // 17 is the ninth pocket of the second wheel's order.
            Assert.Same(game.spinWheel.placeHolders[8], game.spinWheel.ball.parent);
        }
    }

    [Fact]
    public void BettingAndTicketRepliesChangeBalanceBetsAndTicketsAndExitReturnsToLobby()
    {
        using (var s = new Session())
        {
            GameR game = Open(s);
            // current_time replaces the timer text with its sec value.
            Reply(s, "current_time {'sec':20}");
            Assert.True(s.Until(() => game.timerTxt.text == "20"));
            // The seven replies apply in order and each carries a balance; only the last one,
            // 4985, is awaited. After seat 5 and seat 9 are cleared, only seat 17 with its doubled
            // 20 chips should remain.
            Reply(s, "betting {'balance':4990,'inplay':10,'seat':'17','chips':10}", "double {'seats':[{'seat':'17','chips':20}],'balance':4980,'inplay':20}",
                "betarr {'bets':[{'seat':'5','chips':10}],'inplay':30,'balance':4970}", "randomBet {'bets':[{'seat':'9','chips':10}],'balance':4960,'inplay':40}",
                "clrsb {'balance':4970,'seatno':'5','bet':10,'inplay':30}", "clrmb {'bets':[{'seat':'9'}],'balance':4980,'inplay':20}",
                "bet {'balance':4985,'inplay':20}");
            Assert.True(s.Until(() => game.balanceTxt.text == "4985"));
            // seatBetDict's single entry formats as [seat, chips].
            Assert.Equal("[17, 20]", game.seatBetDict.Single().ToString());
            // clear empties the bets, reBet restores seat 1 with 5 chips, and bet_error only sets
            // the status, so reBet's balance and bet survive.
            Reply(s, "clear {'balance':5000,'inplay':0}", "reBet {'seats':[{'seat':'1','chips':5}],'balance':4995,'inplay':5}", "bet_error");
            Assert.True(s.Until(() => game.statusTxt.text == "Bet not accepted"));
            Assert.Equal("[1, 5]", game.seatBetDict.Single().ToString());
            Assert.Equal("4995 5", Join(game.balanceTxt, game.inPlayTxt));
            // stop_betting changes gameState, and bet_not_saved drops every bet.
            Reply(s, "stop_betting", "bet_not_saved {'balance':5000}");
            Assert.True(s.Until(() => game.statusTxt.text == "Bets not saved"));
            Assert.Equal(GameState.STOP_BETTING, game.gameState);
            Assert.Empty(game.seatBetDict);

            // '#' is replaced with a ticket id so that tickets 7 and 8 share one template.
            string saved = "bet_saved {'bet_data':{'game_id':100,'ticket_id':#,'seats':[{'seat':'17','chips':20,'groupId':''}]},"
                + "'balance':4980,'ticket_id':#}";
            // auto_claim sets autoClaim, and not_claimed records ticket 7 in allClaimTickets
            // alongside the two saved tickets.
            Reply(s, saved.Replace("#", "7"), saved.Replace("#", "8"), "auto_claim {'auto_claim':true}", "not_claimed {'ticket_id':7}");
            Assert.True(s.Until(() => game.statusTxt.text == "Ticket 7 not claimed"));
            Assert.True(game.autoClaim && game.tickets.Count == 2 && game.allClaimTickets.Contains(7));
            Assert.Equal("17", game.tickets[0].GroupBs.Single().seatNo);
            // delete removes ticket 8, claim_ticket removes ticket 7 and claim_today_tickets sets
            // the final 5400, so both ticket lists end empty.
            Reply(s, "delete {'ticket_id':8,'balance':5000}", "claim_ticket {'ticket_id':7,'balance':5340}", "claim_today_tickets {'balance':5400}");
            Assert.True(s.Until(() => game.balanceTxt.text == "5400"));
            Assert.Empty(game.tickets);
            Assert.Empty(game.allClaimTickets);

            // Leaving the room must destroy the game screen and bring the lobby back.
            SFSConnect.Instance.LeaveRoom();
            Assert.True(s.Until(() => UIManager.Instance.game == null && UIManager.Instance.lobby.activeInHierarchy));
        }
    }

    [Fact]
    public void LuckySlowsTheBallInThreeStepsIntoItsPocketThenShowsTheWinOrPlaysNoWin()
    {
        using (var s = new Session())
        {
            GameR game = Open(s);
            // The ball's parent changes to a pocket at the end, so its localPosition distance from
            // zero is its radius about whatever parent it has.
            Transform ball = game.wheel.ball.transform;
            Reply(s, Lucky("17", ",'win':360,'single_bet_won':360,'double_bet_won':0,'triple_bet_won':0,'balance':5340"));
            Assert.True(s.Until(() => game.statusTxt.text == "Result 17"));
            // Runs 0.02 s frames for 2, 3 and 2.5 s in turn and reads the rounded radius after
            // each. At 2, 5 and 7.5 s in total the ball should sit at 200, 155 and 130, its three
            // slowing steps.
            int[] radii = new[] { 2f, 3f, 2.5f }.Select(t => { s.Frames(t, 0.02f); return (int)Math.Round(Vector3.Distance(ball.localPosition, Vector3.zero)); }).ToArray();
            Assert.Equal(new[] { 200, 155, 130 }, radii);
            // The winning balance appears only once the ball has settled.
            Assert.True(s.Until(() => game.balanceTxt.text == "5340"));
            // Lucky 17 lands on placeholder 17 here, and a zero localPosition means the ball sits
            // exactly on it.
            Assert.Same(game.wheel.placeHolders[17], ball.parent);
            Assert.Equal(Vector3.zero, ball.localPosition);
            // played lists clips in order, so exactly one win clip must have sounded.
            Assert.Equal(new[] { game.audioManager.winClip }, game.audioManager.effectsAudioSource.played);
            Assert.True(game.windialog.gameObject.activeSelf);
            Assert.Equal("360 360", Join(game.windialog.winTxt, game.winTxt));
            Assert.Equal("17 t", Join(game.scoreCard.gamePlayHis[0].GetChild(0).GetComponent<Text>(), game.scoreCard.gamePlayHis[0].GetChild(1).GetComponent<Text>()));
            // Records the wheel's z angle, runs 1 s, and expects z to have fallen by 70 to 76
            // degrees. Adding 360 before the modulo keeps the difference positive across a wrap: z
            // going from 10 to 300 gives (10 - 300 + 360) % 360 = 70.
            float z = game.wheel.transform.localEulerAngles.z;
            s.Frames(1, 0.02f);
            Assert.InRange((z - game.wheel.transform.localEulerAngles.z + 360) % 360, 70, 76);

            // reset starts round 13 and must hide the win dialog.
            Reply(s, "reset {'single_bet_limit':100,'double_bet_limit':100,'triple_bet_limit':100,'spin_no':13,'sec':30,'game_id':100,'lucky_no':'17'}");
            Assert.True(s.Until(() => game.roundTxt.text == "13"));
            Assert.False(game.windialog.gameObject.activeSelf);
            // With an empty win string the round has no win.
            Reply(s, Lucky("37", ""));
            Assert.True(s.Until(() => game.statusTxt.text == "Result 37"));
            // Eight seconds covers the whole 7.5 s slowdown measured above.
            s.Frames(8, 0.02f);
            Assert.True(s.Until(() => game.gameState == GameState.SHOWING_RESULT));
            Assert.Same(game.wheel.placeHolders[37], ball.parent);
            // played still holds a single entry after the no-win round, and no win dialog opens.
            Assert.Single(game.audioManager.effectsAudioSource.played);
            Assert.False(game.windialog.gameObject.activeSelf);
        }
    }

    [Fact]
    public void InfoPanelShowsRulesHistoryBetDetailsResultsAndReport()
    {
        using (var s = new Session())
        {
            GameR game = Open(s);
            InfoPanel_RT info = game.infoPanel;
            // The rules button shows only the rules tab and plays the chip clip.
            info.rulesBtn.onClick.Invoke();
            Assert.True(info.rulesTab.activeSelf && !info.historyTab.activeSelf);
            Assert.Equal(new[] { game.audioManager.chipClip }, game.audioManager.effectsAudioSource.played);

            game.infoBtn.onClick.Invoke();
            // Opening the panel loads history over HTTP; the 50 played and 360 won come from that
            // data.
            Assert.True(s.Until(() => info.playTotalT.text == "50"));
            Assert.Equal("360", info.wonTotalT.text);
            // History rows sit two levels below the container.
            Transform rows = info.gameHistoryCont.transform.GetChild(0).GetChild(0);
            Assert.Equal("1/12RT34/17|2/12RT35/37", Texts(rows, "SNOTxt", "GameIdTxt", "ResultTxt"));
            Transform details = info.betDetailsConstant.transform.GetChild(0).GetChild(0);
            // Selects a history row by name and opens its details, then runs one frame so the
            // detail rows exist before their three columns are read.
            Func<string, string> detailsOf = row =>
            {
                rows.Find(row).GetComponent<Button>().onClick.Invoke();
                info.detailsBtn.onClick.Invoke();
                EngineHost.RunFrame(0.02f);
                return Texts(details, "Child0", "Child1", "Child2");
            };
            // Row 1H holds one single bet; row 0H holds four rows, the last with an empty first
            // column.
            Assert.Equal("Single : 3/20/0", detailsOf("1H"));
            Assert.Equal("Single : 5/10/0|Double : 17/10/360|Triple :123/5/0|/5/0", detailsOf("0H"));

            info.resultBtn.onClick.Invoke();
            Transform results = info.resultCont.transform.GetChild(0).GetChild(0);
            // Results load asynchronously; the view button turning interactable with two rows
            // marks the end of the load.
            Assert.True(s.Until(() => info.resultViewBtn.interactable && results.childCount == 2));
            Assert.Equal("10:00/17|10:05/5 2X", Texts(results, "Time", "Result"));
            // Viewing again must replace the rows rather than append, so the same two remain.
            info.resultViewBtn.onClick.Invoke();
            Assert.True(s.Until(() => info.resultViewBtn.interactable));
            EngineHost.RunFrame(0.02f);
            Assert.Equal("10:00/17|10:05/5 2X", Texts(results, "Time", "Result"));

            info.reportBtn.onClick.Invoke();
            Report_RT report = info.reportPanel;
            Assert.True(s.Until(() => report.reportViewBtn.interactable));
            // The report fields show two decimals.
            Assert.Equal("1000.00 400.00 700.00 50.00 300.00 100.00 650.00 65.00",
                Join(report.bet, report.win, report.endPoint, report.commi, report.claim, report.unclaim, report.ntp, report.ntpPer));
            report.reportViewBtn.onClick.Invoke();
            Assert.True(s.Until(() => report.reportViewBtn.interactable));
            // PrintReport fills the private reportData field, read here by reflection, with the
            // same figures written without decimals.
            report.PrintReport();
            Assert.Contains("Sale Point : 1000\nWin Point : 400\nClaim Point : 300\nCommi Point : 50\nNTP Point : 650",
                (string)typeof(Report_RT).GetField("reportData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report));
        }
    }

    [Fact]
    public void FailedHistoryResultAndReportRequestsHideTheLoadingPanelsAndFreeTheButtons()
    {
        // With http set to none, every HTTP request fails.
        using (var s = new Session(http: "none"))
        {
            InfoPanel_RT info = Open(s).infoPanel;
            info.historyBtn.onClick.Invoke();
            // Each failed load must still hide its loading panel and make its buttons interactable
            // again.
            Assert.True(s.Until(() => !info.gameHistoryloadingPanel.activeSelf));
            info.resultBtn.onClick.Invoke();
            Assert.True(s.Until(() => !info.resultLoadingPanel.activeSelf && info.resultViewBtn.interactable));
            info.reportBtn.onClick.Invoke();
            Assert.True(s.Until(() => info.reportPanel.reportViewBtn.interactable && info.reportBtn.interactable));
        }
    }
}
