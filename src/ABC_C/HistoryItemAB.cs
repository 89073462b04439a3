using UnityEngine;
using UnityEngine.EventSystems;

namespace ABC_C
{
    /// <summary>
    /// A row of the info panel's game history ("0H", "1H"…): a click selects its ticket for the
    /// bet details.
    /// </summary>
    public class HistoryItemAB : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            GetComponentInParent<InfoPanelAB>().GHClicked(gameObject.name);
        }
    }
}
