/*
 * Drives an NGUI prompt for a timed tap. A press on the target sprite sends one hero operation per
 * press. SetState runs each phase: Run shrinks the outer ring and flashes the sprites on the beat,
 * Injure flashes once and makes the hero jump, and ReSet stops the tween and detaches the prompt.
 */
using UnityEngine;
using System.Collections;

public class QTEJumpUp : MonoBehaviour
{
    public float Duration = 0.1f;
    public UISprite SpriteTarget;
    public UISprite SpriteStartLoop;
    public EnumActorState State;
    public Transform CacheTransform;
    public float OneBeatTime;
    public UIButton ButtonTarget;
	public bool TouchDown;
	
	public int blinkCount;

    void Awake()
    {
        CacheTransform = gameObject.transform;
    }

    void OnClickTarget()
    {
       
    }

    public void Init()
    {
        SpriteStartLoop.transform.localScale = Vector3.one;
    }

    public void Update()
    {
		// Checks the mouse and the first touch. TouchDown latches the press, so holding down does
		// not send DoHeroOperate again each frame. The latch clears when the mouse button is
		// released or the touch ends.
		if (UICamera.GetMouse(0).pressed == SpriteTarget.gameObject || (UICamera.GetTouch(0,false) != null && 
            (UICamera.GetTouch(0, false).pressed == SpriteTarget.gameObject)))
        {
		       if (!TouchDown)
            {
                
                BattleController.GetSingleton().DoHeroOperate(BeatType.Any, true);
                TouchDown = true;
            }
		}
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            TouchDown = false;
        }
    }

    public void SetState(EnumActorState state, float duration = 0, float oneBeatTime = 0)
    {
        State = state;
        OneBeatTime = oneBeatTime;
        switch(state)
        {
            case EnumActorState.Injure:
                StartCoroutine(TwinkleTarget());
                OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Jump);
                CameraManager.GetSingleton().SetCameraMove();
                break;
            case EnumActorState.ReSet:
                iTween.Stop(SpriteStartLoop.gameObject);
                CacheTransform.parent = null;
                break;
            case EnumActorState.Run:
                SpriteStartLoop.transform.localScale = Vector3.one;
                // The ring shrinks from full size to 0.2 over duration seconds, at a steady rate.
                iTween.ScaleTo(SpriteStartLoop.gameObject,
                   iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", duration, "easeType", "linear"));
                
                StartCoroutine(ShowTwinkle());
                break;
        }
    }
	
	
	 /// <summary>
	 /// blinkCount is checked before each wait. Starting from 0, the sprites flash after one, two
	 /// and three beats. The count then reaches 3, is reset to 0, and the coroutine ends. If
	 /// OneBeatTime is 0, the flashes come about one frame apart.
	 /// </summary>
	 public IEnumerator ShowTwinkle()
     {
		while(true)
		{
			
			 if(blinkCount > 2)
			{
				blinkCount = 0;
				yield break;
			}
		   yield return new WaitForSeconds(OneBeatTime);
			 blinkCount++;

			
		    StartCoroutine(TwinkleTarget());
		    StartCoroutine(TwinkleTargetLoop());
		}
		 
        
    }
	
	
    /// <summary>
    /// Shows the pressed frame for Duration seconds, then restores the idle frame.
    /// </summary>
    public IEnumerator TwinkleTarget()
    {
        SpriteTarget.spriteName = "QTE_02";
       yield return new WaitForSeconds(Duration);
        SpriteTarget.spriteName = "QTE_01";
    }

    /// <summary>
    /// Does the same for the ring sprite, using its own pair of frames.
    /// </summary>
    public IEnumerator TwinkleTargetLoop()
    {
        SpriteStartLoop.spriteName = "QTE_04";
      yield return new WaitForSeconds(Duration);
        SpriteStartLoop.spriteName = "QTE_03";
    }
}
