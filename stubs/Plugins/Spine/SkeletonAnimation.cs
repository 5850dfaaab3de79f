// Stand-in for spine-unity's components (SkeletonRenderer, SkeletonAnimation, SkeletonUtility, SkeletonDataAsset): the skeleton's data comes from a text file loaded through Resources.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        // Resources path of the skeleton's data text (format: SkeletonData.Parse); empty: default durations, one root slot
        public string skeletonDataName;

        Skeleton mSkeleton;
        SkeletonData mSkeletonData;

        protected SkeletonData SkeletonData
        {
            get
            {
                if (mSkeletonData == null)
                {
                    TextAsset text = string.IsNullOrEmpty(skeletonDataName) ? null : Resources.Load<TextAsset>(skeletonDataName);
                    if (text == null && !string.IsNullOrEmpty(skeletonDataName))
                    {
                        Debug.LogWarning("Spine data not found: " + skeletonDataName);
                    }
                    mSkeletonData = SkeletonData.Parse(text == null ? null : text.text);
                }
                return mSkeletonData;
            }
        }

        public Skeleton skeleton
        {
            get { return mSkeleton ?? (mSkeleton = new Skeleton(SkeletonData)); }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        AnimationState mState;

        public AnimationState state
        {
            get { return mState ?? (mState = new AnimationState(new AnimationStateData(SkeletonData))); }
        }

        /// <summary>
        /// Only advances the state by the scaled frame time. spine-unity's SkeletonAnimation also
        /// applies the state to the skeleton and updates its world transforms each frame.
        /// </summary>
        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    [RequireComponent(typeof(SkeletonAnimation))]
    public class SkeletonUtility : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;

        void Awake()
        {
            if (skeletonRenderer == null)
            {
                skeletonRenderer = GetComponent<SkeletonRenderer>();
            }
        }
    }
}
