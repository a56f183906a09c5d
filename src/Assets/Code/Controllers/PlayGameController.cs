/*
 * Runs a flick-to-shoot ball game on an augmented-reality board: the player picks Auto or
 * Interactive mode from an on-screen menu, and each ball is spawned at a placement point and
 * launched by a flick. Flick picks launch parameters from the ball's distance to the scoring area,
 * clamps the flick speed and applies a force. The ball's callbacks then add points or show a miss.
 * The _useFlick flag links these steps: it is true while a ball waits to be shot and false while
 * one is in flight, and Update, Flick and the callbacks all read it. Update also clamps the image
 * target's pose, moves the board between Auto-mode shot positions, clears result messages and
 * respawns balls. SetupBrandStadiumElements must run before the other methods, because it binds
 * most of the scene references they use.
 */
using UnityEngine;
using Vuforia;
using Mowbol.Unity.Core;
using Mowbol.Unity.Core.Audio;
using Mowbol.Unity.Interfaces;
using Mowbol.Unity.UI;
using Mowbol.Unity.InputManagement;
using Mowbol.Unity.InputManagement.Interfaces;
using System;
using Mowbol.Unity.Core.Director;
using System.Collections.Generic;
using Assets.Code.DataAccess;

namespace Assets.Code.Controllers
{
    /// <summary>
    /// Takes input through the IScrollable and IDraggable callbacks: Flick shoots the ball, while
    /// StartDrag and Drag draw an optional touch-trace line.
    /// </summary>
    public class PlayGameController : UIPanel, IScrollable, IDraggable
    {
        private const string TEXTMESH_GAME_TIMER = "GameTimer";
        private const string DIALOG_END_GAME = "endGameDialog";
        private const string TRANSFORM_SCORE_BOARD_CONTAINER = "ScoreBoardContainer";
        private const string TRANSFORM_SCORE_BOARD = "ScoreBoard";
        private const string TRANSFORM_TIMER_BOARD = "TimerBoard";
        private const string TEXT_NODE = "TextNode";
        private const string BUTTON_AUTOMODE_START = "btnAutoStart";
        private const string BUTTON_INTERACTIVE_START = "btnInteractiveStart";
        private const string BUTTON_END_GAME = "btnEndGame";
        private const string TRANSFORM_BASKET_POINT = "BasketPoint";

        /// <summary>
        /// Names of scene objects that are looked up with Transform.Find or GameObject.Find.
        /// </summary>
        private const string TRANSFORM_TARGET_PARENT = "FootBall";
        private const string TRANSFORM_TARGET = "Object";
        private const string TRANSFORM_BALL = "Ball";
        private const string TRANSFORM_BALL_PLACEMENT = "BallPlacement";

        private const string TRANSFORM_CURRENT_SCORE = "PlayCurrentScore";
        private const string TRANSFORM_HIGH_SCORE = "PlayHighScore";
        private const string TRANSFORM_YOUR_SCORE = "YourScore";
        private const string TRANSFORM_NEW_HIGH_SCORE = "NewHighScore";
        private const string TRANSFORM_SUCCESSFUL_POINT = "SuccessfulPoint";
        private const string TRANSFORM_FAILURE_POINT = "FailurePoint";
        private const string TRANSFORM_SCORING_AREA = "ScoringArea";

        private const string CURRENT_SCORE_FORMAT = "Current Score: {0}";
        private const string HIGH_SCORE_FORMAT = "High Score: {0}";
        private const string YOUR_SCORE_FORMAT = "Your Score: {0}";
        private const string NEW_HIGH_SCORE = "New High Score!";

        private const string TRANSFORM_NET = "Net";
        private const string SUCCESSFUL_POINT_MSG = "IT'S GOOD!";
        private const string FAILURE_POINT_MSG = "No Good!";


        private const string TOUCH_TRACE_0 = "TouchTrace";
        private const string TOUCH_TRACE_1 = "TouchTrace(Clone)";
        /// <summary>
        /// Format for the names of the Auto-mode shot-position objects, filled with an index such
        /// as 0 to give "Position0".
        /// </summary>
        private const string TRANSFORM_NEXT_LOCATION = "Position{0}";
        private const string DEBUG_NEXT_LOCATION = "Next Location";

        private const string DEBUG_QUAT_OUTPUT = "[{0}] Quaternion = x:{1} y:{2} z:{3} w:{4} Position x:{5} y:{6} z:{7}";
        private const float DISABLE_FOCUS_INTERVAL = 500; //500 milliseconds
        /// <summary>
        /// Also used as the distance below which the board counts as having arrived at its next
        /// shot position, and as a screen-height fraction in OnGUI.
        /// </summary>
        private const float SLERP_SPEED = 0.05f;
        private const float FORWARD_MOVEMENT_SPEED = 5f;
        private const float SIDE_MOVEMENT_SPEED = 5f;

