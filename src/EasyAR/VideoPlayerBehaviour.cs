/*
 * Subclass of VideoPlayerBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {

    }
}
