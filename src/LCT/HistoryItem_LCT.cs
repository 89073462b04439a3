/*
 * Fills one history row: the serial number, game id and played and won chips go into text fields,
 * the result sprite goes on the first child of resultImg, and the lucky number with a bonus suffix
 * goes into the text on its second child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LCT{
public class HistoryItem_LCT : MonoBehaviour {
	public Text sNoTxt;
	public Text gameIDTxt;	
	public Text playTxt;
	public Text winTxt;
	public Transform resultImg;

	public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy, Sprite result)
	{
        sNoTxt.text = sNo.ToString();		
		gameIDTxt.text = gameHistroy.gameId;		
		playTxt.text = gameHistroy.playedChips.ToString();
		winTxt.text = gameHistroy.winChips.ToString();


        resultImg.GetChild(0).GetComponent<Image>().sprite = result;
        string tempLuck;
        if (gameHistroy.luckyNo == string.Empty) tempLuck = string.Empty;
        else tempLuck = (int.Parse(gameHistroy.luckyNo)).ToString();
        // A bonusSpinVal of 1 shows "-N" and any other value shows as a multiplier, so luckyNo
        // "07" with bonusSpinVal 3 gives "7 -3X", because int.Parse drops the leading zero.
        if (gameHistroy.bonusSpinVal == 1) {
            resultImg.GetChild(1).GetComponent<Text>().text = tempLuck+ " -N";
        } else {
            resultImg.GetChild(1).GetComponent<Text>().text = tempLuck + " -" + gameHistroy.bonusSpinVal.ToString()+"X";
        }
	}
}
}
