/*
 * Moving body that spins by speed and direction instead of mirroring at turns, and loops a rock
 * sound only when speed is positive.
 */
using UnityEngine;

public class Rock : Moveable
{
    void Update()
    {
        Rotate();
    }

    void Rotate () 
    {
		m_rigidbody.MoveRotation(m_rigidbody.rotation - m_speed * Time.deltaTime * 200f * m_direction);
    }

	protected override void SetupAudio ()
	{
		if (AudioManager.Instance != null && m_speed > 0)
		{
			base.PlaySound(AudioManager.Instance.GetClip(AudioClips.Clip.Rock));
		}
	}

	protected override void Turn () {}
}
