/*
 * Exposes an instruction panel's background image and text as public fields, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
namespace LCT{
    public class InstructionPanel_LCT : MonoBehaviour {
	
        public Image BG;
		public Text Txt;
		
	}
}
