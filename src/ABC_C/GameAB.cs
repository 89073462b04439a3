using System.Collections.Generic;
using UnityEngine;

namespace ABC_C
{
    public class GameAB : MonoBehaviour
    {
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();

        public void PlayMusic(GameUtil.Music music)
        {
        }
    }
}
