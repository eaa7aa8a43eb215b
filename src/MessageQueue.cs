using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows the posted messages one after another on the attached Text, each for a few seconds, and
/// empties the Text when none is left.
/// </summary>
[RequireComponent( typeof( Text ) )]
public class MessageQueue : MonoBehaviour {

	static Queue<string> s_messages = new Queue<string>();

	[SerializeField]	float m_showDuration = 3f;

	Text m_text;
	float m_shownAt;

	public static void PostMessage( string _message )
	{
		s_messages.Enqueue( _message );
	}

	void Start()
	{
		m_text = GetComponent< Text >();
		m_shownAt = -m_showDuration;
	}

	void Update()
	{
		if ( Time.time - m_shownAt < m_showDuration ) return;

		if ( s_messages.Count > 0 )
		{
			m_text.text = s_messages.Dequeue();
			m_shownAt = Time.time;
		}
		else if ( m_text.text != "" )
		{
			m_text.text = "";
		}
	}
}
