/*
 * Shows the infinite-mode entry as unlocked only when the easy-mode chapter for the infinite
 * cottage id is unlocked, by whitening the sprites, starting the circle animation and showing and
 * unlocking the tip; otherwise the tip is just hidden.
 */
using UnityEngine;

public class InfiniteLevelController : MonoBehaviour
{
    public tk2dSprite mSprite;
    public tk2dSprite CircleSprite;
    public tk2dSpriteAnimator CircleSpriteAnimator;
    public Collider MCollider;

    public TipsItem Tip;

    void Start()
    {
        bool hasUnlock = ProxyManager.cottageGameDataProxy.HasChapterUnlock(DIFFICULTY_MODE.EASY, GameDefine.INFINITE_COTTAGE_ID);

        if (hasUnlock)
        {
            mSprite.color = Color.white;
            CircleSprite.color = Color.white;
            CircleSpriteAnimator.enabled = true;
            Tip.gameObject.SetActive(true);
            Tip.UnLock();
        }
        else
        {
            Tip.gameObject.SetActive(false);
        }
    }

}
