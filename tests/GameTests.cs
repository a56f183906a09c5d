/*
 * Tests that drive the game end to end through Program.Execute text commands (tap, click, flick,
 * found, lost, wait, quit), then read the resulting state back from scene objects, the static
 * Director and navigation, the GUI record and captured console text. Every test starts from a
 * freshly loaded scene with cleared preferences, because xUnit builds a new GameTests per test and
 * the constructor resets the shared static state. Parallel runs are turned off because that state
 * (console, GUI lists, PlayerPrefs file, audio loops) is global and would leak between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Code;
using Assets.Code.DataAccess;
using Example;
using Mowbol.Unity.Core.Audio;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.InputManagement;
using Mowbol.Unity.Interfaces;
using Mowbol.Unity.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GameTests
    {
        #region Constants

        /// <summary>
        /// Both flicks start at the same point, with x = 320 at the middle of the 640 screen width.
        /// The firm one moves 600 screen units up (900 to 300) and the weak one only 20 (900 to
        /// 880); the other numbers are the same.
        /// </summary>
        private const string FIRM_FLICK = "flick 320 900 320 300 10";
        private const string WEAK_FLICK = "flick 320 900 320 880 10";

        #endregion

        #region Fields

        /// <summary>
        /// Collects everything written to the console, including Debug.Log lines such as "Open URL:
        /// ..." and the program's replies to bad commands.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();

        #endregion

        #region Methods(Public)

        /// <summary>
        /// Order matters here: output is redirected first so the load's messages are captured, and
        /// preferences are cleared before Scene.Load because the load reads the kept high score for
        /// the board.
        /// </summary>
        public GameTests()
        {
            Console.SetOut(_output);
            PlayerPrefs.DeleteAll();
            AudioManager.Loops.Clear();
            Scene.Load(false, false);
        }

        [Fact]
        public void StartFocusesMainPanelFliesPathPlaysCrowdAndShowsScores()
        {
            Assert.Equal(Scene.PANEL_MAIN, DirectorBase.Navigation.CurrentPanel.name);
            var firstNode = GameObject.Find(string.Format(Scene.PATH_NODE, 0)).transform.position;
            var before = Vector3.Distance(Director.MainCamera.transform.position, firstNode);
            Run("wait 0.1");
            Assert.True(Vector3.Distance(Director.MainCamera.transform.position, firstNode) < before);
            Assert.Equal(new[] { "CrowdLoop2", "CrowdLoop1" }, AudioManager.Loops);
            Assert.Equal("Current Score: 0", Board(Scene.CURRENT_SCORE));
            Assert.Equal("High Score: 0", Board(Scene.HIGH_SCORE));
        }

        /// <summary>
        /// Execute answers true to keep running, even for bad input, and false only for quit. Each
        /// of the four bad commands adds exactly one line starting with Unknown, No or Usage, so
        /// the count is 4. Here "found 0 zero 3" fails because a coordinate is not a number.
        /// </summary>
        [Fact]
        public void WrongCommandsAndNamesAreAnsweredAndTheGameGoesOn()
        {
            Assert.True(Program.Execute("jump"));
            Assert.True(Program.Execute("tap btnNothing"));
            Assert.True(Program.Execute("click Nothing"));
            Assert.True(Program.Execute("found 0 zero 3"));
            Assert.Equal(4, _output.ToString().Split('\n').Count(l => l.StartsWith("Unknown") || l.StartsWith("No ") || l.StartsWith("Usage")));
            Assert.Equal(Scene.PANEL_MAIN, DirectorBase.Navigation.CurrentPanel.name);
            Assert.False(Program.Execute("quit"));
        }

        /// <summary>
        /// Runs once per data row: the menu button, the panel it should open and the address that
        /// panel's website button logs.
        /// </summary>
        [Theory]
        [InlineData(Scene.BUTTON_HOW_TO_PLAY, Scene.PANEL_HOW_TO_PLAY, Scene.HOW_TO_PLAY_URL)]
        [InlineData(Scene.BUTTON_GET_YOUR_OWN, Scene.PANEL_GET_YOUR_OWN, Scene.GET_YOUR_OWN_URL)]
        public void MenuButtonOpensItsPanelWhoseWebsiteButtonOpensTheAddress(string button, string panel, string url)
        {
            Run("tap " + button);
            Assert.Equal(panel, DirectorBase.Navigation.CurrentPanel.name);
            Run("tap btnWebsite");
            Assert.Contains("Open URL: " + url, _output.ToString());
        }

        /// <summary>
        /// Back from How To Play returns to the main panel with the main camera on. On the play
        /// panel, back leaves both the panel and the camera choice unchanged.
        /// </summary>
        [Fact]
        public void BackReturnsToMainButIsIgnoredOnThePlayPanel()
        {
            Run("tap btnHowToPlay", "tap btnBack");
            Assert.Equal(Scene.PANEL_MAIN, DirectorBase.Navigation.CurrentPanel.name);
            Assert.True(Director.MainCamera.enabled);
            Run("tap btnPlayGame", "tap btnBack");
            Assert.Equal(Scene.PANEL_PLAY_GAME, DirectorBase.Navigation.CurrentPanel.name);
            Assert.True(Director.ARCamera.enabled && !Director.MainCamera.enabled);
        }

        [Fact]
        public void ResetScoreClearsTheKeptHighScore()
        {
            // The score is written before reloading so that the board shows a value that was read
            // from storage.
            new HighScoreDA().SetHighScore(Scene.STADIUM, 7);
            Scene.Load(false, false);
            Assert.Equal("High Score: 7", Board(Scene.HIGH_SCORE));
            Run("tap btnResetScore");
            Assert.Equal("High Score: 0", Board(Scene.HIGH_SCORE));
            Assert.Equal(0, new HighScoreDA().GetHighScore(Scene.STADIUM));
        }

        /// <summary>
        /// Until a target is found the arena stays hidden, and choosing a mode neither starts the
        /// game nor spawns a ball.
        /// </summary>
        [Fact]
        public void PlaySwitchesToTheArCameraAndNoModeStartsBeforeTheTargetIsFound()
        {
            Run("tap btnPlayGame");
            Assert.True(Director.ARCamera.enabled);
            Assert.False(Director.BaseObj.renderer.enabled);
            Assert.Contains("button: " + Scene.AUTO_MODE_MESSAGE, GUI.Drawn);
            Run("click Interactive Mode");
            Assert.False(Director.IsGameRunning);
            Assert.Empty(GameObject.FindGameObjectsWithTag(Scene.BALL));
        }

        [Fact]
        public void FoundShowsTheArenaWithinTheTargetsLimitsAndLostHidesIt()
        {
            // The requested z of 20 comes back as 8, so the target's position is clamped to its
            // limits. Every renderer and collider under the target is included, inactive ones too,
            // through the true argument.
            Run("tap btnPlayGame", "found 0 0 20");
            var target = Director.BaseObj.parent;
            Assert.Equal(8f, target.position.z);
            Assert.All(target.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.enabled));
            Assert.All(target.GetComponentsInChildren<Collider>(true), c => Assert.True(c.enabled));
            Run("lost");
            Assert.All(target.GetComponentsInChildren<Renderer>(true), r => Assert.False(r.enabled));
            Assert.All(target.GetComponentsInChildren<Collider>(true), c => Assert.False(c.enabled));
        }

        /// <summary>
        /// At distance 3 a firm flick scores 2 points. The weak flick then misses, leaves the score
        /// at 2 and is followed by a different waiting ball.
        /// </summary>
        [Fact]
        public void InteractiveFirmFlickScoresAndWeakFlickMisses()
        {
            Run("tap btnPlayGame", "found 0 0 3", "click Interactive Mode", FIRM_FLICK, "wait 1");
            Assert.Equal("IT'S GOOD!", Board(Scene.SUCCESSFUL_POINT));
            Assert.Equal("Current Score: 2", Board(Scene.CURRENT_SCORE));
            var shot = WaitingBall();
            Run(WEAK_FLICK, "wait 1");
            Assert.Equal("No Good!", Board(Scene.FAILURE_POINT));
            Assert.Equal(2, Director.CurrentScore);
            Assert.NotSame(shot, WaitingBall());
        }

        [Fact]
        public void AutoModeMovesTheStadiumPausedAndMovesAgainAfterThreeShots()
        {
            // Auto mode starts paused while the stadium moves to a shot position. After three
            // shots and a further 2 seconds it stands at a different one of the shot positions.
            Run("tap btnPlayGame", "found 0 0 3", "click Auto Mode");
            Assert.True(Director.GameIsPaused);
            Run("wait 2");
            Assert.False(Director.GameIsPaused);
            var first = ShotPosition();
            Assert.NotNull(first);
            Run(FIRM_FLICK, "wait 1.5", FIRM_FLICK, "wait 1.5", FIRM_FLICK, "wait 1.5", "wait 2");
            Assert.NotNull(ShotPosition());
            Assert.NotEqual(first, ShotPosition());
        }

        [Fact]
        public void GameEndShowsTheScoreKeepsANewHighScoreAndEndGameReturnsToMain()
        {
            // Waiting 61 seconds runs the game to its end. Because preferences were cleared in the
            // constructor, the single 2-point shot counts as a new high score.
            Run("tap btnPlayGame", "found 0 0 3", "click Interactive Mode", FIRM_FLICK, "wait 61");
            Assert.True(GameObject.Find(Scene.DIALOG_END_GAME).GetComponent<UIPane>().IsShown);
            Assert.Equal("Your Score: 2", Board(Scene.YOUR_SCORE));
            var newHighScore = GameObject.Find(Scene.NEW_HIGH_SCORE).GetComponent<UIText>();
            Assert.True(newHighScore.IsShown && newHighScore.Text == "New High Score!");
            Run("tap btnEndGame");
            Assert.Equal(Scene.PANEL_MAIN, DirectorBase.Navigation.CurrentPanel.name);
            Assert.Equal("High Score: 2", Board(Scene.HIGH_SCORE));
            // Reloading shows that the high score was kept in preferences and not only on the
            // board.
            Scene.Load(false, false);
            Assert.Equal("High Score: 2", Board(Scene.HIGH_SCORE));
        }

        [Fact]
        public void TracersDrawTheLineFromTheTouchStartToTheFinger()
        {
            // The reload turns on the first Scene.Load flag, the one this tracer test needs.
            Scene.Load(true, false);
            Run("tap btnPlayGame", "found 0 0 3", "click Interactive Mode", "flick 320 900 320 600 5");
            var line = GameObject.Find(Scene.TOUCH_TRACE + "(Clone)").GetComponent<LineRenderer>();
            // The line's second point follows the finger's hit position, and its first point, the
            // touch start, lies lower in y.
            Assert.Equal(InputManager.TouchHitPosition, line.GetPosition(1));
            Assert.True(line.GetPosition(0).y < line.GetPosition(1).y);
        }

        [Fact]
        public void TuningDrawsTheParametersForTheBallsDistance()
        {
            // The reload turns on the second Scene.Load flag, under which the tuning controls are
            // drawn for the ball at distance 3.
            Scene.Load(false, true);
            Run("tap btnPlayGame", "found 0 0 3", "click Interactive Mode", FIRM_FLICK);
            Assert.Contains("button: Next Location", GUI.Drawn);
            Assert.Contains("label: 37.5", GUI.Drawn);
            Assert.Contains("label: 3.25", GUI.Drawn);
        }

        [Fact]
        public void AtlasTableHoldsNonThemeEntriesFirstAndLoadsTheSameAgain()
        {
            // The table holds 42 entries: the 18 non-theme entries come first and all 24 after
            // them are theme entries.
            var table = UINavigation.TextureUVMap;
            Assert.Equal(42, table.Count);
            Assert.Equal(18, table.TakeWhile(item => !item.IsThemeItem).Count());
            Assert.All(table.Skip(18), item => Assert.True(item.IsThemeItem));
            var list = new List<ITextureUVMapItem>(table);
            // LoadUVMap returns the same list instance it was given, with the texture names left
            // in the same order.
            Assert.Same(list, UIFrameWorkUVLoader.LoadUVMap(list));
            Assert.Equal(table.Select(item => item.TextureName), list.Select(item => item.TextureName));
        }

        [Fact]
        public void PathPassesItsSlerpNode()
        {
            var slerpNode = GameObject.Find(string.Format(Scene.PATH_NODE, 1)).GetComponent<PathNodeController>();
            Assert.Equal(PathNodeController.PathNodeBehaviorEnum.Slerp, slerpNode.Behavior);
            var nextNode = GameObject.Find(string.Format(Scene.PATH_NODE, 2)).transform.position;
            var closest = float.MaxValue;
            // Each "wait 0" command is one sample. The camera must come within 0.3 of node 2 at
            // some sample, which shows that the path gets past the Slerp node 1.
            for (var frame = 0; frame < 180; frame++)
            {
                Run("wait 0");
                closest = Math.Min(closest, Vector3.Distance(Director.MainCamera.transform.position, nextNode));
            }

            Assert.True(closest < 0.3f);
        }

        [Fact]
        public void ScoringRules()
        {
            // At distance 6 a firm flick scores 3, compared with 2 at distance 3.
            Run("tap btnPlayGame", "found 0 0 6", "click Interactive Mode");
            var shot = WaitingBall();
            Run(FIRM_FLICK, "wait 1");
            Assert.Equal(3, Director.CurrentScore);
            var next = WaitingBall();
            // Dropping a ball that has already scored out of the arena neither changes the result
            // shown nor replaces the waiting ball.
            shot.transform.position = new Vector3(0f, -100f, 0f);
            Run("wait 0.1");
            Assert.Equal("IT'S GOOD!", Board(Scene.SUCCESSFUL_POINT));
            Assert.Same(next, WaitingBall());

            // Dropping the waiting ball counts as a miss: the failure board shows, the score stays
            // 3 and a new waiting ball is present.
            WaitingBall().transform.position = new Vector3(0f, -100f, 0f);
            Run("wait 0.1");
            Assert.Equal("No Good!", Board(Scene.FAILURE_POINT));
            Assert.Equal(3, Director.CurrentScore);
            Assert.NotNull(WaitingBall());
        }

        [Fact]
        public void LowerScoreKeepsTheKeptHighScore()
        {
            // A kept score of 50 is higher than the 2 this game scores, so the new-high-score text
            // stays empty and 50 is kept.
            new HighScoreDA().SetHighScore(Scene.STADIUM, 50);
            Scene.Load(false, false);
            Run("tap btnPlayGame", "found 0 0 3", "click Interactive Mode", FIRM_FLICK, "wait 61");
            Assert.Equal(string.Empty, GameObject.Find(Scene.NEW_HIGH_SCORE).GetComponent<UIText>().Text);
            Assert.Equal(50, new HighScoreDA().GetHighScore(Scene.STADIUM));
        }

        [Fact]
        public void FlickWhileTheStadiumMovesIsIgnored()
        {
            // A flick while auto mode is moving the stadium is ignored: the ball stays waiting and
            // the score stays 0.
            Run("tap btnPlayGame", "found 0 0 3", "click Auto Mode", FIRM_FLICK);
            Assert.True(Director.GameIsPaused);
            Assert.NotNull(WaitingBall());
            Assert.Equal(0, Director.CurrentScore);
        }

        #endregion

        #region Methods(Private)

        /// <summary>
        /// The result of Execute is ignored, so a quit in the middle does not stop the commands
        /// after it.
        /// </summary>
        private static void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Program.Execute(command);
            }
        }

        private static string Board(string name)
        {
            return GameObject.Find(name).GetComponent<TextMesh>().text;
        }

        /// <summary>
        /// The waiting ball is the kinematic one, the ball not yet shot. The method gives null when
        /// there is none and throws if two balls are kinematic.
        /// </summary>
        private static GameObject WaitingBall()
        {
            return GameObject.FindGameObjectsWithTag(Scene.BALL).SingleOrDefault(b => b.GetComponent<Rigidbody>().isKinematic);
        }

        /// <summary>
        /// Checks the four shot markers, 0 to 3, and returns the name of the one within 0.06 of the
        /// stadium base. It gives null while the stadium is between markers and throws if two
        /// markers are that close.
        /// </summary>
        private static string ShotPosition()
        {
            return Enumerable.Range(0, 4).Select(i => GameObject.Find(string.Format(Scene.SHOT_POSITION, i)))
                .Where(p => Vector3.Distance(p.transform.position, Director.BaseObj.position) < 0.06f).Select(p => p.name).SingleOrDefault();
        }

        #endregion
    }
}
