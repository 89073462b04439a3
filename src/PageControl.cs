/*
 * Holds the paging buttons, page label and an input blocker, letting a caller swap the buttons'
 * click handlers and toggle the blocker.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageControl : MonoBehaviour
{
	public Button increaseBtn;
	public Button decreaseBtn;
	public Text pageNumberTxt;
	public GameObject blocker;

	internal void EnableBlocker (bool v)
	{
		blocker.SetActive (v);
	}

	internal void RemoveListeners ()
	{
		// Clears listeners added in code, so calling this before AddListeners replaces handlers
		// rather than stacking them.
		increaseBtn.onClick.RemoveAllListeners ();
		decreaseBtn.onClick.RemoveAllListeners ();
	}

	internal void AddListeners (UnityAction action, bool increase)
	{
		if (increase)
			increaseBtn.onClick.AddListener (action);
		else
			decreaseBtn.onClick.AddListener (action);
	}
}
