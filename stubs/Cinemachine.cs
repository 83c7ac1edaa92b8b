// Stand-in for the camera package (not the package itself): a virtual camera whose lens and
// follow target the output camera takes each frame, as the package's brain would do.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
        public float Aspect;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f, Aspect = (float)Screen.width / Screen.height };

        public Transform Follow;

        /// <summary>
        /// The camera that shows what this virtual camera frames.
        /// </summary>
        public Camera OutputCamera;

        private void LateUpdate()
        {
            if (Follow != null)
            {
                transform.position = new Vector3(Follow.position.x, Follow.position.y, transform.position.z);
            }

            if (OutputCamera != null)
            {
                OutputCamera.orthographicSize = m_Lens.OrthographicSize;
                OutputCamera.transform.position = transform.position;
            }
        }
    }
}
