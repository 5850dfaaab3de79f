/*
 * Drives a tip indicator whose visibility is set from saved player flags each time it is enabled,
 * and which can be dimmed and frozen while locked.
 */
using UnityEngine;

public class TipsItem : MonoBehaviour
{
    public TIPS_TYPE TipsType;

    public tk2dSprite Sprite;
    public tk2dSpriteAnimator SpriteAnimator;

    public bool Avaliable;
	// Use this for initialization
	void Start ()
    {
	}

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Only the infinite level and music bank types change visibility here; any other type
        // keeps its current active state.
        if (TipsType == TIPS_TYPE.INFINITE_LEVEL)
        {
            PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
            if (data.TipsInfiniteLevelFlag)
            {
                Close();
            }
            else
            {
                Open();
            }
        }
        else if (TipsType == TIPS_TYPE.MUSIC_BANK)
        {
            if (ProxyManager.playerDataProxy.UnlockNewMusic == 1)
            {
                Open();
            }
            else
            {
                Close();
            }
        }
    }

    public void Lock()
    {
        Avaliable = false;
        // A black tint plus a stopped animator give the locked look; UnLock restores white and the
        // animation.
        Sprite.color = Color.black;
        SpriteAnimator.enabled = false;

    }

    public void UnLock()
    {
        Avaliable = true;
        Sprite.color = Color.white;
        SpriteAnimator.enabled = true;
    }
}
