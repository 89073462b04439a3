/*
 * Holds a list of bonus sprites as an asset created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GameUtils/Bonus Sprites")]
public class BonusSprites : ScriptableObject
{
	/// <summary>
	/// Authored in the inspector; nothing here limits its length or order.
	/// </summary>
	public Sprite[] bonusSprites;
	
}
