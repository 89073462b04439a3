/*
 * Three billboard facing modes: normal, horizontal only, or vertical only.
 */
using UnityEngine;

public enum RenderBillBoardType
{
	Normal,
	Horizontal,
	Vertical
	
}
