/*
 * Unity component whose public DisableObject method deactivates the GameObject it is attached to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDENO
{
	public class HighLightBG_RK : MonoBehaviour
	{

		public void DisableObject ()
		{
			this.gameObject.SetActive (false);
		}
	}
}
