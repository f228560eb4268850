/*
 * Names the game sound clips; each value indexes AudioManager's clips array.
 */
using UnityEngine;

public class AudioClips{
	
	public enum Clip{
		Ambient = 0,
		Die = 1,
		Hang = 2,
		Jump = 3,
		Land = 4,
		LevelUp = 5,
		Move = 6,
		Swing = 7,
		Rock = 8,
		Wasp = 9,
	}
}
