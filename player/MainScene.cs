// Does the Unity player's part: lays out the main scene as its scene file would. The engine stand-in's
// placeholders make up every panel's unset parts; this sets only what must be linked, placed or hidden
// at start, while each root is still inactive, then activates the roots in order (SFSConnect first, so
// its Awake runs before GameController's).
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class MainScene
	{
		public static List<GameObject> Build()
		{
			var roots = new List<GameObject>();
			GameObject Root(string name)
			{
				var go = new GameObject(name);
				go.SetActive(false);
				roots.Add(go);
				return go;
			}

			Root("SFSConnect").AddComponent<SFSConnect>();

			var ui = Root("UIManager").AddComponent<UIManager>();
			ui.login.transform.SetParent(ui.frontPanel.transform, false);
			ui.lobby.transform.SetParent(ui.frontPanel.transform, false);
			ui.lobby.AddComponent<LobbyCS>().roomButton.gameObject.SetActive(false);
			ui.updateDialog.AddComponent<UpdateDialog>();
			ui.networkErrorPanel.AddComponent<NetworkErrorPanel>().alertDialog.messageTxt.text = "Unable to connect to the server.";
			// One sign-up panel: UIManager.signupPanel, which LoginController.singupPanel names too.
			Object.Destroy(ui.login.singupPanel.gameObject);
			ui.login.singupPanel = ui.signupPanel.AddComponent<Signup>();
			ui.popupManager.messageTxt.transform.SetParent(ui.popupManager.messagePopup.transform, false);
			var closeButton = new GameObject("closeButton").AddComponent<Button>();
			closeButton.transform.SetParent(ui.popupManager.messagePopup.transform, false);
			closeButton.onClick.AddListener(ui.popupManager.messagePopup.OnClose);
			// Tab goes down the dialog's fields in their order on screen; buttons and toggles are no input fields.
			PasswordDialog dialog = ui.passwordDialog;
			dialog.curPassword.transform.SetSiblingIndex(0);
			foreach (Selectable s in new Selectable[] { ui.login.loginButton, ui.login.rememberMe, dialog.changeButton, dialog.cancelButton })
				s.gameObject.blank = false;
			foreach (GameObject hidden in new[] { ui.lobby, ui.header.gameObject, ui.retryConPanel, ui.networkErrorPanel, ui.signupPanel,
				ui.updateDialog, ui.passwordDialog.gameObject, ui.popupManager.alertDialog.gameObject, ui.popupManager.messagePopup.gameObject, ui.login.loader })
				hidden.SetActive(false);

			Root("Main Camera").AddComponent<GameController>();
			Root("AudioManager").AddComponent<AudioManager>();
			Root("EventSystem").AddComponent<EventSystem>();
			Root("TutorialPanel").AddComponent<TutorialManager>();

			foreach (GameObject root in roots)
				root.SetActive(true);
			return roots;
		}
	}
}
