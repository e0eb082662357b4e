/*
 * Subclass of ObjectTrackerBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ObjectTrackerBehaviour : ObjectTrackerBaseBehaviour
    {

    }
}
