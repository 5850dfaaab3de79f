/*
 * Moves a dropped item in an arc: DropStart sets the launch speeds and the ground level, then a
 * caller steps UpdateMove each frame until it returns false. Horizontal speed slows to zero, while
 * the item falls under gravity and bounces off the ground a few times before it stops.
 */
using UnityEngine;

public class ItemMover : MonoBehaviour
{
    private Vector2 mspeed;
    private Vector2 macc;
    /// <summary>
    /// Counts the bounces left; UpdateMove decrements it on each ground hit and stops once it drops
    /// below zero, so there are at most three hits.
    /// </summary>
    private int popCounter = 2;
    public float startSpeedMaxX = 15.0f;
    public float startSpeedMaxAcc = -2.0f;
    public float gravity = -15.0f;
    public float startSpeedMaxY = 10.0f;
    public float speedReduceY = 0.3f;
    public float mass = 5;
    public Transform mCachedTransform;
    private float mgroundY;
    // Use this for initialization
    void Start()
    {
        mCachedTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DropStart(int index, float groundY)
    {
        mspeed.x = startSpeedMaxX + index;
        macc.x = startSpeedMaxAcc;
        mspeed.y = startSpeedMaxY;
        macc.y = gravity;
        mgroundY = groundY;
        popCounter = 2;
    }

    public bool UpdateMove()
    {
        float speedNext = mspeed.x + Time.deltaTime * macc.x;
        // Uses the average of the old and new speed for the distance, plus a constant 2 units per
        // second.
        float deltaX = (2 + (mspeed.x + speedNext) / 2) * Time.deltaTime;
        mspeed.x = speedNext;
        if (macc.x * mspeed.x > 0 || popCounter < 0 || mspeed.x <= 0)
        {
            macc.x = 0;
            mspeed.x = 0;
        }
        else
        {
            mCachedTransform.Translate(Vector3.right * deltaX);
        }

        speedNext = mspeed.y + Time.deltaTime * macc.y;
        float deltaY = (mspeed.y + speedNext) / 2 * Time.deltaTime;
        mspeed.y = speedNext;
        mCachedTransform.Translate(Vector3.up * deltaY);
        if (mCachedTransform.position.y < mgroundY)
        {
            mCachedTransform.position = new Vector3(mCachedTransform.position.x, mgroundY, mCachedTransform.position.z);
            // Reverses and damps the vertical speed, then takes mass off its size; e.g. a hit at
            // -12 with defaults gives 8.4, then 3.4, while any result at or under 5 stops the
            // motion.
            mspeed.y = mspeed.y * (speedReduceY - 1.0f);
            popCounter--;
            if (Mathf.Abs(mspeed.y) <= mass)
            {
                mspeed = Vector2.zero;
                macc = Vector2.zero;
                mCachedTransform.position = new Vector3(mCachedTransform.position.x, mgroundY, mCachedTransform.position.z);
                return false;
            }
            mspeed.y = mspeed.y - (mspeed.y > 0 ? 1 : -1) * mass;
        }
        if (popCounter < 0)
        {
            return false;
        }
        return true;
    }
}
