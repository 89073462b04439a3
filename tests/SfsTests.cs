/*
 * Checks SFSConnect's events and requests, and GameController's parsing, against the test server
 * on loopback. Each test subscribes handlers that record into local variables, sends a request,
 * and waits with Session.Until because every reply arrives on a later frame. Session options turn
 * the server off or skip the scene, which the retry and HTTP tests rely on.
 */
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using SFSLitJson;
using UnityEngine;
using Xunit;

// SFSConnect and GameController against the server stand-in on loopback.
public class SfsTests
{
    [Fact]
    public void ConnectsAtStartAndRetriesOnceWhenNoServerListens()
    {
        using (var s = new Session())
        {
            // Stays null until onConnection fires, so the wait tells a missing event apart from a
            // failed connection.
            bool? connected = null;
            SFSConnect.Instance.onConnection += ok => connected = ok;
            Assert.True(s.Until(() => connected == true));
        }
        using (var s = new Session(server: false))
        {
            bool? connected = null;
            SFSConnect.Instance.onConnection += ok => connected = ok;
            GameObject retry = UIManager.Instance.retryConPanel;
            // The retry panel is forced off first, so its later activation proves the failure path
            // showed it.
            retry.SetActive(false);
            Assert.True(s.Until(() => retry.activeSelf));
            // Timed from the first failure, the single retry must report failure between 2.5 and 8
            // seconds later.
            float failedAt = Time.time;
            Assert.True(s.Until(() => connected != null));
            Assert.False(connected.Value);
            Assert.InRange(Time.time - failedAt, 2.5f, 8f);
        }
    }

    [Fact]
    public void LogsInWithLobbyDataOrReportsTheServersCode()
    {
        using (var s = new Session())
        {
            var events = new List<string>();
            var errors = new List<string>();
            SFSConnect.Instance.onLoginSuccess += () => events.Add("login");
            SFSConnect.Instance.onLobbyDataRecieved += (name, bal, rooms, dc) => events.Add(name + " " + bal + " " + rooms + " " + dc.deviceType + dc.spinType);
            SFSConnect.Instance.onLoginError += (msg, code) => errors.Add(code + " " + msg);
            Assert.True(s.Until(() => SFSConnect.IsConnected));
            // Each pair is a name and a password: blank name, wrong password, unknown user and
            // expired password. Each must add exactly one error, and the codes are checked in this
            // order.
            foreach (var bad in new[] { new[] { "", "pass1" }, new[] { "player1", "nope" }, new[] { "nobody", "x" }, new[] { "player3", "pass3" } })
            {
                SFSConnect.Instance.SendLoginRequest(bad[0], bad[1]);
                int n = errors.Count;
                Assert.True(s.Until(() => errors.Count > n));
            }
            Assert.Equal(new[] { "200 Empty username or password..", "201 Incorrect pasword", "202 Invalid Username", "208 Password expired" }, errors);

            Assert.True(s.Login());
            // The lobby event carries the name, the balance, the comma-separated room list, and
            // the device config's deviceType followed by spinType.
            Assert.Equal(new[] { "login", "player1 5000 FC1,TWC1,STW12,RT5,ABRC1,TC1 D1" }, events);
            // A second login on the same connection must be refused with code 203.
            SFSConnect.Instance.SendLoginRequest("player1", "pass1");
            Assert.True(s.Until(() => errors.Count == 5));
            Assert.Equal("203 User already logged In", errors[4]);
        }
    }

