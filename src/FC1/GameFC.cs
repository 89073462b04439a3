using UnityEngine;

namespace FC1
{
    public class GameFC : MonoBehaviour
    {
        public BetChipController_FC betChipsController;

        public void PlayMusic(GameUtil.Music music)
        {
        }
    }
}
