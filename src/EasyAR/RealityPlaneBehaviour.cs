/*
 * Subclass of RealityPlaneBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class RealityPlaneBehaviour : RealityPlaneBaseBehaviour
    {

    }
}
