using UnityEngine;

namespace ABC_C
{
    /// <summary>
    /// A tab button of the info panel. PlayAnim shows its look by selected: "Selected" or
    /// "Normal".
    /// </summary>
    public class InfoPanelBtnAB : MonoBehaviour
    {
        public bool selected;

        public void PlayAnim()
        {
            Animator anim = GetComponent<Animator>();
            anim.enabled = true;
            anim.Play(selected ? "Selected" : "Normal");
        }
    }
}
