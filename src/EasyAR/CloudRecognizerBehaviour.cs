/*
 * Subclass of CloudRecognizerBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class CloudRecognizerBehaviour : CloudRecognizerBaseBehaviour
    {

    }
}
