// Stand-in for the Unity engine (UnityEngine): values, physics, input, saved settings, scene
// loading and the immediate GUI. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt(Dot(a - b, a - b));
        }
    }

    /// <summary>
    /// Holds Euler angles only.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Driver.keys.Contains(key);
        }
    }

    /// <summary>
    /// Saved to PlayerPrefs.txt in the working folder, so values outlive a run.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                return values ??= File.Exists(FileName)
                    ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes the whole file on every call in this stub, while Unity keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        /// <summary>
        /// Only prints the address in this stub; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        internal static Collider[] Active()
        {
            return Driver.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().ToArray();
        }

        /// <summary>
        /// The nearest active collider that the segment enters.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            Vector3 d = end - start;
            foreach (Collider collider in Active())
            {
                // Each collider is taken as a sphere of its radius around its transform's
                // position, unlike Unity, which tests the collider's real shape.
                Vector3 f = start - collider.transform.position;
                float a = Vector3.Dot(d, d), b = 2 * Vector3.Dot(f, d);
                float disc = b * b - 4 * a * (Vector3.Dot(f, f) - collider.radius * collider.radius);
                float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
                if (disc >= 0 && t >= 0 && t <= 1 && t < nearest)
                {
                    nearest = t;
                    hitInfo.transform = collider.transform;
                    hitInfo.point = start + d * t;
                }
            }
            return hitInfo.transform != null;
        }
    }

    /// <summary>
    /// Keeps what the last OnGUI drew in Driver.Gui; a button returns true once after Driver.Click.
    /// </summary>
    public static class GUILayout
    {
        public static void Label(string text)
        {
            Driver.Gui.Add(text);
        }

        public static bool Button(string text)
        {
            Driver.Gui.Add("[" + text + "]");
            bool pressed = text == Driver.clicked;
            if (pressed)
            {
                Driver.clicked = null;
            }
            return pressed;
        }

        /// <summary>
        /// Lays nothing out in this stub; Unity places the controls drawn until EndHorizontal side
        /// by side.
        /// </summary>
        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame, through the builder registered with Driver.Register.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Driver.sceneToLoad = sceneName;
        }
    }
}
