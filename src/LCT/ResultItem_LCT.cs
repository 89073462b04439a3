/*
 * Shows one past result by copying a ResultHistory's date and result strings into the row's two
 * text fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LCT{
public class ResultItem_LCT : MonoBehaviour {
    public Text drawTimeTxt;
	public Text resultTxt;

	public void UpdateResutlt(GameUtil.ResultHistory result)
	{	
        drawTimeTxt.text = result.date;
		resultTxt.text = result.result;
	}
}
}
