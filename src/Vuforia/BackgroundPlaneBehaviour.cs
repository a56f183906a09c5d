/*
 * Concrete camera background plane behaviour; all members come from its Vuforia base.
 */
using UnityEngine;

namespace Vuforia
{
public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
{

}
}
