/*
 * Base disaster with an on/off flag. Every instance registers itself in a static list, so
 * StopAllOfType can stop all disasters of one type. It then ends the day through Orbit once
 * DisasterManager reports none spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class Disaster : MonoBehaviour 
{
	public DisasterType m_type;
	bool m_isActive;
	static List<Disaster> m_disasterInstances = new List<Disaster>();

	public static void StopAllOfType( DisasterType _type ) 
	{
		foreach ( Disaster d in m_disasterInstances )
		{
			if ( d.m_type == _type )
				d.StopEffect( );
		}

		// AnyActive reads DisasterManager's spawned flags, not the instances' isActive flags.
		if ( !AnyActive() ) GameObject.FindObjectOfType<Orbit>().finishDay();
	}

	void Awake()
	{
		m_disasterInstances.Add( this );
	}

	void OnDestroy()
	{
		m_disasterInstances.Remove ( this );
	}

	public virtual bool isActive ( ) { return m_isActive; }
	public virtual void StartEffect( ) { m_isActive = true; }
	public virtual void StopEffect( ) { m_isActive = false; }

	public static bool AnyActive()
	{
		DisasterManager m = GameObject.FindObjectOfType<DisasterManager>();
		return m._disaster_1_spawned || m._disaster_2_spawned || m._disaster_3_spawned;
	}
}
