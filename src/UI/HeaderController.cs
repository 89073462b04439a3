using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// The header above the lobby and the games: the player's name and balance.
    /// </summary>
    public class HeaderController : MonoBehaviour
    {
        public Text nameTxt;
        public Text balanceTxt;

        public void UpdateUsername(string username)
        {
            nameTxt.text = username;
        }

        public void UpdateBalChip(int balance)
        {
            balanceTxt.text = balance.ToString();
        }
    }
}
