/*
 * Keeps one scene-wide manager that builds effect prefabs from Resources and hands them out by
 * name. Awake publishes the instance, and OnDestroy clears it and destroys what the manager
 * created. Spawn reuses the name-keyed pool or falls back to CreateNewEffect. The scene effect is
 * a single TextureMover that is built on first request and then driven through its state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特效管理器
/// 初始化场景景特效
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null outside that span and
    /// IsInitialized reports which case holds.
    /// </summary>
    private static EffectManager _instance;

    /// <summary>
    /// Effect对象池
    /// </summary>
    public Dictionary<string, Effect> mEffectPool;

    /// <summary>
    /// 正在使用的特效，现在没有用
    /// </summary>
    public List<Effect> EffectList;

    /// <summary>
    /// 场景动态特效
    /// </summary>
    private TextureMover scenseEffect;

    public IceFreeze FreezeEffect;

    public static EffectManager GetSingleton()
    {

        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        mEffectPool = new Dictionary<string, Effect>();
        EffectList = new List<Effect>();
    }

    void OnDestroy()
    {
        _instance = null;

        if (scenseEffect != null)
            Destroy(scenseEffect.gameObject);

        foreach (Effect effect in mEffectPool.Values)
        {
            Destroy(effect.gameObject);
        }
        mEffectPool.Clear();
    }

    /// <summary>
    /// 创建新的特效
    /// </summary>
    Effect CreateNewEffect(string name)
    {
        var effectObj = Instantiate(Resources.Load("Effect/" + name)) as GameObject; 
        effectObj.transform.localPosition = Vector3.zero;
        effectObj.transform.localScale = Vector3.one;

        var effect = effectObj.GetComponent<Effect>();
        effect.mName = name;

        // Registering under the name makes every later Spawn of that name return this same
        // instance rather than a new copy.
        mEffectPool.Add(name, effect);

        return effect;
    }

    public Effect Spawn(string name)
    {
        if (mEffectPool.ContainsKey(name))
        {
            return mEffectPool[name];
        }
        else
        {
            return CreateNewEffect(name);
        }
    }

    void Update()
    {

    }

    public Effect CreateEffect(string name)
    {
        return null;

    }


    /// <summary>
    /// 创建场景特效
    /// </summary>
    public void CreateScenseEffect(string resource)
    {
        if (scenseEffect == null)
        {
            // Only the first call builds the mover, so later calls ignore their resource argument
            // and the first texture stays in place.
            var go = Instantiate(Resources.Load("Utility/TexutureMove")) as GameObject;
            scenseEffect = go.GetComponent<TextureMover>();

            scenseEffect.player2bg.mainTexture = Resources.Load("TextureMove/" + resource) as Texture;

            go.transform.SetParent(UIManager.GetSingleton().transform);
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to sit at the parent's origin.
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
        }
        scenseEffect.SetMoverState(TextureMoverState.Start);
    }

    public void StopScenseEffect()
    {
        // Only a mover in the Run state is ended, so calling this before the effect runs, or a
        // second time, does nothing.
        if (scenseEffect != null && scenseEffect.state == TextureMoverState.Run)
        {
            scenseEffect.SetMoverState(TextureMoverState.End);
            FMODAudioPlayer.SharedInstance().StopAudioEffect(string.Empty);
        }
    }
}
