/*
 * The host's scene: what the engine's scene file would hold. It builds the objects that the
 * game's scripts look up by name, with the game's controllers, UI wrappers and tracker
 * behaviours as their components, and registers the prefabs. Positions are in world units;
 * the stadium's content is placed around the image target's start pose.
 */
using Assets.Code;
using Assets.Code.Controllers;
using Assets.UIWrappers;
using Mowbol.Unity.UI;
using UnityEngine;
using Vuforia;

namespace Example
{
    /// <summary>
    /// Builds the scene object by object in code. Objects take their names from the constants below
    /// because the game's scripts and Program find them by those names, and every position given to
    /// Create is a world position.
    /// </summary>
    public static class Scene
    {
        #region Constants

        /// <summary>
        /// MAIN_CAMERA, AR_CAMERA and STADIUM equal the names Director.Awake passes to
        /// GameObject.Find, so they must change together.
        /// </summary>
        public const string MAIN_CAMERA = "Main Camera";
        public const string AR_CAMERA = "ARCamera";
        public const string BACKGROUND_PLANE = "BackgroundPlane";
        public const string PATH_CONTAINER = "PathContainer";
        /// <summary>
        /// Formatted with a node id, giving PathNode0 to PathNode3.
        /// </summary>
        public const string PATH_NODE = "PathNode{0}";
        public const string PATH_LOOK_OBJECT = "PathLookObject";
        public const string PRESS_PLAY = "PressPlay";
        public const string DIRECTOR = "Director";
        public const string NAVIGATION = "Navigation";
        public const string BUTTON_BACK = "btnBack";
        public const string PANEL_MAIN = "panelMain";
        public const string BUTTON_PLAY_GAME = "btnPlayGame";
        public const string BUTTON_HOW_TO_PLAY = "btnHowToPlay";
        public const string BUTTON_GET_YOUR_OWN = "btnGetYourOwn";
        public const string BUTTON_RESET_SCORE = "btnResetScore";
        public const string PANEL_HOW_TO_PLAY = "panelHowToPlay";
        public const string PANEL_GET_YOUR_OWN = "panelGetYourOwn";
        public const string BUTTON_WEBSITE = "btnWebsite";
        /// <summary>
        /// These two constants are the labels of the two website buttons.
        /// </summary>
        public const string HOW_TO_PLAY_URL = "https://www.example.com/how-to-play";
        public const string GET_YOUR_OWN_URL = "https://www.example.com/get-your-own";
        public const string PANEL_PLAY_GAME = "panelPlayGame";
        public const string BUTTON_AUTO_START = "btnAutoStart";
        public const string BUTTON_INTERACTIVE_START = "btnInteractiveStart";
        public const string BUTTON_END_GAME = "btnEndGame";
        public const string BALL_PLACEMENT = "BallPlacement";
        public const string DIALOG_END_GAME = "endGameDialog";
        public const string TEXT_NODE = "TextNode";
        public const string YOUR_SCORE = "YourScore";
        public const string NEW_HIGH_SCORE = "NewHighScore";
        public const string SELECT_GAME_MESSAGE = "Select a game";
        public const string AUTO_MODE_MESSAGE = "Auto Mode";
        public const string INTERACTIVE_MODE_MESSAGE = "Interactive Mode";
        public const string IMAGE_TARGET = "ImageTarget";
        public const string STADIUM = "Stadium";
        public const string SCORING_AREA = "ScoringArea";
        public const string BASKET_POINT = "BasketPoint";
        public const string BACKBOARD = "BackboardRigidbody";
        public const string HOOP = "basket_hoop";
        public const string FLOOR = "Floor";
        public const string RESET_TRIGGER = "ResetTrigger";
        public const string SCORE_BOARD_CONTAINER = "ScoreBoardContainer";
        public const string TIMER_BOARD = "TimerBoard";
        public const string GAME_TIMER = "GameTimer";
        public const string SCORE_BOARD = "ScoreBoard";
        public const string CURRENT_SCORE = "PlayCurrentScore";
        public const string HIGH_SCORE = "PlayHighScore";
        public const string SUCCESSFUL_POINT = "SuccessfulPoint";
        public const string FAILURE_POINT = "FailurePoint";
        public const string STATIC_MODE_POSITION = "StaticModePosition";
        /// <summary>
        /// Formatted with the index, giving Position0 to Position3 under StaticModePosition.
        /// </summary>
        public const string SHOT_POSITION = "Position{0}";
        public const string BALL = "Ball";
        public const string TOUCH_TRACE = "TouchTrace";

