/*
 * Animates a roulette wheel and its ball. startRotation sends the ball around a Bézier path five
 * times and then into the winning pocket, while SpinTheWheel turns the wheel to an angle made of
 * full turns plus an item offset. startRotationImmediate skips both animations and sets ball and
 * wheel to their end state.
 */
using System.Collections;
using UnityEngine;

namespace EuropeanRoulette2
{
    public class SpinWheelRoulette_RT : MonoBehaviour
    {
        public bool plus = true;
        public System.Collections.Generic.List<int> prize;
        public System.Collections.Generic.List<AnimationCurve> animationCurves;
        private float anglePerItem;
        public int randomTime;
        private int itemNumber;
        public int[] gameItemNumber;
        public int temp;
        private float maxAngle;
        public float swNum = 0f;
        public Transform[] placeHolders;
        public Transform ball;
        public Transform[] ballmovePath;
        /// <summary>
        /// Pocket labels in wheel order. The index found in this array selects placeHolders, so
        /// both must list the pockets in the same order.
        /// </summary>
        private string[] numbers = new string[] { "0", "32", "15", "19", "4", "21", "2", "25", "17", "34", "6", "27", "13", "36", "11", "30", "8", "23", "10", "5", "24", "16", "33", "1", "20", "14", "31", "9", "22", "18", "29", "7", "28", "12", "35", "3", "26" };
        public bool drawGiz = false;
        void Start()
        {
            ball.gameObject.SetActive(false);
            // Float division: 37 prizes give about 9.73 degrees, not 9.
            anglePerItem = 360f / prize.Count;
        }

        /// <summary>
        /// "37" does nothing. Any exception, such as from int.Parse on a non-numeric value, is
        /// caught and only logged.
        /// </summary>
        public void startRotation(string number, int wheelIndex)
        {
            try
            {
                if (number != "37")
                {
                    System.Collections.Generic.List<Vector3> pathPoints = new System.Collections.Generic.List<Vector3>();
                    // Moving the ball out from under the wheel keeps the wheel's rotation from
                    // carrying it during its laps.
                    ball.SetParent(transform.parent);
                    ball.SetSiblingIndex(1);
                    int winNumberIndex = 0;
                    for (int i = 0; i < numbers.Length; i++)
                    {
                        if (int.Parse(numbers[i]) == int.Parse(number))
                        {
                            winNumberIndex = i;
                        }
                    }

                    // The points run through ballmovePath backward and then forward, so the ball
                    // leaves and returns along the same track. LTBezierPath reads points in groups
                    // of four, which holds when ballmovePath has an even length.
                    for (int i = ballmovePath.Length - 1; i > -1; i--)
                    {
                        pathPoints.Add(ballmovePath[i].localPosition);
                    }

                    for (int i = 0; i < ballmovePath.Length; i++)
                    {
                        pathPoints.Add(ballmovePath[i].localPosition);
                    }

                    Debug.Log(number + " " + pathPoints.Count + " " + gameObject.name);
                    LTBezierPath ltPath = new LTBezierPath(pathPoints.ToArray());
                    ball.gameObject.SetActive(true);
                    // Each pass lasts 1 second and repeats 5 times. After that, the ball is
                    // parented to the winning pocket and slid to its centre over 1 second.
                    LeanTween.moveLocal(ball.gameObject, ltPath.pts, 1f).setOrientToPath(false).setRepeat(5).setOnComplete(
                            () =>
                            {
                                Debug.Log("Ball Spin Done");
                                LeanTween.cancel(ball.gameObject);
                                ball.gameObject.SetActive(true);
                                ball.SetParent(placeHolders[winNumberIndex]);
                                LeanTween.moveLocal(ball.gameObject, new Vector3(0, 0, 0), 1f).setOnComplete(() =>
                                {
                                    ball.localPosition = new Vector3(0, 0, 0);
                                });
                            });

                    itemNumber = gameItemNumber[temp];

                    // With randomTime 3, itemNumber 5 and 37 prizes, this gives 1080 + 48.65 =
                    // 1128.65 degrees; with plus false it gives -1080 + 48.65 = -1031.35. The turn
                    // lasts swNum * randomTime seconds.
                    if (plus)
                    { maxAngle = 360 * randomTime + itemNumber * anglePerItem; }
                    else
                    { maxAngle = -360 * randomTime + itemNumber * anglePerItem; }

                    StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number, wheelIndex));
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }

        /// <summary>
        /// A duration of 0 skips SpinTheWheel's loop, and the angle is shifted back by two items. A
        /// number not found in numbers leaves pos at 0, which puts the ball on the first
        /// placeholder.
        /// </summary>
        public void startRotationImmediate(string number, int wheelIndex)
        {
            int pos = 0;
            for (int i = 0; i < numbers.Length; i++)
            {
                if (int.Parse(numbers[i]) == int.Parse(number))
                {
                    pos = i;
                }
            }
            itemNumber = gameItemNumber[temp];
            ball.SetParent(placeHolders[pos]);
            ball.localPosition = Vector3.zero;
            Debug.Log(anglePerItem + " itemNumber: " + itemNumber);

            if (plus)
            { maxAngle = 360 * randomTime + itemNumber * anglePerItem; }
            else
            { maxAngle = -360 * randomTime + itemNumber * anglePerItem; }
            ball.gameObject.SetActive(true);
            StartCoroutine(SpinTheWheel(0 * randomTime, maxAngle + -(anglePerItem * 2), number, wheelIndex));
        }

        /// <summary>
        /// Turns from the current z angle by the difference, so the wheel ends at the maxAngle
        /// passed in. The first animation curve shapes the progress as timer/time runs from 0 to 1,
        /// and the last line sets the exact end angle.
        /// </summary>
        IEnumerator SpinTheWheel(float time, float maxAngle, string number, int wheelIndex)
        {
            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            maxAngle -= startAngle;

            while (timer < time)
            {
                float angle = maxAngle * animationCurves[0].Evaluate(timer / time);

                transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += Time.deltaTime;
                yield return 0;
            }

            transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        }

        private void OnDrawGizmos()
        {
            if (drawGiz)
            {
                for (int i = 0; i < transform.GetChild(0).childCount; i++)
                {
                }
                drawGiz = false;
            }
        }
    }
}
