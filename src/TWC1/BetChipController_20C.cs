/*
 * Holds the bet chips and the value of the currently selected chip. Awake shows or hides the
 * shared highlight marker according to showHighlight. ResetChips clears every chip before a new
 * one is selected.
 */
using UnityEngine;

namespace TWC1
{
    public class BetChipController_20C : MonoBehaviour
    {
        public BetChip_20C[] betChips;

        /// <summary>
        /// Stores the selected chip's chipValue, not its array index, as written by
        /// BetChip_20C.SelectChip.
        /// </summary>
        [Space]
        public int curSelectedChip;
        public Transform chipHighlight;

        [Space]
        public bool showHighlight;

        private void Awake()
        {
            if (!showHighlight)
            {
                chipHighlight.gameObject.SetActive(false);
            }
            else
            {
                chipHighlight.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// index must lie within betChips. The chip itself resets all chips before it marks itself
        /// selected.
        /// </summary>
        public void SelectChip(int index)
        {
            betChips[index].SelectChip();
        }

        internal void ResetChips()
        {
            foreach (BetChip_20C chip in betChips)
            {
                chip.ResetChip();
            }
        }
    }
}
