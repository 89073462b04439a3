/*
 * Drives the LCT screen in room STW12: Open logs in, joins from the lobby and sends an init with
 * power spin on. Later replies go through the server's operator lines, sometimes several at once,
 * since they are handled in order. Game re-reads the current screen from UIManager and Status
 * reads its instruction text. Slot reads a score card slot's two sprites and two texts. The report
 * and history figures come from the session's HTTP files.
 */
using System.Linq;
using Aptitude;
using GameUtil;
using LCT;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The LCT screen's jobs: room STW12 joined from the lobby, rounds driven by the server stand-in's
// operator lines, the info panel and the report from its HTTP files.
public class LCTTests
{
    static GameLCT Game => UIManager.Instance.game.GetComponent<GameLCT>();

    static string Status => Game.instructionPanel.Txt.text;

    // Logs in, joins STW12 from the lobby and sends its init: last number 07, history 07 (2X) and 10.
    static GameLCT Open(Session s)
    {
        Assert.True(s.Login());
        UIManager.Instance.lobby.GetComponent<LobbyCS>().container.Find("STW12").GetComponent<Button>().onClick.Invoke();
        Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "STW12")));
        s.Server.Operator("init {\"id\":1,\"psa\":true,\"balance\":5000,\"inPlay\":0,\"spin_no\":15,\"sec\":60,\"game_time\":90,"
            + "\"result\":[{\"time\":\"10:00\",\"lucky_no\":\"07\",\"bonus\":2},{\"time\":\"09:55\",\"lucky_no\":\"10\",\"bonus\":1}],"
            + "\"rules\":\"\",\"single_bet_limit\":100,\"double_bet_limit\":0,\"triple_bet_limit\":0,\"power_spin_mode\":true,"
            + "\"power_spin_value\":2,\"started\":true,\"game_id\":15,\"next_spin\":\"10:05\",\"auto_claim\":false,\"lucky_no\":\"07\",\"round\":1}");
        // Round 15 shown proves the init was handled.
        Assert.True(s.Until(() => UIManager.Instance.game != null && Game.roundTxt.text == "15"));
        return Game;
    }

    static string[] Texts(params Text[] texts) => texts.Select(t => t.text).ToArray();

    /// <summary>
    /// A slot holds the number sprite, bonus sprite, number text and time text, in that child
    /// order.
    /// </summary>
    static string[] Slot(Transform slot) => new[] { slot.GetChild(0).GetComponent<Image>().sprite.name, slot.GetChild(1).GetComponent<Image>().sprite.name,
        slot.GetChild(2).GetComponent<Text>().text, slot.GetChild(3).GetComponent<Text>().text };

    [Fact]
    public void JoiningShowsTheLastNumberOnTheReelsAndTheHistoryOnTheScoreCard()
    {
        using (var s = new Session())
        {
            GameLCT game = Open(s);
            Assert.Equal("DALVORA_1", game.name);
            Assert.False(UIManager.Instance.frontPanel.activeSelf);
            // The reels rest at these heights to show 07 and are not spinning.
            Assert.Equal(new[] { 100f, 100f, -500f }, game.slot.real.Select(r => r.transform.localPosition.y));
            Assert.False(game.slot.real[0].spin);
            Transform[] slots = game.scoreCard.gamePlayHis;
            // 07 shows without its leading zero. Bonus 2 shows as 2X with red number text, and
            // bonus 1 as N in black.
            Assert.Equal(new[] { "7", "2X", "7", "10:00" }, Slot(slots[0]));
            Assert.Equal(new[] { "10", "N", "10", "09:55" }, Slot(slots[1]));
            Assert.Equal(Color.red, slots[0].GetChild(2).GetComponent<Text>().color);
            Assert.Equal(Color.black, slots[1].GetChild(2).GetComponent<Text>().color);
        }
    }

    [Fact]
    public void InitTimerAndBettingRepliesSetBalanceInPlayBetsAndStatus()
    {
        using (var s = new Session())
        {
            GameLCT game = Open(s);
            Assert.Equal(new[] { "5000", "0", "60", "Place your bets" }, Texts(game.balanceTxt, game.inPlayTxt, game.timerTxt, game.instructionPanel.Txt));
            s.Server.Operator("current_time {\"sec\":42}");
            Assert.True(s.Until(() => game.timerTxt.text == "42"));
            s.Frames(2.5f);
            // The timer counts down on its own: 42, then 40 after 2.5 seconds.
            Assert.Equal("40", game.timerTxt.text);

            // Replies are sent without waiting, so each one is handled on top of the one before.
            foreach (string line in new[] { "betting {\"balance\":4990,\"inplay\":10,\"seat\":\"07\",\"chips\":10}",
                "double {\"seats\":[{\"seat\":\"07\",\"chips\":20}],\"balance\":4980,\"inplay\":20}",
                "reBet {\"seats\":[{\"seat\":\"01\",\"chips\":5}],\"balance\":4975,\"inplay\":25}",
                "betarr {\"bets\":[{\"seat\":\"02\",\"chips\":5}],\"balance\":4970,\"inplay\":30}",
                "randomBet {\"bets\":[{\"seat\":\"03\",\"chips\":5}],\"balance\":4965,\"inplay\":35}",
                "clrmb {\"bets\":[{\"seat\":\"02\"}],\"balance\":4970,\"inplay\":30}",
                "clrsb {\"balance\":4975,\"seatno\":\"07\",\"bet\":5,\"inplay\":25}",
                "bet_error", "bet {\"balance\":4974,\"inplay\":26}" })
                s.Server.Operator(line);
            Assert.True(s.Until(() => game.balanceTxt.text == "4974"));
            Assert.Equal("26", game.inPlayTxt.text);
            // The bet_error status stays through the following bet reply.
            Assert.Equal("Bet not accepted", Status);
            // Seat 07 reached 20 through double and lost 5 to clrsb, leaving 15. clrmb removed
            // seat 02.
            Assert.Equal("01:5 03:5 07:15", string.Join(" ", game.seatBetDict.OrderBy(p => p.Key).Select(p => p.Key + ":" + p.Value)));

            s.Server.Operator("clear {\"balance\":5000,\"inplay\":0}");
            Assert.True(s.Until(() => game.seatBetDict.Count == 0 && game.balanceTxt.text == "5000"));
            s.Server.Operator("bet {\"balance\":4990,\"inplay\":10}");
            s.Server.Operator("bet_not_saved {\"balance\":5000}");
            Assert.True(s.Until(() => Status == "Bets not saved"));
            // bet_not_saved restores balance 5000 and empties the in-play amount.
            Assert.Equal(new[] { "5000", "0" }, Texts(game.balanceTxt, game.inPlayTxt));
            s.Server.Operator("stop_betting");
            Assert.True(s.Until(() => Status == "No more bets"));
        }
    }

    // 12 is the spin button W23 (row 2, column 3) and 05 is W10; the power spin reel and image need
    // the player's bonus, the win dialog a win.
    [Fact]
    public void LuckySpinsTheReelsDropsTheOtherButtonsAndShowsTheWin()
    {
        // The same round is played as a win and as a loss, each in a fresh session.
        foreach (bool win in new[] { true, false })
            using (var s = new Session())
            {
                GameLCT game = Open(s);
                string lucky = win ? "12" : "05";
                // psa and the win and balance fields are sent only for the win.
                s.Server.Operator("lucky {\"psv\":3,\"psa\":" + (win ? "true" : "false") + ",\"tc\":\"" + lucky + "\","
                    + (win ? "\"win\":90,\"single_bet_won\":90,\"double_bet_won\":0,\"triple_bet_won\":0,\"balance\":5090," : "")
                    + "\"gid\":16,\"lucky_nos\":[{\"time\":\"10:05\",\"lucky_no\":\"" + lucky + "\",\"bonus\":3}],\"bet\":10}");
                Assert.True(s.Until(() => game.gameState == GameState.SPINNING));
                s.Frames(4.5f);
                // After 4.5 seconds all reels are spinning.
                Assert.True(game.slot.real.All(r => r.spin));
                s.Frames(5.5f);
                // After 5.5 more seconds the reels have stopped at the heights for the lucky
                // number.
                Assert.Equal(new[] { win ? 600f : -100f, win ? 600f : -100f, win ? -400f : 400f }, game.slot.real.Select(r => r.transform.localPosition.y));
                s.Frames(2.5f);
                // Only the lucky number's spin button stays active, and it shows the win sprite.
                Assert.Equal(new[] { win ? "W23" : "W10" }, game.spinPanel.spinButtons.Where(b => b.activeSelf).Select(b => b.name));
                Assert.Same(game.winSprite, game.spinPanel.spinButtons.Single(b => b.activeSelf).GetComponent<Image>().sprite);
                Assert.False(game.winDialog.gameObject.activeSelf);
                s.Frames(2f);
                Assert.Equal(2, game.audioManager.effectsAudioSource.played.Count(c => c == game.audioManager.finalNumber));
                // Two more seconds play the final number sound twice, then open the win dialog,
                // but only for a win.
                Assert.Equal(win, game.winDialog.gameObject.activeSelf);
                // The power spin image shows only when psa is true.
                Assert.Equal(win, game.spinPanel.powerSpinImage.gameObject.activeSelf);
                Assert.Equal(win ? "90" : "", game.winDialog.winTxt.text);
                // The losing reply carries no balance, so 5000 stays.
                Assert.Equal(win ? "5090" : "5000", game.balanceTxt.text);
                Assert.Equal(int.Parse(lucky).ToString(), Slot(game.scoreCard.gamePlayHis[0])[2]);
                // The single lucky_nos entry replaces the history, so the second slot is empty.
                Assert.Equal("", game.scoreCard.gamePlayHis[1].GetChild(2).GetComponent<Text>().text);
                s.Frames(3.2f);
                // The win dialog closes by itself.
                Assert.False(game.winDialog.gameObject.activeSelf);
            }
    }

    [Fact]
    public void TicketRepliesChangeTicketsAndBalanceResetStartsTheNextRoundAndExitReturnsToTheLobby()
    {
        using (var s = new Session())
        {
            GameLCT game = Open(s);
            s.Server.Operator("bet_saved {\"bet_data\":{\"game_id\":1616,\"ticket_id\":7,\"next_spin\":\"10:20\",\"ticket_time\":\"10:14\","
                + "\"seats\":[{\"seat\":\"07\",\"chips\":10,\"groupId\":\"\"}]},\"balance\":4990,\"ticket_id\":7,\"next_spin\":\"10:20\"}");
            Assert.True(s.Until(() => game.tickets.Count == 1));
            // Saving the ticket also takes the new balance and names the ticket in the status.
            Assert.Equal(new[] { "4990", "Ticket 7 saved" }, Texts(game.balanceTxt, game.instructionPanel.Txt));
            s.Server.Operator("not_claimed {\"ticket_id\":7}");
            s.Server.Operator("auto_claim {\"auto_claim\":true}");
            s.Server.Operator("delete {\"ticket_id\":0}");
            Assert.True(s.Until(() => game.autoClaim && game.allClaimTickets.Contains(7)));
            // Deleting ticket 0 leaves ticket 7 in place.
            Assert.Single(game.tickets);
            s.Server.Operator("claim_ticket {\"ticket_id\":7,\"balance\":5080}");
            // Claiming removes ticket 7 from both the tickets and the not-claimed list.
            Assert.True(s.Until(() => game.balanceTxt.text == "5080" && game.tickets.Count == 0 && game.allClaimTickets.Count == 0));
            s.Server.Operator("claim_today_tickets {\"balance\":5100}");
            Assert.True(s.Until(() => game.balanceTxt.text == "5100"));

            s.Server.Operator("reset {\"rules\":\"\",\"single_bet_limit\":100,\"double_bet_limit\":0,\"triple_bet_limit\":0,\"spin_no\":16,"
                + "\"sec\":90,\"game_id\":16,\"next_spin\":\"10:25\",\"lucky_no\":\"12\"}");
            Assert.True(s.Until(() => game.roundTxt.text == "16"));
            // The reset timer takes the new sec, and betting opens again.
            Assert.Equal(new[] { "90", "Place your bets" }, Texts(game.timerTxt, game.instructionPanel.Txt));
            SFSConnect.Instance.LeaveRoom();
            Assert.True(s.Until(() => UIManager.Instance.game == null && UIManager.Instance.lobby.activeInHierarchy));
            // After leaving, the destroyed GameLCT tests false.
            Assert.False(game);
        }
    }

    [Fact]
    public void TheInfoPanelListsTheHistoryAndTheReportShowsTodaysSalesAgainOnView()
    {
        using (var s = new Session())
        {
            GameLCT game = Open(s);
            game.infoBtn.onClick.Invoke();
            Transform rows = game.infoPanel.gameHistoryCont.transform.GetChild(0).GetChild(0);
            Assert.True(s.Until(() => rows.childCount == 2));
            HistoryItem_LCT row = rows.Find("0H").GetComponent<HistoryItem_LCT>();
            // The first history row is named 0H. Its result text carries the bonus as -2X beside
            // the number.
            Assert.Equal(new[] { "1", "12LC34", "20", "110", "7 -2X" }, Texts(row.sNoTxt, row.gameIDTxt, row.playTxt, row.winTxt, row.resultImg.GetChild(1).GetComponent<Text>()));
            Assert.Equal("7", row.resultImg.GetChild(0).GetComponent<Image>().sprite.name);
            // The end total is play minus won: 30 − 110 = −80.
            Assert.Equal(new[] { "30", "110", "-80" }, Texts(game.infoPanel.playTotalT, game.infoPanel.wonTotalT, game.infoPanel.endPTotalT));

            Report_LCT report = game.report;
            game.reportBtn.onClick.Invoke();
            Assert.True(s.Until(() => report.ntpPer.text != ""));
            // The two tickets not cancelled and the one LC history record, each counted once.
            string[] sales = { "150.00", "85.00", "100.00", "3.50", "50.00", "<color=blue>35.00</color>", "96.50", "64.33" };
            // The figures agree with NTP as sale − claim − commission (150 − 50 − 3.50 = 96.50)
            // and NTP% as 96.50 / 150 = 64.33. The unclaimed amount is shown in blue markup.
            Assert.Equal(sales, Texts(report.bet, report.win, report.endPoint, report.commi, report.claim, report.unclaim, report.ntp, report.ntpPer));
            // Blanking the bet text proves the View press fills the report again.
            report.bet.text = "";
            report.OnViewReultPresed();
            Assert.True(s.Until(() => report.bet.text == "150.00"));
            Assert.Equal(sales, Texts(report.bet, report.win, report.endPoint, report.commi, report.claim, report.unclaim, report.ntp, report.ntpPer));
            // The report view leaves the calendar hidden.
            Assert.False(report.gameHistory0.calendar.activeSelf);
        }
    }

    // http-ab has no LCT history: the failed request hides the loading panel.
    [Fact]
    public void AFailedHistoryRequestHidesTheLoadingPanel()
    {
        using (var s = new Session(http: "http-ab"))
        {
            GameLCT game = Open(s);
            game.infoBtn.onClick.Invoke();
            // The loading panel shows as soon as the info button is pressed.
            Assert.True(game.infoPanel.historyloadingpanel.activeSelf);
            Assert.True(s.Until(() => !game.infoPanel.historyloadingpanel.activeSelf));
        }
    }
}
