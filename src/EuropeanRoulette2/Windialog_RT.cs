/*
 * Shows a given win amount, as text, in one UI Text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    public class Windialog_RT : MonoBehaviour
    {
        public Text winTxt;

        public void SetWinAmount(string winAmount)
        {
            winTxt.text = winAmount;
        }
    }
}
