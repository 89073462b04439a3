/*
 * Exercises the shell through UIManager: login screen, lobby, password dialog, tutorial and room
 * screens. Tests click buttons and press keys through EngineHost and wait with Session.Until for
 * the server's replies. LogIn fills the fields only once they are usable, and InLobby confirms the
 * switch to the lobby. Tests that restart call EngineHost.Reset and Session.BuildMainScene to
 * check what survives a new start.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Aptitude;
using GameUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The shell's jobs in the main scene as the player builds it, against the server stand-in.
public class ShellTests
{
    /// <summary>
    /// These properties read through UIManager on every use, so a rebuilt scene yields the new
    /// instances.
    /// </summary>
    static UIManager UI => UIManager.Instance;
    static LoginController Login => UIManager.Instance.login;
    static AlertDialog Alert => UIManager.Instance.popupManager.alertDialog;

    /// <summary>
    /// Returns false without touching the fields if they never become usable, so callers can assert
    /// on the result.
    /// </summary>
    static bool LogIn(Session s, string name = "player1", string password = "pass1")
    {
        if (!s.Until(Usable)) return false;
        Login.nameInput.text = name;
        Login.passInput.text = password;
        Login.loginButton.onClick.Invoke();
        return true;
    }

    // After the first frame the fields wait for the connection.
    static bool Usable() => Time.time > 0 && Login.nameInput.interactable && Login.passInput.interactable && Login.loginButton.interactable;

    static bool InLobby(Session s) => s.Until(() => UI.lobby.activeInHierarchy && !Login.gameObject.activeSelf);

    /// <summary>
    /// Lobby container holding one button per room, each named by its room.
    /// </summary>
    static Transform Rooms => UI.lobby.GetComponent<LobbyCS>().container;

    static void Click(string room) => Rooms.Find(room).GetComponent<Button>().onClick.Invoke();

    static void Change(PasswordDialog d, string cur, string pass, string conf)
    {
        EngineHost.RunFrame(0.02f);
        d.curPassword.text = cur;
        d.newPassword.text = pass;
        d.confirmPassword.text = conf;
        d.changeButton.onClick.Invoke();
    }

    [Fact]
    public void StartsWithTheFieldsUsableOnceConnectedOrRetriesAndQuitsFromTheNetworkError()
    {
        using (var s = new Session())
        {
            // Once the fields are usable, the name field holds focus.
            Assert.True(s.Until(Usable));
            Assert.Equal(Login.nameInput.gameObject, EventSystem.current.currentSelectedGameObject);
        }
        using (var s = new Session(server: false))
        {
            Assert.True(s.Until(() => UI.retryConPanel.activeSelf));
            Assert.False(Login.nameInput.interactable);
            // Return pressed while the fields are disabled must not attempt a login, so no error
            // text appears.
            EngineHost.PressKey(KeyCode.Return);
            EngineHost.RunFrame(0.02f);
            Assert.Equal("", Login.loginErrorTxt.text);
            // After the retry fails, the network error panel replaces the retry panel, and closing
            // its alert asks the engine to quit.
            Assert.True(s.Until(() => UI.networkErrorPanel.activeSelf && !UI.retryConPanel.activeSelf));
            AlertDialog alert = UI.networkErrorPanel.GetComponent<NetworkErrorPanel>().alertDialog;
            Assert.True(alert.gameObject.activeInHierarchy);
            alert.closeButton.onClick.Invoke();
            Assert.True(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void LogsInByTheButtonToTheHeaderAndOneButtonPerRoomEmptyingTheFields()
    {
        using (var s = new Session())
        {
            Assert.True(LogIn(s));
            Assert.True(InLobby(s));
            Assert.Equal("player1", UI.header.nameTxt.text);
            Assert.Equal("5000", UI.header.balanceTxt.text);
            Assert.Equal(new[] { "FC1", "TWC1", "STW12", "RT5", "ABRC1", "TC1" },
                Rooms.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));
            // Both login fields are empty after this login.
            Assert.Equal("", Login.nameInput.text + Login.passInput.text);
            Assert.Single(AudioManager.Instance.effectsSource.played);
            // Under a culture that uses comma decimals, the balance string 1234.5 must still
            // parse, and it shows as 1234.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { SFSConnect.Instance.onLobbyDataRecieved("player1", "1234.5", "FC1", new DeviceConfig()); }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal("1234", UI.header.balanceTxt.text);
        }
    }

    [Fact]
    public void LogsInByTabAndEnterAndRemembersTheFieldsForTheNextStart()
    {
        using (var s = new Session())
        {
            Assert.True(s.Until(Usable));
            Login.nameInput.text = "player2";
            // Tab moves focus from the name field to the password field.
            EngineHost.PressKey(KeyCode.Tab);
            EngineHost.RunFrame(0.02f);
            Assert.Equal(Login.passInput.gameObject, EventSystem.current.currentSelectedGameObject);
            Login.passInput.text = "pass2";
            Login.rememberMe.isOn = true;
            EngineHost.PressKey(KeyCode.Return);
            Assert.True(InLobby(s));
            // With remember-me on, the name stays after login, and a rebuilt scene restores the
            // name, password and toggle.
            Assert.Equal("player2", Login.nameInput.text);

            EngineHost.Reset();
            Session.BuildMainScene();
            Assert.Equal("player2", Login.nameInput.text);
            Assert.Equal("pass2", Login.passInput.text);
            Assert.True(Login.rememberMe.isOn);
        }
    }

    [Fact]
    public void ShowsWhatTheLoginErrorCodesAsk()
    {
        using (var s = new Session())
        {
            Assert.True(LogIn(s, "player1", "nope"));
            Assert.True(s.Until(() => Login.loginErrorTxt.text == "Incorrect pasword"));
            Assert.True(LogIn(s, "nobody", "x"));
            Assert.True(s.Until(() => Login.loginErrorTxt.text == "Invalid Username"));

            // refuse makes the server answer a login with that code: 204 opens the update dialog,
            // 206 shows Contact Admin and 207 a Network Error popup. The plain login after them
            // succeeds.
            s.Server.Operator("refuse 204");
            Assert.True(LogIn(s));
            Assert.True(s.Until(() => UI.updateDialog.activeSelf));
            Assert.NotEmpty(UI.updateDialog.GetComponent<UpdateDialog>().messageTxt.text);
            s.Server.Operator("refuse 206");
            Assert.True(LogIn(s));
            Assert.True(s.Until(() => Login.loginErrorTxt.text == "Contact Admin"));
            s.Server.Operator("refuse 207");
            Assert.True(LogIn(s));
            Assert.True(s.Until(() => UI.popupManager.messagePopup.gameObject.activeSelf));
            Assert.Equal("Network Error", UI.popupManager.messageTxt.text);
            Assert.True(LogIn(s));
            Assert.True(InLobby(s));
        }
    }

    [Fact]
    public void ChangesAnExpiredPasswordAndTheOneInUse()
    {
        using (var s = new Session())
        {
            PasswordDialog dialog = UI.passwordDialog;
            Assert.True(LogIn(s, "player3", "pass3"));
            // The expired password opens the dialog in EXPIRED_PASS state.
            Assert.True(s.Until(() => dialog.gameObject.activeSelf && dialog.panelState == PassPanelState.EXPIRED_PASS));
            // An empty or mismatched confirmation is rejected with its own alert text. A wrong old
            // password is rejected after a server reply and keeps the dialog open.
            Change(dialog, "pass3", "new3", "");
            Assert.Equal(Constants.PASSWORD_CHANGED_EMPTY, Alert.messageTxt.text);
            Change(dialog, "pass3", "new3", "other");
            Assert.Equal(Constants.PASSWORD_CHANGED_CONF_INVALID, Alert.messageTxt.text);
            Change(dialog, "wrong", "new3", "new3");
            Assert.True(s.Until(() => Alert.messageTxt.text == Constants.INCORRECT_OLD_PASSWORD));
            Assert.True(dialog.gameObject.activeSelf);
            Change(dialog, "pass3", "new3", "new3");
            // Success shows the expired-password message and closes the dialog, after which the
            // new password logs in.
            Assert.True(s.Until(() => Alert.messageTxt.text == Constants.PASSWORD_CHANGED_EXP && !dialog.gameObject.activeSelf));

            Assert.True(LogIn(s, "player3", "new3"));
            Assert.True(InLobby(s));
            dialog.EnablePanel(true, PassPanelState.NORMAL);
            Change(dialog, "new3", "newer3", "newer3");
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "password_change" && r.Json.Contains("newer3"))));
            // Return on the selected change button sends one more request, not two.
            int Sent() => s.Server.Requests.Count(r => r.Cmd == "password_change");
            EventSystem.current.SetSelectedGameObject(dialog.changeButton.gameObject, null);
            EngineHost.PressKey(KeyCode.Return);
            Assert.True(s.Until(() => Sent() == 2));
            // Until returning false within its 1-second limit shows that no third request arrives.
            Assert.False(s.Until(() => Sent() > 2, 1));
            // The alert shows the message text from the server's reply.
            s.Server.Operator("password_change {\"message\":\"Password changed\"}");
            Assert.True(s.Until(() => Alert.messageTxt.text == "Password changed" && Alert.gameObject.activeSelf));
        }
    }

    [Fact]
    public void OpensTheSignupAndPlaysTheTutorialCountingOnePlayADay()
    {
        using (var s = new Session())
        {
            Login.OnSignUp();
            Assert.True(UI.signupPanel.activeSelf);
            Login.singupPanel.closeButton.onClick.Invoke();
            Assert.False(UI.signupPanel.activeSelf);

            // The tutorial root is found among the scene roots by name and starts hidden.
            var tutorial = EngineHost.Roots.Single(r => r.name == "TutorialPanel").GetComponent<TutorialManager>();
            Assert.False(tutorial.gameObject.activeSelf);
            // PrepareVideo shows the loading panel until the video plays 0.2 s later, and 3.5 s
            // after that the tutorial has closed itself.
            tutorial.PrepareVideo();
            Assert.True(tutorial.loadingPanel.activeSelf);
            s.Frames(0.2f);
            Assert.True(tutorial.tutorialVideo.isPlaying);
            Assert.False(tutorial.loadingPanel.activeSelf);
            s.Frames(3.5f);
            Assert.False(tutorial.gameObject.activeSelf);
            // A second play closed early still leaves tutorialPlayed at 1, and the count and
            // today's date survive a rebuild.
            tutorial.PrepareVideo();
            s.Frames(0.2f);
            tutorial.closeButton.onClick.Invoke();
            Assert.False(tutorial.gameObject.activeSelf);
            Assert.Equal(1, UI.tutorialPlayed);

            EngineHost.Reset();
            Session.BuildMainScene();
            Assert.Equal(1, UI.tutorialPlayed);
            Assert.Equal(DateTime.Today, UI.currentDate);
        }
    }

    [Fact]
    public void OpensARoomsScreenOrStaysInTheLobbyAndComesBackOnLeaveAndLogout()
    {
        using (var s = new Session())
        {
            Assert.True(LogIn(s));
            Assert.True(InLobby(s));
            // Console output is captured to catch TC1's scene load failure, then restored in
            // finally so later output is not lost.
            TextWriter stdout = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Click("TC1");
                Assert.True(s.Until(() => log.ToString().Contains("Scene 'TC1' couldn't be loaded")));
            }
            finally { Console.SetOut(stdout); }
            // The failed load leaves the lobby up with no game.
            Assert.True(UI.lobby.activeInHierarchy);
            Assert.Null(UI.game);

            Click("FC1");
            Assert.True(s.Until(() => UI.game != null));
            Assert.False(UI.frontPanel.activeSelf);
            Assert.Equal(GameType.FC1, UI.gameType);
            Assert.Equal("FC1", UI.game.GetComponent<GameScreen>().gameID);
            Assert.True(s.Until(() => s.Server.Requests.Any(r => r.Cmd == "spawnMe" && r.Room == "FC1")));
            // FC1's join_room carries game type D and counter 1 in its JSON.
            Assert.Contains(s.Server.Requests, r => r.Cmd == "join_room" && r.Json.Contains("\"game_type\":\"D\",\"counter\":\"1\""));

            // A server leave destroys the game and brings the lobby back with all six rooms.
            s.Server.Operator("leave");
            Assert.True(s.Until(() => UI.game == null && UI.lobby.activeInHierarchy));
            Assert.Equal(6, Rooms.childCount);
            SFSConnect.Instance.SendLogoutRequest();
            // Logout returns to the login screen and hides both the lobby and the header.
            Assert.True(s.Until(() => Login.gameObject.activeInHierarchy && !UI.lobby.activeSelf && !UI.header.gameObject.activeSelf));
        }
    }

    [Fact]
    public void ADropReturnsToLoginWithTheRetryPanelAndReconnects()
    {
        using (var s = new Session())
        {
            Assert.True(LogIn(s, "player2", "pass2"));
            Assert.True(InLobby(s));
            Click("FC1");
            Assert.True(s.Until(() => UI.game != null));
            s.Server.Operator("drop");
            // A drop while in a game goes back to login with the retry panel, which hides once
            // reconnected.
            Assert.True(s.Until(() => UI.retryConPanel.activeSelf && Login.gameObject.activeInHierarchy && !UI.lobby.activeSelf));
            Assert.True(s.Until(() => !UI.retryConPanel.activeSelf));
            // Another user's lobby has only that user's rooms; the game left open by the drop gives way.
            Assert.True(LogIn(s));
            Assert.True(InLobby(s));
            // A short run lets the lobby and the game left open by the drop settle before
            // counting.
            s.Frames(0.1f);
            Assert.Equal(6, Rooms.childCount);
            Click("FC1");
            s.Frames(0.1f);
            // r && skips destroyed roots, so exactly one live FC1 root must exist after the second
            // click.
            Assert.Single(EngineHost.Roots, r => r && r.name == "FC1");
        }
    }

    [Fact]
    public void AStopReplyOrALagOverFiveSecondsShowsTheAlertWhoseCloseQuits()
    {
        // Runs twice, once ending with a stop reply and once with a lag over five seconds.
        foreach (bool stop in new[] { true, false })
            using (var s = new Session())
            {
                    Assert.True(LogIn(s));
                Assert.True(InLobby(s));
                Click("FC1");
                Assert.True(s.Until(() => UI.game != null));
                s.Server.Operator("current_time {\"sec\":30}");
                Assert.True(s.Until(() => UI.gameTimeR > 0));
                if (stop) s.Server.Operator("stop");
                else
                {
                    // The round's first ping takes its lag off the timer; the next round checks again.
                    SFSConnect.Instance.onPingPong(1500);
                    Assert.Equal(28, UI.gameTimeR);
                    // A 6000 ms lag later in the same round raises no alert.
                    SFSConnect.Instance.onPingPong(6000);
                    Assert.False(Alert.gameObject.activeSelf);
                    // reset starts a new round with 30 seconds, so the next 6000 ms ping is
                    // checked and goes over five seconds.
                    s.Server.Operator("reset {\"rules\":\"r\",\"single_bet_limit\":1,\"double_bet_limit\":1,\"triple_bet_limit\":1,\"spin_no\":2,\"sec\":30,\"game_id\":2,\"next_spin\":\"\",\"lucky_no\":\"3\"}");
                    Assert.True(s.Until(() => UI.gameTimeR == 30));
                    SFSConnect.Instance.onPingPong(6000);
                }
                // Either path shows the alert over the login screen with the retry panel, and
                // quitting waits until the alert is closed.
                Assert.True(s.Until(() => Alert.gameObject.activeSelf));
                Assert.True(UI.retryConPanel.activeSelf && Login.gameObject.activeInHierarchy);
                Assert.False(EngineHost.QuitRequested);
                Alert.closeButton.onClick.Invoke();
                Assert.True(EngineHost.QuitRequested);
            }
    }
}
