/*
 * Drives the FC1 screen the way a player reaches it: each test logs in, presses the FC1 lobby
 * button and waits for the game object. Reply sends one operator line and runs frames until a
 * condition on the screen holds. The round test sends init, betting, lucky, reset and point
 * replies in order, each building on the balance the one before left. The chip test clicks chip
 * buttons directly and checks their scale, turning and highlight.
 */
using System.Linq;
using Aptitude;
using FC1;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The FC1 screen as the player opens it from the lobby, driven by the server stand-in's operator lines.
public class FC1Tests
{
    static UIManager UI => UIManager.Instance;

    static GameFC Open(Session s)
    {
        Assert.True(s.Login());
        UI.lobby.GetComponent<LobbyCS>().container.Find("FC1").GetComponent<Button>().onClick.Invoke();
        Assert.True(s.Until(() => UI.game != null));
        return UI.game.GetComponent<GameFC>();
    }

    // Sends an operator line and runs frames until the screen shows its effect.
    static void Reply(Session s, string line, System.Func<bool> shown)
    {
        s.Server.Operator(line);
        Assert.True(s.Until(shown));
    }

    [Fact]
    public void OpensFromTheLobbyWithTheSpawnRequestAndLeavesBackToIt()
    {
        using (var s = new Session())
        {
            GameFC game = Open(s);
            Assert.Equal("FC1", game.gameID);
            Assert.False(UI.frontPanel.activeSelf);
            // The spawnMe request for FC1 can arrive after the screen, so it is awaited
            // separately.
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "FC1")));
            SFSConnect.Instance.LeaveRoom();
            Assert.True(s.Until(() => UI.game == null && UI.lobby.activeInHierarchy));
        }
    }

    [Fact]
    public void AClickedChipIsSelectedTurnedAndScaledOrHighlightedAndThePreviousReset()
    {
        using (var s = new Session())
        {
            GameFC game = Open(s);
            BetChipController_FC chips = game.betChipsController;
            // Chip 1 stands for 5 and chip 2 for 10.
            BetChip_FC five = chips.betChips[1], ten = chips.betChips[2];
            five.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(5, chips.curSelectedChip);
            // A selected chip grows to 1.1 times its size and plays the chip clip once.
            Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), five.transform.localScale);
            Assert.Equal(new[] { game.audioManager.chipClip }, game.audioManager.effectsAudioSource.played);
            s.Frames(1f);
            // While selected, the chip's first child keeps turning, so after a second its angle
            // has moved.
            Assert.NotEqual(0f, five.transform.GetChild(0).localEulerAngles.z);

            ten.GetComponent<Button>().onClick.Invoke();
            Vector3 stopped = five.transform.GetChild(0).localEulerAngles;
            s.Frames(1f);
            // Selecting another chip stops the first one's turning, leaves it deselected and
            // returns its scale to 1.
            Assert.Equal(stopped, five.transform.GetChild(0).localEulerAngles);
            Assert.False(five.isSelected);
            Assert.Equal(new Vector3(1f, 1f, 1f), five.transform.localScale);
            Assert.Equal(10, chips.curSelectedChip);

            chips.showHighlight = true;
            five.transform.position = new Vector3(3f, 2f, 0f);
            five.SelectChip();
            // With showHighlight on, the highlight moves to the chip, and the chip is not scaled.
            Assert.Equal(five.transform.position, chips.chipHighlight.position);
            Assert.Equal(new Vector3(1f, 1f, 1f), five.transform.localScale);
        }
    }

    [Fact]
    public void PlaysARoundToTheLuckyNumberWithItsWinAndALostOneKeepingTheBalanceThePointsMade()
    {
        using (var s = new Session())
        {
            GameFC game = Open(s);
            Reply(s, "init {\"id\":1,\"psa\":false,\"balance\":5000,\"inPlay\":0,\"spin_no\":12,\"sec\":60,\"game_time\":90,"
                + "\"result\":[{\"time\":\"10:00\",\"lucky_no\":\"7\",\"bonus\":1},{\"time\":\"09:55\",\"lucky_no\":\"3\",\"bonus\":1}],"
                + "\"rules\":\"\",\"single_bet_limit\":100,\"double_bet_limit\":100,\"triple_bet_limit\":100,\"power_spin_mode\":false,"
                + "\"started\":true,\"game_id\":501,\"next_spin\":\"10:05\",\"auto_claim\":false,\"lucky_no\":\"7\",\"round\":1}",
                () => game.roundTxt.text == "12");
            Assert.Equal("5000", game.balanceTxt.text);
            // History lists the newest result first.
            Assert.Equal("7 3", game.historyTxt.text);
            Assert.Equal("7", game.luckyTxt.text);
            // The 60-second countdown has run only briefly since the reply.
            Assert.True(game.gameTimeR > 55);

            Reply(s, "betting {\"balance\":4990,\"inplay\":10,\"seat\":\"5\",\"chips\":10}", () => game.inPlayTxt.text == "10");
            Assert.Equal("4990", game.balanceTxt.text);
            // The seat key keeps the reply's string form, "5".
            Assert.Equal(10, game.seatBetDict["5"]);

            Reply(s, "lucky {\"psv\":1,\"psa\":false,\"tc\":\"5\",\"win\":90,\"single_bet_won\":90,\"double_bet_won\":0,\"triple_bet_won\":0,"
                + "\"balance\":5080,\"gid\":501,\"lucky_nos\":[{\"time\":\"10:05\",\"lucky_no\":\"5\",\"bonus\":1},{\"time\":\"10:00\",\"lucky_no\":\"7\",\"bonus\":1}],\"bet\":10}",
                () => game.luckyTxt.text == "5");
            Assert.Equal("90", game.winTxt.text);
            Assert.Equal("5080", game.balanceTxt.text);
            // The header's balance follows the game's.
            Assert.Equal("5080", UI.header.balanceTxt.text);
            // The history is rebuilt from lucky_nos, newest first.
            Assert.Equal("5 7", game.historyTxt.text);

            Reply(s, "reset {\"rules\":\"\",\"single_bet_limit\":100,\"double_bet_limit\":100,\"triple_bet_limit\":100,\"spin_no\":13,\"sec\":60,"
                + "\"game_id\":502,\"next_spin\":\"10:10\",\"lucky_no\":\"5\"}", () => game.roundTxt.text == "13");
            // 'reset' clears the bets and empties the win text.
            Assert.Empty(game.seatBetDict);
            Assert.Equal("", game.winTxt.text);
            Reply(s, "bet {\"balance\":5070,\"inplay\":10}", () => game.balanceTxt.text == "5070");
            // adjust_points adds to the shown balance: 5070 + 50 = 5120.
            Reply(s, "adjust_points {\"adjust_points\":50}", () => game.balanceTxt.text == "5120");
            // transfer_points adds 25.9 as 25, dropping the fraction: 5120 + 25 = 5145.
            Reply(s, "transfer_points {\"transfer_points\":25.9}", () => game.balanceTxt.text == "5145");
            Reply(s, "lucky {\"psv\":1,\"psa\":false,\"tc\":\"2\",\"gid\":502,\"lucky_nos\":[{\"time\":\"10:10\",\"lucky_no\":\"2\",\"bonus\":1}],\"bet\":10}",
                () => game.luckyTxt.text == "2");
            // A lucky reply without win or balance shows a win of 0 and keeps the 5145 the later
            // point replies made, in the game and in the header.
            Assert.Equal("0", game.winTxt.text);
            Assert.Equal("5145", game.balanceTxt.text);
            Assert.Equal("5145", UI.header.balanceTxt.text);
        }
    }
}
