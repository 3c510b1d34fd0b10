using AldeRa.BottleShoot.Screen;
using AldeRa.BottleShoot.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace BottleShoot.Example
{
    /// <summary>
    /// Does Unity's part for a player at a terminal: runs frames of 1/30 s, turns typed commands into
    /// button clicks, keys, drags, slider moves and store purchases, and prints the screen after each.
    /// </summary>
    public class GameConsole
    {
        public const float FrameTime = 1f / 30f;

        private static readonly string[] TargetTags = { Tag.PROPS, Tag.PROP_BONUS, Tag.PROP_TARGET, Tag.CEMENT, Tag.WOOD, Tag.METAL, Tag.GROUND };

        /// <summary>
        /// Loads the scene of a level (null: the highest unlocked) with its saved data in dataPath (null:
        /// the default folder), and runs its first two frames: Start runs in the first, and what it shows
        /// without delay appears in the second.
        /// </summary>
        public GameConsole(int? level, string dataPath)
        {
            if (dataPath != null)
            {
                EngineHost.SetDataPath(dataPath);
            }
            GameScene.Load(level);
            EngineHost.Frame();
            EngineHost.Frame();
        }

        /// <summary>
        /// Runs one command and returns what the screen shows after it, or one line saying what was wrong
        /// with the command.
        /// </summary>
        public string Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string error = words.Length == 0 ? "empty command" : Run(words);
            return error != null ? error + Environment.NewLine : Print();
        }

        public void Quit()
        {
            EngineHost.Unload();
        }

        private static string Run(string[] words)
        {
            switch (words[0])
            {
                case "wait" when words.Length == 2 && TryNumber(words[1], out float seconds):
                    for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                    {
                        EngineHost.Frame();
                    }
                    return null;
                case "click" when words.Length >= 2:
                    return Click(words[1], words.Length > 2 ? words[2] : null);
                case "key" when words.Length == 3 && Enum.TryParse(words[1], out KeyCode key) && (words[2] == "down" || words[2] == "up"):
                    EngineHost.SetKey(key, words[2] == "down");
                    break;
                case "drag" when words.Length == 3 && TryNumber(words[1], out float dx) && TryNumber(words[2], out float dy):
                    // The look pad reports the drag on these axes, as the scene's touch pad is set up.
                    CrossPlatformInputManager.SetAxis("Mouse XX", dx);
                    CrossPlatformInputManager.SetAxis("Mouse YY", dy);
                    break;
                case "slide" when words.Length == 2 && TryNumber(words[1], out float value):
                    Slider slider = Visible<Slider>().FirstOrDefault();
                    if (slider == null)
                    {
                        return "no slider on screen";
                    }
                    slider.value = value;
                    break;
                case "buy" when words.Length == 2:
                    InAppPurchase.Instance.OnPurchaseClicked(new InAppProduct { itemId = words[1] });
                    break;
                default:
                    return "unknown command: " + string.Join(" ", words);
            }
            EngineHost.Frame();
            return null;
        }

        /// <summary>
        /// A button press: the public method of the active component of that type, called in the next frame
        /// after its Start messages and before its Update, as Unity's event system does; a second frame lets what
        /// the press started with a yield show.
        /// </summary>
        private static string Click(string target, string argument)
        {
            string[] parts = target.Split('.');
            Component component = parts.Length == 2 ? Visible<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]) : null;
            if (component == null)
            {
                return "no active " + parts[0] + " to click";
            }
            MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
            {
                return "no button " + target;
            }
            object value = null;
            if (argument != null)
            {
                Type type = method.GetParameters()[0].ParameterType;
                try
                {
                    value = type.IsEnum ? Enum.Parse(type, argument) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
                {
                    return "bad argument for " + target + ": " + argument;
                }
            }
            EngineHost.Frame(component, method, value);
            EngineHost.Frame();
            return null;
        }

        /// <summary>
        /// The active screens, the visible images, the crosshair's size, the visible texts and sliders, the targets in view with their yaw and pitch
        /// from the camera in degrees (right and up positive), and the engine log since the last print.
        /// </summary>
        public static string Print()
        {
            var screen = new StringBuilder();
            screen.AppendLine("screens: " + string.Join(", ", Visible<ScreenBase>().Select(Describe)));
            screen.AppendLine("images: " + string.Join(", ", Visible<Image>().Select(image => image.name)));
            foreach (CrossHair crossHair in Visible<CrossHair>())
            {
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} size: {1:0}", crossHair.name, crossHair.GetComponent<RectTransform>().sizeDelta.x));
            }
            foreach (Text text in Visible<Text>())
            {
                screen.AppendLine(text.name + ": " + text.text);
            }
            foreach (Slider slider in Visible<Slider>())
            {
                screen.AppendLine(slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Camera camera = Camera.main;
            foreach (Renderer renderer in Visible<Renderer>().Where(r => r.isVisible && TargetTags.Contains(r.tag)))
            {
                Vector3 direction = renderer.transform.position - camera.transform.position;
                float x = Vector3.Dot(direction, camera.transform.right);
                float y = Vector3.Dot(direction, camera.transform.up);
                float z = Vector3.Dot(direction, camera.transform.forward);
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "target {0} ({1}) yaw {2:0.0} pitch {3:0.0}", renderer.name, renderer.tag,
                    Degrees(MathF.Atan2(x, z)), Degrees(MathF.Atan2(y, MathF.Sqrt(x * x + z * z)))));
            }
            foreach (string line in EngineHost.ReadLog())
            {
                screen.AppendLine("> " + line);
            }
            return screen.ToString();
        }

        /// <summary>
        /// Radians in degrees to one decimal, with no negative zero.
        /// </summary>
        private static float Degrees(float radians)
        {
            return MathF.Round(radians * Mathf.Rad2Deg, 1) + 0f;
        }

        private static string Describe(ScreenBase screen)
        {
            CanvasGroup group = screen.GetComponent<CanvasGroup>();
            return group == null ? screen.GetType().Name : string.Format(CultureInfo.InvariantCulture, "{0} (alpha {1:0.00})", screen.GetType().Name, group.alpha);
        }

        /// <summary>
        /// Enabled components of type T on the scene's active objects, in the scene's order.
        /// </summary>
        public static IEnumerable<T> Visible<T>() where T : Component
        {
            return EngineHost.SceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>())
                .Where(c => !(c is Behaviour behaviour) || behaviour.enabled);
        }

        private static bool TryNumber(string word, out float number)
        {
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
