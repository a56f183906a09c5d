/*
 * Concrete image target behaviour; every member comes from its Vuforia base.
 */
using UnityEngine;

namespace Vuforia
{
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{

}
}
