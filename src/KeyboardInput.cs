using UnityEngine;

/// <summary>
/// Walks the player with the arrows, jumps with Space and uses F as the action key, unless the
/// controls are locked.
/// </summary>
[RequireComponent( typeof( PlayerController ) )]
public class KeyboardInput : MonoBehaviour {

	/// <summary>
	/// Static, so the game start and the end of day can lock the controls from anywhere; while set
	/// the player stands still.
	/// </summary>
	public static bool ControlLock = false;

	PlayerController m_player;

	void Start()
	{
		m_player = GetComponent< PlayerController >();
	}

	void Update()
	{
		float direction = 0f;

		if ( !ControlLock )
		{
			if ( Input.GetKey( KeyCode.LeftArrow ) ) direction -= 1f;
			if ( Input.GetKey( KeyCode.RightArrow ) ) direction += 1f;

			if ( Input.GetKeyDown( KeyCode.Space ) ) m_player.Jump();
			if ( Input.GetKeyDown( KeyCode.F ) ) GameState.instance.HandleActionButton();
		}

		m_player.Walk( direction );
	}
}
