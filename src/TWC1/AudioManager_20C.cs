/*
 * Plays game sounds on two AudioSources. The wheel source carries the spin clip so it can be
 * started and stopped on its own. Every other cue, picked by a GameUtil.Music value, is a one-shot
 * on the effects source, so cues can overlap there.
 */
using UnityEngine;

namespace TWC1
{
    public class AudioManager_20C : MonoBehaviour
    {
        /// <summary>
        /// Kept apart from effectsAudioSource so StopWheelSpin halts only the spin sound.
        /// </summary>
        public AudioSource wheelSpinSound;

        [Space]
        public AudioClip wheel1Clip;

        [Space]
        public AudioClip chipClip;

        public AudioClip lastChanceClip;

        public AudioClip winClip;

        public AudioClip undoClip;

        public AudioClip buttonClip;

        public AudioClip coinClip;

        public AudioClip noMoreBetClip;

        public AudioClip placeYourBet;

        public AudioClip countDownClip;

        public AudioClip betsPlaced;

        [Space]
        public AudioSource effectsAudioSource;

        public void StartWheelSpin()
        {
            // Setting the clip before Play restarts the spin clip from its beginning on each call.
            wheelSpinSound.clip = wheel1Clip;
            wheelSpinSound.Play();
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }

        /// <summary>
        /// Values that match no case fall to the default branch and play nothing.
        /// </summary>
        public void PlayMusic(GameUtil.Music music)
        {
            switch (music)
            {
                case GameUtil.Music.BUTTON:
                    effectsAudioSource.PlayOneShot(buttonClip);
                    break;

                case GameUtil.Music.CHIPS:
                    effectsAudioSource.PlayOneShot(chipClip);
                    break;

                case GameUtil.Music.UNDO:
                    effectsAudioSource.PlayOneShot(undoClip);
                    break;

                case GameUtil.Music.WHEEL_SPIN:
                    // This one-shot goes through effectsAudioSource, so StopWheelSpin cannot cut
                    // it short.
                    effectsAudioSource.PlayOneShot(wheel1Clip);
                    break;

                case GameUtil.Music.FINAL_CHANCE:
                    effectsAudioSource.PlayOneShot(lastChanceClip);
                    break;

                case GameUtil.Music.WIN:
                    effectsAudioSource.PlayOneShot(winClip);
                    break;

                case GameUtil.Music.COIN_ANIMATION:
                    effectsAudioSource.PlayOneShot(coinClip);
                    break;

                case GameUtil.Music.NO_MORE_BET:
                    effectsAudioSource.PlayOneShot(noMoreBetClip);
                    break;

                case GameUtil.Music.PLACE_BETS:
                    effectsAudioSource.PlayOneShot(placeYourBet);
                    break;

                case GameUtil.Music.COUNTDOWN:
                    effectsAudioSource.PlayOneShot(countDownClip);
                    break;

                case GameUtil.Music.BET_PLACED:
                    effectsAudioSource.PlayOneShot(betsPlaced);
                    break;

                default:
                    break;
            }
        }

        public void Mute(bool mute)
        {
            effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            // The spin source is stopped whatever value is passed, so StartWheelSpin must be
            // called again to hear it.
            wheelSpinSound.Stop();
        }
    }
}
