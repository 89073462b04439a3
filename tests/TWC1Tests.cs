/*
 * Drives the TWC1 game screen end to end. Each test opens a Session, logs in, clicks the TWC1
 * entry in the lobby and plays operator lines through the session's server. It then waits with
 * Until, or advances time with Frames, before asserting on Game20C's texts, sprites, dictionaries
 * and child objects. Open and Send keep the order every test relies on: login, lobby, join,
 * spawnMe, init, and only then the reply under test. Results and Init build the JSON payloads,
 * Shown reads a wheel's rotation back as a card index, and Slot and Sprite read score card
 * entries.
 */
using System;
using System.Linq;
using Aptitude;
using TWC1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The TWC1 screen (Game20C) opened from the lobby and driven by the server stand-in's operator lines.
public class TWC1Tests
{
    /// <summary>
    /// Shorthand for the UIManager singleton, read afresh on each use because the lobby and game
    /// references change as screens open and close.
    /// </summary>
    static UIManager UI => UIManager.Instance;

    // n past results, the newest first: lucky_no, bonus, time 10:0i.
    static string Results(int n, string lucky, int bonus) =>
        "[" + string.Join(",", Enumerable.Range(0, n).Select(i => "{\"time\":\"10:0" + i + "\",\"lucky_no\":\"" + (i == 0 ? lucky : "50") + "\",\"bonus\":" + (i == 0 ? bonus : 1) + "}")) + "]";

    /// <summary>
    /// The psa flag is lowercased because bool.ToString gives "True" or "False", which is not valid
    /// JSON. The five embedded results make lucky_no "23" with bonus 3 the newest entry.
    /// </summary>
    static string Init(bool psa) => "init {\"id\":1,\"psa\":" + psa.ToString().ToLower() + ",\"balance\":5000,\"inPlay\":20,\"spin_no\":7,\"sec\":45,\"game_time\":60,\"result\":"
        + Results(5, "23", 3) + ",\"rules\":\"\",\"single_bet_limit\":500,\"double_bet_limit\":500,\"triple_bet_limit\":500,\"power_spin_mode\":false,"
        + "\"started\":true,\"game_id\":1001,\"next_spin\":\"10:30\",\"auto_claim\":false,\"lucky_no\":\"23\",\"round\":1}";

