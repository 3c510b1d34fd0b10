using BottleShoot.Example;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BottleShoot.Tests
{
    /// <summary>
    /// Plays the start's scene as a player would, with a save folder of its own; the scene is unloaded
    /// after each test, since the engine is one static world.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "bottleshoot-" + Guid.NewGuid().ToString("N"));
        private GameConsole m_Game;

        /// <summary>
        /// What the screen showed after the last command
        /// </summary>
        protected string Screen { get; private set; }

        /// <summary>
        /// Loads the level's scene afresh; setUp runs on the empty engine before the scene loads.
        /// </summary>
        protected void Start(int? level = 1, Action setUp = null)
        {
            m_Game?.Quit();
            EngineHost.Seed(1);
            setUp?.Invoke();
            m_Game = new GameConsole(level, m_DataPath);
            Screen = GameConsole.Print();
        }

        /// <summary>
        /// Runs the commands; Screen is the last screen, followed by the log lines of the ones before.
        /// </summary>
        protected string Do(params string[] commands)
        {
            var log = new StringBuilder();
            string last = null;
            foreach (string command in commands)
            {
                log.Append(Regex.Replace(last ?? "", "^(?!> ).*\n?", "", RegexOptions.Multiline));
                last = m_Game.Execute(command);
            }
            return Screen = last + log;
        }

        /// <summary>
        /// Starts the level and presses play on round 1's objective.
        /// </summary>
        protected string Play(int level = 1)
        {
            Start(level);
            return Do("click ObjectiveScreen.OnPlayClick", "wait 0.5");
        }

        /// <summary>
        /// Turns the view onto a target from its printed yaw and pitch, once the recoil has settled.
        /// </summary>
        protected void Aim(string target)
        {
            Do("wait 1");
            (float yaw, float pitch) = Angles(target) ?? throw new Exception(target + " is not in view:\n" + Screen);
            Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1}", yaw, pitch), "wait 0.5");
        }

        protected string Fire()
        {
            return Do("click GameManager.OnFireDown", "click GameManager.OnFireUp");
        }

        protected string Shoot(string target)
        {
            Aim(target);
            return Fire();
        }

        /// <summary>
        /// Level 3's first round after FlipTarget1: the other flip targets and a random target that shows,
        /// which makes the four hits that open round 2.
        /// </summary>
        protected void FinishFlipRound()
        {
            Shoot("FlipTarget2");
            Shoot("FlipTarget3");
            Do("wait 2");
            Shoot(ShownRandomTarget());
            Do("wait 0.5");
        }

        protected string ShownRandomTarget()
        {
            return Regex.Match(Screen, @"target (RandomTarget\d)").Groups[1].Value;
        }

        /// <summary>
        /// The yaw and pitch printed for a target in view, or null when it is not in view.
        /// </summary>
        protected (float, float)? Angles(string target)
        {
            Match match = Regex.Match(Screen, "target " + target + @" \(\w+\) yaw (\S+) pitch (\S+)");
            return match.Success ? (float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)) : null;
        }

        /// <summary>
        /// The first active scene object of that name, or a copy of a prefab of that name.
        /// </summary>
        protected static GameObject Named(string name)
        {
            return EngineHost.SceneObjects.FirstOrDefault(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));
        }

        /// <summary>
        /// Yaw and pitch of the player's view in whole degrees, right and up positive.
        /// </summary>
        protected static (float, float) View()
        {
            Vector3 forward = Find<MouseLook>().transform.forward;
            return (MathF.Round(MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg), MathF.Round(MathF.Asin(forward.y) * Mathf.Rad2Deg));
        }

        /// <summary>
        /// Sets a serialized field as the scene loader would, for a case that the start's scene does not hold.
        /// </summary>
        protected static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public void Dispose()
        {
            m_Game?.Quit();
            if (Directory.Exists(m_DataPath))
            {
                Directory.Delete(m_DataPath, true);
            }
        }
    }
}
