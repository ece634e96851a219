// Stand-in for the engine's built-in components (UnityEngine): state only, nothing is drawn or
// heard; sounds print a console line, clips send their events, agents walk straight, triggers fire.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour { public Color backgroundColor; }
    public class Light : Behaviour { public float intensity = 1f; }
    public class Material : Object { }
    public class MeshRenderer : Component { public Material material; }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Clear also marks the system stopped here; in Unity, Clear only removes the particles,
        /// and a playing system keeps playing.
        /// </summary>
        public void Clear() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The position is set at once; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public static class AudioListener { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// Prints "sound: <object name>" while the listener's volume is above 0.
        public void Play()
        {
            // isPlaying stays true until Stop, even with no clip; in Unity it turns false once the
            // clip has ended.
            isPlaying = true;
            if (AudioListener.volume > 0) Console.WriteLine("sound: " + name);
        }

        public void Stop() { isPlaying = false; }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> _Events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { _Events.Add(e); }
    }

    /// What Animator and Animation share: the named clip plays while the object is active, and each
    /// event whose time it passes is sent to the object's scripts.
    public abstract class ClipPlayer : Behaviour
    {
        internal AnimationClip _Current;
        float _Time;

        protected void PlayClip(AnimationClip clip)
        {
            _Current = clip;
            _Time = -1e-4f;
        }

        internal void Advance()
        {
            if (!enabled || _Current == null) return;
            float from = _Time;
            _Time += Time.deltaTime * Speed;
            AnimationClip clip = _Current;
            foreach (var e in clip._Events.Where(e => e.time > from && e.time <= _Time).ToList())
                if (_Current == clip) gameObject.SendMessage(e.functionName);
            if (_Current == clip && _Time >= clip.length) _Current = null;
        }

        protected virtual float Speed => 1f;
    }

    public class Animator : ClipPlayer
    {
        public float speed = 1f;
        public AnimationClip[] clips = new AnimationClip[0];
        protected override float Speed => speed;
        public void Play(string stateName) { PlayClip(clips.FirstOrDefault(c => c.name == stateName)); }
        /// <summary>
        /// The trigger name is played as a clip name; Unity instead sets a trigger parameter and
        /// leaves the change of state to the controller's transitions.
        /// </summary>
        public void SetTrigger(string name) { Play(name); }
    }

    public class Animation : ClipPlayer
    {
        public AnimationClip clip;
        public void Play() { PlayClip(clip); }
    }

    public class Collider : Component
    {
        bool _Enabled = true;
        public bool isTrigger;
        public bool enabled
        {
            get => _Enabled;
            set { _Enabled = value; if (!value) Physics.Forget(this); }
        }

        internal override void OnDeactivate() => Physics.Forget(this);

        protected virtual (Vector3 center, Vector3 half) Box => (Vector3.zero, Vector3.zero);

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var (center, half) = Box;
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
            Vector3 h = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
            return (c - h, c + h);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        protected override (Vector3, Vector3) Box => (center, size / 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        protected override (Vector3, Vector3) Box => (center, new Vector3(radius, Math.Max(height / 2, radius), radius));
    }

    /// Trigger physics: a pair of enabled colliders on active objects, one a trigger, whose world
    /// boxes overlap gets OnTriggerEnter on its first frame and OnTriggerExit on the first frame after.
    static class Physics
    {
        static HashSet<(Collider, Collider)> _Touching = new HashSet<(Collider, Collider)>();

        internal static void Forget(Collider c) => _Touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c);
        internal static void Clear() => _Touching.Clear();

        internal static void Step(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            var boxes = colliders.Select(c => c.Bounds()).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    // No Rigidbody is needed for a trigger pair here, unlike Unity, where one of
                    // the two objects must have one.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject
                        && a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                        && a.min.z <= b.max.z && b.min.z <= a.max.z)
                        now.Add((colliders[i], colliders[j]));
                }
            foreach (var p in _Touching.Where(p => !now.Contains(p)).ToList()) Send(p, "OnTriggerExit");
            foreach (var p in now.Where(p => !_Touching.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
            _Touching = now;
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
                if (self && other && self.gameObject.activeInHierarchy)
                    foreach (var mb in self.gameObject._Components.OfType<MonoBehaviour>().ToList())
                        Engine.Call(mb, message, other);
        }
    }

    /// Walks straight toward its destination at speed, facing the way it goes; no navmesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 _Destination;
        bool _HasPath, _Stopped;

        public float remainingDistance
        {
            get
            {
                if (!_HasPath) return 0;
                Vector3 d = _Destination - transform.position;
                return (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            }
        }

        public bool SetDestination(Vector3 target)
        {
            _Destination = target;
            _HasPath = true;
            // Always true; Unity returns false when the path request fails, for instance when the
            // agent is off the navmesh.
            return true;
        }

        /// A stopped agent stays stopped until Resume, or until it is deactivated.
        public void Stop() { _Stopped = true; }

        public void Resume() { _Stopped = false; }

        internal override void OnDeactivate() { _Stopped = false; }

        internal void Move()
        {
            if (!enabled || _Stopped || !_HasPath) return;
            Vector3 pos = transform.position, d = _Destination - pos;
            d.y = 0;
            float left = d.magnitude, step = speed * Time.deltaTime;
            if (left < 1e-4f) return;
            transform.rotation = Quaternion.LookRotation(d);
            transform.position = step >= left ? new Vector3(_Destination.x, pos.y, _Destination.z) : pos + d / left * step;
        }
    }
}
