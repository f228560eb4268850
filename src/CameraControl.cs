/*
 * Moves an orthographic camera vertically: in menu mode it eases toward a height set through
 * MoveTo, otherwise it trails the player by m_offset. Play mode widens the view frame by frame,
 * and the player-death event returns the camera to menu mode.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
	[SerializeField] GameObject player;
	public float offsetPlay = 2f;
	public float offsetMenu = 0.4f;
	float m_offset = 0.4f;
	Transform m_transform;
	bool m_menu = true;
	float m_time = 0, m_targetHeight = 0.4f, m_speed = 2f;
	bool m_ease;

	/// <summary>
	/// Resetting m_time restarts the interpolation; relative adds to the current target, so 0.4
	/// plus 2 gives 2.4.
	/// </summary>
	public void MoveTo (float targetHeight, bool ease = true, bool relative = false)
	{
		if (relative)
			m_targetHeight += targetHeight;
		else
			m_targetHeight = targetHeight;
		m_time = 0;
		m_speed = 2f;
		m_ease = ease;
	}

	public void SetPlayMode ()
	{
		StartCoroutine(ZoomOut());
		m_offset = offsetPlay;
		SetPlay();
	}

	public void SetInstantPlayMode () {
		m_transform.position = new Vector3(0,-3.9f,-10f);
		camera.orthographicSize = 3.79f;
		m_offset = offsetPlay;
		MoveTo(2f, false);
		Invoke ("SetPlay", 0.5f);
	}

	void Awake () {
		m_transform = transform;
	}

	void OnEnable ()
	{
		PlayerControl.OnPlayerDied += SetMenu;
	}

	void OnDisable ()
	{
		PlayerControl.OnPlayerDied -= SetMenu;
	}

	void Update ()
	{
		if (m_menu)
			FollowTarget ();
		else
			FollowPlayer ();
	}

	void FollowPlayer ()
	{
		float playerHeight = player.transform.position.y;
		Vector3 targetPosition = new Vector3 (0, playerHeight + m_offset, -10f);
		// Closes a deltaTime fraction of the remaining gap each frame, about 1/60 at 60 fps.
		m_transform.position = Vector3.Lerp (m_transform.position, targetPosition, Time.deltaTime);
	}

	void FollowTarget ()
	{
		Vector3 targetPosition = new Vector3(0, m_targetHeight, -10f);
		float t = m_time;
		if(m_ease)
			t = Mathf.SmoothStep(0,1,Mathf.SmoothStep(0,1, m_time));
		m_transform.position = Vector3.Lerp (m_transform.position, targetPosition, t);
		// With m_speed 2, m_time reaches 1 after two seconds, and from then on Lerp lands on the
		// target.
		m_time += Time.deltaTime / m_speed;
	}

	void SetPlay ()
	{
		m_menu = false;
	}

	void SetMenu ()
	{
		m_menu = true;
	}

	IEnumerator ZoomOut () {
		// Grows by 0.1 per frame until it reaches 3.7, then snaps to 3.79.
		while(camera.orthographicSize < 3.7f)
		{
			camera.orthographicSize += 0.1f;
			yield return null;
		}
		camera.orthographicSize = 3.79f;
		m_menu = false;
	}
}
