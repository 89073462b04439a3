/*
 * Six suits, with Crown and Flag added to the usual four.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace JM1
{
    public enum JMSuites
    {
        Heart,
        Spade,
        Diamond,
        Club,
        Crown,
        Flag
    }
}
