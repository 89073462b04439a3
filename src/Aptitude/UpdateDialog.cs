/*
 * Writes a fixed upgrade-required message into messageTxt when Upgrade is called, so messageTxt
 * must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	public class UpdateDialog : MonoBehaviour
	{
		public Text messageTxt;

		public void Upgrade()
		{
			messageTxt.text = "A new version is available. Please upgrade to continue playing.";
		}
	}
}
