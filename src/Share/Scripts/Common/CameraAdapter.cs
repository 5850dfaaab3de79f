/*
 * Computes screen-fit scale factors and shares them through static members. Awake compares the
 * device aspect with the 1334x750 reference; AdjustUIPanelSize later updates the UI factor from a
 * panel's measured width.
 */
using UnityEngine;

public class CameraAdapter : MonoBehaviour
{
    public static float standard_width = 1334f;
    public static float standard_height = 750f;

    float device_width = 0f;
    float device_height = 0f;
    public float adjustor = 1.0f;

    private static float _mUIScale = 1f;
    public static float mUIScale 
    {
        // Both factors start at 1, so this stays 1 until Awake or ChangeUIScale runs.
        get { return _mUIScale * _mUIAdjustor; }
    }

    private static float _mAdjustor = 1f;
    public static float mAdjustor
    {
        get { return _mAdjustor; }
    }

    private static float _mUIAdjustor = 1f;

    public static void ChangeUIScale(float width)
    {
        _mUIAdjustor = width / standard_width;
    }

    public static void AdjustUIPanelSize(UIPanel panel)
    {
        if (panel == null)
        {
            return;
        }

        var corners = panel.localCorners;

        // Doubling the left corner's x gives the full width only when the panel is centred on its
        // origin.
        float width = Mathf.Abs(corners[0].x) * 2f;

        ChangeUIScale(width);
    }

    void Awake()
    {
        device_width = Screen.width;
        device_height = Screen.height;

        float standard_aspect = standard_width / standard_height;
        float device_aspect = device_width / device_height;

        // For a 2000x900 screen: 1.778 / 2.222 gives about 0.80.
        adjustor = standard_aspect / device_aspect;

        _mAdjustor = adjustor;

        _mUIScale = standard_width / device_width;
    }
}
