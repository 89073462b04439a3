using UnityEngine;

namespace TWC1
{
    public class Game20C : MonoBehaviour
    {
        public BetChipController_20C betChipsController;
        public AudioManager_20C audioManager;
        public bool playerBonus;
        public string gameID;

        public void PlayMusic(GameUtil.Music music)
        {
        }

        public void SpinComplete()
        {
        }
    }
}