        /// <summary>
        /// How long, in milliseconds, the made or missed message stays on the scoreboard before
        /// Update clears it.
        /// </summary>
        private const float MESSAGE_DURATION = 2000f;
        /// <summary>
        /// Number of shots taken from one position before SpawnBall moves the board to a new one.
        /// </summary>
        private const int MAX_SHOT_COUNT = 3;
        /// <summary>
        /// Multiplied by Time.deltaTime to give the per-frame interpolation factor used when moving
        /// the board; at 60 fps this is 0.05.
        /// </summary>
        private const float NEXT_SHOT_POSITION_TRANSITION_SPEED = 3f;
        private const string TRANSFORM_STATIC_MODE_POSITION = "StaticModePosition";

        private Transform _target;
        private Transform _ballPlacement;
        private Transform _currentBall;
        private Transform _pointsContainer;
        private Transform _touchTrace0;
        private Transform _touchTrace1;
        private Transform _basketPoint;
        private Transform _scoringArea;

        private LineRenderer _touchTraceLine;

        private TextMesh _gameTimer;
        private TextMesh _textMeshYourScore;
        private TextMesh _successfulPoint;
        private TextMesh _failurePoint;

        private UIPane _endGameDialog;
        private UIText _newHighScore;

        /// <summary>
        /// Never assigned in the code shown.
        /// </summary>
        private Quaternion _newGameBoardRotation;
        /// <summary>
        /// Start time of the current result message; Update clears the message once
        /// MESSAGE_DURATION has passed since this time.
        /// </summary>
        private DateTime _msgShownStartTime;
        /// <summary>
        /// Distance from the ball placement to the basket point, measured when the ball is flicked.
        /// The points callback awards 3 points when it is over 4 and 2 points otherwise.
        /// </summary>
        private float _initialFlickDistance;
        private bool _madeShotSound = false;
        /// <summary>
        /// True while a spawned ball is waiting to be flicked. Flick sets it to false, and both
        /// result callbacks set it back to true.
        /// </summary>
        private bool _useFlick = false;

        /// <summary>
        /// Indexes of shot positions already visited in this cycle. AutoModeMovePosition empties
        /// the list once every position has been used.
        /// </summary>
        private List<int> _usedShotPositions = new List<int>();
        public bool UseTracers;

        /// <summary>
        /// These fields are static so that the static UpdateScores can write to them.
        /// SetupBrandStadiumElements assigns them, and UpdateScores looks them up by name if they
        /// are still null.
        /// </summary>
        private static TextMesh _textMeshCurrentScore,
                                    _textMeshHighScore;

        /// <summary>
        /// Tuning values that are only shown and edited by the debug sliders. Flick copies the
        /// chosen band's velocities and multiplier into them when ShowShowParameters is on.
        /// </summary>
        private float _minVelocity;
        private float _maxVelocity;
        private float _yAngle;
        private float _zAngle;
        private float _flickMultiplier;

        public bool ShowShowParameters;
        /// <summary>
        /// Shots taken from the current position; SpawnBall resets it to zero after MAX_SHOT_COUNT.
        /// </summary>
        private int _shotCount;
        private int _currentShotPositionIndex;

        /// <summary>
        /// Target position and rotation that Update slerps the board toward while
        /// _shouldMoveToNextPosition is true.
        /// </summary>
        private Vector3 _nextShotPosition;
        private Quaternion _nextShotCorrectedQuaternion;
        private bool _shouldMoveToNextPosition;
        public GUISkin GUISkin;
        private bool _showGameOptionMenu;
        /// <summary>
        /// Child count of the static-mode position parent, read in Start; this is the exclusive
        /// upper bound when a shot position is picked at random.
        /// </summary>
        private int _maxShotPositions;

        public string SelectGameMessage;
        public string Mode1Message;
        public string Mode2Message;

