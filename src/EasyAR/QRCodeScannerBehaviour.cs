/*
 * Subclass of QRCodeScannerBaseBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace EasyAR
{
    public class QRCodeScannerBehaviour : QRCodeScannerBaseBehaviour
    {

    }
}
