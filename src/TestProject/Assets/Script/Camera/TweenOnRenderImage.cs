/*
 * Component holding a start color and a final color, both white by default.
 */
using UnityEngine;

public class TweenOnRenderImage : MonoBehaviour
{
    public Color startColor = Color.white;
    public Color finalColor = Color.white;
}
