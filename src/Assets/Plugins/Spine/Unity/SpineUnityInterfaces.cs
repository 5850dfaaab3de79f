/*
 * Interfaces through which Spine components expose their Skeleton, SkeletonDataAsset or
 * AnimationState. ISkeletonAnimation also raises bone-update events around its LateUpdate.
 */
namespace Spine.Unity
{
    /// <summary>
    /// Handlers receive the component that raised the event, so one handler can serve several
    /// skeletons.
    /// </summary>
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animatedSkeletonComponent);

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        void LateUpdate();
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }
}
