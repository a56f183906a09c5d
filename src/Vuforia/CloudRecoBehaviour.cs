/*
 * Concrete cloud recognition behaviour; it adds nothing to its Vuforia abstract base.
 */
using Vuforia;

namespace Vuforia
{
public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{

}
}
