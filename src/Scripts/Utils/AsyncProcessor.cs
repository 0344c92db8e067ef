/*
 * MonoBehaviour with no members of its own; its behavior comes only from the Unity base class.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class AsyncProcessor : MonoBehaviour
    {
    }
}
