/*
 * Keeps the game's state in static fields shared across the scene: cameras, the stadium transform
 * and its default pose, score, mode, timer and flags. Awake finds the cameras and stadium by name,
 * records the stadium's starting pose, loads the high score for the stadium's name and calls
 * InitGame to wait for the target. Update counts frames while a game runs unpaused and takes one
 * second off GameTime each time the count reaches the current frame rate, ending the round at
 * zero. StartGame starts a round, and ResetToStadiumDefaults stops it and restores the recorded
 * local pose.
 */
using System;
using Assets.Code.DataAccess;
using Mowbol.Unity.Core.Director;
using UnityEngine;
using Vuforia;

namespace Assets.Code
{
    public class Director : DirectorBase
    {
        #region Constants

        private const string TRANSFORM_MAIN_CAMERA = "Main Camera";
        private const string TRANSFORM_AR_CAMERA = "ARCamera";
        private const string TRANSFORM_BASE_OBJ = "Stadium";
        /// <summary>
        /// Length of a round in game seconds; at 60 frames a second a full round lasts 3600 frames.
        /// </summary>
        private const int GAME_DURATION = 60;

        #endregion

        #region Fields

        public static Camera MainCamera;
        public static Camera ARCamera;
        public static Transform BaseObj;
        public static Quaternion DefaultBaseObjQuaternion;
        /// <summary>
        /// Awake sets this to the stored score, which is 0 when none is stored.
        /// </summary>
        public static int? HighScore;
        public static int CurrentScore;
        public static GameMode GameMode;
        public static string GameType;
        public static bool IsGameRunning;
        public static bool GameIsPaused;
        public static bool ShowEndGameDialog;
        public static bool WaitingForTargetAcquisition;
        public static int GameTime;
        public static event Action UpdateBrandedStadiumAssets;

        private static Vector3 _defaultBaseObjPosition;
        private static Quaternion _defaultBaseObjLocalRotation;
        /// <summary>
        /// Frames counted toward the current game second; reset together with the score and time.
        /// </summary>
        private static int _framesInSecond;

        #endregion

        #region Properties

        public static bool HasFoundTarget
        {
            get
            {
                // Reads the tracker on the stadium's parent, so Stadium needs a parent that
                // carries a TrackableBehaviour. A disabled tracker counts as not found whatever
                // its status.
                var target = BaseObj.parent.GetComponent<TrackableBehaviour>();
                return target.enabled && (target.CurrentStatus == TrackableBehaviour.Status.DETECTED ||
                                          target.CurrentStatus == TrackableBehaviour.Status.TRACKED ||
                                          target.CurrentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED);
            }
        }

        #endregion

        #region Unity3D Methods

        public void Awake()
        {
            MainCamera = GameObject.Find(TRANSFORM_MAIN_CAMERA).GetComponent<Camera>();
            ARCamera = GameObject.Find(TRANSFORM_AR_CAMERA).GetComponent<Camera>();
            BaseObj = GameObject.Find(TRANSFORM_BASE_OBJ).transform;
            // The world rotation is exposed as DefaultBaseObjQuaternion, while the local position
            // and rotation are kept for ResetToStadiumDefaults.
            DefaultBaseObjQuaternion = BaseObj.rotation;
            _defaultBaseObjPosition = BaseObj.localPosition;
            _defaultBaseObjLocalRotation = BaseObj.localRotation;
            // The game type is the stadium's name, so each stadium has its own high-score key.
            GameType = BaseObj.name;
            HighScore = new HighScoreDA().GetHighScore(GameType);
            // Drops any handlers left on this static event, so only those added after Awake are
            // raised.
            UpdateBrandedStadiumAssets = null;
            GameMode = GameMode.Interactive;
            GameIsPaused = false;
            InitGame();
        }

        public void Update()
        {
            // Short-circuit order matters: the frame counter advances only while a game runs
            // unpaused. With deltaTime 1/60, Math.Round gives 60, so every 60th counted frame
            // takes one second off; at 30 fps it is every 30th.
            if (!IsGameRunning || GameIsPaused || ++_framesInSecond < Math.Round(1f / Time.deltaTime))
            {
                return;
            }

            _framesInSecond = 0;
            GameTime--;
            // At zero the round stops and the end dialog is requested; the timer is not restarted
            // here.
            if (GameTime <= 0)
            {
                IsGameRunning = false;
                ShowEndGameDialog = true;
            }
        }

        #endregion

        #region Methods(Public)

        /// <summary>
        /// Prepares a round without starting it: score and time reset, waiting for the target, and
        /// every image target's tracker enabled again.
        /// </summary>
        public static void InitGame()
        {
            ResetScoreAndTime();
            IsGameRunning = false;
            WaitingForTargetAcquisition = true;
            SetTargetsEnabled(true);
        }

        /// <summary>
        /// Starts counting down from GAME_DURATION in the given mode. It leaves
        /// WaitingForTargetAcquisition and the trackers as they are.
        /// </summary>
        public static void StartGame(GameMode gameMode)
        {
            GameMode = gameMode;
            ResetScoreAndTime();
            GameIsPaused = false;
            IsGameRunning = true;
        }

        public static void ToggleArena(bool visible)
        {
            Toggle(BaseObj, visible, true);
        }

        /// <summary>
        /// Covers every image target in the scene, not only BaseObj's parent.
        /// </summary>
        public static void ToggleVisiblityOfAllStadiums(bool visible, bool withColliders)
        {
            foreach (var target in FindObjectsOfType<ImageTargetBehaviour>())
            {
                Toggle(target.transform, visible, withColliders);
            }
        }

        public static void DisableTargets()
        {
            SetTargetsEnabled(false);
        }

        /// <summary>
        /// Stops the round and puts the stadium back to the local pose recorded in Awake, then lets
        /// subscribers refresh their assets.
        /// </summary>
        public static void ResetToStadiumDefaults()
        {
            IsGameRunning = false;
            ShowEndGameDialog = false;
            BaseObj.localPosition = _defaultBaseObjPosition;
            BaseObj.localRotation = _defaultBaseObjLocalRotation;
            if (UpdateBrandedStadiumAssets != null)
            {
                UpdateBrandedStadiumAssets();
            }
        }

        #endregion

        #region Methods(Private)

        private static void ResetScoreAndTime()
        {
            CurrentScore = 0;
            GameTime = GAME_DURATION;
            _framesInSecond = 0;
            ShowEndGameDialog = false;
        }

        /// <summary>
        /// Inactive children are included. Renderers always follow visible, but colliders follow it
        /// only when withColliders is set; otherwise each keeps its state.
        /// </summary>
        private static void Toggle(Transform root, bool visible, bool withColliders)
        {
            foreach (var renderer in root.GetComponentsInChildren<Renderer>(true))
            {
                renderer.enabled = visible;
            }

            foreach (var collider in root.GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = withColliders ? visible : collider.enabled;
            }
        }

        /// <summary>
        /// Turning trackers off makes HasFoundTarget false and stops Program's found command from
        /// moving the target.
        /// </summary>
        private static void SetTargetsEnabled(bool enabled)
        {
            foreach (var target in FindObjectsOfType<ImageTargetBehaviour>())
            {
                target.enabled = enabled;
            }
        }

        #endregion
    }
}
