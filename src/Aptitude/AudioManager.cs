using UnityEngine;

namespace Aptitude
{
    public class AudioManager : MonoBehaviour
    {
        public enum Effects
        {
            LOGIN_SOUND
        }

        public static AudioManager Instance { get; private set; }

        public void PlayEffects(Effects effect)
        {
        }
    }
}
