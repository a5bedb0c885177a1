// Stand-in for the Unity engine's renderers, texts, sound, animator, resources and scene manager
// (the engine itself is not rebuilt; there is no renderer): they keep the state that Play prints,
// and a sound that starts while not muted prints `sound <clip>` on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class Texture2D : Object { }

    public sealed class TextAsset : Object
    {
        public string text;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool mute;

        void Sound(AudioClip sound)
        {
            if (!mute && enabled && sound != null && gameObject.activeInHierarchy) Host.Out.WriteLine("sound " + sound.name);
        }

        public void Play() { Sound(clip); }
        public void Stop() { }
        public void PlayOneShot(AudioClip sound) { Sound(sound); }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>
    /// The state is the last one entered by Play or by setting the bool of the same name true; when
    /// that bool goes false, the latest bool still true, else the entry state. Clips (for Play: names
    /// with lengths) run in turn while enabled, scaled by speed; the last one's end sends EndMessage.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public float speed = 1;
        public string Entry = "";
        public List<string> Clips = new List<string>();
        public List<float> Lengths = new List<float>();
        public string EndMessage;
        List<string> bools = new List<string>();
        string state;
        int clip;
        float clipTime;

        public bool GetBool(string name) { return bools.Contains(name); }

        public void SetBool(string name, bool value)
        {
            bools.Remove(name);
            if (value)
            {
                bools.Add(name);
                state = name;
            }
            else if (State == name) state = bools.Count > 0 ? bools[bools.Count - 1] : Entry;
        }

        public void Play(string stateName) { state = stateName; }

        string State { get { return state ?? Entry; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = State }; }

        internal override void OnEnabledChanged(bool on) { if (on) Restart(); }

        internal void Restart()
        {
            clip = 0;
            clipTime = 0;
            if (Clips.Count > 0) state = Clips[0];
        }

        internal void Tick(float step)
        {
            if (clip >= Clips.Count) return;
            clipTime += step * speed;
            while (clip < Clips.Count && clipTime >= Lengths[clip])
            {
                clipTime -= Lengths[clip];
                if (clip + 1 < Clips.Count) state = Clips[clip + 1];
                else if (EndMessage != null) gameObject.SendMessage(EndMessage);
                clip++;
            }
        }
    }

    public static class Resources
    {
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A prefab that Play registered, a text file, or a sprite where a placeholder exists.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Host.prefabs.TryGetValue(path, out Object prefab)) return prefab;
            string file = Path.Combine(Folder, path);
            if (File.Exists(file + ".txt") && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".png") && systemTypeInstance.IsAssignableFrom(typeof(Sprite)))
                return new Sprite(Path.GetFileName(path));
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame: every root object not kept goes, and Play composes the scene.</summary>
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(Host.BuildScenes[sceneBuildIndex]); }
        public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }
}
