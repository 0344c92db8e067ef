// Stand-in for the AWS SDK's UnityInitializer (SDK not available here): logs the object it is attached to.
using UnityEngine;

namespace Amazon
{
    public static class UnityInitializer
    {
        public static void AttachToGameObject(GameObject gameObject)
        {
            Debug.Log("AWS UnityInitializer.AttachToGameObject: " + (gameObject != null ? gameObject.name : "null"));
        }
    }
}
