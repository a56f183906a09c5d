using Mowbol.Unity.Interfaces;
using Mowbol.Unity.UI;
using UnityEngine;

namespace Assets.UIWrappers
{
    /// <summary>
    /// UIButton
    /// </summary>
    public class UIButtonWrapper : UIButton { }

    /// <summary>
    /// UIPane
    /// </summary>
    public class UIPaneWrapper : UIPane { }

    /// <summary>
    /// UIDialog
    /// </summary>
    public class UIDialogWrapper : UIDialog { }

    /// <summary>
    /// UI3DObject
    /// </summary>
    public class UI3DObjectWrapper : UI3DObject { }

    /// <summary>
    /// UIText
    /// </summary>
    public class UITextWrapper : UIText { }


}
