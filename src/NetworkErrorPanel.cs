/*
 * Turns the panel into a quit prompt: showing it opens the alert dialog, and closing that dialog
 * exits the application.
 */
using UnityEngine;

public class NetworkErrorPanel : MonoBehaviour
{
	public AlertDialog alertDialog;

	void Start ()
	{
		
	}

	void OnEnable()
	{
		alertDialog.gameObject.SetActive(true);
		alertDialog.onClose += OnClose;
	}

	void OnDisable()
	{
		// Unsubscribing on disable keeps repeated openings from adding OnClose more than once.
		alertDialog.onClose -= OnClose;
	}

	public void OnClose()
	{
		Application.Quit();
	}
	
}
