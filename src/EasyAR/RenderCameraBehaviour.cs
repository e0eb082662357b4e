/*
 * Subclass of RenderCameraBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class RenderCameraBehaviour : RenderCameraBaseBehaviour
    {

    }
}
