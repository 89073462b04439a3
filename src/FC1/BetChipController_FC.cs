/*
 * Forwards selection and reset calls to an array of BetChip_FC chips. Awake shows or hides the
 * chipHighlight marker according to showHighlight, so chipHighlight must be assigned before then.
 */
using UnityEngine;

namespace FC1
{
    public class BetChipController_FC : MonoBehaviour
    {
        public BetChip_FC[] betChips;

        [Space]
        public int curSelectedChip;
        public Transform chipHighlight;

        [Space]
        public bool showHighlight;

        private void Awake()
        {
            // Highlight mode shows the marker; otherwise a selected chip is scaled to 1.1.
            chipHighlight.gameObject.SetActive(showHighlight);
        }

        public void SelectChip(int index)
        {
            // index must lie within betChips, or the array access throws.
            betChips[index].SelectChip();
        }

        internal void ResetChips()
        {
            foreach (BetChip_FC chip in betChips)
            {
                chip.ResetChip();
            }
        }
    }
}
