using UnityEngine;

namespace EuropeanRoulette2
{
    public class Ball_RT : MonoBehaviour
    {
        public void SetballParameters(int speed, int radius, int steps)
        {
        }
    }
}
