// Stand-in for Unity's Animator, Animation (legacy), AnimationClip and AnimationEvent: clips from the host's data play over frames and send their events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// The clip playing on an Animator or Animation: its time, and the events passed as it advances.
    internal sealed class ClipPlayer
    {
        public AnimationClip clip;
        public float t;
        public bool fresh;
        public int plays;

        public void Start(AnimationClip c)
        {
            clip = c;
            t = 0f;
            fresh = true;
            plays++;
        }

        /// Advances dt seconds; false when a non-looping clip has ended.
        public bool Advance(float dt, GameObject go)
        {
            int mine = plays;
            float from = t;
            bool first = fresh;
            fresh = false;
            t += dt;
            for (int lap = 0; lap < 100; lap++)
            {
                float end = Math.Min(t, clip.length);
                foreach (AnimationEvent e in clip.events.ToArray())
                    if ((e.time > from || first && e.time >= from) && e.time <= end)
                    {
                        go.SendMessage(e.functionName);
                        if (plays != mine || go.destroyed) return true;
                    }
                if (t < clip.length) return true;
                if (!clip.loop || clip.length <= 0f) { t = clip.length; return false; }
                t -= clip.length;
                from = 0f;
                first = true;
            }
            return true;
        }
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        /// Value of the "State" integer -> name of the clip it plays.
        public Dictionary<int, string> stateClips = new Dictionary<int, string>();
        public float speed = 1f;
        [NonSerialized] Dictionary<string, object> parameters;
        [NonSerialized] ClipPlayer player;

        Dictionary<string, object> Params { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }

        public void Play(string stateName)
        {
            AnimationClip c = clips.Find(x => x.name == stateName);
            if (c == null) return;
            if (player == null) player = new ClipPlayer();
            player.Start(c);
        }

        public void SetFloat(string name, float value) { Params[name] = value; }
        public void SetBool(string name, bool value) { Params[name] = value; }
        public int GetInteger(string name) { object v; return Params.TryGetValue(name, out v) && v is int i ? i : 0; }

        /// Setting "State" to a mapped value plays that state's clip (unless it is already the one playing).
        public void SetInteger(string name, int value)
        {
            Params[name] = value;
            string clip;
            if (name == "State" && stateClips.TryGetValue(value, out clip) && (player == null || player.clip == null || player.clip.name != clip))
                Play(clip);
        }

        /// With nothing playing yet, or when a clip ends, the clip of the current State plays (Unity's default state).
        internal void Advance()
        {
            if (player != null && player.clip != null && player.Advance(Time.deltaTime * speed, go)) return;
            string clip;
            if (stateClips.TryGetValue(GetInteger("State"), out clip)) Play(clip);
        }
    }

    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] ClipPlayer player;
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public bool IsPlaying(string name) { return playing && player.clip.name == name; }

        public bool Play(string animation)
        {
            AnimationClip c = clips.Find(x => x.name == animation);
            if (c == null) return false;
            if (player == null) player = new ClipPlayer();
            player.Start(c);
            playing = true;
            return true;
        }

        internal void Advance()
        {
            if (playing && !player.Advance(Time.deltaTime, go)) playing = false;
        }
    }

    public static partial class Host
    {
        static readonly List<Behaviour> players = new List<Behaviour>();

        static void Animate()
        {
            foreach (Behaviour b in players.ToArray())
            {
                if (!b.on || b.destroyed) continue;
                if (b is Animator a) a.Advance();
                else ((Animation)b).Advance();
            }
        }
    }
}
