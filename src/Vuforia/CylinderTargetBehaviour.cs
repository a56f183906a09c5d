/*
 * Concrete cylinder target behaviour with no members beyond its Vuforia base.
 */
using UnityEngine;

namespace Vuforia
{
public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{

}
}
