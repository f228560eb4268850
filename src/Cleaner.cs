/*
 * Destroys each object whose collider leaves this trigger and raises the static OnClean event
 * after each one. Once the player dies, its collider is switched off and cleanup stops.
 */
using UnityEngine;

public class Cleaner : MonoBehaviour
{
	public delegate void Cleaned();
	public static event Cleaned OnClean;

	[SerializeField]
	private BoxCollider2D m_collider;

    private void OnEnable() 
    {
	    PlayerControl.OnPlayerDied += Disable;
	}
	// Unsubscribe when object is disabled or destroyed
	private void OnDisable()
	{
	   PlayerControl.OnPlayerDied -= Disable;
	}
	private void OnTriggerExit2D(Collider2D other)
	{
		Destroy(other.gameObject);
		if (OnClean != null)
			OnClean.Invoke();
	}

	private void Disable() 
	{
	    this.m_collider.enabled = false;

	}
}
