/*
 * Subclass of ObjectTargetBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ObjectTargetBehaviour : ObjectTargetBaseBehaviour
    {

    }

}
