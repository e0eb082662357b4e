/*
 * Subclass of ARSceneBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class ARSceneBehaviour : ARSceneBaseBehaviour
    {

    }
}