        /// <summary>
        /// The image target's start position. The stadium and everything in BuildStadium are placed
        /// at fixed offsets from this value in world space at build time, not from where the target
        /// later moves.
        /// </summary>
        private static readonly Vector3 TARGET_POSITION = new Vector3(-0.06520852f, 0.1119805f, 5.244874f);
        private static readonly Quaternion TARGET_ROTATION = new Quaternion(0.7f, 0, 0, -0.7f);

        #endregion

        #region Methods(Public)

        /// <summary>
        /// Unloads what a scene held, builds the scene afresh and runs its first frame.
        /// </summary>
        public static void Load(bool useTracers, bool showParameters)
        {
            // Clearing the old objects first keeps a repeated Load from leaving two objects under
            // one name.
            Engine.UnloadScene();
            Build(useTracers, showParameters);
            // Runs one frame so the scene has had its first frame before commands are read.
            Engine.Step();
        }

        #endregion

        #region Methods(Private)

        /// <summary>
        /// Builds in this order: cameras, camera path, director, navigation and panels, then the
        /// stadium and the prefabs.
        /// </summary>
        private static void Build(bool useTracers, bool showParameters)
        {
            var mainCamera = Create(MAIN_CAMERA, null, new Vector3(0f, 0f, -2.088892f));
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<PathController>();
            var arCamera = Create(AR_CAMERA, null, Vector3.zero);
            // The AR camera starts disabled, so the main camera is the active one after loading.
            arCamera.AddComponent<Camera>().enabled = false;
            arCamera.AddComponent<HideExcessAreaBehaviour>();
            Create(BACKGROUND_PLANE, arCamera, new Vector3(0f, 0f, 10f)).AddComponent<BackgroundPlaneBehaviour>();

            var pathContainer = Create(PATH_CONTAINER, null, Vector3.zero);
            // Nodes are created out of id order, but each name and NodeID come from the id
            // argument, so PathNode0 to PathNode3 all exist whatever the call order. Only node 1
            // uses Slerp without looking.
            PathNode(pathContainer, 2, PathNodeController.PathNodeBehaviorEnum.SlerpAndLook, new Vector3(3f, 1f, 8f));
            PathNode(pathContainer, 0, PathNodeController.PathNodeBehaviorEnum.SlerpAndLook, new Vector3(-3f, 1f, 2f));
            PathNode(pathContainer, 1, PathNodeController.PathNodeBehaviorEnum.Slerp, new Vector3(3f, 1.5f, 2f));
            PathNode(pathContainer, 3, PathNodeController.PathNodeBehaviorEnum.SlerpAndLook, new Vector3(-3f, 1f, 8f));
            // The path's look object sits at the target's start position.
            Create(PATH_LOOK_OBJECT, null, TARGET_POSITION);
            Create(PRESS_PLAY, null, Vector3.zero).AddComponent<TextMesh>();
            Create(DIRECTOR, null, Vector3.zero).AddComponent<Director>();

            var navigation = Create(NAVIGATION, null, Vector3.zero);
            // The main panel is the one shown first. Back lives on the navigation object itself
            // rather than on a panel.
            navigation.AddComponent<NavigationController>().StartView = PANEL_MAIN;
            Button(navigation, BUTTON_BACK, "Back");
            // Only the main panel is visible at start; the others are built hidden.
            var mainPanel = Panel<MainController>(PANEL_MAIN, null, true);
            Button(mainPanel.gameObject, BUTTON_PLAY_GAME, "Play");
            Button(mainPanel.gameObject, BUTTON_HOW_TO_PLAY, "How To Play");
            Button(mainPanel.gameObject, BUTTON_GET_YOUR_OWN, "Get Your Own");
            Button(mainPanel.gameObject, BUTTON_RESET_SCORE, "Reset Score");
            // Both website buttons share one name and differ only by panel, so Tap finds the one
            // on the current panel. Each button's label is its page address.
            Button(Panel<HowToPlayController>(PANEL_HOW_TO_PLAY, null, false).gameObject, BUTTON_WEBSITE, HOW_TO_PLAY_URL);
            Button(Panel<GetYourOwnController>(PANEL_GET_YOUR_OWN, null, false).gameObject, BUTTON_WEBSITE, GET_YOUR_OWN_URL);

            // The play panel alone is parented to the AR camera; the other panels are root
            // objects.
            var playPanel = Panel<PlayGameController>(PANEL_PLAY_GAME, arCamera, false);
            playPanel.GUISkin = new GUISkin();
            playPanel.SelectGameMessage = SELECT_GAME_MESSAGE;
            playPanel.Mode1Message = AUTO_MODE_MESSAGE;
            playPanel.Mode2Message = INTERACTIVE_MODE_MESSAGE;
            // The two command-line flags from Program end up on this panel.
            playPanel.UseTracers = useTracers;
            playPanel.ShowShowParameters = showParameters;
            Button(playPanel.gameObject, BUTTON_AUTO_START, AUTO_MODE_MESSAGE);
            Button(playPanel.gameObject, BUTTON_INTERACTIVE_START, INTERACTIVE_MODE_MESSAGE);
            Create(BALL_PLACEMENT, playPanel.gameObject, new Vector3(0f, -0.5f, 1f)).AddComponent<Collider>();
            var dialog = Create(DIALOG_END_GAME, playPanel.gameObject, Vector3.zero);
            // The end-of-game dialog starts hidden.
            dialog.AddComponent<UIPaneWrapper>().Visible = false;
            // YourScore's text mesh is nested one level deeper, under TextNode.
            Create(YOUR_SCORE, Create(TEXT_NODE, dialog, Vector3.zero), Vector3.zero).AddComponent<TextMesh>();
            Create(NEW_HIGH_SCORE, dialog, Vector3.zero).AddComponent<UITextWrapper>();
            Button(dialog, BUTTON_END_GAME, "End Game");

            BuildStadium();
            BuildPrefabs();
        }

