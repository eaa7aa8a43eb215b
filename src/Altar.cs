/*
 * Records which item type was last offered at an altar and fires ItemPlaced on every interaction.
 */
using UnityEngine;
using Prime31.MessageKit;

public class Altar : Interactable {
	
	public enum AltarTypes
	{
		Prayer,
		Dance,
		Sacrifice
	}
	
	public AltarTypes m_type = AltarTypes.Prayer;
	ItemType m_currentItemType;

	public static int AltarTypePray = 0;
	public static int AltarTypeDance = 1;
	public static int AltarTypeSacrifice = 2;

	public static int NextAltarType = AltarTypePray;

	public int AltarType {
		get{
			return (int)m_type;
		}
	}

	public ItemType itemType {
		get{
			return m_currentItemType;
		}
	}

	/// <summary>
	/// The empty default lets Handle invoke it without a null check.
	/// </summary>
	public System.Action ItemPlaced = ( ) => { };

	public float m_yDisplace = 2.0f;
	
	public override void Handle( Carryable _item )
	{
		// Empty hands count as a Prayer offering. A carried item overrides the type and posts the
		// placement effect.
		m_currentItemType = ItemType.Prayer;
		if ( _item != null )
		{
			MessageKit.post ( MESSAGES.ALTAR_PLACEMENT_EFFECT );
			m_currentItemType = _item.Type;
		}

		ItemPlaced();
	}
}
