/*
 * Plays one result on a wheel and a Ball_RT. The wheel spins fast while the ball's parameters step
 * down over eight seconds. Once the ball is near the winning pocket it is fixed there, win or
 * no-win feedback runs through the parent GameR, and the wheel goes back to a slower spin.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    public class Wheel_RT : MonoBehaviour
    {
        public Transform[] placeHolders;
        public Ball_RT ball;
        public Transform ballStartPos;
        public int target;
        public GameObject wheelImage;
        public float distance;

        public int[] numbers = new int[] { 0, 28, 9, 26, 30, 11, 7, 20, 32, 17, 5, 22, 34, 15, 3, 24, 36, 13, 1, 37, 27, 10, 25, 29, 12, 8, 19, 31, 18, 6, 21, 33, 16, 4, 23, 35, 14, 2 };
        GameR gameS
        {
            get
            {
                return GetComponentInParent<GameR>();
            }
        }

        /// <summary>
        /// A running turn is cancelled and the wheel image aligned first so both objects turn
        /// together, one full turn every `speed` seconds. StopWheelSpin cancels both tweens.
        /// </summary>
        public void StartWheelSpin(int speed)
        {
            LeanTween.cancel(this.gameObject);
            LeanTween.cancel(wheelImage);
            wheelImage.transform.rotation = this.transform.rotation;
            LeanTween.rotateAroundLocal(this.gameObject, Vector3.back, 360, speed).setLoopType(LeanTweenType.animationCurve);
            LeanTween.rotateAroundLocal(wheelImage, Vector3.back, 360, speed).setLoopType(LeanTweenType.animationCurve);
        }

        /// <summary>
        /// Hides the ball and stops both rotations; the ball keeps whatever parent it has.
        /// </summary>
        public void StopWheelSpin()
        {
            ball.gameObject.SetActive(false);
            LeanTween.cancel(this.gameObject);
            LeanTween.cancel(wheelImage);
        }

        public void ResetWheel()
        {

        }

        public void SpinWheelSeq1(string luckyNo, float totalWon)
        {
            StartCoroutine(startRotation(luckyNo, totalWon));
        }

        IEnumerator startRotation(string luckyNo, float totalWon)
        {
            StartWheelSpin(2);
            int lucky = int.Parse(luckyNo);

            // placeHolders is indexed by the result number itself, and int.Parse throws on a
            // non-numeric string.
            Transform target_T = placeHolders[lucky];
            ball.transform.position = ballStartPos.position;
            ball.gameObject.SetActive(true);
            // Parented to the wheel for the run so that it moves with the spinning wheel until it
            // is placed.
            ball.transform.SetParent(transform);
            ball.enabled = true;
            ball.SetballParameters(200, 200, 10);

            ball.gameObject.SetActive(true);

            yield return new WaitForSeconds(3);

            ball.SetballParameters(155, 155, 7);
            yield return new WaitForSeconds(3);

            ball.SetballParameters(130, 130, 5);
            yield return new WaitForSeconds(2);

            distance = Vector3.Distance(target_T.position, ball.transform.position);
            // Waits frame by frame until the ball is within 10 world units of the pocket.
            while (distance > 10)
            {
                distance = Vector3.Distance(target_T.position, ball.transform.position);
                yield return null;
            }

            if (totalWon > 0)
            {
                gameS.PlayMusic(GameUtil.Music.WIN);
                gameS.ShowWindialog(totalWon.ToString());
            } else
            {
                gameS.PlayMusic(GameUtil.Music.NO_WIN);
            }
            Debug.Log("Distance between ball and target " + Vector3.Distance(target_T.position, ball.transform.position));
            // Disabling Ball_RT and zeroing the local position fix the ball in the pocket, where
            // it turns with the wheel at one turn every 5 seconds.
            ball.transform.SetParent(target_T);
            ball.enabled = false;
            ball.transform.localPosition = Vector3.zero;
            StartWheelSpin(5);
        }
    }
}
