/*
 * Instantiates a new follower from the prefab at a fixed position each time a day ends.
 */
using UnityEngine;
using Prime31.MessageKit;

public class FollowerSpawner : MonoBehaviour {

	public GameObject m_followerPrefab;
	public Vector3 m_spawnPos;

	// Use this for initialization
	void Start () 
	{
		MessageKit.addObserver ( 
		                        MESSAGES.DAY_ENDED, () => {
			Instantiate ( m_followerPrefab, m_spawnPos, Quaternion.identity );
		});
	}
}
