using UnityEngine;

/// <summary>
/// Base of what the player uses with the action key; the one whose trigger the player is in is
/// NearbyInteractable.
/// </summary>
public abstract class Interactable : MonoBehaviour {

	public static Interactable NearbyInteractable;
	protected FNotification m_fNotify;

	public abstract void Handle( Carryable _item );

	// Start rather than Awake, which Dropable has for itself.
	void Start()
	{
		m_fNotify = GameObject.FindObjectOfType<FNotification > ();
	}

	void OnTriggerEnter2D( Collider2D _other )
	{
		// A disabled one, such as a Dropable that has given today's item, is not offered.
		if ( _other.tag == "Player" && enabled )
		{
			NearbyInteractable = this;
			m_fNotify.FObject = transform;
		}
	}

	void OnTriggerExit2D( Collider2D _other )
	{
		// Only clears if it is still this one, as CarryTrigger does for items.
		if ( _other.tag == "Player" && NearbyInteractable == this )
		{
			m_fNotify.FObject = null;
			NearbyInteractable = null;
		}
	}
}
