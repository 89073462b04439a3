/*
 * A clickable UI row that fills its Text fields from one game history record and, on a left click,
 * passes a string cut from its GameObject name to the historyClicked callback, if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace InfoComponets
{
    public class HistoryItem : MonoBehaviour,IPointerClickHandler
    {
        /// <summary>
        /// Left unset, clicks do nothing.
        /// </summary>
        public Action<string> historyClicked;
        public Text tIDTxt;
        public Text sNoTxt;
        public Text gameIDTxt;
        public Text startCTxt;
        public Text playTxt;
        public Text winTxt;
        public Text endCTxt;
        public Text endPTxt;
        public Text resultTxt;
        public Text drawTimeTxt;
        public Text ticketTimeTxt;

        public void OnPointerClick (PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && historyClicked != null)
            {
                // Drops the last character of the object name, so "ROW12" sends "ROW1"; an empty
                // name makes Substring throw.
                historyClicked(gameObject.name.Substring(0, gameObject.name.Length - 1));
            }
        }

        public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy)
        {
            // The shown serial number is one-based: sNo 0 displays "1".
            this.sNoTxt.text = (sNo+1).ToString();
            this.gameIDTxt.text = gameHistroy.gameId;
            this.startCTxt.text = gameHistroy.startChip.ToString();
            this.playTxt.text = gameHistroy.playedChips.ToString();
            this.winTxt.text = gameHistroy.winChips.ToString();
            this.endCTxt.text = gameHistroy.endChip.ToString();
            // Shows played minus won chips: 50 played and 20 won displays 30.
            this.endPTxt.text = (gameHistroy.playedChips - gameHistroy.winChips).ToString();
            this.resultTxt.text = gameHistroy.luckyNo;
            this.tIDTxt.text = gameHistroy.ticketId.ToString();
            this.ticketTimeTxt.text = gameHistroy.ticketTime.ToString();
            this.drawTimeTxt.text = gameHistroy.DrawTime.ToString();
        }
    }
}
