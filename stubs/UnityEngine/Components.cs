// Stand-in for the Unity engine's built-in components (not the real engine): the renderer is not
// rebuilt, so these hold the state the scripts set and the start prints; sound plays as a printed line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TrailRenderer : Behaviour
    {
        public int sortingOrder;
        public float time = 1;
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        public float depth;
    }

    public class Mesh : Object
    {
        public int[] triangles = new int[0];
        public Vector3[] vertices = new Vector3[0];
        public int vertexCount { get { return vertices.Length; } }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh = new Mesh();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Where played sounds are printed; the start sets it.</summary>
        public static TextWriter Out = TextWriter.Null;
        public AudioClip clip;
        public bool playOnAwake = true, loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) Out.WriteLine("music: " + clip.name + " (volume " + volume.ToString("0.00") + ")");
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Out.WriteLine("sound: " + clip.name + " (volume " + volume.ToString("0.00") + ")");
        }
    }

    /// <summary>Plays a named clip for its length (the clips of a view: "name:seconds;…", 1 s when not given).</summary>
    public class Animation : Behaviour
    {
        public string clips = "";
        float endsAt = -1;
        public string playing { get; private set; }
        public bool isPlaying { get { return Time.time < endsAt; } }
        public bool Play(string animation)
        {
            float length = 1;
            foreach (var c in clips.Split(';'))
            {
                var p = c.Split(':');
                if (p[0] == animation && p.Length > 1) length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            playing = animation;
            endsAt = Time.time + length;
            return true;
        }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }

    /// <summary>Immediate-mode labels: collected each frame for the start to print.</summary>
    public static class GUI
    {
        public static readonly List<string> lines = new List<string>();
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) { lines.Add(text); }
    }

    public static class GUILayout
    {
        internal static int line;
        public static void Label(string text, params object[] options) { GUI.lines.Add(text); line++; }
    }
}
