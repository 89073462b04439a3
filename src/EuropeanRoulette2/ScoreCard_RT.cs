/*
 * Fills one slot of a results strip with the result text and its colour, a time string and a bonus
 * image, using the colour lists and sprites of the parent GameR.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    public class ScoreCard_RT : MonoBehaviour
    {
        public Transform[] gamePlayHis;

        GameR gameS { get { return GetComponentInParent<GameR>(); } }

        /// <summary>
        /// "37" is shown as "00". The colour checks run in the order black, red, then zero, so a
        /// later match overwrites an earlier one, and a value in no list keeps the slot's previous
        /// colour. With the player bonus on, bonus 1 selects sprite 0 and bonus 2 selects sprite 1;
        /// without it, sprite 0 is used.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus, string time)
        {
            if (data == "37")
            {
                data = "00";
            }
            for (int i = 0; i < gameS.blackButtonID.Length; i++)
            {
                if (data == gameS.blackButtonID[i])
                {
                    gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.yellow;
                }
            }

            for (int i = 0; i < gameS.redButtonID.Length; i++)
            {
                if (data == gameS.redButtonID[i])
                {
                    gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.red;
                }
            }

            if (data == "0" || data == "00")
            {
                gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.green;
            }
            if (index < gamePlayHis.Length)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Text>().text = data;
            }
            gamePlayHis[index].GetChild(1).GetComponent<Text>().text = time;

            if (Aptitude.GameController.Instance.playerBonus)
            {
                gamePlayHis[index].GetChild(2).GetComponent<Image>().sprite = gameS.powerSpinImages.bonusSprites[bonus - 1];
            }
            else
            {
                gamePlayHis[index].GetChild(2).GetComponent<Image>().sprite = gameS.powerSpinImages.bonusSprites[0];
            }
        }

        /// <summary>
        /// Clears both texts of every slot; colours and bonus images stay as they were.
        /// </summary>
        internal void Reset()
        {
            foreach (Transform child in gamePlayHis)
            {
                child.GetChild(0).GetComponent<Text>().text = string.Empty;
                child.GetChild(1).GetComponent<Text>().text = string.Empty;
            }
        }
    }
}
