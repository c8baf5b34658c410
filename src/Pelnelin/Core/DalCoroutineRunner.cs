using UnityEngine;

namespace Pelnelin
{
    // Hidden owner of the coroutines that have no living MonoBehaviour of their own (see DalCoroutines.Runner).
    internal sealed class DalCoroutineRunner : MonoBehaviour
    {
    }
}
