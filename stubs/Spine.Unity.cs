// Stand-in for the Spine runtime (Spine, Spine.Unity), which no registry serves: only the members that
// src/ and host/ call. It keeps the skeleton's current animation and skin and draws nothing.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        internal string animation;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            animation = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object { }

    public class SkeletonGraphic : Behaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                    Initialize(false);
                return state;
            }
        }

        /// <summary>
        /// Builds the skeleton; with overwrite a fresh AnimationState starts on startingAnimation.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
                return;
            state = new AnimationState();
            state.SetAnimation(0, startingAnimation, startingLoop);
        }
    }
}
