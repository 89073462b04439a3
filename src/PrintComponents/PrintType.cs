/*
 * Names the kinds of ticket printout the printing components produce.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PrintComponents
{
    public enum PrintType
    {
	    ALL_CLAIM,
	    AUTO_CLAIM,
	    BETSAVED,
	    REPRINT,
	    CLAIM,
	    CANCEL
    }
}
