using UnityEngine;

namespace Aptitude
{
	/// <summary>
	/// Sound effects of the login screen and lobby.
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		public enum Effects
		{
			LOGIN_SOUND
		}

		public static AudioManager Instance { get; private set; }

		public AudioSource effectsSource;
		public AudioClip loginClip;

		void Awake()
		{
			Instance = this;
		}

		public void PlayEffects(Effects effect)
		{
			switch (effect) {
			case Effects.LOGIN_SOUND:
				effectsSource.PlayOneShot(loginClip);
				break;
			}
		}
	}
}
