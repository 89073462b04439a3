/*
 * Plays game sounds through two sources. wheelSpinSound carries the wheel clip that StartWheelSpin
 * starts and StopWheelSpin stops. effectsAudioSource plays the other GameUtil.Music cues as
 * one-shots, so those cues can overlap.
 */
using UnityEngine;

namespace FC1
{
    public class AudioManager_FC : MonoBehaviour
    {
        public AudioSource wheelSpinSound;
        [Space]
        public AudioClip wheel1Clip;
        [Space]
        public AudioClip chipClip;
        public AudioClip lastChanceClip;
        public AudioClip winClip;
        public AudioClip undoClip;
        public AudioClip buttonClip;
        public AudioClip grpButton;
        public AudioClip coinClip;
        public AudioClip noMoreBetClip;
        public AudioClip placeYourBet;
        [Space]
        public AudioClip betPlaced;
        public AudioClip countDown;
        public AudioClip infoPanelBtn;
        public AudioClip gameBtn;

        [Space]
        public AudioSource effectsAudioSource;

        public void StartWheelSpin()
        {
            wheelSpinSound.clip = wheel1Clip;
            wheelSpinSound.Play();
        }

        public void StopWheelSpin()
        {
            wheelSpinSound.Stop();
        }

        /// <summary>
        /// Music values with no case play nothing. WHEEL_SPIN plays the wheel clip as a one-shot on
        /// the effects source, separate from wheelSpinSound.
        /// </summary>
        public void PlayMusic(GameUtil.Music music)
        {
            switch (music)
            {
                case GameUtil.Music.GRP_BUTTON:
                    effectsAudioSource.PlayOneShot(grpButton);
                    break;
                case GameUtil.Music.BET_PLACED:
                    effectsAudioSource.PlayOneShot(betPlaced);
                    break;
                case GameUtil.Music.COUNTDOWN:
                    effectsAudioSource.PlayOneShot(countDown);
                    break;
                case GameUtil.Music.INFO_BTN:
                    effectsAudioSource.PlayOneShot(infoPanelBtn);
                    break;
                case GameUtil.Music.GAME_BTN:
                    effectsAudioSource.PlayOneShot(gameBtn);
                    break;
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

            }
        }

        /// <summary>
        /// The flag is inverted: true unmutes both sources and false mutes them. The wheel sound is
        /// stopped either way and is not restarted here.
        /// </summary>
        public void Mute(bool mute)
        {
            effectsAudioSource.mute = !mute;
            wheelSpinSound.mute = !mute;
            wheelSpinSound.Stop();
        }
    }
}
