using UnityEngine;

/// <summary>
/// Animate the player2_bg and animate it onto our scene.
/// </summary>
public class TextureMover : MonoBehaviour
{
	/// <summary>
	/// The background
	/// </summary>
	public UITexture player2bg;

	/// <summary>
    /// The offset_x
    /// </summary>
	private float offset_x;

    /// <summary>
    /// The state
    /// </summary>
	public TextureMoverState state;

    /// <summary>
    /// The update loop
    /// </summary>
	void Update ()
	{
        switch (state)
        {
            case TextureMoverState.Start:
                player2bg.alpha += Time.deltaTime;
                
                if (player2bg.alpha >= 1.0f)
                {
                    player2bg.alpha = 1.0f;
                    SetMoverState(TextureMoverState.Run);
                }
                break;
            case TextureMoverState.End:
                player2bg.alpha -= Time.deltaTime;

                if (player2bg.alpha <= 0.0f)
                {
                    player2bg.alpha = 0.0f;
                    SetMoverState(TextureMoverState.Ended);
                }
                break;
        }

		offset_x += Time.deltaTime * 0.1f;
		player2bg.uvRect = new Rect(offset_x, 0.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Sets the state of the mover.
	/// </summary>
	/// <param name="_state">New State.</param>
	public void SetMoverState(TextureMoverState _state)
	{
		switch(_state)
		{
        case TextureMoverState.Start:
			player2bg.alpha = 0.0f;
            break;
		case TextureMoverState.End:
			player2bg.alpha = 1.0f;
            break;
		}
		
		state = _state;
	}
}
