/*
 * Plays an elimination animation on a wheel of twelve buttons, each named "W" plus a two-character
 * key. StartSpin shows all buttons, freezes the grid layout and copies the keys minus the winning
 * one. StartSpinAnim then hides one random losing button per second and pulses the winner. It then
 * hands the result to the parent GameLCT for the win display. The wheel spin sound from the
 * parent's audio manager runs from the reset step until the pulse ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Aptitude;

namespace LCT
{
    public class SpinPanelLCT : MonoBehaviour
    {
        public GameObject[] spinButtons;
        public GameObject anim2X;
        /// <summary>
        /// Twelve keys, so a round removes up to eleven buttons, one per second.
        /// </summary>
        private List<string> betButtonKeys = new List<string> { "00", "01", "02", "03", "10", "11", "12", "13", "20", "21", "22", "23" };
        public Image powerSpinImage;


        private GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }
        public void Awake()
        {

            anim2X.SetActive(false);
        }
        public void StartSpin(string lucky, int totalWin, int powerSpin)
        {
            foreach (GameObject button in spinButtons)
            {
                button.SetActive(true);
            }
            // Turning off the layout group keeps the remaining buttons where they are while others
            // are deactivated; an enabled grid layout would rearrange its active children.
            transform.GetChild(0).GetComponent<GridLayoutGroup>().enabled = false;
            List<string> tempList = new List<string>();

            foreach (string key in betButtonKeys)
            {
                tempList.Add(key);

            }
            // If lucky is not one of the keys, nothing is removed here and every button ends up
            // hidden.
            tempList.Remove(lucky);

            Debug.Log(tempList.Count + " key list count");
            StartCoroutine(StartSpinAnim(lucky, totalWin, tempList, powerSpin));

        }

        IEnumerator StartSpinAnim(string lucky, int totalWin, List<string> tempList, int psv)
        {
            //set defult in btn wheel
            foreach (GameObject spinButton in spinButtons)
            {

                // Undoes the previous round: default sprite, no running tweens, normal scale.
                spinButton.GetComponent<Image>().sprite = gameS.betSprite;
                LeanTween.cancel(spinButton);
                spinButton.transform.localScale = new Vector3(1, 1, 1);
            }

            // Plays whatever clip the wheel source currently holds.
            gameS.audioManager.wheelSpinSound.Play();
            anim2X.SetActive(true);
            powerSpinImage.gameObject.SetActive(false);
            yield return new WaitForSeconds(1f);

            while (tempList.Count > 0)
            {
                // Each remaining key must match a button name; a key with no matching button is
                // never removed, and the loop keeps waiting on it.
                int randomKey = Random.Range(0, tempList.Count);
                Debug.Log(randomKey + " A " + tempList.Count);
                foreach (GameObject button in spinButtons)
                {
                    if (button.name == ("W" + tempList[randomKey]))
                    {
                        button.SetActive(false);              
                        tempList.Remove(tempList[randomKey]);
                        break;
                    }
                }

                yield return new WaitForSeconds(1.0f);

            }

            //Highlight wining number in btn wheel
            foreach (GameObject button in spinButtons)
            {
                if (button.name == ("W" + lucky))
                {
                    button.GetComponent<Image>().sprite = gameS.winSprite;
                    // Chains four half-second tweens to pulse the winner twice, which the
                    // two-second wait below covers.
                    LeanTween.scale(button, new Vector3(1.1f, 1.1f, 1.10f), 0.5f).setOnComplete(() =>
                    {
                        LeanTween.scale(button, new Vector3(1f, 1f, 1f), 0.5f).setOnComplete(() =>
                        {
                            LeanTween.scale(button, new Vector3(1.1f, 1.1f, 1.10f), 0.5f).setOnComplete(() =>
                            {
                                LeanTween.scale(button, new Vector3(1f, 1f, 1f), 0.5f);
                            });
                        });
                    });
                }
            }

            yield return new WaitForSeconds(2f);
            gameS.audioManager.wheelSpinSound.Stop();
            
            
            //wining number
            foreach (GameObject button in spinButtons)
            {
                if (button.name == ("W" + lucky))
                {

                    // The bonus sprite comes from the parent's powerSpinValue, where 0 and 1 both
                    // select the first sprite; psv is passed on to HighlightWonNumber.
                    powerSpinImage.sprite = gameS.powerValSprite.bonusSprites[gameS.powerSpinValue == 0 ? 0 : gameS.powerSpinValue - 1];

                    gameS.PlayMusic(GameUtil.Music.FINAL_NUMBER);
                    gameS.HighlightWonNumber(lucky, totalWin, button, psv);
                }
            }

        }
    }
}
