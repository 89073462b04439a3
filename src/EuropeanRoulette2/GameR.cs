using UnityEngine;

namespace EuropeanRoulette2
{
    public class GameR : MonoBehaviour
    {
        public string[] blackButtonID;
        public string[] redButtonID;
        public BonusSprites powerSpinImages;
        public string gameID;

        public void PlayMusic(GameUtil.Music music)
        {
        }

        public void ShowWindialog(string winAmount)
        {
        }
    }
}
