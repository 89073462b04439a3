/*
 * Makes a button into a selectable bet chip. On click it writes its value to the
 * betChipsController of the parent GameFC and marks itself selected, either with the shared
 * highlight or with a larger scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FC1
{
    [RequireComponent(typeof(Button))]
    public class BetChip_FC : MonoBehaviour
    {
        public bool isSelected;
        public int chipValue;
        public bool rotateChip;

        GameFC gameS { get { return transform.GetComponentInParent<GameFC>(); } }

        /// <summary>
        /// Listeners are cleared first, so a click runs only SelectChip.
        /// </summary>
        private void Awake()
        {
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(SelectChip);
        }

        public void SelectChip()
        {
            // Chips are reset through the controller before this chip is marked as selected.
            gameS.betChipsController.ResetChips();
            gameS.betChipsController.curSelectedChip = chipValue;
            gameS.PlayMusic(GameUtil.Music.CHIPS);
            if (rotateChip)
            {
                // The child image turns once every 8 seconds, and ResetChip cancels that tween.
                LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8.0f).setLoopType(LeanTweenType.animationCurve);
            }
            if (gameS.betChipsController.showHighlight)
            {
                gameS.betChipsController.chipHighlight.position = transform.position;
            }
            else
            {
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            isSelected = true;
        }

        /// <summary>
        /// Keeps the shared highlight on this chip every frame while it is selected.
        /// </summary>
        private void Update()
        {
            if (isSelected && gameS.betChipsController.showHighlight)
            {
                gameS.betChipsController.chipHighlight.position = transform.position;
            }
        }

        /// <summary>
        /// Undoes SelectChip's rotation, scale and selected flag.
        /// </summary>
        internal void ResetChip()
        {
            LeanTween.cancel(transform.GetChild(0).gameObject);
            isSelected = false;
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }
}
