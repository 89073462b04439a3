/*
 * Lets the inner wheel hide itself and tell the parent WheelController_20C to start its bonus
 * display.
 */
using UnityEngine;

namespace TWC1
{
    public class InnerWheel_20C : MonoBehaviour
    {

        Game20C gameS
        {
            get
            {
                return GetComponentInParent<Game20C>();
            }
        }


        public void DisableObject()
        {
            gameObject.SetActive(false);
        }



        /// <summary>
        /// Looks up the nearest WheelController_20C in the parents on each call and runs
        /// ShowBonusOnSpin there.
        /// </summary>
        void OnXAnimComplete()
        {
            transform.GetComponentInParent<WheelController_20C>().ShowBonusOnSpin();
        }


    }
}
