/*
 * Subclass of ImageTargetBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {

    }

}
