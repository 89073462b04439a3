using UnityEngine;

namespace Aptitude
{
    public class UpdateDialog : MonoBehaviour
    {
        public void Upgrade()
        {
        }
    }
}
