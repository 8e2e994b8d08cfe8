// Stand-in for the Unity player, the host program that runs the game: it keeps the build list and the
// assets that the host registers, runs the frame loop, reads typed commands (mouse, keys, frames) and prints
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        public static TextWriter Out { get => Engine.Out; set => Engine.Out = value; }
        public static bool Quitting => Engine.quit;

        /// Adds a level to the build list; build makes its objects and sets their inspector values.
        public static void AddLevel(int index, string name, Action build) => Engine.levels[index] = Tuple.Create(name, build);
        public static void AddAsset(string path, Object asset) => Engine.assets[path] = asset;

        /// Builds a prefab: an object kept outside the scene for Resources.Load and Instantiate.
        public static GameObject AddPrefab(string path, Func<GameObject> build)
        {
            Engine.buildingAsset = true;
            try
            {
                GameObject g = build();
                Engine.assets[path] = g;
                return g;
            }
            finally { Engine.buildingAsset = false; }
        }

        /// Starts afresh: prefs from the file (none when null), no scene, the first level loaded.
        public static void Start(string prefsFile, int level)
        {
            PlayerPrefs.Open(prefsFile);
            Engine.quit = false;
            Engine.pendingLevel = null;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.frameCount = 0;
            Random.seed = 12345;
            QualitySettings.SetQualityLevel(3);
            Input.EndFrame();
            Array.Clear(Input.held, 0, 3);
            Engine.LoadLevel(level);
        }

        public static void Frame()
        {
            Engine.Frame();
            Input.EndFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.quit; i++) Frame();
        }

        public static void Run(TextReader input)
        {
            string line;
            while (!Engine.quit && (line = input.ReadLine()) != null) Command(line);
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static void MoveTo(Vector2 to)
        {
            Input.move = to - Input.pointer;
            Input.pointer = to;
        }

        /// Runs one typed command; false when the player has ended.
        public static bool Command(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return !Engine.quit;
            try
            {
                switch (w[0])
                {
                    case "frames": Frames(int.Parse(w[1])); break;
                    case "wait": Frames((int)Math.Ceiling(Number(w[1]) / 0.02f - 1e-3f)); break;
                    case "mouse": MoveTo(new Vector2(Number(w[1]), Number(w[2]))); Frame(); break;
                    case "aim": MoveTo(ScreenPoint(new Vector3(Number(w[1]), Number(w[2]), Number(w[3])))); Frame(); break;
                    case "click":
                        if (w.Length > 2) MoveTo(new Vector2(Number(w[1]), Number(w[2])));
                        Frame();
                        Input.held[0] = true;
                        Frame();
                        Input.held[0] = false;
                        Input.released[0] = true;
                        Frame();
                        break;
                    case "down": Input.held[int.Parse(w[1])] = true; Frame(); break;
                    case "up": Input.held[int.Parse(w[1])] = false; Input.released[int.Parse(w[1])] = true; Frame(); break;
                    case "scroll": Input.wheel = Number(w[1]) * 0.1f; Frame(); break;
                    case "key":
                        KeyCode k = Input.Key(w.Length > 1 ? w[1] : "");
                        if (k == KeyCode.None) { Out.WriteLine("unknown key " + (w.Length > 1 ? w[1] : "")); break; }
                        Input.keysUp.Add(k);
                        Frame();
                        break;
                    case "screen": Out.Write(ScreenDump()); break;
                    case "quit": Engine.quit = true; break;
                    default: Out.WriteLine("unknown command " + w[0] + " (frames N, wait S, mouse X Y, aim X Y Z, click [X Y], down B, up B, scroll D, key NAME, screen, quit)"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Out.WriteLine("bad command: " + line.Trim());
            }
            return !Engine.quit;
        }

        /// The GUI point (y down) where a world position shows, through the main camera.
        static Vector2 ScreenPoint(Vector3 world)
        {
            Camera cam = Camera.main;
            if (cam == null) return Input.pointer;
            Vector3 p = cam.WorldToScreenPoint(world);
            return new Vector2(p.x, Screen.height - p.y);
        }

        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        /// The level, every GUI element of the last frame in draw order, then what each object shows.
        public static string ScreenDump()
        {
            var s = new StringBuilder();
            s.AppendLine("level " + Application.loadedLevelName + " (" + Application.loadedLevel + ")");
            foreach (string d in GUI.drawn) s.AppendLine("  " + d);
            Camera cam = Camera.main;
            foreach (GameObject g in Engine.Scene.Where(g => g.activeInHierarchy).ToList())
            {
                var shows = new List<string>();
                Renderer r = g.GetComponent<Renderer>();
                if (r != null && r.enabled)
                {
                    if (r is LineRenderer line) { if (line.positions.Length > 0) shows.Add("line " + string.Join(" ", line.positions.Select(p => p.ToString()))); }
                    else if (r.sharedMaterial != null) shows.Add("color " + r.sharedMaterial.color);
                }
                Light light = g.GetComponent<Light>();
                if (light != null && light.enabled) shows.Add("light " + F(light.intensity));
                Projector proj = g.GetComponent<Projector>();
                if (proj != null && proj.enabled) shows.Add("projector " + F(proj.orthographicSize));
                Animation anim = g.GetComponent<Animation>();
                if (anim != null && anim.enabled) shows.Add(anim.playing == null ? "still" : "anim " + anim.playing.name + " " + F(anim.playing.time));
                ParticleEmitter pe = g.GetComponent<ParticleEmitter>();
                if (pe != null && pe.enabled) shows.Add((pe.emit ? "emitting " : "not emitting ") + pe.particleCount + " particles");
                if (shows.Count == 0) continue;
                Vector3 pos = g.transform.position;
                string at = "";
                if (cam != null)
                {
                    Vector3 sp = cam.WorldToScreenPoint(pos);
                    at = sp.z <= 0f ? " behind the camera" : " screen (" + F(sp.x) + ", " + F(Screen.height - sp.y) + ")";
                }
                s.AppendLine("  " + g.name + " [" + g.tag + "] at " + pos + " y " + F(g.transform.eulerAngles.y) + at + ": " + string.Join(", ", shows));
            }
            return s.ToString();
        }
    }
}