        /// <summary>
        /// Draws the mode-selection menu while _showGameOptionMenu is set, and draws the debug
        /// tuning panel while ShowShowParameters is set.
        /// </summary>
        public void OnGUI()
        {
            if (_showGameOptionMenu)
            {
                GUI.skin = GUISkin;
                GUI.Label(new Rect(Screen.width / 2f - Screen.width / 2f, Screen.height / 2f - Screen.height * .2f, Screen.width, Screen.height * SLERP_SPEED), SelectGameMessage);

                if (GUI.Button(new Rect(Screen.width / 2f - ((Screen.width * .35f) / 2), Screen.height / 2f - Screen.height * .1f, Screen.width * .35f, Screen.height * SLERP_SPEED), Mode1Message))
                {
                    // A mode can only start once the image target has been found and no game is
                    // running; otherwise the click is ignored.
                    if (!Director.HasFoundTarget) { return; }
                    if (Director.IsGameRunning) { return; }

                    // Auto mode resets the shot counters and picks the first random position
                    // before spawning, so the ball spawns at the board's new placement.
                    _showGameOptionMenu = false;
                    Director.StartGame(GameMode.Auto);
                    _shotCount = 0;
                    _currentShotPositionIndex = 0;
                    AutoModeMovePosition();

                    SpawnBall();

                    Button[BUTTON_INTERACTIVE_START].Visible = false;
                    Button[BUTTON_AUTOMODE_START].Visible = false;
                }

                if (GUI.Button(new Rect(Screen.width / 2f - ((Screen.width * .35f) / 2), Screen.height / 2f - Screen.height * .03f, Screen.width * .35f, Screen.height * SLERP_SPEED), Mode2Message))
                {
                    if (!Director.HasFoundTarget) { return; }
                    if (Director.IsGameRunning) { return; }

                    _showGameOptionMenu = false;
                    // Interactive mode keeps the board in place, so any pending move is cancelled.
                    _shouldMoveToNextPosition = false;
                    Director.StartGame(GameMode.Interactive);
                    SpawnBall();

                    Button[BUTTON_INTERACTIVE_START].Visible = false;
                    Button[BUTTON_AUTOMODE_START].Visible = false;
                }
            }

            if (ShowShowParameters)
            {
                // Debug button that jumps to another random shot position; this only has an effect
                // in Auto mode.
                if (GUI.Button(new Rect(0, Screen.height - 50, 100f, 50f), DEBUG_NEXT_LOCATION))
                {
                    AutoModeMovePosition();
                }
                var sliderWidth = (Screen.width / 2) - 20;
                var sliderHeight = 50f;
                // The sliders write their values straight back into the fields, so the labels
                // under them show the current values.
                _minVelocity = GUI.HorizontalSlider(new Rect(10, 10, sliderWidth, sliderHeight), _minVelocity, 0f, 400f);
                _maxVelocity = GUI.HorizontalSlider(new Rect(sliderWidth + 20, 10, sliderWidth, sliderHeight), _maxVelocity, 0f, 400f);
                GUI.Label(new Rect(10, 30, sliderWidth, sliderHeight), _minVelocity.ToString());
                GUI.Label(new Rect(sliderWidth + 20, 30, sliderWidth, sliderHeight), _maxVelocity.ToString());

                _yAngle = GUI.HorizontalSlider(new Rect(10, 70, sliderWidth, sliderHeight), _yAngle, 0f, .9f);
                _zAngle = GUI.HorizontalSlider(new Rect(sliderWidth + 20, 70, sliderWidth, sliderHeight), _zAngle, 0f, .9f);
                GUI.Label(new Rect(10, 100, sliderWidth, sliderHeight), _yAngle.ToString());
                GUI.Label(new Rect(sliderWidth + 20, 100, sliderWidth, sliderHeight), _zAngle.ToString());

                _flickMultiplier = GUI.HorizontalSlider(new Rect(sliderWidth + 20, 130, sliderWidth, sliderHeight), _flickMultiplier, 1f, 10f);
                GUI.Label(new Rect(sliderWidth + 20, 160, sliderWidth, sliderHeight), _flickMultiplier.ToString());

                // Shows the live distance from the ball to the scoring area; this is the value
                // that selects the band in GetShotAnglesFromDistance.
                if (_currentBall != null)
                {
                    GUI.Label(new Rect(10, 160, sliderWidth, sliderHeight), Vector3.Distance(_currentBall.position, _scoringArea.position).ToString());
                }

            }
        }

        
        public override void Start()
        {
            base.Start();
            GUISkin.button.fontSize = 23;
            _showGameOptionMenu = false;
            // Counts the children of the static-mode position parent. The shot positions are
            // assumed to be named Position0 up to this count minus one.
            _maxShotPositions = GameObject.Find(TRANSFORM_STATIC_MODE_POSITION).transform.childCount;

            Physics.gravity = new Vector3(0, -9.8f, 0f);


            // Rebinds all scene references whenever the Director reports that the branded stadium
            // assets have changed.
            Director.UpdateBrandedStadiumAssets += SetupBrandStadiumElements;
        }

