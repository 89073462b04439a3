/*
 * Closing hides the popup's GameObject by deactivating it, not destroying it.
 */
using UnityEngine;
using UnityEngine.UI;


public class Popup : MonoBehaviour
{
   public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
