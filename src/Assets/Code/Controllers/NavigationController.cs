/*
 * Navigation bar whose back button plays a click and returns to the previous view, then switches
 * rendering from the AR camera back to the main camera.
 */
using UnityEngine;
using Mowbol.Unity.Core.Audio;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.UI;

namespace Assets.Code.Controllers
{
    public class NavigationController : UINavigation
    {
        #region Constants

        private const string BUTTON_BACK = "btnBack";

        #endregion

        #region Unity3D Methods

        public override void Start()
        {
            base.Start();
            Button[BUTTON_BACK].OnClick = () =>
            {
                AudioManager.Play(Sound.Bounce2.ToString(), true, false, 0.5f);
                DirectorBase.Navigation.PreviousView();
            };
        }

        #endregion

        #region Methods(Public)

        public override void PreviousView()
        {
            base.PreviousView();
            
            // This runs after base.PreviousView has navigated; when CurrentPanel has
            // BackIsDisabled, the camera switch is skipped and the AR camera stays on.
            if(CurrentPanel.BackIsDisabled)
            {
                return;
            }

            Director.ARCamera.enabled = false;
            Director.MainCamera.enabled = true;
        }

        #endregion
    }
}
