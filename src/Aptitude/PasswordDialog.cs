/*
 * Collects the current, new and confirming passwords and sends a change in one of two ways, chosen
 * by panelState. Callers open it through EnablePanel, which sets the state before activation, and
 * OnEnable then clears the three fields and focuses the current-password field. OnChange, reached
 * by the change button or by Enter, rejects blank fields and mismatched confirmations with an
 * alert popup. It then sends either a password_change extension request or, for an expired
 * password, a login request carrying both passwords. Tab moves focus down the navigation chain and
 * wraps to the current-password field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Aptitude
{
	public class PasswordDialog : MonoBehaviour
	{
		public PassPanelState panelState;
		public InputField newPassword;
		public InputField curPassword;
		public InputField confirmPassword;
		public Button changeButton;
		public Button cancelButton;
		EventSystem system;

		internal void EnablePanel (bool v, PassPanelState state)
		{
			// The state is set before SetActive so the next OnChange uses the mode the dialog was
			// opened for.
			panelState = state;
			gameObject.SetActive (v);
		}

		// Use this for initialization
		void Start ()
		{
			changeButton.onClick.AddListener(OnChange);
			cancelButton.onClick.AddListener(OnCancel);

			system = EventSystem.current;

			// On first activation Start runs after OnEnable, so the change button ends up selected
			// then; later openings run only OnEnable and focus the current-password field.
			system.SetSelectedGameObject(changeButton.gameObject, new BaseEventData(system));
		}

		public void OnCancel()
		{
			gameObject.SetActive(false);
		}

		public void OnChange()
		{
			string newPass =  newPassword.text;
			string curPass  =  curPassword.text;
			string confPass = confirmPassword.text;

			// A field of only spaces counts as empty: "  " trims to length 0 and raises the same
			// alert as "".
			if(newPass == string.Empty || newPass.Trim().Length == 0 ||
				curPass == string.Empty || curPass.Trim().Length == 0 ||
				confPass == string.Empty || confPass.Trim().Length == 0) {
				UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_EMPTY);
				return;
			} else if(!newPass.Equals(confPass)){
				UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_CONF_INVALID);
				return;
			} 

			switch(panelState) {
				case PassPanelState.NORMAL:
					// A normal change goes out through SendExtensionRequest, with the client IP,
					// location and device type alongside both passwords.
					Sfs2X.Entities.Data.SFSObject dataObj  = new Sfs2X.Entities.Data.SFSObject();
					dataObj.PutText("new_password", newPass);
					dataObj.PutText("cur_password",curPass);
					dataObj.PutUtfString( "cmd", "password_change" ); 
					dataObj.PutText("ip",  SFSConnect.Instance.GetLocalIPAddress); 
					dataObj.PutText("loc",  SFSConnect.Instance.locationData);
					dataObj.PutText("dtype", "D"); 
					
					SFSConnect.Instance.SendExtensionRequest("password_change", dataObj);
				break;
				case PassPanelState.EXPIRED_PASS:
					// In the expired state the change rides on a login request built by
					// SendChangePassLoginRequest, with the user name read from the login panel's
					// name field.
					SFSConnect.Instance.SendChangePassLoginRequest(UIManager.Instance.login.nameInput.text, curPassword.text, newPassword.text);
				break;
			}
		}

		void OnEnable()
		{
			newPassword.text = string.Empty;
			curPassword.text = string.Empty;
			confirmPassword.text = string.Empty;
			curPassword.Select();
			curPassword.ActivateInputField();
		}

		// Update is called once per frame
		void Update ()
		{

			if (Input.GetKeyDown (KeyCode.Tab))  //move to the next InputField with tab
			{
				if (system.currentSelectedGameObject)
				{
					Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

					if (next == null)  //next element not found - start back at the beginning
					{
						// Wraps to the current-password field, the same field OnEnable focuses
						// when the dialog opens.
						next = curPassword.GetComponent<Selectable>();
					}

					if (next != null)
					{
						InputField inputfield = next.GetComponent<InputField>();
						if (inputfield != null) inputfield.OnPointerClick(new PointerEventData(system));  //if its an input field, also set the text caret

						system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
					}
				}
			}

			// Enter submits, just like the change button. With the button selected, the event system's
			// submit clicks it, so Update leaves that press to it.
			if(system.currentSelectedGameObject != changeButton.gameObject && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter"))) {
				OnChange ();
			}
		}
	}
}
