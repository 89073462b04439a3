/*
 * Writes a status message into the instruction panel's text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TWC1
{
    public class InstructionPanel_20C : MonoBehaviour
    {


        public Text msgTxt;





        internal void UpdateStatusMsg(string msg)
        {
            msgTxt.text = msg;
        }
    }
}
