using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	/// <summary>
	/// Shows an alert (with a close) or a message popup.
	/// </summary>
	public class PopupManager : MonoBehaviour
	{
		public enum PopupType
		{
			ALERT,
			MESSAGE
		}

		public AlertDialog alertDialog;
		public Popup messagePopup;
		public Text messageTxt;

		public void ShowPopup(PopupType type, string msg)
		{
			switch (type) {
			case PopupType.ALERT:
				alertDialog.messageTxt.text = msg;
				alertDialog.gameObject.SetActive(true);
				break;
			case PopupType.MESSAGE:
				messageTxt.text = msg;
				messagePopup.gameObject.SetActive(true);
				break;
			}
		}

		/// <summary>
		/// Closing the alert then quits the application; added once however often this is called.
		/// </summary>
		public void AddQuitListioner()
		{
			alertDialog.onClose -= Quit;
			alertDialog.onClose += Quit;
		}

		void Quit()
		{
			alertDialog.onClose -= Quit;
			Application.Quit();
		}
	}
}
