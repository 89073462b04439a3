using UnityEngine;

namespace EuropeanRoulette2
{
    /// <summary>
    /// The ball on the wheel. While enabled it circles its parent's centre at `speed` degrees a
    /// second, never more than `steps` degrees a frame so that it cannot jump over a pocket, and
    /// moves in or out to `radius` at `speed` units a second.
    /// </summary>
    public class Ball_RT : MonoBehaviour
    {
        float speed;
        float radius;
        float steps;

        public void SetballParameters(int speed, int radius, int steps)
        {
            this.speed = speed;
            this.radius = radius;
            this.steps = steps;
        }

        void Update()
        {
            Vector3 pos = transform.localPosition;
            float angle = Mathf.Atan2(pos.y, pos.x) + Mathf.Min(speed * Time.deltaTime, steps) * Mathf.Deg2Rad;
            float r = Mathf.MoveTowards(Vector3.Distance(pos, Vector3.zero), radius, speed * Time.deltaTime);
            transform.localPosition = new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), 0);
        }
    }
}
