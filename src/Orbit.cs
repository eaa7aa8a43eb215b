using UnityEngine;
using Prime31.MessageKit;

/// <summary>
/// Turns about the world centre, taking its children the Sun and the Moon round; the sun reaching
/// the EndOfDay trigger ends the day.
/// </summary>
public class Orbit : MonoBehaviour {

	[SerializeField]	float m_secondsPerTurn = 120f;
	/// <summary>
	/// How many times the day's pace the sun goes after finishDay, until the day has ended.
	/// </summary>
	[SerializeField]	float m_finishDaySpeedUp = 4f;

	bool m_turning = false;
	float m_speedUp = 1f;
	System.Action m_onDayEnded;

	public void startDay( System.Action _onDayEnded )
	{
		m_onDayEnded = _onDayEnded;
		m_speedUp = 1f;
		m_turning = true;
	}

	/// <summary>
	/// Ends the day early: the sun hurries on to the EndOfDay trigger.
	/// </summary>
	public void finishDay()
	{
		m_speedUp = m_finishDaySpeedUp;
	}

	void Start()
	{
		MessageKit.addObserver ( MESSAGES.DAY_ENDED, dayEnded );
	}

	void dayEnded()
	{
		m_speedUp = 1f;
		System.Action onDayEnded = m_onDayEnded;
		m_onDayEnded = null;
		if ( onDayEnded != null ) onDayEnded();
	}

	void Update()
	{
		if ( !m_turning ) return;

		float step = 360f / m_secondsPerTurn * m_speedUp * Time.deltaTime;
		transform.eulerAngles = new Vector3( 0f, 0f, transform.eulerAngles.z + step );
	}
}
