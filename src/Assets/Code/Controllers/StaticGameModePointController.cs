/*
 * Holds two settings that Scene gives each shot position: a rotation correction and a ZeroRotation
 * flag.
 */
using UnityEngine;

namespace Assets.Code.Controllers
{
    public class StaticGameModePointController : MonoBehaviour
    {
        #region Fields

        public Quaternion CorrectedQuaternion;
        public bool ZeroRotation;

        #endregion
    }
}
