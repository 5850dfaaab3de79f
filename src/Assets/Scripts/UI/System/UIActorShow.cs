/*
 * Creates an actor under actorAnchor for display, keeps its animation controller, disables the
 * Actor component and moves each direct child of its transform to layer 15.
 */
using UnityEngine;

public class UIActorShow : MonoBehaviour
{
    AnimationController controller;
    public Transform actorAnchor;

    public void GenerateActor(ActorType type,string resName)
    {
        Actor a = Actor.CreateActor(type, resName, actorAnchor);
        controller = a.mAnimation;
        a.enabled = false;
        for (int i = 0; i < a.mCachedTransform.childCount; i++)
        {
            a.mCachedTransform.GetChild(i).gameObject.layer = 15;
        }
    }
}
