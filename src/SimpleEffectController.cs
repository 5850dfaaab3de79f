/*
 * Keeps a list of SimpleEffect components: effects tagged Fireworks start hidden and are shown
 * together on request, while others are loaded from Resources and removed by tag. OnDestroy
 * destroys the listed components and empties the list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleEffectController : MonoBehaviour
{
    public List<SimpleEffect> SimpleEffectContainer;

    void Awake()
    {
        for (var i = 0; i < SimpleEffectContainer.Count; i++)
        {
            SimpleEffect se = SimpleEffectContainer[i];
            if (se.gameObject.tag == "Fireworks")
            {
                se.gameObject.SetActive(false);
            }
        }

      
    }
    public void ShowFireworks()
    {
        for (var i = 0; i < SimpleEffectContainer.Count; i++)
        {
            SimpleEffect se = SimpleEffectContainer[i];
            if (se.gameObject.tag == "Fireworks")
            {
                se.gameObject.SetActive(true);
                se.SetState(EnumActorState.Action, EnumActorSubState.None);
            }
        }
        // The sound plays once per call, even when no entry is tagged Fireworks.
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Firework", false, false, false, 120);
    }
    public SimpleEffect Add(string effectName)
    {
        // Loads the prefab from Resources/Actor/Effects by name and instantiates it at the scene
        // root, where localPosition zero is the world origin.
        GameObject effectObj = Instantiate(Resources.Load("Actor/Effects/" + effectName)) as GameObject;
        effectObj.transform.localPosition = Vector3.zero;
        SimpleEffect se = effectObj.GetComponent<SimpleEffect>();
        SimpleEffectContainer.Add(se);
        return se;
    }

    public void Remove(string tag)
    {
        for (var i = 0; i < SimpleEffectContainer.Count; i++)
        {
            SimpleEffect se = SimpleEffectContainer[i];
            if (se.tag == tag)
            {
                SimpleEffectContainer.Remove(se);
                Destroy(se.gameObject);
                // Removing shifts the next entry down to index i, so i is stepped back to examine
                // it rather than skip it.
                i--;
            }
        }
    }

    void OnDestroy()
    {
        for (var i = 0; i < SimpleEffectContainer.Count; i++)
        {
            SimpleEffect se = SimpleEffectContainer[i];
            Destroy(se);
        }
        SimpleEffectContainer.Clear();
    }

}
