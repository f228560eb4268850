/*
 * Moving body that raises static OnWaspKill on every trigger entry and loops a wasp sound if the
 * audio manager exists.
 */
using UnityEngine;

public class Wasp : Moveable
{
    // Game logic

    public delegate void EventHandler();
    public static event EventHandler OnWaspKill;

    void OnTriggerEnter2D()
    {
        if (OnWaspKill != null)
            OnWaspKill();
    }
   
    protected override void SetupAudio ()
	{
        if (AudioManager.Instance != null)
        {
			base.PlaySound(AudioManager.Instance.GetClip(AudioClips.Clip.Wasp));
        }
	}
}
