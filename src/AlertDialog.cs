using System;
using UnityEngine;
using UnityEngine.UI;

public class AlertDialog : MonoBehaviour
{
	public Text messageTxt;
	public Button closeButton;
	public Action onClose;

	void Awake ()
	{
		closeButton.onClick.AddListener(Close);
	}

	/// <summary>
	/// Hides the alert, then raises onClose.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
		if (onClose != null)
			onClose();
	}
}
