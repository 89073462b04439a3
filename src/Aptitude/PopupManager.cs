using UnityEngine;

namespace Aptitude
{
    public class PopupManager : MonoBehaviour
    {
        public enum PopupType
        {
            ALERT,
            MESSAGE
        }

        public void AddQuitListioner()
        {
        }
    }
}