    // Logs in, joins TWC1 from the lobby and sends init.
    static Game20C Open(Session s, bool psa = true)
    {
        // Each step waits for the state the next one needs: the lobby must list TWC1 before its
        // button can be clicked.
        Assert.True(s.Login());
        Assert.True(s.Until(() => UI.lobby.activeInHierarchy && UI.lobby.GetComponent<LobbyCS>().container.Find("TWC1") != null));
        UI.lobby.GetComponent<LobbyCS>().container.Find("TWC1").GetComponent<Button>().onClick.Invoke();
        // Waiting for the spawnMe request to the TWC1 room ensures the join was sent before init
        // is played back. A balance of 5000 then proves that init was handled.
        Assert.True(s.Until(() => UI.game != null && s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "TWC1")));
        var game = UI.game.GetComponent<Game20C>();
        Send(s, Init(psa), () => game.balanceTxt.text == "5000");
        return game;
    }

    /// <summary>
    /// Pushes one server line and polls until the given condition holds. The line is passed as the
    /// assertion message, so a timeout names the reply that was not shown.
    /// </summary>
    static void Send(Session s, string line, Func<bool> shown)
    {
        s.Server.Operator(line);
        Assert.True(s.Until(shown), line);
    }

    // The card index a wheel has turned to.
    static int Shown(Wheel_20C w) => Array.IndexOf(w.gameItemNumber, (int)Math.Round(w.transform.eulerAngles.z / (360f / w.prize.Count)) % w.prize.Count);

    /// <summary>
    /// Score card entry i, with 0 the newest, as Results orders them. These helpers read the Text,
    /// or the Image sprite name, at a child path inside that entry.
    /// </summary>
    static string Slot(Game20C g, int i, string path) => g.scoreCard.gamehistoryObjs[i].Find(path).GetComponent<Text>().text;
    static string Sprite(Game20C g, int i, string path) => g.scoreCard.gamehistoryObjs[i].Find(path).GetComponent<Image>().sprite.name;

    [Fact]
    public void JoiningOpensTheScreenWhoseInitShowsTheLastCardTheTimerAndTheScoreCard()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            Assert.False(UI.frontPanel.activeSelf);
            // Init's newest result must leave the outer wheel at card 2 and the inner at card 3.
            Assert.Equal(2, Shown(g.wheelController.outerWheel));
            Assert.Equal(3, Shown(g.wheelController.innerWheel));
            Assert.Equal(new[] { "20", "7", "45", "Place your bets" }, new[] { g.inPlayTxt.text, g.roundTxt.text, g.timerTxt.text, g.instructionPanel.msgTxt.text });
            // Entry 0 holds the newest result, at time 10:00, and entry 4 the oldest of the five,
            // at 10:04.
            Assert.Equal(new[] { "10:00", "Q", "10:04", "9" }, new[] { Slot(g, 0, "Child0"), Slot(g, 0, "Child1/Child0"), Slot(g, 4, "Child0"), Slot(g, 4, "Child1/Child0") });
            Assert.Equal(new[] { "Clubs", "3X", "Hearts", "1X" }, new[] { Sprite(g, 0, "Child1/Child1"), Sprite(g, 0, "Child1/Child2"), Sprite(g, 4, "Child1/Child1"), Sprite(g, 4, "Child1/Child2") });
            Send(s, "current_time {\"sec\":30}", () => g.timerTxt.text == "30");
            // After current_time sets 30, a little over one second of frames must tick the timer
            // down by exactly one.
            s.Frames(1.05f);
            Assert.Equal("29", g.timerTxt.text);
        }
    }

    [Fact]
    public void AClickedChipIsTheOnlySelectedOneUnderTheHighlightWithTheChipsCue()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            BetChip_20C[] chips = g.betChipsController.betChips;
            // Selecting chip 1 and then chip 3 checks that a later click replaces the earlier
            // selection, as the final isSelected pattern over the five chips confirms.
            foreach (int i in new[] { 1, 3 })
            {
                chips[i].GetComponent<Button>().onClick.Invoke();
                EngineHost.RunFrame(0.02f);
                Assert.Equal(chips[i].chipValue, g.betChipsController.curSelectedChip);
                Assert.Equal(chips[i].transform.position, g.betChipsController.chipHighlight.position);
                Assert.Equal(g.audioManager.chipClip, g.audioManager.effectsAudioSource.played.Last());
            }
            Assert.Equal(new[] { false, false, false, true, false }, chips.Select(c => c.isSelected));
        }
    }

    [Fact]
    public void BettingRepliesChangeTheBalanceTheInPlayTheBetsAndTheStatus()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            Send(s, "betting {\"balance\":4990,\"inplay\":30,\"seat\":\"13\",\"chips\":10}", () => g.balanceTxt.text == "4990" && g.inPlayTxt.text == "30");
            // The double reply sets seat 13 to the 20 chips it carries rather than adding them to
            // the earlier 10.
            Send(s, "double {\"seats\":[{\"seat\":\"13\",\"chips\":20}],\"balance\":4980,\"inplay\":40}", () => g.seatBetDict["13"] == 20);
            // clrsb subtracts its bet from the seat, so 20 − 5 leaves 15.
            Send(s, "clrsb {\"balance\":4985,\"seatno\":\"13\",\"bet\":5,\"inplay\":35}", () => g.seatBetDict["13"] == 15 && g.inPlayTxt.text == "35");
            // These three replies carry their bets under "seats" or "bets". The seat key is taken
            // from the prefix string's length, and each wait checks that this key appears in
            // seatBetDict.
            foreach (string cmd in new[] { "reBet {\"seats\"", "betarr {\"bets\"", "randomBet {\"bets\"" })
                Send(s, cmd + ":[{\"seat\":\"" + cmd.Length + "\",\"chips\":5}],\"balance\":4900,\"inplay\":50}", () => g.seatBetDict.ContainsKey(cmd.Length.ToString()));
            // clrmb drops seat 13 completely instead of reducing it.
            Send(s, "clrmb {\"bets\":[{\"seat\":\"13\"}],\"balance\":4915,\"inplay\":35}", () => !g.seatBetDict.ContainsKey("13") && g.balanceTxt.text == "4915");
            Send(s, "clear {\"balance\":4950,\"inplay\":0}", () => g.seatBetDict.Count == 0 && g.inPlayTxt.text == "0");
            Send(s, "bet {\"balance\":4940,\"inplay\":10}", () => g.balanceTxt.text == "4940");
            Send(s, "bet_error", () => g.instructionPanel.msgTxt.text == "Bet not accepted");
            Send(s, "stop_betting", () => g.instructionPanel.msgTxt.text == "No more bets");
            // bet_not_saved both shows its message and resets the in-play text to 0.
            Send(s, "bet_not_saved {\"balance\":4950}", () => g.instructionPanel.msgTxt.text == "Bets not saved" && g.inPlayTxt.text == "0");
        }
    }

    [Fact]
    public void LuckyTurnsTheWheelsAndWhenTheInnerStopsShowsTheWinForThreeSecondsTheBalanceAndTheScoreCard()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            WheelController_20C w = g.wheelController;
            Send(s, "lucky {\"psv\":2,\"psa\":true,\"tc\":\"13\",\"win\":180,\"single_bet_won\":180,\"double_bet_won\":0,\"triple_bet_won\":0,\"balance\":5170,"
                + "\"gid\":1002,\"lucky_nos\":" + Results(5, "13", 2) + ",\"bet\":10}", () => g.audioManager.wheelSpinSound.isPlaying);
            // 4.7 s into the spin the wheels are still moving: no win dialog, and the balance
            // stays at init's 5000 although the lucky reply already carries 5170.
            s.Frames(4.7f);
            Assert.False(g.windialog.gameObject.activeSelf);
            Assert.Equal("5000", g.balanceTxt.text);
            // By 5.2 s the inner wheel has stopped. Only then do the win, the new balance, the
            // coins, the highlight, the bonus image and the updated newest score card entry
            // appear, and the spin sound stops.
            s.Frames(0.5f);
            Assert.Equal(new[] { 1, 3 }, new[] { Shown(w.outerWheel), Shown(w.innerWheel) });
            Assert.True(g.windialog.gameObject.activeSelf && w.coinPS.isPlaying && w.highlight.gameObject.activeSelf);
            Assert.Equal(new[] { "180", "5170", "K", "2X" }, new[] { g.windialog.winTxt.text, g.balanceTxt.text, Slot(g, 0, "Child1/Child0"), Sprite(g, 0, "Child1/Child2") });
            Assert.True(w.bonusValueImg.gameObject.activeSelf);
            Assert.Equal("2X", w.bonusValueImg.sprite.name);
            Assert.False(g.audioManager.wheelSpinSound.isPlaying);
            // The win dialog closes again after about three more seconds.
            s.Frames(3f);
            Assert.False(g.windialog.gameObject.activeSelf);
            // A wheel of 16 prizes stops at the chosen prize's own angle, 15 x 22.5.
            var go = new GameObject();
            // The object stays inactive while the component is added, so Unity runs none of its
            // enable-time code until prize and gameItemNumber are filled in.
            go.SetActive(false);
            Wheel_20C w16 = go.AddComponent<Wheel_20C>();
            w16.prize = new int[16].ToList();
            w16.gameItemNumber = Enumerable.Range(0, 16).ToArray();
            go.SetActive(true);
            // With 16 prizes and identity item numbers, card 15 sits at 15 × 22.5 = 337.5 degrees.
            // One frame is enough because the rotation is immediate.
            w16.StartRotationImmediate("15");
            EngineHost.RunFrame(0.02f);
            Assert.Equal(337.5f, w16.transform.eulerAngles.z, 2);
        }
    }

    [Fact]
    public void ALostSpinShowsNoWinAndAPowerSpinWithoutTheBonusShowsNoBonusImage()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s, psa: false);
            // With psa false at init, the newest entry shows the 1X sprite even though its result
            // carries bonus 3.
            Assert.Equal("1X", Sprite(g, 0, "Child1/Child2"));
            // This lucky reply has no win or balance fields, so the stopped wheel must leave the
            // balance at 5000 and show no win dialog, coins or bonus image.
            Send(s, "lucky {\"psv\":2,\"psa\":false,\"tc\":\"40\",\"gid\":1002,\"lucky_nos\":" + Results(5, "40", 2) + ",\"bet\":10}", () => g.audioManager.wheelSpinSound.isPlaying);
            s.Frames(5.2f);
            Assert.Equal("10", g.scoreCard.gamehistoryObjs[0].Find("Child1/Child0").GetComponent<Text>().text);
            Assert.False(g.windialog.gameObject.activeSelf || g.wheelController.coinPS.gameObject.activeSelf || g.wheelController.bonusValueImg.gameObject.activeSelf);
            Assert.Equal("5000", g.balanceTxt.text);
        }
    }

    [Fact]
    public void TicketRepliesChangeTheTicketsAndBalanceResetStartsTheNextRoundAndExitReturnsToTheLobby()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            // Tickets 55 and 56 raise the ticket count to id − 54, that is 1 and then 2. Both
            // replies state the same balance.
            foreach (int id in new[] { 55, 56 })
                Send(s, "bet_saved {\"bet_data\":{\"game_id\":1001,\"ticket_id\":" + id + ",\"next_spin\":\"10:30\",\"ticket_time\":\"10:29\",\"seats\":[{\"seat\":\"13\",\"chips\":10,\"groupId\":\"K\"}]},"
                    + "\"balance\":4990,\"ticket_id\":" + id + ",\"next_spin\":\"10:30\"}", () => g.tickets.Count == id - 54 && g.balanceTxt.text == "4990");
            Send(s, "delete {\"ticket_id\":56,\"balance\":5000}", () => g.tickets.Count == 1 && g.balanceTxt.text == "5000");
            Send(s, "not_claimed {\"ticket_id\":55}", () => g.allClaimTickets.Contains(55));
            // A claim with ticket_id 0 only shows a message. The real claim that follows removes
            // ticket 55 from both tickets and allClaimTickets.
            Send(s, "claim_ticket {\"ticket_id\":0}", () => g.instructionPanel.msgTxt.text == "Nothing to claim");
            Send(s, "claim_ticket {\"ticket_id\":55,\"balance\":5100}", () => g.tickets.Count == 0 && g.balanceTxt.text == "5100" && g.allClaimTickets.Count == 0);
            Send(s, "auto_claim {\"auto_claim\":true}", () => g.autoClaim);
            Send(s, "claim_today_tickets {\"balance\":5200}", () => g.balanceTxt.text == "5200");
            // reset starts the next round: the round, the timer, a zeroed in-play text and the
            // betting prompt all come from this one reply.
            Send(s, "reset {\"rules\":\"\",\"single_bet_limit\":500,\"double_bet_limit\":500,\"triple_bet_limit\":500,\"spin_no\":8,\"sec\":60,\"game_id\":1002,\"next_spin\":\"10:31\",\"lucky_no\":\"13\"}",
                () => g.roundTxt.text == "8" && g.timerTxt.text == "60" && g.inPlayTxt.text == "0" && g.instructionPanel.msgTxt.text == "Place your bets");
            SFSConnect.Instance.LeaveRoom();
            // Leaving the room must destroy the screen, with no root named TWC1 left, and bring
            // back the lobby.
            Assert.True(s.Until(() => UI.game == null && UI.lobby.activeInHierarchy && !EngineHost.Roots.Any(r => r && r.name == "TWC1")));
        }
    }

    [Fact]
    public void TheInfoButtonOpensTheRulesTheHistoryTabLoadsRowsAndTotalsAndCloseHidesIt()
    {
        using (var s = new Session())
        {
            Game20C g = Open(s);
            InfoPanel_20C info = g.infoPanel;
            g.infoBtn.onClick.Invoke();
            Assert.True(info.gameObject.activeSelf && info.rulesPanel.activeSelf);
            info.historyBtn.onClick.Invoke();
            // The history rows live two levels under gameHistoryCont. The wait holds until both
            // rows exist and the loading panel is hidden.
            Transform rows = info.gameHistoryCont.transform.GetChild(0).GetChild(0);
            Assert.True(s.Until(() => rows.childCount == 2 && !info.historyloadingpanel.activeSelf));
            HistoryItem_20C row = rows.GetChild(1).GetComponent<HistoryItem_20C>();
            Assert.Equal(new[] { "2", "12JJ35", "30", "0", "LOSE", "WIN" }, new[] { row.sNoTxt.text, row.gameIDTxt.text, row.playTxt.text, row.winTxt.text, row.resultTxt.text, rows.GetChild(0).GetComponent<HistoryItem_20C>().resultTxt.text });
            // The end total is play minus won: 50 − 40.5 = 9.5.
            Assert.Equal(new[] { "50", "40.5", "9.5" }, new[] { info.playTotalT.text, info.wonTotalT.text, info.endPTotalT.text });
            // The info tabs are exclusive: each button shows its own panel and hides the one shown
            // before it.
            Assert.True(info.historyPanel.activeSelf && !info.rulesPanel.activeSelf);
            info.resultBtn.onClick.Invoke();
            Assert.True(info.resultPanel.activeSelf && !info.historyPanel.activeSelf);
            info.reportBtn.onClick.Invoke();
            Assert.True(info.reportPanel.activeSelf && !info.resultPanel.activeSelf);
            info.closeBtn.onClick.Invoke();
            Assert.False(info.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AFailedHistoryLoadHidesTheLoadingPanel()
    {
        // This session uses a different http setting. The test passes only if the loading panel is
        // hidden once that history request ends.
        using (var s = new Session(http: "http-ab"))
        {
            Game20C g = Open(s);
            g.infoBtn.onClick.Invoke();
            g.infoPanel.historyBtn.onClick.Invoke();
            Assert.True(s.Until(() => !g.infoPanel.historyloadingpanel.activeSelf));
        }
    }
}
