/*
 * Defines the thirteen card ranks, ace at zero through king at twelve, and four suits, plus a
 * two-value round marker that distinguishes a first round from a second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ABC_C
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

    public enum RoundState
    {
        ROUND1,
        ROUND2
    }

}
