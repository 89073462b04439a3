/*
 * Runs a three-reel slot display: the first two reels show the lucky number and the third shows
 * the bonus value. SpinTo first snaps every reel to its final position and, when asked, starts
 * Spinning. Spinning sets each reel's target, lets the reels scroll and stops them in a timed
 * order. It then ends the wheel sound and plays the final-number effect through the parent
 * GameLCT.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace LCT
{
    public class Slot_LCT : MonoBehaviour
    {
        public Real_LCT[] real;
        private bool startSpin;
        public int luckyNum;
        public int powerSpin;
        public Animator frameAnimator;

        private GameLCT gameS
        {
            get
            {
                return GetComponentInParent<GameLCT>();
            }
        }

        private void Start()
        {

            startSpin = false;
            frameAnimator.Play("FrameIdle");
        }
        public void SpinTo(string luckyNo, int bonus, bool spinSlot = true)
        {
            // Lucky numbers are one-based strings, so "5" maps to reel index 4; both number reels
            // receive the same index.
            real[0].SpinToPos(int.Parse(luckyNo) - 1);
            real[1].SpinToPos(int.Parse(luckyNo) - 1);

            if (GameController.Instance.playerBonus)
            {
                // A bonus of 0 and a bonus of 1 both land on index 0; with player bonus off, the
                // bonus reel always shows index 0.
                real[2].SpinToPos(bonus == 0 ? 0 : bonus - 1);
            }
            else
            {
                real[2].SpinToPos(0);
            }

            frameAnimator.Play("FrameAnim");
            // With false, the reels are left at the result without animation.
            if (spinSlot)
            {
                StartCoroutine(Spinning(int.Parse(luckyNo) - 1,(bonus == 0 ? 0 : bonus - 1)));
            }
        }
        IEnumerator Spinning(int luckyNo,int bonus)
        {
            if (GameController.Instance.playerBonus)
            {
                // Targets must be set before stop is raised, because Real_LCT reads luckyNum at
                // the moment it stops.
                real[2].luckyNum = bonus;
            }
            else {
                real[2].luckyNum = 0;
            }
            real[1].luckyNum = luckyNo;
            real[0].luckyNum = luckyNo;

            foreach (Real_LCT reel in real)
            {
                reel.spin = true;
            }

            // The int overload of Random.Range excludes its upper bound, so this wait is always 5
            // seconds. The full sequence lasts 8.5 seconds: the number reels stop first and the
            // bonus reel 2.5 seconds later.
            yield return new WaitForSeconds(Random.Range(5, 6));
            real[0].stop = true;
            real[1].stop = true;
            yield return new WaitForSeconds(2.5f);
            real[2].stop = true;
            yield return new WaitForSeconds(1.0f);
            startSpin = false;
            gameS.audioManager.StopWheelSpin();
            gameS.PlayMusic(GameUtil.Music.FINAL_NUMBER);
        }
        /// <summary>
        /// Cancels each reel's tweens and returns every reel to its default position.
        /// </summary>
        public void ResetReals()
        {
            foreach (Real_LCT reel in real)
            {
                reel.Reset();
            }
        }

    }
}