        private static void BuildStadium()
        {
            var target = Create(IMAGE_TARGET, null, TARGET_POSITION);
            target.transform.rotation = TARGET_ROTATION;
            // The target carries the game's position limits, and only z is given a range, from 2
            // to 8.
            var imageTarget = target.AddComponent<GBImageTargetBehavior>();
            // The trackable name is the same as the object's name.
            imageTarget.mTrackableName = IMAGE_TARGET;
            imageTarget.MinPositionLimitor = new Vector3(0f, 0f, 2f);
            imageTarget.MaxPositionLimitor = new Vector3(0f, 0f, 8f);
            target.AddComponent<DefaultTrackableEventHandler>();

            // The stadium is a child of the target at the same position. Its world rotation is
            // then reset to identity, so it does not take on the target's rotation.
            var stadium = Create(STADIUM, target, TARGET_POSITION);
            stadium.transform.rotation = Quaternion.identity;
            stadium.AddComponent<Renderer>();
            stadium.AddComponent<Collider>();
            // Box offsets are measured from TARGET_POSITION. The scoring area is a 0.6 trigger
            // cube half a unit below and half a unit behind it.
            Box(stadium, SCORING_AREA, new Vector3(0f, -0.5f, -0.5f), new Vector3(0.6f, 0.6f, 0.6f), true);
            // The basket point sits 0.2 below TARGET_POSITION and 0.5 behind it, which puts it
            // above the scoring area's centre.
            Create(BASKET_POINT, stadium, TARGET_POSITION + new Vector3(0f, -0.2f, -0.5f));
            // The hoop and backboard are solid boxes, so they also get renderers.
            Box(stadium, HOOP, new Vector3(0f, -0.18f, -0.22f), new Vector3(0.6f, 0.04f, 0.04f), false);
            Box(stadium, BACKBOARD, new Vector3(0f, 0.1f, -0.15f), new Vector3(0.8f, 0.6f, 0.04f), false);
            // The floor and the reset trigger are invisible triggers. The floor is a 10 by 10 slab
            // 1.5 below, and the reset trigger is a 10 by 4 wall 1.5 in front of the target
            // position.
            Box(stadium, FLOOR, new Vector3(0f, -1.5f, -2f), new Vector3(10f, 0.2f, 10f), true);
            Box(stadium, RESET_TRIGGER, new Vector3(0f, -0.5f, 1.5f), new Vector3(10f, 4f, 0.2f), true);

            // The score boards float 0.8 above the target position.
            var container = Create(SCORE_BOARD_CONTAINER, stadium, TARGET_POSITION + new Vector3(0f, 0.8f, 0f));
            // GameTimer's text mesh sits inside TimerBoard, and both are at the container's
            // position.
            Create(GAME_TIMER, Create(TIMER_BOARD, container, container.transform.position), container.transform.position).AddComponent<TextMesh>();
            var scoreBoard = Create(SCORE_BOARD, container, container.transform.position);
            // ScoreBoard gets one text mesh child for each of the four scores.
            foreach (var text in new[] { CURRENT_SCORE, HIGH_SCORE, SUCCESSFUL_POINT, FAILURE_POINT })
            {
                Create(text, scoreBoard, container.transform.position).AddComponent<TextMesh>();
            }

            var positions = Create(STATIC_MODE_POSITION, target, TARGET_POSITION);
            // Shot points lie along z at 0.5, 1.5, 2.5 and 3.5 from the target position.
            var offsets = new[] { 0.5f, 1.5f, 2.5f, 3.5f };
            for (var index = 0; index < offsets.Length; index++)
            {
                var point = Create(string.Format(SHOT_POSITION, index), positions, TARGET_POSITION + new Vector3(0f, 0f, offsets[index])).AddComponent<StaticGameModePointController>();
                // ZeroRotation is set for Position0 to Position2 and cleared for Position3. Every
                // point gets the same 10 degree correction about y.
                point.ZeroRotation = index != 3;
                point.CorrectedQuaternion = Quaternion.Euler(new Vector3(0f, 10f, 0f));
            }
        }

