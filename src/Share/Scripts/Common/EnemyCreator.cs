/*
 * Caches its transform and holds a monster type and a speed for an enemy object; callers move it
 * with SetPositon and store a speed with SetSpeed.
 */
using UnityEngine;
using Game.Battle;

public class EnemyCreator : MonoBehaviour
{
    Transform mCachedTransform;
    public MonsterType mGenerateType;

    float mSpeed = 0.0f;

    void Awake()
    {
        // SetPositon writes through this cache, so Awake must have run before it is called.
        mCachedTransform = transform;
    }

	public void SetPositon (Vector3 pos) 
    {
        mCachedTransform.position = pos;
	}

    public void SetSpeed(float speedX)
    {
        mSpeed = speedX;
    }
	
	// Update is called once per frame
	void Update () {	
	
	}

    public void GenerateEnemy()
    {
        
    }


}