        public override void Update()
        {
            base.Update();

            // Refreshes the timer text every frame, before the editor-only early return, so the
            // timer also updates in edit mode.
            if (this._gameTimer != null)
            {
                this._gameTimer.text = Director.GameTime.ToString();
            }

            if (!Application.isPlaying && Application.isEditor)
            {
                return;
            }
            
            // While waiting for target acquisition, the tracked image target's pose is clamped to
            // the limits set on GBImageTargetBehavior. Nothing is clamped when an Auto game is
            // already running with the target found.
            if (Director.WaitingForTargetAcquisition)
            {
                if (Director.IsGameRunning && Director.HasFoundTarget && Director.GameMode == GameMode.Auto) {}
                else
                {
                    var imageTargetBehavior = Director.BaseObj.transform.parent.GetComponent<GBImageTargetBehavior>();
                    var position = imageTargetBehavior.transform.position;
                    // A limit component of zero means that axis is unclamped. For example, with
                    // MinPositionLimitor.z = 2 and position.z = 1, the position becomes 2; with
                    // MinPositionLimitor.z = 0, it stays 1.
                    if (imageTargetBehavior.MinPositionLimitor.z != 0 && position.z < imageTargetBehavior.MinPositionLimitor.z)
                        position.z = imageTargetBehavior.MinPositionLimitor.z;

                    if (imageTargetBehavior.MinPositionLimitor.y != 0 && position.y < imageTargetBehavior.MinPositionLimitor.y)
                        position.y = imageTargetBehavior.MinPositionLimitor.y;

                    if (imageTargetBehavior.MinPositionLimitor.x != 0 && position.x < imageTargetBehavior.MinPositionLimitor.x)
                        position.x = imageTargetBehavior.MinPositionLimitor.x;

                    if (imageTargetBehavior.MaxPositionLimitor.z != 0 && position.z > imageTargetBehavior.MaxPositionLimitor.z)
                        position.z = imageTargetBehavior.MaxPositionLimitor.z;

                    if (imageTargetBehavior.MaxPositionLimitor.y != 0 && position.y > imageTargetBehavior.MaxPositionLimitor.y)
                        position.y = imageTargetBehavior.MaxPositionLimitor.y;

                    if (imageTargetBehavior.MaxPositionLimitor.x != 0 && position.x > imageTargetBehavior.MaxPositionLimitor.x)
                        position.x = imageTargetBehavior.MaxPositionLimitor.x;


                    imageTargetBehavior.transform.position = position;


                    // Only the upper rotation limits are applied. Unity reports euler angles in
                    // the range 0 to 360, so the comparison is made on that range.
                    var eulerAngles = imageTargetBehavior.transform.eulerAngles;



                    if (imageTargetBehavior.MaxRotationLimitor.z != 0 && eulerAngles.z > imageTargetBehavior.MaxRotationLimitor.z)
                        eulerAngles.z = imageTargetBehavior.MaxRotationLimitor.z;

                    if (imageTargetBehavior.MaxRotationLimitor.y != 0 && eulerAngles.y > imageTargetBehavior.MaxRotationLimitor.y)
                        eulerAngles.y = imageTargetBehavior.MaxRotationLimitor.y;

                    if (imageTargetBehavior.MaxRotationLimitor.x != 0 && eulerAngles.x > imageTargetBehavior.MaxRotationLimitor.x)
                        eulerAngles.x = imageTargetBehavior.MaxRotationLimitor.x;

                    var lookRotation = Quaternion.Euler(eulerAngles);

                    imageTargetBehavior.transform.rotation = lookRotation;
                }
            }

            // The end dialog is shown only while no ball is in flight (_useFlick is true), so a
            // shot already in the air finishes before the dialog appears.
            if (Director.ShowEndGameDialog && !_endGameDialog.Visible && _useFlick)
            {
                _textMeshYourScore.text = string.Format(YOUR_SCORE_FORMAT, Director.CurrentScore.ToString());
                this._endGameDialog.Focus(true);
                // A new high score is saved through HighScoreDA for the current game type and is
                // also cached on the Director.
                if (Director.HighScore != null && Director.CurrentScore > Director.HighScore)
                {
                    _newHighScore.Text = NEW_HIGH_SCORE;

                    var highScoreDA = new HighScoreDA();
                    highScoreDA.SetHighScore(Director.GameType, Director.CurrentScore);
                    Director.HighScore = Director.CurrentScore;
                }
                else
                {
                    _newHighScore.Text = string.Empty;
                }

                
            }

            // Per-frame game logic runs while the game is running, or while a flicked ball is
            // still in flight after the game has ended. Otherwise any active flick gesture is
            // ended.
            if (Director.IsGameRunning || !_useFlick)
            {
                if (ShowShowParameters)
                {
                    if (Director.BaseObj != null)
                    {
                        // Debug-only logging of the board rotation and the current shot position's
                        // local position.
                        if (GameObject.Find(string.Format(TRANSFORM_NEXT_LOCATION, _currentShotPositionIndex)) != null)
                        {
                            var nextPosition = GameObject.Find(string.Format(TRANSFORM_NEXT_LOCATION, _currentShotPositionIndex)).transform;

                            Debug.Log(string.Format(DEBUG_QUAT_OUTPUT, nextPosition.name, Director.BaseObj.rotation.x, Director.BaseObj.rotation.y, Director.BaseObj.rotation.z, Director.BaseObj.rotation.w, nextPosition.localPosition.x, nextPosition.localPosition.y, nextPosition.localPosition.z));
                        }
                    }
                }

                if (_shouldMoveToNextPosition)
                {
                    // The arrival check is made against the position before this frame's step.
                    // When the board is closer than 0.05 units, the game is unpaused and the move
                    // ends, unless parameter mode is on, in which case the board keeps tracking
                    // the position.
                    if (Vector3.Distance(Director.BaseObj.position, _nextShotPosition) < SLERP_SPEED && !ShowShowParameters)
                    {
                        Director.GameIsPaused = false;
                        _shouldMoveToNextPosition = false;
                    }
                    // Each frame moves a fraction of the remaining distance, so the motion slows
                    // as the board nears the target; in parameter mode the target is read live
                    // from the scene object.
                    Director.BaseObj.position = Vector3.Slerp(Director.BaseObj.position,

                        ShowShowParameters ? GameObject.Find(string.Format(TRANSFORM_NEXT_LOCATION, _currentShotPositionIndex)).transform.position : _nextShotPosition
                        , NEXT_SHOT_POSITION_TRANSITION_SPEED * Time.deltaTime);

                    Director.BaseObj.rotation = Quaternion.Slerp(Director.BaseObj.rotation, _nextShotCorrectedQuaternion, NEXT_SHOT_POSITION_TRANSITION_SPEED * Time.deltaTime);
                }

                // Clears both result messages once MESSAGE_DURATION has passed since the last one
                // was shown.
                if (_msgShownStartTime.AddMilliseconds(MESSAGE_DURATION) < System.DateTime.Now)
                {
                    if (_successfulPoint != null)
                        _successfulPoint.text = string.Empty;

                    if (_failurePoint != null)
                        _failurePoint.text = string.Empty;
                }

                // After a made shot, the points callback leaves _currentBall null, and this line
                // spawns the next ball one frame later.
                if (_currentBall == null)
                {
                    SpawnBall();
                }
            }
            else
            {
                InputManager.ForcefullyEndFlick();
            }
        }

