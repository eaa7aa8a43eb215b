/*
 * When the sun collider enters this trigger, locks controls, zooms the camera out onto this object
 * and starts the temple's end-of-day sequence. After six seconds it returns control and the
 * default camera.
 */
using UnityEngine;
using System.Collections;

public class EndOfDay : MonoBehaviour {

	Temple m_temple;
	CameraFollowPlayer m_cam;
	Vector3 m_oldRot;

	void Start()
	{
		m_cam = Camera.main.GetComponent< CameraFollowPlayer > ();
		m_temple = GameObject.FindObjectOfType<Temple>();
	}

	IEnumerator ShowEndOfDayAnim()
	{
		m_temple.DoEndOfDay( 6 );

		yield return new WaitForSeconds( 6 );
		KeyboardInput.ControlLock = false;
		m_cam.ResetCameraTarget();
		m_cam.zoomSize = m_cam.defaultZoomSize;
	}

	void OnTriggerEnter2D(Collider2D _collider)
	{
		if ( _collider.tag == "Sun" )
		{
			KeyboardInput.ControlLock = true;
			m_cam.zoomSize = 9;
			m_cam.ChangeTarget( transform );
			StartCoroutine( ShowEndOfDayAnim() );
		}
	}
}
