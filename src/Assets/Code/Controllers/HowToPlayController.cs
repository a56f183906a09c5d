/*
 * Panel with one website button; a click passes the button's displayed text to the native OpenURL
 * call, so that label must hold the address.
 */
using Mowbol.Unity.Core.NativeAPI;
using Mowbol.Unity.UI;

namespace Assets.Code.Controllers
{
    public class HowToPlayController : UIPanel
    {
        #region Constants

        private const string BUTTON_WEB_SITE = "btnWebsite";

        #endregion

        #region Unity3D Methods

        public override void Start()
        {
            base.Start();
            Button[BUTTON_WEB_SITE].OnClick = () =>
            {
                var native = new Native();
                native.OpenURL(Button[BUTTON_WEB_SITE].Text);
            };
        }

        #endregion
    }
}
