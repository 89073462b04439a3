using UnityEngine;

namespace UI
{
    public class HeaderController : MonoBehaviour
    {
        public void UpdateUsername(string username)
        {
        }

        public void UpdateBalChip(int balance)
        {
        }
    }
}
