/*
 * Drives the main menu panel. On focus it resets the stadium, camera and base object to fixed
 * defaults, starts the camera path tour and crowd sounds, and starts blinking a Press Play prompt.
 * Each menu button stops the tour and resets the camera before navigating. Play also swaps the
 * main camera for the AR camera and clears _shouldShowArena, which ends both the blinking and the
 * per-frame arena re-enabling in Update. _pathController is looked up in Start and again on focus
 * if still null.
 */
using UnityEngine;
using System;
using Mowbol.Unity.Core.Audio;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.UI;
using Assets.Code.DataAccess;
using Mowbol.Unity.InputManagement;

namespace Assets.Code.Controllers
{
    public class MainController : UIPanel
    {
        #region Constants

        private const string BUTTON_PLAY_GAME = "btnPlayGame";
        private const string BUTTON_HOW_TO_PLAY = "btnHowToPlay";
        private const string BUTTON_GET_YOUR_OWN = "btnGetYourOwn";
        private const string BUTTON_RESET_HIGHSCORE = "btnResetScore";
        private const string PANEL_HOW_TO_PLAY = "panelHowToPlay";
        private const string PANEL_GET_YOUR_OWN = "panelGetYourOwn";
        private const string PANEL_PLAY_GAME = "panelPlayGame";

        private const string CURRENT_SCORE_FORMAT = "Current Score: {0}";
        private const string HIGH_SCORE_FORMAT = "High Score: {0}";

        /// <summary>
        /// Fixed camera pose that ResetCamera restores on focus and before each button's
        /// navigation.
        /// </summary>
        private readonly Vector3 DEFAULT_CAMERA_POS = new Vector3(0, 0, -2.088892f);
        private readonly Quaternion DEFAULT_CAMERA_ROT = new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Pose given to the parent of Director.BaseObj each time the panel gains focus.
        /// </summary>
        private readonly Quaternion DEFAULT_BASE_OBJ_ROT = new Quaternion(0.7f, 0, 0, -0.7f);
        private readonly Vector3 DEFAULT_BASEOBJ_PARENT_POS = new Vector3(-0.06520852f, 0.1119805f, 5.244874f);

        private const string TRANSFORM_PRESS_PLAY = "PressPlay";
        private const string TEXT_PRESS_PLAY = "Press Play";

        /// <summary>
        /// Blink period in milliseconds: the prompt switches between shown and empty about every
        /// 500 ms, so it is visible roughly half of each second.
        /// </summary>
        private const float SHOW_PLAY_MESSAGE_INTERVAL = 500f;
        
        #endregion

        #region Fields

        private TextMesh _pressPlay;
        /// <summary>
        /// True from OnFocusPanel until Play is pressed; while true, Update keeps the arena on and
        /// blinks the prompt.
        /// </summary>
        private bool _shouldShowArena;
        /// <summary>
        /// Time of the last blink toggle; set on focus so the first toggle comes one interval
        /// later.
        /// </summary>
        private DateTime _lastShownPlayMessage;
        private PathController _pathController;
        
        #endregion

        #region Unity3D Methods

