/*
 * Subclass of ARSceneTrackerBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ARSceneTrackerBehaviour : ARSceneTrackerBaseBehaviour
    {

    }
}
