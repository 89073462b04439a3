/*
 * Declares the game identifiers, the top-level panels and a password panel mode.
 */
using Aptitude;
using DG.Tweening;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;


namespace Aptitude
{
    /// <summary>
    /// NO_GAME is the zero value, so an unset GameType field reads as no game. Unity serializes
    /// enum fields by their integer value, so inserting a member before the end shifts every saved
    /// value after it.
    /// </summary>
    public enum GameType
    {
        NO_GAME,
        TC1,
        STW1,
        JJ1,
        DC_AB1,
        RT1,
        RT2,
        DALVORA_1,
        DALVORA_2,
        LC10_1,
        FC1,
        SC1,
        DC1,
        HR1,
        ABC1,
        TFC1,
        STW2,
        TWC1,
        ABC2,
        ABC_C1,
        JM1
    }

    public enum PanelType

    {
        Login,
        Lobby,
        Loader,
        RetryConnection,
        NetworkError,
        Update,
        Bulletin,
        Password,
        Settings
    }

    public enum PassPanelState
    {
        NORMAL,
        EXPIRED_PASS
    }

    

}
