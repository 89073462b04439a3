/*
 * Defines the thirteen card ranks, ace at zero through king at twelve, and four suits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ABC1
{
	public enum CardValue
	{
		ACE,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		NINE,
		TEN,
		JACK,
		QUEEN,
		KING
	}
	public enum CardSuite
	{
		Spade,
		Heart,
		Club,
		Diamond
	}

}
