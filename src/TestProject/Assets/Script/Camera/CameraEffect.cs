/*
 * Unity component, also run in edit mode, that passes start and end colors to a TweenOnRenderImage
 * and can disable itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraEffect : MonoBehaviour 
{
    public TweenOnRenderImage mAnim;
	
	private bool isForwardPlaying =false;

    public void Play(bool forward)
    {
    }

    public void SetColor(Color _start, Color _end)
    {
        mAnim.startColor = _start;
        mAnim.finalColor = _end;
    }

	public void CameraEffectPlayOver()
	{
		if (!isForwardPlaying)
		{
			StopCameraEffect();
		}
	}

	public void StopCameraEffect()
	{
		// Disabling the component stops Unity from calling its OnRenderImage.
		this.enabled = false;
	}

	public void OnRenderImage( RenderTexture source, RenderTexture destination)
	{
	}
}