        /// <summary>
        /// Resets the panel each time it gains focus: it removes leftover traces and balls, rebinds
        /// the scene references, shows the mode menu and resets the game state on the Director.
        /// </summary>
        public override void OnFocusPanel()
        {
            base.OnFocusPanel();

            if (_touchTrace0 != null) { GameObject.Destroy(_touchTrace0.gameObject); }
            if (_touchTrace1 != null) { GameObject.Destroy(_touchTrace1.gameObject); }
            if (_currentBall != null) { GameObject.Destroy(_currentBall.gameObject); }

            // Must come before the lines below that use _endGameDialog, _successfulPoint,
            // _failurePoint and _newHighScore, because this call assigns them.
            SetupBrandStadiumElements();

            _showGameOptionMenu = true;
            Director.InitGame();
            
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);


            Button[BUTTON_INTERACTIVE_START].Visible = true;
            Button[BUTTON_AUTOMODE_START].Visible = true;

            this._ballPlacement.collider.enabled = false;

            // Also destroys any tagged ball objects not held in _currentBall, such as balls still
            // waiting on a delayed destroy.
            var oldBalls = GameObject.FindGameObjectsWithTag(TRANSFORM_BALL);
            foreach (var oldBall in oldBalls)
            {
                GameObject.Destroy(oldBall);
            }

            this._endGameDialog.Visible = false;
            _successfulPoint.text = string.Empty;
            _failurePoint.text = string.Empty;
            _msgShownStartTime = System.DateTime.Now;
            PlayGameController.UpdateScores();
            _BackIsDisabled = true;
            _newHighScore.Visible = false;

            Director.BaseObj.renderer.collider.enabled = false;

        }

        public override void OnBlurPanel()
        {
            base.OnBlurPanel();
            
            this._endGameDialog.Visible = false;
        }

        /// <summary>
        /// Finds the scoreboard, timer, dialog and placement objects under the current board and
        /// under this panel. It also wires the end-game button, then refreshes the score texts.
        /// </summary>
        public void SetupBrandStadiumElements()
        {
            _scoringArea = Director.BaseObj.Find(TRANSFORM_SCORING_AREA);

            _textMeshYourScore = transform.Find(DIALOG_END_GAME).Find(TEXT_NODE).Find(TRANSFORM_YOUR_SCORE).GetComponent<TextMesh>();

            var scoreBoardContainer = Director.BaseObj.Find(TRANSFORM_SCORE_BOARD_CONTAINER);
            _gameTimer = scoreBoardContainer.Find(TRANSFORM_TIMER_BOARD).Find(TEXTMESH_GAME_TIMER).GetComponent<TextMesh>();
            _endGameDialog = transform.Find(DIALOG_END_GAME).GetComponent<UIPane>();
            _ballPlacement = transform.Find(TRANSFORM_BALL_PLACEMENT);

            var scoreBoard = scoreBoardContainer.Find(TRANSFORM_SCORE_BOARD);

            _successfulPoint = scoreBoard.Find(TRANSFORM_SUCCESSFUL_POINT).GetComponent<TextMesh>();

            _failurePoint = scoreBoard.Find(TRANSFORM_FAILURE_POINT).GetComponent<TextMesh>();

            _newHighScore = GameObject.Find(TRANSFORM_NEW_HIGH_SCORE).transform.GetComponent<UIText>();

            _textMeshCurrentScore = scoreBoard.Find(TRANSFORM_CURRENT_SCORE).GetComponent<TextMesh>();
            _textMeshHighScore = scoreBoard.Find(TRANSFORM_HIGH_SCORE).GetComponent<TextMesh>();
            // This placeholder is overwritten by the UpdateScores call at the end of this method.
            _textMeshHighScore.text = string.Format(HIGH_SCORE_FORMAT, "0");
            _textMeshCurrentScore.text = string.Format(CURRENT_SCORE_FORMAT, Director.CurrentScore.ToString());

            _basketPoint = GameObject.Find(TRANSFORM_BASKET_POINT).transform;

            // The end button sets _BackIsDisabled to false only around the PreviousView call, then
            // disables back navigation again for this panel.
            Button[BUTTON_END_GAME].OnClick = () =>
            {
                _showGameOptionMenu = false;
                _endGameDialog.Visible = false;
                _successfulPoint.text = string.Empty;
                _failurePoint.text = string.Empty;


                Director.MainCamera.enabled = true;
                InputManager.CurrentCamera = Director.MainCamera;
                AudioManager.Play(Sound.Bounce2.ToString(), true, false, .5f);
                AudioManager.StopAll(Sound.Bounce2.ToString());
                _BackIsDisabled = false;
                DirectorBase.Navigation.PreviousView();
                _BackIsDisabled = true;
            };

            PlayGameController.UpdateScores();
        }

