/*
 * Fades this UI text to transparent over half a second when the game starts, then destroys its
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31.MessageKit;

public class FadeTextOnGameStart : MonoBehaviour {
	
	Text m_text;

	void OnGameStarting()
	{
		Go.to ( m_text, .5f, new GoTweenConfig().colorProp( "color", Color.clear ) )
			.setOnCompleteHandler( (c) => {
			Destroy ( gameObject );
		});
	}
	
	void Start()
	{
		m_text = GetComponent<Text>();
		MessageKit.addObserver ( MESSAGES.GAME_STARTED, OnGameStarting );
	}
}
