/*
 * The game's image target: the limits within which the target's pose is held while the play
 * panel waits for it. A zero component sets no limit on that axis.
 */
using UnityEngine;

namespace Vuforia
{
public class GBImageTargetBehavior : ImageTargetBehaviour
{
    public Vector3 MinPositionLimitor;
    public Vector3 MaxPositionLimitor;
    public Vector3 MaxRotationLimitor;
}
}
