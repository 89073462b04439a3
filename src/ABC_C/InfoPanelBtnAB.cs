using UnityEngine;

namespace ABC_C
{
    public class InfoPanelBtnAB : MonoBehaviour
    {
        public bool selected;

        public void PlayAnim()
        {
        }
    }
}
