using UnityEngine;

namespace Aptitude
{
    /// <summary>
    /// Date picker of the info panels and reports. date is the picked day as the history services
    /// take it; its first child is the calendar itself.
    /// </summary>
    public class CalendarController : MonoBehaviour
    {
        public string date;
        public string dateM;

        public void Reset()
        {
        }
    }
}
