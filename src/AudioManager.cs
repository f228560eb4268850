/*
 * Plays every sound through AudioSources that the first AudioManager instance adds to its own
 * object in Awake, and keeps that object across scene loads. There is one source for UI taps, one
 * for background music, one looping source per game clip, and a small round-robin pool for
 * one-shot game sounds. The last music index and the last loop index are remembered, so the
 * parameterless StartBGMusic, PlayLoopGame and StopLoopGame act on whatever was started before.
 * Instance stays null until an AudioManager has run Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Values index clipsUI; StartBGMusic also treats these entries as music clips.
	/// </summary>
	public enum UI_Sounds{
		ButtonTap = 0,
		MusicBG,
		ButtonTapExtra,
		MusicBGExtra,
	}
	
	private static AudioManager ins=null;

	public static AudioManager Instance {
		get {
			return ins;
		}
	}
	private AudioSource sourceUI;
	private AudioSource sourceBGMusic;
	private AudioSource sourceAux;
	private AudioSource[] sourcesGame;
	private AudioSource[] sourcesGamePool;
	/// <summary>
	/// Advanced before each use by GetFromPool, so it counts one-shots played, not a slot.
	/// </summary>
	private int poolIndex=0;
	
	[SerializeField]private AudioClip[] clipsUI;
	[SerializeField]private AudioClip[] clips;
	
	[SerializeField]
	private float volumeBGMusic = 1;
	[SerializeField]
	private float volumeUIButton=1;
	[SerializeField]
	public float[] volumesGame=null;
	[SerializeField]
	public float[] pitchesGame=null;
	/// <summary>
	/// Zero or less gives a pool of 10 sources.
	/// </summary>
	public int maxSimultaneousSounds=0;
	
	public static bool alternateMainTheme=false;
	
	/// <summary>
	/// -1 means nothing has been started yet; the parameterless overloads then do nothing.
	/// </summary>
	private int lastBGMusic=-1;
	private int lastLoopedGame=-1;
	
	/// <summary>
	/// A later duplicate destroys its own object, so the first manager and its sources stay.
	/// </summary>
	private void Awake() {
		if (ins == null) {
			ins = this;
			DontDestroyOnLoad (this.gameObject);
			SetupAudio();
		} else
			GameObject.Destroy (this.gameObject);
		
	}
	private void SetupAudio()
	{
		sourceUI = gameObject.AddComponent<AudioSource>();
		sourceUI.volume = volumeUIButton;
		sourceUI.playOnAwake = false;
		
		sourceBGMusic = gameObject.AddComponent<AudioSource>();
		sourceBGMusic.volume = volumeBGMusic;
		sourceBGMusic.playOnAwake = false;
		
		sourceAux = gameObject.AddComponent<AudioSource>();
		sourceAux.playOnAwake = false;
		
		// An array shorter than clips is replaced by zeros, dropping all its set values; the loop
		// below then turns every zero into 1. Example: 5 clips and 3 volumes give five volumes of
		// 1.
		if(volumesGame.Length<clips.Length){
			volumesGame = new float[clips.Length];
		}
		
		if(pitchesGame.Length<clips.Length){
			pitchesGame = new float[clips.Length];
		}
		
		sourcesGame = new AudioSource[clips.Length];
		
		sourcesGamePool = new AudioSource[maxSimultaneousSounds>0 ? maxSimultaneousSounds : 10 ];
		
		int i;
		for (i=0; i<clips.Length; i++){
			
			// Zero counts as unset, so a clip cannot be set silent or to pitch 0 from the
			// inspector.
			if(volumesGame[i]==0) volumesGame[i]=1;
			if(pitchesGame[i]==0) pitchesGame[i]=1;
			
			sourcesGame[i] = gameObject.AddComponent<AudioSource>();
			sourcesGame[i].volume = volumesGame[i];
			sourcesGame[i].pitch = pitchesGame[i];
			sourcesGame[i].playOnAwake = false;
			sourcesGame[i].loop = true;
			sourcesGame[i].clip = clips[i];
			// Kept disabled until PlayLoopGame enables it; StopLoopGame disables it again.
			sourcesGame[i].enabled = false;
		}
		
		for(i=0; i<sourcesGamePool.Length; i++){
			sourcesGamePool[i] = gameObject.AddComponent<AudioSource>();
			sourcesGamePool[i].playOnAwake = false;
			sourcesGamePool[i].loop = false;
		}
	}
	
	public AudioManager.UI_Sounds GetMainTheme(){
		// False, the default, picks MusicBG; the flag set to true picks the alternate MusicBGExtra.
		return alternateMainTheme ? AudioManager.UI_Sounds.MusicBGExtra : AudioManager.UI_Sounds.MusicBG;
	}
	
	public void StartBGMusic()
	{
		if (lastBGMusic >= 0)
		{
			StartBGMusic((AudioManager.UI_Sounds)lastBGMusic);			
		}
	}
	
	public AudioClip GetClip(AudioClips.Clip ofClip){
		return clips[(int)ofClip];
	}
	
	public void PlayLoopGame()
	{
		if (lastLoopedGame >= 0)
		{
			PlayLoopGame((AudioClips.Clip)lastLoopedGame, 0);
		}
	}
	
	public void PlayAudioOnce(AudioClip clip, float pitch=1, float volume=1, float pan=0){
		AudioSource source = GetFromPool();
		source.volume = volume;
		source.pitch = pitch;
		source.clip = clip;
		source.pan = pan;
		source.Play();
	}
	
	public void StopLoopGame()
	{
		if (lastLoopedGame >= 0)
		{
			StopLoopGame((AudioClips.Clip)lastLoopedGame);
		}
	}
	
	public void StopBGMusic()
	{
		sourceBGMusic.Stop();
	}
	
	private void OnDestroy() {
		if (ins == this) {
			ins = null;
		}
	}
	
	private AudioSource GetFromPool(){
		// Pre-increment means the first sound uses slot 1. With 10 slots the order is 1 to 9, then
		// 0. A new sound takes the next slot even if that source is still playing, cutting it off.
		return sourcesGamePool[(++poolIndex)%sourcesGamePool.Length];
	}
	
	public void PlayOne(AudioClips.Clip clip, float pitch = 1, float volume = 1, float pan = 0)
	{
		int i = (int) clip;
		AudioSource source = GetFromPool();
		source.clip = clips[i];
		// An argument of exactly 1 means "use the configured value", so 1 cannot override a clip's
		// set volume or pitch.
		source.volume = volume==1 ? volumesGame[i] : volume;
		source.pitch = pitch==1 ? pitchesGame[i] : pitch;
		source.pan = pan;
		source.Play();
	}
	
	/// <summary>
	/// Plays on a source the caller owns, with the clip's configured volume and pitch, and turns
	/// looping off on it.
	/// </summary>
	public void PlayOne(AudioClips.Clip clip, AudioSource source, float pan = 0)
	{
		int i = (int) clip;
		source.volume = volumesGame[i];
		source.pitch = pitchesGame[i];
		source.clip = clips[i];
		source.pan = pan;
		source.loop = false;
		source.Play();
	}
	
	public void PlayOne(UI_Sounds clip){
		int i = (int) clip;
		// PlayOneShot lets taps overlap on the single UI source.
		sourceUI.PlayOneShot(clipsUI[i]);
	}
	
	#region MUSIC PLAYER
	
	public void StartBGMusic(UI_Sounds clip)
	{
		int i = (int)clip;
		sourceBGMusic.loop = true;
		lastBGMusic = i;
		// The clip is swapped only when it differs, and Play runs only when stopped, so asking for
		// the current track does not restart it.
		if (sourceBGMusic.clip != clipsUI[i])
			sourceBGMusic.clip = clipsUI[i];
		
		sourceBGMusic.volume = volumeBGMusic;
		
		if (!sourceBGMusic.isPlaying)
			sourceBGMusic.Play();
	}
	
	/// <summary>
	/// The pan is applied even when the loop is already playing, which shifts a running loop in
	/// place.
	/// </summary>
	public void PlayLoopGame(AudioClips.Clip clip, float pan=0f)
	{
		int i = (int) clip;
		lastLoopedGame = i;
		sourcesGame[i].pan = pan;
		if (sourcesGame[i].enabled == false)
			sourcesGame[i].enabled = true;
		if (!sourcesGame[i].isPlaying)
			sourcesGame[i].Play();
	}
	
	public void StopLoopGame(AudioClips.Clip clip)
	{
		int i = (int)clip;
		sourcesGame[i].Stop();
		sourcesGame[i].enabled = false;
	}
		
	/// <summary>
	/// Stops the last remembered loop before the new one becomes the remembered loop.
	/// </summary>
	public void PlayLoopStoppingOld(AudioClips.Clip clip)
	{
		StopLoopGame();
		PlayLoopGame(clip, 0);
	}
	
	#endregion MUSIC PLAYER
	
}
