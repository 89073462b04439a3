using UnityEngine;
using DALVORA;

namespace LCT
{
    public class GameLCT : MonoBehaviour
    {
        public AudioManager_LC audioManager;
        public Sprite betSprite;
        public Sprite winSprite;
        public BonusSprites powerValSprite;
        public int powerSpinValue;
        public Sprite[] numberIcons;
        public string[] blackButtonKeys;
        public string[] redButtonKeys;
        public string gameID;

        public void PlayMusic(GameUtil.Music music)
        {
        }

        public void HighlightWonNumber(string lucky, int totalWin, GameObject button, int psv)
        {
        }
    }
}
