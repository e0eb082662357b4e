/*
 * Subclass of ARCameraBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ARCameraBehaviour : ARCameraBaseBehaviour
    {

    }
}