        /// <summary>
        /// Picks a random shot position not yet used in this cycle, then starts moving the board
        /// there and pauses the game. It does nothing outside Auto mode.
        /// </summary>
        private void AutoModeMovePosition()
        {
            if (Director.GameMode != GameMode.Auto)
            {
                return;
            }

            // Random.Range with integers excludes the upper bound, so with 5 positions the index
            // is between 0 and 4.
            _currentShotPositionIndex = UnityEngine.Random.Range(0, _maxShotPositions);

            // Once every position has been used, the list is emptied so a new cycle can begin.
            if (_usedShotPositions.Count == _maxShotPositions)
            {
                _usedShotPositions = new List<int>();
            }

            // When the drawn index was already used, the method calls itself to draw again until
            // it finds an unused index.
            if (_usedShotPositions.Contains(_currentShotPositionIndex))
            {
                AutoModeMovePosition();
                return;
            }

            _usedShotPositions.Add(_currentShotPositionIndex);

            var staticGameModePointsParent = GameObject.Find(string.Format(TRANSFORM_NEXT_LOCATION, _currentShotPositionIndex));


            _nextShotPosition = staticGameModePointsParent.transform.position;
            var staticGameModePointController = staticGameModePointsParent.GetComponent<StaticGameModePointController>();
            _nextShotCorrectedQuaternion = staticGameModePointController.CorrectedQuaternion;

            // Positions marked ZeroRotation return the board to its default rotation instead of
            // the position's corrected rotation.
            if (staticGameModePointController.ZeroRotation)
            {
                _nextShotCorrectedQuaternion = Director.DefaultBaseObjQuaternion;
            }

            _shouldMoveToNextPosition = true;
            // The game stays paused until Update sees that the board has arrived.
            Director.GameIsPaused = true;
        }

        /// <summary>
        /// Writes the current and high score from the Director into the scoreboard texts. It can be
        /// called without an instance, and it finds the text objects by name when the static
        /// references are still unset.
        /// </summary>
        public static void UpdateScores()
        {
            if (_textMeshCurrentScore == null)
            {
                _textMeshCurrentScore = GameObject.Find(TRANSFORM_CURRENT_SCORE).transform.GetComponent<TextMesh>();
            }

            if (_textMeshHighScore == null)
            {
                _textMeshHighScore = GameObject.Find(TRANSFORM_HIGH_SCORE).transform.GetComponent<TextMesh>();
            }

            _textMeshCurrentScore.text = string.Format(CURRENT_SCORE_FORMAT, Director.CurrentScore.ToString());
            _textMeshHighScore.text = string.Format(HIGH_SCORE_FORMAT, Director.HighScore.ToString());
        }

