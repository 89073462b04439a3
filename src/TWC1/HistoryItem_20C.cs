/*
 * Fills one row of the game history list with its serial number, game ID, chips played, chips won
 * and a result label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class HistoryItem_20C : MonoBehaviour
    {


        public Text sNoTxt;
        public Text gameIDTxt;
        public Text playTxt;
        public Text winTxt;
        public Text resultTxt;



        public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy)
        {

            sNoTxt.text = sNo.ToString();
            gameIDTxt.text = gameHistroy.gameId;
            playTxt.text = gameHistroy.playedChips.ToString();
            winTxt.text = gameHistroy.winChips.ToString();
            // Any positive win shows WIN. A zero or negative winChips shows LOSE, so a round that
            // returned nothing counts as a loss.
            resultTxt.text = gameHistroy.winChips > 0d ? "WIN" : "LOSE";

        }
    }
}
