// Stand-in for Spine's runtime (Spine and Spine.Unity namespaces, plain, no skeleton data): SkeletonAnimation/SkeletonGraphic with an AnimationState that records what plays on each track.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; set; }
        public override string ToString() => Name;
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public TrackEntry Next { get; internal set; }
        /// <summary>
        /// A looping entry never counts as complete here, so it never raises Complete; in Spine,
        /// IsComplete turns true once track time passes the animation's length, and Complete fires
        /// at the end of every loop.
        /// </summary>
        public bool IsComplete => !Loop && TrackTime >= Animation.Duration;
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() { Complete?.Invoke(this); }
        public override string ToString() => Animation == null ? "<none>" : Animation.Name;
    }

    // No skeleton data: every animation name is accepted and lasts DefaultDuration seconds (non-looping ones then complete).
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public static float DefaultDuration = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public float TimeScale { get; set; } = 1f;
        public event TrackEntryDelegate Start, Complete, End;

        TrackEntry Make(int track, string name, bool loop) =>
            new TrackEntry { Animation = new Animation(name, DefaultDuration), Loop = loop };

        /// <summary>
        /// Spine's SetAnimation throws an ArgumentException for a name missing from the skeleton
        /// data; here no name is rejected.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry old = tracks[trackIndex];
            TrackEntry e = Make(trackIndex, animationName, loop);
            tracks[trackIndex] = e;
            if (old != null) End?.Invoke(old);
            Start?.Invoke(e);
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        // Advances every track; a non-looping entry completes after its duration and hands over to the queued one.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null) continue;
                bool wasComplete = e.IsComplete;
                e.TrackTime += delta * e.TimeScale;
                if (!wasComplete && e.IsComplete)
                {
                    e.OnComplete();
                    Complete?.Invoke(e);
                }
                if (e.Next != null && tracks[i] == e && (e.Loop ? e.TrackTime >= e.Animation.Duration : e.IsComplete) && e.TrackTime >= e.Animation.Duration + e.Next.Delay)
                {
                    TrackEntry next = e.Next;
                    tracks[i] = next;
                    End?.Invoke(e);
                    Start?.Invoke(next);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        protected virtual void Update() { AnimationState.Update(Time.deltaTime * timeScale); }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1f;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        protected virtual void Update() { AnimationState.Update(Time.deltaTime * timeScale); }
    }
}
