/*
 * Plays the game's sounds through two AudioSources: one dedicated to the wheel-spin clip, which
 * can be started and stopped, and one for short effects. Callers pick an effect by Music value,
 * and PlayMusic maps it to its clip. Each effect plays as a one-shot, so several can overlap
 * without cutting each other off. Mute acts on both sources together and also halts any wheel
 * sound in progress.
 */
using UnityEngine;
using GameUtil;

namespace DALVORA
{
    public class AudioManager_LC : MonoBehaviour
    {
        /// <summary>
        /// Source used only for the spin clip; StartWheelSpin replaces its clip, so any clip
        /// assigned in the inspector is overwritten on the first spin.
        /// </summary>
        public AudioSource wheelSpinSound;

        [Space]
        public AudioClip chipClip;
        public AudioClip lastChanceClip;
        public AudioClip winClip;
        public AudioClip undoClip;
        public AudioClip buttonClip;

        public AudioClip coinClip;
        public AudioClip noMoreBetClip;

        public AudioClip placeYourBet;

        [Space]
        public AudioClip spinDALVORA;
        public AudioClip finalNumber;

        [Space]
        public AudioClip betPlaced;
        public AudioClip countDown;
        public AudioClip infoPanelBtn;
        public AudioClip gameBtn;

        [Space]
        public AudioSource effectsAudioSource;


        /// <summary>
        /// Always swaps in spinDALVORA before playing, so calling this again restarts the clip from
        /// its beginning rather than resuming it.
        /// </summary>
        public void StartWheelSpin()
        {
            wheelSpinSound.clip = spinDALVORA;
            wheelSpinSound.Play();
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }

        /// <summary>
        /// Any Music value without a case here falls through the switch and plays nothing.
        /// </summary>
        public void PlayMusic(Music music)
        {
            switch (music)
            {
                case Music.BET_PLACED:
                    {
                        effectsAudioSource.PlayOneShot(betPlaced);
                    }
                    break;
                case Music.COUNTDOWN:
                    {
                        effectsAudioSource.PlayOneShot(countDown);
                    }
                    break;
                case Music.INFO_BTN:
                    {
                        effectsAudioSource.PlayOneShot(infoPanelBtn);
                    }
                    break;
                case Music.GAME_BTN:
                    {
                        effectsAudioSource.PlayOneShot(gameBtn);
                    }
                    break;
                case Music.FINAL_NUMBER:
                    {
                        effectsAudioSource.PlayOneShot(finalNumber);
                    }
                    break;
                case Music.BUTTON:
                    {
                        effectsAudioSource.PlayOneShot(buttonClip);
                    }
                    break;
                case Music.CHIPS:
                    {
                        effectsAudioSource.PlayOneShot(chipClip);
                    }
                    break;
                case Music.UNDO:
                    {
                        effectsAudioSource.PlayOneShot(undoClip);
                    }
                    break;
                case Music.FINAL_CHANCE:
                    {
                        effectsAudioSource.PlayOneShot(lastChanceClip);
                    }
                    break;
                case Music.WIN:
                    {
                        effectsAudioSource.PlayOneShot(winClip);
                    }
                    break;
                case Music.COIN_ANIMATION:
                    {
                        effectsAudioSource.PlayOneShot(coinClip);
                    }
                    break;
                case Music.NO_MORE_BET:
                    {
                        effectsAudioSource.PlayOneShot(noMoreBetClip);
                    }
                    break;
                case Music.PLACE_BETS:
                    {
                        effectsAudioSource.PlayOneShot(placeYourBet);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each source receives the negation of the argument, so Mute(false) silences both and
        /// Mute(true) makes them audible; the wheel sound is stopped in both cases and is not
        /// restarted when audio returns.
        /// </summary>
        public void Mute(bool mute)
        {
            effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            wheelSpinSound.Stop();
        }
    }
}
