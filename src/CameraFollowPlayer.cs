/*
 * Moves an orthographic camera smoothly toward a target transform. It zooms out while the player's
 * rigidbody moves and eases back to zoomSize when it stops. Other scripts swap the target with
 * ChangeTarget and restore the tagged default with ResetCameraTarget.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour {
	public static bool CanFollow = true;
	Transform m_resetTarget;
	Transform m_cameraTarget;
	float m_normalZ;

	Camera cam;
	[HideInInspector]	public float zoomSize;
	
	public Rigidbody2D m_playerRB;

	float m_movingZoomOutSize = 8f;

	float m_defaultZoomSize = 4f;
	public float defaultZoomSize {
		get{
			return m_defaultZoomSize;
		}
	}
	
	public void ChangeTarget ( Transform _newTarget ) 
	{
		m_cameraTarget = _newTarget;
	}

	public void ResetCameraTarget()
	{
		m_cameraTarget = m_resetTarget;
	}

	void Awake()
	{
		m_cameraTarget = m_resetTarget = GameObject.FindGameObjectWithTag( "CameraTarget" ).transform ;
		cam = GetComponent<Camera>();
		zoomSize = m_defaultZoomSize;
		// The camera keeps its starting depth, and GetTarget overwrites the target's z with it, so
		// only x and y follow.
		m_normalZ = transform.position.z;
		
		if ( m_playerRB == null )
		{
			Debug.LogWarning( "Camera follow script needs you to drag over your players rigidbody script..." );
		}
		
		
	}

	Vector3 GetTarget()
	{
		Vector3 target = m_cameraTarget.position;
		target.z = m_normalZ;
		return target;
	}

	
	// Update is called once per frame
	void Update () 
	{
		// Orientation is refreshed even before the game starts or while following is disabled.
		transform.OrientToWorld();

		if ( !GameState.instance.hasGameStarted ) return;

		if ( !CanFollow ) return;

		if ( m_playerRB.velocity.magnitude > 0.1f )
		{
			cam.orthographicSize = Mathf.Lerp( cam.orthographicSize, m_movingZoomOutSize, Time.deltaTime );
		}
		else
		{
			cam.orthographicSize = Mathf.Lerp( cam.orthographicSize, zoomSize, Time.deltaTime );
		}

		// Using deltaTime times 10 as the lerp factor closes most of the gap quickly without
		// snapping.
		transform.position = Vector3.Lerp( transform.position, GetTarget(), Time.deltaTime * 10.0f);
	}
}
