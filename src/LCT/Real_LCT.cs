/*
 * Drives one vertical reel strip on a UI canvas. While spin is set, Update scrolls the strip every
 * frame and wraps it from startPos back to endPos to make an endless loop. When stop is set,
 * Update drops spin and tweens the strip to the y value in pos for luckyNum. SpinToPos snaps
 * instantly to a result, and Reset cancels any tween and returns the strip to defaultpos.
 */
using UnityEngine;

namespace LCT
{
    public class Real_LCT : MonoBehaviour
    {
        public bool spin;
        public bool stop;
        public bool Down;
        public int speed;
        public int luckyNum;
        public float endPos;
        public float startPos;
        public float defaultpos;

        /// <summary>
        /// Local y positions for each result index; an index must be 0 to 8, e.g. index 6 puts the
        /// strip at y 0 and index 0 at y 400.
        /// </summary>
        public int[] pos = new int[] { 400, -500, -400, -300, -200, -100, 0, 100, 200 };


        private int stopIndex = 0;
        void Start()
        {
            spin = false;
        }

        /// <summary>
        /// Places the strip at pos[p] without animation, keeping x and z; a p outside 0 to 8
        /// throws.
        /// </summary>
        public void SpinToPos(int p, bool nullP = false)
        {
            transform.localPosition = new Vector3(
                transform.localPosition.x,
                pos[p],
                transform.localPosition.z);
        }

        void Update()
        {

            if (spin)
            {

                if (Down)
                {
                    // Movement is speed units per second, scaled by the smoothed frame time so a
                    // single slow frame does not make the strip jump.
                    transform.Translate(Vector3.down * speed * Time.smoothDeltaTime);
                    // Once the strip has passed startPos it is moved to endPos, so these two
                    // values set the loop range; the upward branch uses the same pair with the
                    // comparison reversed.
                    if (GetComponent<RectTransform>().localPosition.y <= startPos)
                    {
                        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }
                else
                {
                    transform.Translate(Vector3.up * speed * Time.smoothDeltaTime);
                    if (GetComponent<RectTransform>().localPosition.y >= startPos)
                    {
                        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }
            }

            if (stop)
            {
                // luckyNum must already hold the target index when stop is raised.
                stopIndex = luckyNum;

                if (transform.localPosition.y > pos[stopIndex])
                {
                    stopIndex = luckyNum;
                }

                // Clearing spin here keeps the scroll step in the block above from moving the
                // strip while the tween runs.
                spin = false;


                // The strip settles on its target over 0.75 seconds; stop is cleared only in the
                // completion callback.
                LeanTween.moveY(GetComponent<RectTransform>(), pos[stopIndex], 0.75f)
                    .setOnComplete(() =>
                    {
                        stop = false;
                    });
            }

        }

        public void Reset()
        {
            // Cancelling first matters: a running stop tween would otherwise keep moving the strip
            // after it has been reset.
            LeanTween.cancel(this.gameObject);
            this.transform.localPosition = new Vector3(transform.localPosition.x, defaultpos, transform.localPosition.z);
        }

    }

}