    [Fact]
    public void ChangesThePasswordAtLoginAndWhenLoggedIn()
    {
        using (var s = new Session())
        {
            var errors = new List<string>();
            SFSConnect.Instance.onLoginError += (msg, code) => errors.Add(code);
            Assert.True(s.Until(() => SFSConnect.IsConnected));
            // A wrong old password gives 209 and the right one gives 210, after which the new
            // password logs in.
            SFSConnect.Instance.SendChangePassLoginRequest("player3", "wrong", "new3");
            Assert.True(s.Until(() => errors.Count == 1));
            SFSConnect.Instance.SendChangePassLoginRequest("player3", "pass3", "new3");
            Assert.True(s.Until(() => errors.Count == 2));
            Assert.Equal(new[] { "209", "210" }, errors);
            Assert.True(s.Login("player3", "new3"));

            var dialog = UIManager.Instance.passwordDialog;
            // In NORMAL state OnChange sends password_change with the current and new passwords as
            // JSON fields.
            dialog.EnablePanel(true, PassPanelState.NORMAL);
            dialog.curPassword.text = "new3";
            dialog.newPassword.text = dialog.confirmPassword.text = "newer3";
            dialog.OnChange();
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "password_change")));
            string json = s.Server.Requests.First(r => r.Cmd == "password_change").Json;
            Assert.Contains("\"new_password\":\"newer3\"", json);
            Assert.Contains("\"cur_password\":\"new3\"", json);
        }
    }

    [Fact]
    public void FollowsTheGameRoomUntilLeaveLogoutOrDrop()
    {
        using (var s = new Session())
        {
            string joined = null;
            int left = 0, logout = 0, lost = 0, connects = 0;
            SFSConnect.Instance.onRoomJoined += room => joined = room;
            SFSConnect.Instance.onUserLeaveRoom += () => left++;
            SFSConnect.Instance.onLogout += () => logout++;
            SFSConnect.Instance.onConnectionLost += msg => lost++;
            SFSConnect.Instance.onConnection += ok => connects++;
            Assert.True(s.Login());
            SFSConnect.Instance.JoinRoom("TWC1", false, 1);
            Assert.True(s.Until(() => joined == "TWC1"));
            SFSConnect.Instance.SendExtensionRequest("spawnMe", new Sfs2X.Entities.Data.SFSObject());
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "TWC1")));

            // 121 seconds of one-second frames must make the client send a dummy request to the
            // joined room.
            s.Frames(121f, 1f);
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "dummy" && r.Room == "TWC1")));

            // A client leave and a server-side leave must each fire onUserLeaveRoom once.
            SFSConnect.Instance.LeaveRoom();
            Assert.True(s.Until(() => left == 1));
            SFSConnect.Instance.JoinRoom("TWC1", false, 1);
            Assert.True(s.Until(() => SFSConnect.Instance.GetLastJoinedRoomName() == "TWC1"));
            s.Server.Operator("leave");
            Assert.True(s.Until(() => left == 2));

            SFSConnect.Instance.SendLogoutRequest();
            Assert.True(s.Until(() => logout == 1));
            Assert.True(s.Login());
            // drop cuts the connection: onConnectionLost fires once and the client connects again,
            // giving a second onConnection.
            s.Server.Operator("drop");
            Assert.True(s.Until(() => lost == 1 && connects == 2));
            // Checked again after the wait, so a repeated lost event would fail the test.
            Assert.Equal(1, lost);
        }
    }

    [Fact]
    public void MeasuresTheLagOfEachPing()
    {
        using (var s = new Session())
        {
            var lags = new List<int>();
            SFSConnect.Instance.onPingPong += lag => lags.Add(lag);
            Assert.True(s.Until(() => SFSConnect.IsConnected));
            // lag 6000 delays the ping replies, so the first measured lag must exceed 5000 ms;
            // Until gets the longer limit of 12.
            s.Server.Operator("lag 6000");
            Assert.True(s.Login());
            Assert.True(s.Until(() => lags.Count > 0, 12));
            Assert.InRange(lags[0], 5001, 9000);
        }
    }

    [Fact]
    public void GameControllerReadsAnOperatorsInit()
    {
        using (var s = new Session())
        {
            string cmd = null;
            SFSConnect.Instance.onExtensionResponse += (c, obj) => cmd = c;
            Assert.True(s.Login());
            var gc = GameController.Instance;
            // GameController subscribes through AddListener, which is called before init is sent.
            gc.AddListener();
            s.Server.Operator("init {\"id\":1,\"psa\":true,\"balance\":4321.7,\"inPlay\":0,\"spin_no\":12,\"sec\":45,\"game_time\":60,"
                + "\"result\":[{\"time\":\"10:15\",\"lucky_no\":\"23\",\"bonus\":1}],\"rules\":\"r\",\"single_bet_limit\":500,\"double_bet_limit\":500,"
                + "\"triple_bet_limit\":500,\"power_spin_mode\":false,\"prize_chips\":[{\"prize\":10,\"section\":1},{\"prize\":90,\"section\":2}],"
                + "\"started\":true,\"claimed\":false,\"bets\":[{\"seats\":\"K\",\"chips\":10}],\"game_id\":9876543210,"
                + "\"next_spin\":\"10:30\",\"auto_claim\":false,\"lucky_no\":\"23\",\"round\":1}");
            // cmd shows that SFSConnect received init, and spinID shows that GameController parsed
            // it.
            Assert.True(s.Until(() => cmd == "init" && gc.spinID != null));
            // A balance of 4321.7 is kept as 4321, with the fraction dropped.
            Assert.Equal(4321f, gc.playerBalance);
            Assert.True(gc.playerBonus);
            // game_id is read as a string, keeping all ten digits.
            Assert.Equal("9876543210", gc.spinID);
            Assert.Equal("10:30", gc.nextSpin);
            // prize_chips maps section to prize, so section 2 holds 90.
            Assert.Equal(90, gc.betPriceMap[2]);
        }
    }

    [Fact]
    public void FetchesHistoryFromTheSettingsHostAndReadsItsShapes()
    {
        using (var s = new Session(scene: false))
        {
            var www = new WWW(SFSConnect.Url("http://203.0.113.4:8090/service/gameHistoryREST/index?username=player1&gameName=TWC1"));
            Assert.True(s.Until(() => www.isDone));
            // Fields are read through SFSLitJson's JsonData with casts to the expected number
            // types.
            JsonData page = JsonMapper.ToObject(www.text);
            Assert.Equal(2, (int)page["totalCount"]);
            Assert.Equal(40.5, (double)page["data"][0]["winChips"]);
            Assert.Equal(10.0, (double)page["data"][0]["bets"][0]["chips"]);
            // Nested arrays, an empty inner array and a null value must all parse.
            JsonData groups = JsonMapper.ToObject("[[{\"cancelled\":true}],[]]");
            Assert.True((bool)groups[0][0]["cancelled"]);
            Assert.Equal(0, groups[1].Count);
            Assert.Null(JsonMapper.ToObject("[{\"city\":null}]")[0]["city"]);
        }
    }
}