        /// <summary>
        /// Prefab templates are built as objects and registered with Resources under their names.
        /// </summary>
        private static void BuildPrefabs()
        {
            // The ball is both named and tagged Ball. It carries a rigidbody, a 0.24 collider
            // cube, a trail and its controller.
            var ball = new GameObject(BALL) { tag = BALL };
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<Collider>().size = new Vector3(0.24f, 0.24f, 0.24f);
            ball.AddComponent<TrailRenderer>();
            ball.AddComponent<BallController>();
            Resources.Add(BALL, ball);
            var touchTrace = new GameObject(TOUCH_TRACE);
            touchTrace.AddComponent<LineRenderer>();
            Resources.Add(TOUCH_TRACE, touchTrace);
        }

        /// <summary>
        /// The position is a world position, and the parent only groups the object. A null parent
        /// makes a root object.
        /// </summary>
        private static GameObject Create(string name, GameObject parent, Vector3 position)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.parent = parent == null ? null : parent.transform;
            gameObject.transform.position = position;
            return gameObject;
        }

        /// <summary>
        /// Adds panel controller T to a new object at the origin and sets its visibility at once.
        /// </summary>
        private static T Panel<T>(string name, GameObject parent, bool visible) where T : UIPanel, new()
        {
            var panel = Create(name, parent, Vector3.zero).AddComponent<T>();
            panel.Visible = visible;
            return panel;
        }

        private static void Button(GameObject panel, string name, string text)
        {
            Create(name, panel, Vector3.zero).AddComponent<UIButtonWrapper>().Text = text;
        }

        /// <summary>
        /// Names the node object from the id and gives the controller the same NodeID.
        /// </summary>
        private static void PathNode(GameObject container, int id, PathNodeController.PathNodeBehaviorEnum behavior, Vector3 position)
        {
            var node = Create(string.Format(PATH_NODE, id), container, position).AddComponent<PathNodeController>();
            node.NodeID = id;
            node.Behavior = behavior;
        }

        /// <summary>
        /// Places a collider at TARGET_POSITION plus offset. Only solid boxes get a Renderer, so
        /// Director.ToggleArena hides the hoop and backboard, while trigger boxes have colliders
        /// alone.
        /// </summary>
        private static void Box(GameObject stadium, string name, Vector3 offset, Vector3 size, bool isTrigger)
        {
            var box = Create(name, stadium, TARGET_POSITION + offset);
            var collider = box.AddComponent<Collider>();
            collider.size = size;
            collider.isTrigger = isTrigger;
            if (!isTrigger)
            {
                box.AddComponent<Renderer>();
            }
        }

        #endregion
    }
}
