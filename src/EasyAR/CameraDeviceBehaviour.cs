/*
 * Subclass of CameraDeviceBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
    {

    }
}
