using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	/// <summary>
	/// The sign-up panel, opened from the login screen.
	/// </summary>
	public class Signup : MonoBehaviour
	{
		public Button closeButton;

		void Awake()
		{
			closeButton.onClick.AddListener(Close);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
