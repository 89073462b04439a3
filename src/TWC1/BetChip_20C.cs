/*
 * Turns a button into a selectable bet chip. A click first resets all chips through the parent
 * Game20C's chip controller. It then stores this chip's value as the current bet, plays the chip
 * sound and spins the chip's first child. Finally it marks the chip, either by moving the shared
 * highlight onto it or by enlarging it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    [RequireComponent(typeof(Button))]
    public class BetChip_20C : MonoBehaviour
    {
        public bool isSelected;
        public int chipValue;

        /// <summary>
        /// Searched through the parents on every access, so the chip must sit under a Game20C.
        /// </summary>
        private Game20C gameS { get { return transform.GetComponentInParent<Game20C>(); } }

        private void Awake()
        {
            // Listeners added in code are removed first so SelectChip is not registered twice on
            // this button.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(SelectChip);
        }

        public void SelectChip()
        {
            // Cancels the spin tween and restores the scale on every chip, so only this chip stays
            // marked.
            gameS.betChipsController.ResetChips();
            gameS.betChipsController.curSelectedChip = chipValue;
            gameS.PlayMusic(GameUtil.Music.CHIPS);

            LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360f, 8f).setLoopType(LeanTweenType.animationCurve);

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

        private void Update()
        {
            // Keeps the shared highlight following this chip if the chip moves after selection.
            if (isSelected && gameS.betChipsController.showHighlight)
            {
                gameS.betChipsController.chipHighlight.position = transform.position;
            }
        }

        internal void ResetChip()
        {
            // Stops the spin begun in SelectChip; the child's rotation stays wherever the tween
            // left it.
            LeanTween.cancel(transform.GetChild(0).gameObject);
            isSelected = false;
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
