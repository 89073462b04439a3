/*
 * Drives the ABC_C screen end to end against the "http-ab" HTTP files. Each test opens a Session,
 * logs in, presses the ABRC1 lobby button and feeds the Init operator line through Open. It then
 * sends further operator replies with Step, running frames until each reply's effect shows. Open
 * must come first, because every later step reads the GameAB it returns and relies on Init's
 * balance, history and prize chips. Rows and Texts read the info panel's lists by their fixed
 * child layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ABC_C;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ABC_C (Andar Bahar) screen joined from the lobby, driven by operator replies and its info panel.
public class ABCTests
{
    /// <summary>
    /// Init describes round 1: balance 5000, spin 12, 30 seconds left, card KH and two results (B
    /// at 10:05, then A at 10:00). Its prize_chips map section 2 to 2 and section 3 to 90. The
    /// second test reuses it with 'round' switched to 2.
    /// </summary>
    const string Init = "init {'id':1,'psa':false,'balance':5000,'inPlay':0,'spin_no':12,'sec':30,'game_time':60,'result':[{'time':'10:05','lucky_no':'B','bonus':1},{'time':'10:00','lucky_no':'A','bonus':1}],'rules':'r','single_bet_limit':100,'double_bet_limit':100,'triple_bet_limit':100,'power_spin_mode':false,'prize_chips':[{'prize':2,'section':2},{'prize':90,'section':3}],'started':true,'next_spin':'10:10','game_id':77,'auto_claim':false,'lucky_no':'KH','round':1}";

    static void Step(Session s, string line, Func<bool> done)
    {
        // Swapping every single quote for a double quote turns the readable literals into JSON, so
        // no reply value may itself contain an apostrophe.
        s.Server.Operator(line.Replace('\'', '"'));
        // The reply line is the assertion message, so a wait that times out names the reply whose
        // effect never showed.
        Assert.True(s.Until(done), line);
    }

    static GameAB Open(Session s)
    {
        Assert.True(s.Login());
        UIManager.Instance.lobby.GetComponent<LobbyCS>().container.Find("ABRC1").GetComponent<Button>().onClick.Invoke();
        // Waits for both the game screen and a spawnMe request for room ABRC1, so Init is only
        // sent once the client has asked to join that room.
        Assert.True(s.Until(() => UIManager.Instance.game != null && s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "ABRC1")));
        var g = UIManager.Instance.game.GetComponent<GameAB>();
        // A balance text of 5000 proves Init was handled before any test goes on.
        Step(s, Init, () => g.balanceTxt.text == "5000");
        return g;
    }

    /// <summary>
    /// List rows sit under the container's first child's first child. A row counts only while its
    /// GameObject tests true, which a destroyed Unity object does not.
    /// </summary>
    static List<Transform> Rows(GameObject cont) => cont.transform.GetChild(0).GetChild(0).Cast<Transform>().Where(t => t.gameObject).ToList();

    /// <summary>
    /// Each named child's Text is joined with single spaces, so an empty text leaves a doubled or
    /// trailing space, as in "B A " and "7D  60".
    /// </summary>
    static string Texts(Transform row, params string[] names) => string.Join(" ", names.Select(n => row.Find(n).GetComponent<Text>().text));

    [Fact]
    public void JoiningABRC1OpensTheScreenWhoseInitKeepsThePrizesAndShowsTheHistory()
    {
        using (var s = new Session(http: "http-ab"))
        {
            GameAB g = Open(s);
            Assert.False(UIManager.Instance.frontPanel.activeSelf);
            // The prize map is keyed by section and holds the prize, both taken from Init's
            // prize_chips: section 2 pays 2 and section 3 pays 90.
            Assert.Equal(new Dictionary<int, int> { { 2, 2 }, { 3, 90 } }, GameController.Instance.betPriceMap);
            // History is newest first: B, then A, and the third slot stays empty because Init
            // carried only two results.
            Assert.Equal("B A ", string.Join(" ", g.historyTxts.Take(3).Select(t => t.text)));
            // In play 0, spin_no 12 as the round, sec 30 as the timer and lucky_no KH as the card.
            Assert.Equal("0 12 30 KH", string.Join(" ", g.inPlayTxt.text, g.roundTxt.text, g.timerTxt.text, g.cardTxt.text));
            Assert.Equal(RoundState.ROUND1, g.roundState);
        }
    }

    [Fact]
    public void FollowsTheBetsRoundTwoTheResultTheTicketsAndTheResetThenLeaves()
    {
        using (var s = new Session(http: "http-ab"))
        {
            GameAB g = Open(s);
            Step(s, "current_time {'sec':20}", () => g.timerTxt.text == "20");
            Step(s, "betting {'balance':4990,'inplay':10,'seat':'A1','chips':10}", () => g.inPlayTxt.text == "10");
            // 'double' sets each listed seat's stake rather than adding to it: A1 ends at 20, not
            // 30.
            Step(s, "double {'seats':[{'seat':'A1','chips':20},{'seat':'B4','chips':10}],'balance':4970,'inplay':30}", () => g.inPlay == 30);
            Step(s, "reBet {'seats':[{'seat':'123','chips':5}],'balance':4965,'inplay':35}", () => g.inPlay == 35);
            Step(s, "clrsb {'balance':4970,'seatno':'123','bet':5,'inplay':30}", () => g.inPlay == 30);
            Step(s, "betarr {'bets':[{'seat':'A2','chips':5}],'inplay':35,'balance':4965}", () => g.inPlay == 35);
            Step(s, "clrmb {'bets':[{'seat':'A2'}],'balance':4970,'inplay':30}", () => g.inPlay == 30);
            Step(s, "randomBet {'bets':[{'seat':'B9','chips':5}],'balance':4965,'inplay':35}", () => g.inPlay == 35);
            // By now clrsb has emptied seat 123 and clrmb has emptied A2, leaving only A1, B4 and
            // B9, in the order the dictionary enumerates them.
            Assert.Equal("A1:20 B4:10 B9:5", string.Join(" ", g.seatBetDict.Select(p => p.Key + ":" + p.Value)));
            Step(s, "clear {'balance':5000,'inplay':0}", () => g.seatBetDict.Count == 0 && g.balanceTxt.text == "5000");
            Step(s, "bet {'balance':4990,'inplay':10}", () => g.balanceTxt.text == "4990");
            Step(s, "bet_error", () => g.statusTxt.text == "Bet not accepted");
            // bet_not_saved restores the balance to 5000 and also drops the in-play amount to 0.
            Step(s, "bet_not_saved {'balance':5000}", () => g.statusTxt.text == "Bets not saved" && g.inPlay == 0);
            Step(s, "stop_betting", () => g.statusTxt.text == "No more bets");

            // R_2 moves the screen to ROUND2 and reloads the seat bets from its 'bet' list,
            // replacing the three earlier seats with its two.
            Step(s, "R_2 {'bet':[{'seat':'A1','chip':20},{'seat':'B4','chip':10}],'sec':15}", () => g.roundState == RoundState.ROUND2);
            Assert.Equal("15 2", g.timerTxt.text + " " + g.seatBetDict.Count);
            Step(s, "lucky {'psv':1,'psa':false,'tc':'KH 3S 5D KS','win':40,'single_bet_won':0,'double_bet_won':0,'triple_bet_won':0,'andhar_bet_won':40,'bahar_bet_won':0,'balance':5040,'gid':78,'lucky_nos':[{'time':'10:10','lucky_no':'A','bonus':1}],'bet':30}",
                () => g.cardTxt.text == "KH 3S 5D KS");
            // Andar win 40 and bahar 0 come from the reply, and the timer drops to 0. The balance
            // still reads 5000, the value before 'lucky', not the reply's 5040.
            Assert.Equal("40 0 5000 0", g.andarWinTxt.text + " " + g.baharWinTxt.text + " " + g.balanceTxt.text + " " + g.timerTxt.text);
            // A balance that comes while the result plays is the one it shows.
            Step(s, "claim_today_tickets {'balance':5140}", () => g.balanceTxt.text == "5140");
            // 2.2 seconds of frames let the result finish playing.
            s.Frames(2.2f);
            // The balance shows 5140 from claim_today_tickets, not lucky's 5040. The history now
            // holds only lucky_nos' single entry A, so the second slot is empty.
            Assert.Equal("5140 40 A ", g.balanceTxt.text + " " + g.winTxt.text + " " + g.historyTxts[0].text + " " + g.historyTxts[1].text);
            // The win clip plays because this result won 40.
            Assert.Contains(g.audioManager.winClip, g.audioManager.effectsAudioSource.played);

            Step(s, "bet_saved {'bet_data':{'game_id':78,'ticket_id':501,'next_spin':'10:15','ticket_time':'10:11','seats':[{'seat':'A1','chips':10,'groupId':'A'}]},'balance':5030,'ticket_id':501,'next_spin':'10:15'}", () => g.tickets.Count == 1);
            // 'delete' removes ticket 501 and takes the balance the reply carries.
            Step(s, "delete {'ticket_id':501,'balance':5040}", () => g.tickets.Count == 0 && g.balanceTxt.text == "5040");
            Step(s, "not_claimed {'ticket_id':501}", () => g.allClaimTickets.Contains(501));
            // Claiming the ticket also takes it off the not-claimed list that not_claimed filled.
            Step(s, "claim_ticket {'ticket_id':501,'balance':5100}", () => g.balanceTxt.text == "5100" && g.allClaimTickets.Count == 0);
            Step(s, "claim_today_tickets {'balance':5200}", () => g.balanceTxt.text == "5200");
            Step(s, "auto_claim {'auto_claim':true}", () => g.autoClaim);

            // 'reset' starts spin 13 back in ROUND1, with card 7D, an emptied andar win text and a
            // 60-second timer.
            Step(s, "reset {'rules':'r','single_bet_limit':100,'double_bet_limit':100,'triple_bet_limit':100,'spin_no':13,'sec':60,'game_id':79,'next_spin':'10:20','lucky_no':'7D'}", () => g.roundTxt.text == "13");
            Assert.Equal(RoundState.ROUND1, g.roundState);
            Assert.Equal("7D  60", g.cardTxt.text + " " + g.andarWinTxt.text + " " + g.timerTxt.text);
            // An init whose 'round' is 2 puts the screen straight into ROUND2.
            Step(s, Init.Replace("'round':1", "'round':2"), () => g.roundState == RoundState.ROUND2);

            SFSConnect.Instance.LeaveRoom();
            // Leaving the room destroys the game screen and shows the lobby again.
            Assert.True(s.Until(() => UIManager.Instance.game == null && UIManager.Instance.lobby.activeInHierarchy));
        }
    }

    [Fact]
    public void TheInfoPanelShowsRulesPayslipHistoryDetailsResultsAndReport()
    {
        using (var s = new Session(http: "http-ab"))
        {
            GameAB g = Open(s);
            InfoPanelAB p = g.infoPanel;
            // Five seats, given out of order: singles A1 and A3, double B2, and triples 045 and
            // 123.
            Step(s, "R_2 {'bet':[{'seat':'123','chip':3},{'seat':'B2','chip':10},{'seat':'045','chip':1},{'seat':'A3','chip':5},{'seat':'A1','chip':4}],'sec':15}", () => g.seatBetDict.Count == 5);
            p.rulesBtn.onClick.Invoke();
            Assert.True(p.gameObject.activeSelf && p.rulesTab.activeSelf);
            p.paySlipBtn.onClick.Invoke();
            Assert.True(p.payCheckTab.activeSelf && !p.rulesTab.activeSelf);
            // Reads the number, stake and prize of every row in one payslip list.
            string[] Slips(GameObject cont) => Rows(cont).Select(r => Texts(r, "NumberTxt", "BetTxt", "PrizeTxt")).ToArray();
            // Rows are sorted by seat. Each prize is the stake times a multiplier: 2 for singles
            // and doubles, 90 for triples. For example 4 on A1 pays 8 and 3 on 123 pays 270; the
            // double and triple rates match Init's sections 2 and 3.
            Assert.Equal(new[] { "A1 4 8", "A3 5 10" }, Slips(p.singlePaySlipCont));
            Assert.Equal(new[] { "B2 10 20" }, Slips(p.doublePaySlipCont));
            Assert.Equal(new[] { "045 1 90", "123 3 270" }, Slips(p.triplePaySlipCont));

            p.OnCloseInfoDialog();
            g.infoBtn.onClick.Invoke();
            // The history is fetched over HTTP, so the test waits for its two rows.
            Assert.True(s.Until(() => Rows(p.gameHistoryCont).Count == 2));
            // The first row's values come from the http-ab history reply, with bet and won shown
            // to two decimals.
            Assert.Equal("1 12AB34 30.00 20.00 A 10", Texts(Rows(p.gameHistoryCont)[0], "SNOTxt", "GameIdTxt", "BetTxt", "WonTxt", "ResultTxt", "BalTxt"));
            Assert.Equal("40.00 20.00 20.00 1", string.Join(" ", p.playTotalT.text, p.wonTotalT.text, p.endPTotalT.text, p.pageNumberTxt.text));
            // On page 1 of two, only the forward button works, and details stay disabled until a
            // row is picked.
            Assert.True(p.increaseBtn.interactable && !p.decreaseBtn.interactable && !p.detailsBtn.interactable);
            p.increaseBtn.onClick.Invoke();
            // Page 2 has loaded once its number shows and the blocker that covered the request is
            // gone.
            Assert.True(s.Until(() => p.pageNumberTxt.text == "2" && !p.blocker.activeSelf));
            Assert.True(!p.increaseBtn.interactable && p.decreaseBtn.interactable);
            Assert.True(s.Until(() => Rows(p.gameHistoryCont).Count == 2));
            // Picking a history row is what enables the details button.
            Rows(p.gameHistoryCont)[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(p.detailsBtn.interactable);
            p.detailsBtn.onClick.Invoke();
            // Detail rows are named after their seat with a D suffix.
            Assert.Equal(new[] { "A1D", "B2D", "123D" }, Rows(p.betDetailsConstant).Select(r => r.name));

            p.resultBtn.onClick.Invoke();
            Assert.True(s.Until(() => Rows(p.resultCont).Count == 2 && p.resultViewBtn.interactable));
            // Results list oldest first, and the 10:05 result carries its bonus as a 2X suffix.
            Assert.Equal(new[] { "10:00 A", "10:05 B 2X" }, Rows(p.resultCont).Select(r => Texts(r, "Time", "Result")));
            p.resultViewBtn.onClick.Invoke();
            // The view button stays disabled while the results reload, then comes back with the
            // same two rows.
            Assert.False(p.resultViewBtn.interactable);
            Assert.True(s.Until(() => p.resultViewBtn.interactable && Rows(p.resultCont).Count == 2));

            p.reportBtn.onClick.Invoke();
            Assert.True(s.Until(() => p.reportViewBtn.interactable));
            // The report fields are shown to two decimals. An ntpPer of 65.00 is 650 out of the
            // 1000 sale, as a percent.
            Assert.Equal("player1 1000.00 400.00 700.00 300.00 650.00 65.00", string.Join(" ", new[] { p.userName, p.bet, p.win, p.endPoint, p.claim, p.ntp, p.ntpPer }.Select(t => t.text)));
            p.reportViewBtn.onClick.Invoke();
            Assert.True(s.Until(() => p.reportViewBtn.interactable));
            TextWriter stdout = Console.Out;
            var log = new StringWriter();
            // PrintReport writes to the console, so output is captured in a StringWriter. The
            // finally block restores the real stream even if printing throws.
            Console.SetOut(log);
            try { p.PrintReport(); }
            finally { Console.SetOut(stdout); }
            // The printed report uses whole numbers and carries a commission line of 50 that the
            // panel fields read above do not show.
            Assert.Contains("Sale Point : 1000\nWin Point : 400\nClaim Point : 300\nCommi Point : 50\nNTP Point : 650", log.ToString());
        }
    }

    // From the payslip the result tab is the only one selected; ChangeResultPage reads the results with
    // their own parser and blocker, and the history stays.
    [Fact]
    public void TheResultTabAloneLooksSelectedAndItsPagesLoadResultsLeavingTheHistory()
    {
        using (var s = new Session(http: "http-ab"))
        {
            InfoPanelAB p = Open(s).infoPanel;
            p.OnInfoPressed();
            // Opening the info panel loads two history entries over HTTP; the last assertion
            // checks that this count survives result paging.
            Assert.True(s.Until(() => GameController.Instance.gameHistory.Count == 2));
            p.OnPayCheckPressed();
            p.OnResultPressed();
            // After the switch from the payslip, the last animation played on every other tab
            // button is Normal.
            Assert.Equal(new[] { "Normal", "Normal", "Normal", "Normal" }, new[] { p.rulesBtn, p.historyBtn, p.paySlipBtn, p.reportBtn }.Select(b => b.GetComponent<Animator>().played.Last()));
            Assert.True(s.Until(() => p.resultPageNumberTxt.text == "1"));
            p.resultIncreaseBtn.onClick.Invoke();
            // The result blocker shows at once, before the page reply arrives.
            Assert.True(p.resultBlocker.activeSelf);
            Assert.True(s.Until(() => p.resultPageNumberTxt.text == "2" && !p.resultBlocker.activeSelf));
            // Result paging never raises the history blocker.
            Assert.False(p.blocker.activeSelf);
            Assert.Equal(2, GameController.Instance.gameHistory.Count);
        }
    }
}