        /// <summary>
        /// Creates a kinematic ball at the placement point and attaches the result callbacks for a
        /// made or missed shot. It does nothing when a ball already exists, when there is no
        /// placement, or when the target has not been found.
        /// </summary>
        private void SpawnBall()
        {
            if (_currentBall != null || _ballPlacement == null || !Director.HasFoundTarget) { return; }

            // After three shots, the counter resets and the board moves to a new position. The
            // move only happens in Auto mode, because AutoModeMovePosition returns early
            // otherwise.
            if (_shotCount >= MAX_SHOT_COUNT && !ShowShowParameters)
            {
                _shotCount = 0;
                AutoModeMovePosition();
            }

            InputManager.ForcefullyEndFlick();
            // The ball is kinematic and parented to the placement, so it follows the board until
            // Flick detaches it and makes it non-kinematic.
            _currentBall = (UnityEngine.Object.Instantiate(Resources.Load(TRANSFORM_BALL), _ballPlacement.position, Quaternion.identity) as GameObject).transform;
            _currentBall.GetComponent<TrailRenderer>().enabled = UseTracers;
            _currentBall.rigidbody.isKinematic = true;
            _currentBall.parent = _ballPlacement;

            var ballController = _currentBall.GetComponent<BallController>();

            // Called by the ball when a shot scores. Points are awarded only while the game runs
            // or while this ball was in flight after the game ended. For example, a flick taken
            // 4.5 units from the basket point adds 3 points.
            ballController.AwardPointsMethod = () =>
            {
                if (Director.IsGameRunning || !_useFlick)
                {
                    if (_initialFlickDistance > 4f)
                    {
                        Director.CurrentScore = Director.CurrentScore + 3;
                    }
                    else
                    {
                        Director.CurrentScore = Director.CurrentScore + 2;
                    }

                    PlayGameController.UpdateScores();

                    _msgShownStartTime = System.DateTime.Now;
                    _successfulPoint.text = SUCCESSFUL_POINT_MSG;
                    _failurePoint.text = string.Empty;
                    // The ball object is destroyed after 1 second, but _currentBall is cleared at
                    // once, so Update spawns the next ball on the following frame.
                    GameObject.Destroy(_currentBall.gameObject, 1f);

                    if (_madeShotSound)
                    {
                        AudioManager.Play(Sound.MadeShot2.ToString(), true, false, 1f);
                    }
                    else
                    {
                        AudioManager.Play(Sound.MadeShot1.ToString(), true, false, 1f);
                    }
                    // Made-shot sounds alternate between two clips.
                    _madeShotSound = !_madeShotSound;

                    _currentBall = null;
                }

                _useFlick = true;
            };

            // Called by the ball on a miss. It shows the failure message and spawns the next ball
            // straight away, rather than waiting for Update.
            ballController.AwardNoPointsMethod = () =>
            {
                if (Director.IsGameRunning || !_useFlick)
                {
                    GameObject.Destroy(_currentBall.gameObject, 1f);
                    _msgShownStartTime = System.DateTime.Now;
                    _failurePoint.text = FAILURE_POINT_MSG;
                    _successfulPoint.text = string.Empty;
                    _currentBall = null;
                    SpawnBall();
                }

                _useFlick = true;
            };

            // Marks the new ball as ready to be flicked.
            _useFlick = true;
        }

        /// <summary>
        /// Launch tuning for one distance band, as returned by GetShotAnglesFromDistance.
        /// </summary>
        class ShotParameters
        {
            public float MaxVelocity { get; set; }

            public float MinVelocity { get; set; }

            public float AngleY { get; set; }

            public float AngleZ { get; set; }

            public float FlickMultiplier { get; set; }
        }

        /// <summary>
        /// Chooses launch parameters from the ball-to-scoring-area distance, using bands with upper
        /// limits of 1.6, 2.4, 3.2 and 4.3 (inclusive) and 5 (exclusive). A distance of exactly 5
        /// or more falls into the last band; a distance of 2.0, for example, gets the second band.
        /// </summary>
        private ShotParameters GetShotAnglesFromDistance()
        {
            var dist = Vector3.Distance(_currentBall.position, _scoringArea.position);
            if (dist <= 1.6f)
            {
                return new ShotParameters
                {
                    MinVelocity = 5.681819f,
                    MaxVelocity = 37.5f,
                    AngleY = .8f,
                    AngleZ = .1f,
                    FlickMultiplier = 3.25f
                };
            }

            if (dist <= 2.4f)
            {
                return new ShotParameters
                {
                    MinVelocity = 5.681819f,
                    MaxVelocity = 44.31818f,
                    AngleY = .7f,
                    AngleZ = .2f,
                    FlickMultiplier = 3.326705f
                };
            }

            if (dist <= 3.2f)
            {
                return new ShotParameters
                {
                    MinVelocity = 5.681819f,
                    MaxVelocity = 50f,
                    AngleY = .45f,
                    AngleZ = .45f,
                    FlickMultiplier = 3.377841f
                };
            }

            if (dist <= 4.3f)
            {
                return new ShotParameters
                {
                    MinVelocity = 5.681819f,
                    MaxVelocity = 50f,
                    AngleY = .45f,
                    AngleZ = .45f,
                    FlickMultiplier = 3.761364f
                };
            }

            if (dist < 5f)
            {
                return new ShotParameters
                {
                    MinVelocity = 5.681819f,
                    MaxVelocity = 52.27273f,
                    AngleY = .38f,
                    AngleZ = .52f,
                    FlickMultiplier = 3.735785f
                };
            }

            return new ShotParameters
            {
                MinVelocity = 34.6400f,
                MaxVelocity = 53.40910f,
                AngleY = .25f,
                AngleZ = .65f,
                FlickMultiplier = 3.914773f
            };
        }

