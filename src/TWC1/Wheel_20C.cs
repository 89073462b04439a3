/*
 * Spins one wheel to a numbered slot. A target angle of whole turns plus the slot offset is eased
 * along an AnimationCurve over a set time, and OnSpinComplete is raised only for animated spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TWC1
{
    public class Wheel_20C : MonoBehaviour
    {
        float anglePerItem;

        public List<int> prize;


        public List<AnimationCurve> animationCurves;

        public bool clockwise;

        public int[] gameItemNumber;

        int itemNumber;

        float maxAngle;

        public int randomTime;
        public float swNum;

        public System.Action<string> OnSpinComplete;



        void Awake()
        {
            // Slot width in degrees. For example, 12 prizes give 30°.
            anglePerItem = 360f / prize.Count;
        }

        /// <summary>
        /// With randomTime 3, a slot index of 4 and 30° slots, a clockwise spin targets 1080 + 120
        /// = 1200°, and an anticlockwise one targets −960°. The spin lasts swNum × randomTime
        /// seconds.
        /// </summary>
        public void StartRotation(string number)
        {
            itemNumber = gameItemNumber[int.Parse(number)];

            if (clockwise)
            {
                maxAngle = (360 * randomTime) + (itemNumber * anglePerItem);
            }
            else
            {
                maxAngle = (-360 * randomTime) + (itemNumber * anglePerItem);
            }
            StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number, false));
        }

        public void StartRotationImmediate(string number)
        {
            itemNumber = gameItemNumber[int.Parse(number)];

            if (clockwise)
            {
                maxAngle = (360 * randomTime) + (itemNumber * anglePerItem);
            }
            else
            {
                maxAngle = (-360 * randomTime) + (itemNumber * anglePerItem);
            }
            StartCoroutine(SpinTheWheel(0, maxAngle, number, true));
        }




        IEnumerator SpinTheWheel(float time, float maxAngle, string number, bool immidiate)
        {

            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            // Turns the target into an offset from the current angle, so the curve's 0–1 range
            // goes from the start pose to the target.
            maxAngle -= startAngle;

            var animationCurveNumber = 0;

            // With a duration of 0 the loop is skipped, and only the final snap below runs.
            while (timer < time)
            {
                float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
                transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);


                timer += Time.deltaTime;
                yield return 0;
            }
            if (!immidiate)
            {
                // The callback runs before the final snap, so listeners see the wheel at its last
                // animated frame, not the exact target.
                if (OnSpinComplete != null)
                {
                    OnSpinComplete(number);
                }
            }

            transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        }

        internal void Reset()
        {
            transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
}
