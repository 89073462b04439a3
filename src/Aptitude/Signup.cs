using UnityEngine;

namespace Aptitude
{
    public class Signup : MonoBehaviour
    {
    }
}
