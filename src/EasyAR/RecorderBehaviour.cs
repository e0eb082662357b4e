/*
 * Subclass of RecorderBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class RecorderBehaviour : RecorderBaseBehaviour
    {

    }
}
