/*
 * Fills a fixed row of history slots with recent spin results. ShowSpinHistory walks the
 * dictionary by keys 0, 1, 2 and so on and hands each entry to UpdateGamePlayHistory. That method
 * sets the slot's icon, number text and colour, draw time and bonus badge from sprites and key
 * lists held by the parent GameLCT. Reset blanks every slot's sprites and texts.
 */
using System.Collections.Generic;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace LCT
{
    public class ScoreCard_LCT : MonoBehaviour
    {


        /// <summary>
        /// Each slot's children are used by position: 0 is the number icon, 1 the bonus image, 2
        /// the number text and 3 the draw time text.
        /// </summary>
        public Transform[] gamePlayHis;

        private GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }

        void UpdateGamePlayHistory(int index, string data, int bonus, string drawTime)
        {
            if (gamePlayHis.Length > 0)
            {
                // The lucky number is parsed as an integer and shifted to a zero-based icon index,
                // so "7" uses icon 6; text that is not a number throws. Only an empty slot array
                // is guarded against, not an index past its end.
                gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = gameS.numberIcons[int.Parse(data) - 1];
                gamePlayHis[index].transform.GetChild(2).GetComponent<Text>().text = int.Parse(data).ToString();

                // Colour is matched on the raw string, while the displayed text drops leading
                // zeros; a number found in neither key list keeps its previous colour.
                foreach (string key in gameS.blackButtonKeys)
                {
                    if (data == key)
                    {
                        gamePlayHis[index].transform.GetChild(2).GetComponent<Text>().color = Color.black;

                    }
                }
                foreach (string key in gameS.redButtonKeys)
                {
                    if (data == key)
                    {
                        gamePlayHis[index].transform.GetChild(2).GetComponent<Text>().color = Color.red;

                    }
                }
                gamePlayHis[index].transform.GetChild(3).GetComponent<Text>().text = drawTime;


                // The badge for the bonus value (bonus 3 uses sprite 2) appears only for bonuses
                // above 1 with player bonus enabled; otherwise the first sprite is shown, so the
                // badge is active in both cases.
                if (bonus > 1 && GameController.Instance.playerBonus)
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = gameS.powerValSprite.bonusSprites[bonus == 0 ? 0 : bonus - 1];

                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = gameS.powerValSprite.bonusSprites[0];
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }

        #region Spin History
        /// <summary>
        /// Colours and active states are left as they were.
        /// </summary>
        internal void Reset()
        {
            for (int i = 0; i < gamePlayHis.Length; i++)
            {
                gamePlayHis[i].GetChild(0).GetComponent<Image>().sprite = null;
                gamePlayHis[i].GetChild(1).GetComponent<Image>().sprite = null;
                gamePlayHis[i].GetChild(2).GetComponent<Text>().text = string.Empty;
                gamePlayHis[i].GetChild(3).GetComponent<Text>().text = string.Empty;

            }
        }

        internal void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistoryDict)
        {
            // Keys must run from 0 to Count minus 1, and Count must not exceed the number of
            // slots, or the lookup or the slot index throws.
            for (int i = 0; i < spinHistoryDict.Count; i++)
            {
                string luckyNumber = spinHistoryDict[i].luckyNo;
                int bonus = spinHistoryDict[i].bonusSpin;
                UpdateGamePlayHistory(i, luckyNumber, bonus, spinHistoryDict[i].drawTime);
            }
        }
        #endregion



    }
}
