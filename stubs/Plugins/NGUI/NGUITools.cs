// Stands in for NGUI's NGUITools and RealTime (unscaled time from the engine).
using UnityEngine;

/// <summary>
/// Re-creates a few NGUITools helpers with plain engine calls; AddChild parents the copy, zeroes
/// its local transform and gives it the parent's layer.
/// </summary>
public static class NGUITools
{
    public static float soundVolume = 1f;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Children leave the parent at once; Destroy itself happens at the end of the frame.
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & (1 << layer)) != 0) return cam;
        }
        return null;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
