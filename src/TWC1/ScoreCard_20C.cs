/*
 * Draws the recent-spin scorecard: each slot shows a past result's card value, suit sprite, draw
 * time and bonus badge, taken from a dictionary of spin history.
 */
using Aptitude;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class ScoreCard_20C : MonoBehaviour
    {

        public Transform[] gamehistoryObjs;
        [Space]
        public BonusSprites bonusImages;
        public Sprite[] cardSuiteI;
        /// <summary>
        /// Digit-to-label table for the first digit of a lucky number. Only digits 0–5 are valid,
        /// and 0 gives A.
        /// </summary>
        string[] cardValueI = { "A", "K", "Q", "J", "10", "9" };



        /// <summary>
        /// Clears only the card text and suit sprite. The draw time and bonus badge keep their last
        /// values.
        /// </summary>
        public void Reset()
        {
            foreach (Transform tr in gamehistoryObjs)
            {
                tr.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
                tr.GetChild(1).GetChild(1).GetComponent<Image>().sprite = null;
            }
        }

        /// <summary>
        /// The dictionary needs keys 0 to gamehistoryObjs.Length − 1, or the lookup throws. Child 0
        /// of each slot is the time label, and child 1 holds the value text, suit image and bonus
        /// image.
        /// </summary>
        internal void ShowSpinHistory(Dictionary<int, GameUtil.SpinHistory> spinHistoryDict)
        {
            for (int i = 0; i < gamehistoryObjs.Length; i++)
            {
                // luckyNo holds two digits: the first picks the card value and the second picks
                // the suit sprite. For example, 23 shows Q with suit sprite 3.
                string first = spinHistoryDict[i].luckyNo.Substring(0, 1);
                string second = spinHistoryDict[i].luckyNo.Substring(1, 1);

                gamehistoryObjs[i].GetChild(1).GetChild(0).GetComponent<Text>().text = cardValueI[int.Parse(first)];
                gamehistoryObjs[i].GetChild(1).GetChild(1).GetComponent<Image>().sprite = cardSuiteI[int.Parse(second)];
                gamehistoryObjs[i].GetChild(0).gameObject.SetActive(true);
                gamehistoryObjs[i].GetChild(0).GetComponent<Text>().text = spinHistoryDict[i].drawTime;

                // A bonus above 1 shows sprite bonusSpin − 1 only when the player has bonus play,
                // so 3 shows sprite 2. Every other case shows sprite 0, and the badge is always
                // switched on.
                if (spinHistoryDict[i].bonusSpin > 1)
                {
                    if (GameController.Instance.playerBonus)
                    {
                        gamehistoryObjs[i].transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                        gamehistoryObjs[i].GetChild(1).GetChild(2).GetComponent<Image>().sprite = bonusImages.bonusSprites[spinHistoryDict[i].bonusSpin - 1];
                    }
                    else
                    {
                        gamehistoryObjs[i].transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                        gamehistoryObjs[i].GetChild(1).GetChild(2).GetComponent<Image>().sprite = bonusImages.bonusSprites[0];
                    }

                }
                else
                {
                    gamehistoryObjs[i].transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    gamehistoryObjs[i].GetChild(1).GetChild(2).GetComponent<Image>().sprite = bonusImages.bonusSprites[0];
                }
            }
        }
    }
}
