// Stand-in for Unity's scene parts: Transform hierarchy, camera, renderers, animator with clip events,
// audio and particles that play for their length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Rotation in eulerAngles is ignored: points are only scaled and offset, so a child of a
        /// rotated parent sits where it would if the parent were unrotated, unlike Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var d = p - position;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            var world = position;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
            // Only the world position is kept and world scale is not, so reparenting under a
            // scaled parent changes lossyScale, where Unity keeps the world scale as far as it
            // can.
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) Engine.Propagate(go, !was);
        }
        public void SetAsLastSibling() { if (m_parent != null) { m_parent.children.Remove(this); m_parent.children.Add(this); } }
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.children.IndexOf(this); }

        internal void CopyLocal(Transform t)
        {
            localPosition = t.localPosition; localScale = t.localScale; eulerAngles = t.eulerAngles;
            var r = this as RectTransform;
            if (r != null) { r.sizeDelta = ((RectTransform)t).sizeDelta; r.offsetMax = ((RectTransform)t).offsetMax; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get { foreach (var c in Engine.Active<Camera>()) if (c.CompareTag("MainCamera")) return c; return null; }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// rect and pivot are ignored; the sprite only records the texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float end, oneShotEnd;
        public bool isPlaying { get { return (playing && (loop || Time.time < end)) || Time.time < oneShotEnd; } }
        public void Play() { playing = clip != null; end = Time.time + (clip != null ? clip.length : 0); }
        /// <summary>
        /// volumeScale is ignored, since no sound is produced.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null) oneShotEnd = Math.Max(oneShotEnd, Time.time + c.length); }
        public void Stop() { playing = false; oneShotEnd = 0; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
        }
        public float m_duration = 5;
        public bool playOnAwake = true;
        [NonSerialized] float end = -1;
        public MainModule main { get { return new MainModule { ps = this }; } }
        public bool isPlaying { get { return Time.time < end; } }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { end = Time.time + m_duration; }
        public void Stop() { end = -1; }
        internal override void OnActiveChanged(bool on) { if (on && playOnAwake) Play(); else if (!on) Stop(); }
    }

    public struct AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>Plays one clip at a time and sends each of its events to the object's behaviours at its time.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float t;
        [NonSerialized] bool fresh;
        [NonSerialized] int generation;

        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var clip = clips.Find(c => StringToHash(c.name) == stateNameHash);
            if (clip != null && clip == current && float.IsNegativeInfinity(normalizedTime)) return;
            current = clip;
            t = clip == null ? 0 : Math.Max(0, normalizedTime) * clip.length;
            fresh = true;
            generation++;
        }

        internal void Step(float dt)
        {
            if (current == null) return;
            var clip = current; int gen = generation;
            float from = t; bool first = fresh;
            t += dt; fresh = false;
            foreach (var e in clip.events)
                if ((e.time > from || (first && e.time == from)) && e.time <= t)
                {
                    Engine.SendMessage(gameObject, e.functionName);
                    if (gen != generation) return;
                }
            // Each clip stops after one pass; Unity repeats clips set to loop and sends their
            // events again.
            if (t >= clip.length) current = null;
        }
    }
}
