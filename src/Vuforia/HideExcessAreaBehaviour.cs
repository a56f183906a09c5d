/*
 * Concrete excess-area hiding behaviour, inheriting all its work from the Vuforia base.
 */
using UnityEngine;
using Vuforia;



namespace Vuforia{
public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
{

}
}
