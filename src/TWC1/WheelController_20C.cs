/*
 * Drives a two-wheel spin. The first digit of a two-digit win number goes to the outer Wheel_20C
 * and the second to the inner one, and the result card, bonus sprite, centre animation and
 * highlight are set alongside. The inner wheel's completion callback ends the round: it tells
 * Game20C the spin is complete, reveals the result and stops the spin sound. ResetWheelComponents
 * is called before every spin so that old tweens and poses never carry into the new one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class WheelController_20C : MonoBehaviour
    {

        public enum BonusType { NO_BONUS, BONUS_1, BONUS_2 };


        public BonusType bonusType;
        [Space]
        public GameObject centerWheel;
        public BonusSprites bonusValSprite;
        [Space]
        public Image bonusValueImg;
        public Transform resultObj;
        public Sprite[] cardSuiteI;
        /// <summary>
        /// Card values indexed by the first digit of the win number. Digits 0–5 map to A down to 9.
        /// </summary>
        string[] cardValueI = { "A", "K", "Q", "J", "10", "9" };

        [Space]
        [Header("Wheels")]
        public Wheel_20C outerWheel;
        public Wheel_20C innerWheel;

        [Header("Highlights")]
        public Highlight_20C highlight;


        bool prevBonusSpin;
        private int prevBonusValue;

        [Header("Coins")]
        public ParticleSystem coinPS;


        Game20C gameS
        {
            get
            {
                return gameObject.GetComponentInParent<Game20C>();
            }
        }



        public void Reset()
        {
            outerWheel.Reset();
            innerWheel.Reset();
            highlight.ResetResult();
            ResetWheelComponents();
        }

        /// <summary>
        /// Setting the delegates to null first drops any earlier subscribers, so after Awake each
        /// handler is subscribed exactly once. Calling AddListeners without a prior RemoveListeners
        /// makes every completion run twice.
        /// </summary>
        private void Awake()
        {
            outerWheel.OnSpinComplete = null;
            innerWheel.OnSpinComplete = null;
            outerWheel.OnSpinComplete += OnSpinCompleteOuter;
            innerWheel.OnSpinComplete += OnSpinCompleteInner;

            ResetWheelComponents();
        }

        internal void AddListeners()
        {
            outerWheel.OnSpinComplete += OnSpinCompleteOuter;
            innerWheel.OnSpinComplete += OnSpinCompleteInner;
        }

        internal void RemoveListeners()
        {
            outerWheel.OnSpinComplete -= OnSpinCompleteOuter;
            innerWheel.OnSpinComplete -= OnSpinCompleteInner;
        }

        public void ThrowCoins()
        {
            coinPS.gameObject.SetActive(true);
            coinPS.Play();
            gameS.PlayMusic(GameUtil.Music.COIN_ANIMATION);
        }


        /// <summary>
        /// Snaps both wheels to the result with zero duration. The immediate flag keeps
        /// OnSpinComplete from firing, so Game20C.SpinComplete is not called.
        /// </summary>
        internal void SetWinPos(string winNum)
        {
            ResetWheelComponents();
            string first = winNum.Substring(0, 1);
            string second = winNum.Substring(1, 1);

            outerWheel.StartRotationImmediate(first);
            innerWheel.StartRotationImmediate(second);
        }

        /// <summary>
        /// For example, winNum 14 turns the outer wheel to digit 1 and the inner wheel to digit 4.
        /// The result later reads K with suit sprite 4.
        /// </summary>
        internal void StartSpin(string winNum, bool bonusS, int bonusV)
        {
            ResetWheelComponents();
            gameObject.GetComponentInParent<Game20C>().audioManager.StartWheelSpin();
            prevBonusSpin = bonusS;
            prevBonusValue = bonusV;
            string first = winNum.Substring(0, 1);
            string second = winNum.Substring(1, 1);

            outerWheel.StartRotation(first);
            innerWheel.StartRotation(second);


            // The centre animation follows the bonusType that is already set. bonusS and bonusV
            // only choose the sprite below.
            CentreWheelAnim(bonusType);
            if (gameS.playerBonus)
            {
                if (bonusS)
                {
                    // The bonus value is 1-based, so bonusV 2 shows sprite 1. Without player
                    // bonus, or without a bonus spin, sprite 0 is shown.
                    bonusValueImg.sprite = bonusValSprite.bonusSprites[bonusV - 1];
                }
                else
                {
                    bonusValueImg.sprite = bonusValSprite.bonusSprites[0];
                }
            }
            else
            {
                bonusValueImg.sprite = bonusValSprite.bonusSprites[0];
            }


            resultObj.gameObject.SetActive(false);

            UpdateWinNumber(winNum);
        }

        /// <summary>
        /// An empty string hides the value text and the suit image. Otherwise the first two
        /// characters must be digits that fall within both lookup arrays.
        /// </summary>
        public void UpdateWinNumber(string number)
        {
            if (number != string.Empty)
            {

                resultObj.GetChild(0).GetComponent<Text>().enabled = true;
                resultObj.GetChild(1).GetComponent<Image>().enabled = true;


                int first = int.Parse(number.Substring(0, 1));
                int second = int.Parse(number.Substring(1, 1));

                resultObj.GetChild(0).GetComponent<Text>().text = cardValueI[first];
                resultObj.GetChild(1).GetComponent<Image>().sprite = cardSuiteI[second];
            }
            else
            {

                resultObj.GetChild(0).GetComponent<Text>().enabled = false;
                resultObj.GetChild(1).GetComponent<Image>().enabled = false;
            }

        }

        /// <summary>
        /// Stores the type for the later ShowBonus calls. Both bonus types play the same clip.
        /// </summary>
        void CentreWheelAnim(BonusType bonusT)
        {
            bonusType = bonusT;
            switch (bonusT)
            {
                case BonusType.BONUS_1:
                    centerWheel.GetComponent<Animator>().Play("2xAnim");
                    break;
                case BonusType.BONUS_2:
                    centerWheel.GetComponent<Animator>().Play("2xAnim");
                    break;
                case BonusType.NO_BONUS:
                    centerWheel.GetComponent<Animator>().Play("IdleSpin");
                    break;
            }
        }

        /// <summary>
        /// Tweens are cancelled before the poses are written. Otherwise a running LeanTween would
        /// keep moving the bonus image or the result after the reset.
        /// </summary>
        public void ResetWheelComponents()
        {
            highlight.ResetResult();
            LeanTween.cancel(bonusValueImg.gameObject);
            LeanTween.cancel(resultObj.gameObject);
            bonusValueImg.color = new Color(255, 255, 255, 255);

            // This pose, (0, −50) at scale 0.5, is the same target that ShowBonusOnSpin tweens
            // back to for BONUS_2.
            bonusValueImg.transform.localPosition = new Vector3(0, -50, 0);
            bonusValueImg.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            bonusValueImg.gameObject.SetActive(false);

            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.localScale = new Vector3(1f, 1f, 1f);
            resultObj.gameObject.SetActive(false);

            UpdateWinNumber(string.Empty);
        }

        public void ShowBonusBeforeSpin()
        {

        }

        /// <summary>
        /// Only BONUS_2 keeps the bonus image visible and raises the result by 10 to make room for
        /// it. The result is shown in every case.
        /// </summary>
        public void ShowBonusAfterSpin()
        {
            switch (bonusType)
            {
                case BonusType.BONUS_1:
                    bonusValueImg.gameObject.SetActive(false);

                    resultObj.transform.localPosition = Vector3.zero;
                    break;

                case BonusType.BONUS_2:
                    bonusValueImg.gameObject.SetActive(true);

                    resultObj.transform.localPosition = new Vector3(0f, 10f, 0f);
                    break;
                case BonusType.NO_BONUS:
                    bonusValueImg.gameObject.SetActive(false);

                    resultObj.transform.localPosition = Vector3.zero;
                    break;
            }
            resultObj.gameObject.SetActive(true);
        }

        /// <summary>
        /// Turns the bonus image on for every type. Only BONUS_2 tweens it, over 0.3 seconds, back
        /// to the reset pose.
        /// </summary>
        public void ShowBonusOnSpin()
        {
            LeanTween.cancel(bonusValueImg.GetComponent<RectTransform>());
            LeanTween.cancel(resultObj.gameObject);
            bonusValueImg.gameObject.SetActive(true);
            switch (
                bonusType)
            {
                case BonusType.BONUS_1:
                    break;

                case BonusType.BONUS_2:
                    LeanTween.scale(bonusValueImg.GetComponent<RectTransform>(), new Vector3(0.5f, 0.5f, 0.5f), 0.30f);
                    LeanTween.moveLocal(bonusValueImg.gameObject, new Vector3(00, -50, 0f), 0.3f);
                    break;
            }
        }

        public void ShowBonusOnReset()
        {
            switch (bonusType)
            {
                case BonusType.NO_BONUS:
                    break;

                case BonusType.BONUS_1:
                    break;

                case BonusType.BONUS_2:
                    break;
            }
        }

        /// <summary>
        /// The outer wheel's completion does nothing, so the end of the round depends only on the
        /// inner wheel finishing.
        /// </summary>
        public void OnSpinCompleteOuter(string winNumber)
        {
        }

        public void OnSpinCompleteInner(string winNumber)
        {
            // The game is told first, then the result is revealed and the spin sound stops.
            gameS.SpinComplete();

            ShowBonusAfterSpin();
            gameObject.GetComponentInParent<Game20C>().audioManager.StopWheelSpin();
        }
    }
}
