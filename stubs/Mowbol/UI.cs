/*
 * Small working replacement of the maker's UI framework (own code, written from its callers):
 * UI elements with a Visible flag, panes, panels with their buttons, and the navigation that
 * moves between panels with a history. An element shows when it and every UI element above
 * it are visible. The navigation's start loads the game's texture atlas table once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.Interfaces;
using UnityEngine;

namespace Mowbol.Unity.Interfaces
{
    public interface ITextureUVMapItem
    {
        string TextureName { get; set; }

        bool IsThemeItem { get; set; }

        Rect TextureRect { get; set; }
    }
}

namespace Mowbol.Unity.UI
{
    public class TextureUVMapItem : ITextureUVMapItem
    {
        public string TextureName { get; set; }

        public bool IsThemeItem { get; set; }

        public Rect TextureRect { get; set; }
    }

    public class UIElement : MonoBehaviour
    {
        public bool Visible = true;

        public bool IsShown
        {
            get
            {
                for (var node = transform; node != null; node = node.parent)
                {
                    var element = node.GetComponent<UIElement>();
                    if (element != null && !element.Visible)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }

    public class UIText : UIElement
    {
        public string Text;
    }

    public class UIButton : UIElement
    {
        public string Text;
        public Action OnClick;
    }

    public class UI3DObject : UIElement
    {
    }

    public class UIPane : UIElement
    {
        /// <summary>
        /// Shows the pane and, when all is true, every UI element under it.
        /// </summary>
        public void Focus(bool all)
        {
            Visible = true;
            if (all)
            {
                foreach (var element in GetComponentsInChildren<UIElement>(true))
                {
                    element.Visible = true;
                }
            }
        }
    }

    public class UIDialog : UIPane
    {
    }

    public class UIPanel : UIPane
    {
        #region Fields

        protected bool _BackIsDisabled;
        private Dictionary<string, UIButton> _buttons;

        #endregion

        #region Properties

        public Dictionary<string, UIButton> Button
        {
            get { return _buttons = _buttons ?? GetComponentsInChildren<UIButton>(true).ToDictionary(b => b.name); }
        }

        public bool BackIsDisabled
        {
            get { return _BackIsDisabled; }
        }

        #endregion

        #region Unity3D Methods

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        #endregion

        #region Methods(Public)

        public virtual void OnFocusPanel()
        {
        }

        public virtual void OnBlurPanel()
        {
        }

        #endregion
    }

    public class UINavigation : UIPanel
    {
        #region Constants

        private const string UV_LOADER_TYPE = "UIFrameWorkUVLoader";
        private const string UV_LOADER_METHOD = "LoadUVMap";
        private const string UV_MAP_LOADED = "UI texture atlas: {0} entries";

        #endregion

        #region Fields

        public string StartView;
        public static List<ITextureUVMapItem> TextureUVMap;
        private readonly Stack<UIPanel> _history = new Stack<UIPanel>();

        #endregion

        #region Properties

        public UIPanel CurrentPanel { get; private set; }

        #endregion

        #region Unity3D Methods

        public void Awake()
        {
            DirectorBase.Navigation = this;
        }

        public override void Start()
        {
            base.Start();
            if (TextureUVMap == null)
            {
                var loader = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(UV_LOADER_TYPE)).First(t => t != null);
                TextureUVMap = (List<ITextureUVMapItem>)loader.GetMethod(UV_LOADER_METHOD).Invoke(null, new object[] { new List<ITextureUVMapItem>() });
                Debug.Log(string.Format(UV_MAP_LOADED, TextureUVMap.Count));
            }

            GoToView(StartView);
        }

        #endregion

        #region Methods(Public)

        public void GoToView(string panelName)
        {
            var panel = GameObject.Find(panelName).GetComponent<UIPanel>();
            if (CurrentPanel != null)
            {
                CurrentPanel.OnBlurPanel();
                CurrentPanel.Visible = false;
                _history.Push(CurrentPanel);
            }

            Show(panel);
        }

        public virtual void PreviousView()
        {
            if (CurrentPanel.BackIsDisabled || _history.Count == 0)
            {
                return;
            }

            CurrentPanel.OnBlurPanel();
            CurrentPanel.Visible = false;
            Show(_history.Pop());
        }

        #endregion

        #region Methods(Private)

        private void Show(UIPanel panel)
        {
            CurrentPanel = panel;
            panel.Visible = true;
            panel.OnFocusPanel();
        }

        #endregion
    }
}