        /// <summary>
        /// Launches the current ball when one is ready, the game is running and the board is not
        /// moving. In parameter mode, the movement check is skipped. Otherwise the flick gesture is
        /// ended without a shot.
        /// </summary>
        public void Flick(Vector2 delta)
        {
            if (_useFlick && Director.IsGameRunning && (!_shouldMoveToNextPosition || ShowShowParameters))
            {
                _shotCount++;
                var shotParameters = GetShotAnglesFromDistance();

                // Detaches the ball from the placement and makes it a physics body. The object is
                // deactivated and reactivated around the switch to a non-kinematic body.
                _currentBall.parent = null;
                _currentBall.gameObject.SetActive(false);
                _currentBall.rigidbody.isKinematic = false;
                _currentBall.gameObject.SetActive(true);
                var adjustedFlickMagnitude = InputManager.FlickVelocity.y;
               
                if (ShowShowParameters)
                {
                    _minVelocity = shotParameters.MinVelocity;
                    _maxVelocity = shotParameters.MaxVelocity;
                    _flickMultiplier = shotParameters.FlickMultiplier;
                }

                // The vertical flick velocity is clamped to the band's range. For example, 60 in
                // the second band becomes 44.31818, and 2 becomes 5.681819.
                if (adjustedFlickMagnitude > shotParameters.MaxVelocity)
                {
                    adjustedFlickMagnitude = shotParameters.MaxVelocity;
                }
                else if (adjustedFlickMagnitude < shotParameters.MinVelocity)
                {
                    adjustedFlickMagnitude = shotParameters.MinVelocity;
                }


                // Force in the ball's local axes: y = multiplier * -speed * direction.y * (1 +
                // AngleY), and z = multiplier * |speed * direction.y| * (1 + AngleZ). With a
                // distance of 1.0, a speed of 20 and direction.y of -1, this gives y = 117 and z =
                // 71.5.
                _currentBall.rigidbody.AddRelativeForce(new Vector3(0f,
                                                    shotParameters.FlickMultiplier * -1f * adjustedFlickMagnitude * InputManager.FlickDirection.y * (1 + shotParameters.AngleY),
                                                    shotParameters.FlickMultiplier * Mathf.Abs(adjustedFlickMagnitude * InputManager.FlickDirection.y) * (1 + shotParameters.AngleZ)));

                // Stored for scoring, so the 2-point or 3-point decision uses the distance
                // measured at launch.
                _initialFlickDistance = Vector3.Distance(_ballPlacement.position, _basketPoint.position);
                // Marks the ball as in flight until one of the result callbacks runs.
                _useFlick = false;
            }
            else
            {
                InputManager.ForcefullyEndFlick();
            }
        }

        public void Scroll(Vector2 delta)
        {
            
        }

        /// <summary>
        /// Moves the trace end marker to the current touch hit point and redraws the line from the
        /// start marker. This runs only while a game is running and tracers are on.
        /// </summary>
        public void Drag(Vector2 delta)
        {
            if (!Director.IsGameRunning)
            {
                return;
            }

            if (!UseTracers) { return; }

            _touchTrace1.transform.position = InputManager.TouchHitPosition;

            _touchTraceLine.SetPosition(1, _touchTrace1.transform.position);
            _touchTraceLine.SetPosition(0, _touchTrace0.transform.position);
        }

        public void EndDrag(Vector2 delta)
        {

            
        }

        /// <summary>
        /// Creates the two trace markers the first time they are needed, parented to this panel.
        /// Both are placed at the touch hit point, so the line starts with zero length.
        /// </summary>
        public void StartDrag(Vector2 delta)
        {

            if (!Director.IsGameRunning)
            {
                return;
            }

            if (!UseTracers) { return; }

            if (_touchTrace0 == null)
            {
                _touchTrace0 = (UnityEngine.Object.Instantiate(Resources.Load(TOUCH_TRACE_0), Vector3.zero, Quaternion.identity) as GameObject).transform;
                _touchTrace0.transform.parent = transform;
                _touchTrace0.transform.localScale = new Vector3(.665f, .415f, .998f);
            }

            if (_touchTrace1 == null)
            {
                _touchTrace1 = (UnityEngine.Object.Instantiate(Resources.Load(TOUCH_TRACE_0), Vector3.zero, Quaternion.identity) as GameObject).transform;
                _touchTrace1.transform.parent = transform;
                _touchTrace1.transform.localScale = new Vector3(.665f, .415f, .998f);
            }

            _touchTrace0.transform.position = InputManager.TouchHitPosition;
            _touchTrace1.transform.position = InputManager.TouchHitPosition;

            // The line renderer comes from the start marker and is cached for the following Drag
            // calls.
            if (_touchTraceLine == null)
            {
                _touchTraceLine = _touchTrace0.GetComponent<LineRenderer>();
            }
        }
    }
}
