// Stand-in for Standard Assets' LookatTarget camera (UnityStandardAssets.Cameras): turns its
// object toward the target every frame.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
        Transform target;

        public void SetTarget(Transform newTarget) { target = newTarget; }

        void LateUpdate()
        {
            if (target != null) transform.LookAt(target);
        }
    }
}
