/*
 * Plays a 3-2-1 start countdown with a number sprite and a scale tween, advancing once per
 * real-time second while its owner calls UpdateCountDown each frame. PlayCountDown invokes the
 * begin callback and arms the count. Presetting TimeDelta to 1 makes the first number appear on
 * the very next update. After three numbers, the next tick hides the sprite, disarms the count and
 * invokes the end callback. Both callbacks must be set, through SetCallBackDelegate or the public
 * fields, before PlayCountDown runs, because they are invoked without null checks.
 */
using UnityEngine;
using System.Text;

public class CountDown : MonoBehaviour
{
    public delegate void CallBackBeginDelegate();
    public delegate void CallBackEndDelegate();
    public TweenScale ScaleTweener;
    public UISprite SpriteNumber;
    public StringBuilder NumberBuilder = new StringBuilder();

    float DelayDuration = 0.35f;
    float TimeDelta;
    int testCount = 0;
    bool CountDownFlag = false;
    public CallBackBeginDelegate CallBackBegin;
    public CallBackEndDelegate CallBackEnd;
    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        CallBackEnd = null;
        CallBackBegin = null;
    }

    public void SetCallBackDelegate(CallBackBeginDelegate del1, CallBackEndDelegate del2) {
        CallBackBegin = del1;
        CallBackEnd = del2;
    }

    bool StartPlayCountDown = false;
    float TimeDelta2 = 0f;
    public int CountDownIndex;
    public void UpdateCountDown() {
        // RealTime.deltaTime advances the count by unscaled time, so a paused or slowed game still
        // counts down at one step per second.
        TimeDelta += RealTime.deltaTime;
        TimeDelta2 += RealTime.deltaTime;
        if (TimeDelta >= 1f)
        {
            // Resetting to 0 rather than subtracting 1 drops any overshoot past the second.
            TimeDelta = 0;

            testCount++;

            if (CountDownFlag)
            {
                // Trace: indices 0, 1 and 2 show 3, 2 and 1 on successive ticks; on the fourth
                // tick the index is 3, so the countdown ends and the index returns to 0.
                if (CountDownIndex > 2)
                {
                    CountDownIndex = 0;
                    SpriteNumber.gameObject.SetActive(false);
                    CountDownFlag = false;
                    StartPlayCountDown = false;
                    CallBackEnd();
                }
                else {
                    this.gameObject.SetActive(true);
                    SetCountDownNumber(3-CountDownIndex);
                    SpriteNumber.gameObject.SetActive(true);
                    ScaleTweener.ResetToBeginning();
                    ScaleTweener.PlayForward();
                    CountDownIndex++;
                }
            }            
        }      
    }

    public void SetCountDownNumber(int count) {
        if (count == 3 || count == 2)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/countdown_3&2");
        }
        else if(count == 1)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/countdown_1");
        }
        // The builder is cleared and reused, giving sprite names such as start_3 for a count of 3.
        NumberBuilder.Remove(0, NumberBuilder.Length);
        NumberBuilder.Append("start_").Append(count);
        SpriteNumber.spriteName = NumberBuilder.ToString();
    }

    public void PlayCountDown() {
        CallBackBegin();
        StartPlayCountDown = false;
        CountDownIndex = 0;
        CountDownFlag = true;
        TimeDelta = 1f;
    }
}