        public override void Start()
        {
            base.Start();
            _pathController = Director.MainCamera.transform.GetComponent<PathController>();
            _pressPlay = GameObject.Find(TRANSFORM_PRESS_PLAY).GetComponent<TextMesh>();
            InputManager.CurrentCamera = Director.MainCamera;
            Button[BUTTON_HOW_TO_PLAY].OnClick = () =>
            {
                ResetCamera();
                _pathController.Stop();
                AudioManager.Play(Sound.Bounce2.ToString(), true, false, 0.5f);
                DirectorBase.Navigation.GoToView(PANEL_HOW_TO_PLAY);
            };

            Button[BUTTON_GET_YOUR_OWN].OnClick = () =>
            {
                ResetCamera();
                _pathController.Stop();
                AudioManager.Play(Sound.Bounce2.ToString(), true, false, 0.5f);
                DirectorBase.Navigation.GoToView(PANEL_GET_YOUR_OWN);
            };

            Button[BUTTON_PLAY_GAME].OnClick = () =>
            {
                // Arena visibility follows Director.HasFoundTarget, and clearing the flag stops
                // Update from forcing the arena back on.
                Director.ToggleArena(Director.HasFoundTarget);
                _shouldShowArena = false;
                ResetCamera();
                _pathController.Stop();
                AudioManager.Play(Sound.Bounce2.ToString(), true, false, 0.5f);
                AudioManager.StopAll(Sound.Bounce2.ToString());
                // Rendering moves to the AR camera; NavigationController.PreviousView switches
                // back to the main camera.
                Director.MainCamera.enabled = false;
                Director.ARCamera.enabled = true;
                DirectorBase.Navigation.GoToView(PANEL_PLAY_GAME);
            };

            Button[BUTTON_RESET_HIGHSCORE].OnClick = () =>
                {
                    // Clears the stored high score for the current game type, then zeroes the
                    // in-memory copy and calls UpdateScores so both agree.
                    var highScoreDA = new HighScoreDA();
                    highScoreDA.ResetHighScore(Director.GameType);
                    AudioManager.Play(Sound.Bounce2.ToString(), true, false, 0.5f);

                    Director.HighScore = 0;
                    PlayGameController.UpdateScores();
                };
        }

        public override void Update()
        {
            base.Update();

            // Checked every frame: while the menu wants the arena shown, a disabled base object
            // renderer is switched back on through ToggleArena.
            if (_shouldShowArena && !Director.BaseObj.renderer.enabled)
            {
                Director.ToggleArena(true);
            }

            // Without the prompt text object, only the blinking is skipped; the arena check above
            // has already run.
            if (_pressPlay == null)
            {
                return;
            }

            if (_shouldShowArena)
            {
                // If the last toggle was at time t, the text flips on the first frame after t +
                // 500 ms and t moves to now.
                if (_lastShownPlayMessage.AddMilliseconds(SHOW_PLAY_MESSAGE_INTERVAL) < System.DateTime.Now)
                {
                    if (!string.IsNullOrEmpty(_pressPlay.text))
                    {
                        _pressPlay.text = string.Empty;
                    }
                    else
                    {
                        _pressPlay.text = TEXT_PRESS_PLAY;
                    }
                    _lastShownPlayMessage = System.DateTime.Now;
                }
            }
            else
            {
                // Outside the menu state the prompt is kept empty.
                _pressPlay.text = string.Empty;
            }
        }

        public override void OnFocusPanel()
        {
            base.OnFocusPanel();
            Director.ResetToStadiumDefaults();

            if (_pathController == null)
            {
                _pathController = Director.MainCamera.transform.GetComponent<PathController>();
            }

            _shouldShowArena = true;
            InputManager.CurrentCamera = Director.MainCamera;
            _lastShownPlayMessage = DateTime.Now;
            PlayGameController.UpdateScores();
            ResetCamera();
            Director.WaitingForTargetAcquisition = false;
            // The tour drives Director.MainCamera, so it starts only after ResetCamera has put the
            // camera at its default pose.
            _pathController.Run();
           
            Director.BaseObj.parent.rotation = DEFAULT_BASE_OBJ_ROT;
            Director.BaseObj.parent.position = DEFAULT_BASEOBJ_PARENT_POS;
            // Two crowd loops placed left and right of the origin, plus a one-shot horn placed
            // behind.
            AudioManager.Play(Sound.CrowdLoop2.ToString(), false, true, 1, new Vector3(-2.718065f, 0, 0), 0.2f);
            AudioManager.Play(Sound.CrowdLoop1.ToString(), false, true, 1, new Vector3(2.718065f, 0, 0), 0.2f);
            AudioManager.Play(Sound.CrowdHorn.ToString(), false, false, 1, new Vector3(0, 0, -5f), 0.2f);
            Director.ToggleVisiblityOfAllStadiums(false, true);
            Director.DisableTargets();
        }

        #endregion

        #region Methods(Private)

        /// <summary>
        /// Used on focus and before leaving the menu, so the camera always starts from the same
        /// pose.
        /// </summary>
        private void ResetCamera()
        {
            Director.MainCamera.transform.position = DEFAULT_CAMERA_POS;
            Director.MainCamera.transform.rotation = DEFAULT_CAMERA_ROT;
        }
        #endregion
    }
}
