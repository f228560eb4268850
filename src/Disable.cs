/*
 * Deactivates the GameObject it is attached to when DisableObject is called.
 */
using UnityEngine;

public class Disable : MonoBehaviour
{
	void DisableObject ()
	{
		gameObject.SetActive(false);
	}
}
