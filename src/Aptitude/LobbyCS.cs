using UnityEngine;

namespace Aptitude
{
    public class LobbyCS : MonoBehaviour
    {
        public bool showBanner;

        public void OnLobbyJoined()
        {
        }
    }
}
