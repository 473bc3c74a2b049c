// Stand-in for the Spine runtime: no skeleton data, so each animation lasts a set time and then raises
// Complete, once, or each time round when it loops. Nothing is drawn.
using System;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation;
        public bool Loop;
        public float TrackTime;
    }

    public class AnimationState
    {
        public const float Duration = 1;
        public event Action<TrackEntry> Complete;
        public TrackEntry current;

        /// <summary>
        /// trackIndex is ignored and only one entry is kept, whereas Spine keeps a separate entry
        /// for each track.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => current = new TrackEntry { Animation = animationName, Loop = loop };
        public void ClearTracks() => current = null;

        public void Update(float delta)
        {
            TrackEntry entry = current;
            if (entry == null) return;
            entry.TrackTime += delta;
            if (entry.TrackTime < Duration) return;
            // A finished non-looping entry leaves the track here, whereas Spine keeps applying it,
            // holding its last frame.
            if (entry.Loop) entry.TrackTime -= Duration;
            else current = null;
            Complete?.Invoke(entry);
        }
    }

    public class Skeleton
    {
        public Color color = Color.white;
        public void SetColor(Color color) => this.color = color;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();
        public Skeleton skeleton = new Skeleton();
        public string initialSkinName;

        public AnimationState AnimationState => state;
        public void ClearState() => state.ClearTracks();
        public void Update(float deltaTime) => state.Update(deltaTime);
        void Update() => Update(Time.deltaTime);
    }
}
