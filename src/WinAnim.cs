/*
 * Deactivates its own game object whenever OnAnimationEnd is called.
 */
using UnityEngine;

public class WinAnim : MonoBehaviour
{
	public void OnAnimationEnd()
	{
		gameObject.SetActive(false);
	}
}
