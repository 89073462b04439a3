/*
 * Lists the views an information panel can switch between.
 */
using UnityEngine;

namespace InfoComponets {
    public enum InfoPanelState
    {
        HISTORY,
        RESULT,
        REPORT,
        PAYSLIP,
        UNCLAIM,
        RULES,
        SUMMARY
    }
}
