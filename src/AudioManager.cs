using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AudioManager : MonoBehaviour{
	#region Singleton

	/// <summary>
	/// Saves de singleton audio manager reference.
	/// </summary>
	private static AudioManager _instance;
	
	/// <summary>
	/// Returns the audio manager instance.
	/// </summary>
	public static AudioManager instance{
		get{
			// This lazy lookup covers access before Awake has run. Persistence across scene loads
			// is set here as well.
			if(_instance == null){
				_instance = FindObjectOfType<AudioManager>();
				if(_instance != null){
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}
	#endregion

	#region DefaultValues
	/// <summary>
	/// The default general volume.
	/// </summary>
	public const float DEFAULT_VOLUME = 1;
	/// <summary>
	/// The default general pitch.
	/// </summary>
	public const float DEFAULT_PITCH = 1;

	/// <summary>
	/// The default general mute state.
	/// </summary>
	public const bool DEFAULT_MUTE_STATE = false;
	#endregion

	#region Prefixes
	/// <summary>
	/// The sfx prefix.
	/// </summary>
	public const string SFX_PREFIX = "SFX-";

	/// <summary>
	/// The bgm prefix.
	/// </summary>
	public const string BGM_PREFIX = "BGM-";
	#endregion

	#region GeneralAudio

	//Persistent between scenes state.
	private bool _muted = false;

	/// <summary>
	/// The general audio are muted.
	/// </summary>
	public bool muted{
		get{
			return _muted;
		}
		set{
			// Every assignment re-applies mute or unmute to all sources and raises the event, even
			// when the value is unchanged.
			_muted = value;
			if (value){
				OnAudioManagerMutedInternalEvent();
			}else{
				OnAudioManagerUnmutedInternalEvent();
			}
		}
	}

	[Range(0, 1)]
	private float _volume = DEFAULT_VOLUME;
	/// <summary>
	/// Gets or sets the general volume.
	/// </summary>
	/// <value>The general volume.</value>
	public float volume{
		get{
			return _volume;
		}
		set{
			// When a new volume is set, we need to save the last volume so the audio adapts to the new one
			var lastVolume = _volume; 
			_volume = value;

			OnAudioManagerVolumeChangedInternalEvent(_volume, lastVolume);
		}
	}

	[Range(-3, 3)]
	private float _pitch = DEFAULT_PITCH;
	/// <summary>
	/// Gets or sets the general pitch.
	/// </summary>
	/// <value>The general pitch.</value>
	public float pitch{
		get{
			return _pitch;
		}
		set{
			var lastPitch = _pitch;
			_pitch = value;
			OnAudioManagerPitchChangedInternalEvent(_pitch, lastPitch);
		}
	}
	#endregion

	#region SfxAudio
	/// <summary>
	/// The sfx list.
	/// </summary>
	public List<Audio> sfxList = new List<Audio>();

	/// <summary>
	/// This is keyed by Audio.name and filled once in Awake. It is never changed afterwards, so
	/// later edits to sfxList have no matching source.
	/// </summary>
	private Dictionary<string, AudioSource> _sfxDictionary = new Dictionary<string, AudioSource>();

	//Persistent between scenes state.
	private bool _sfxIsMuted = false;

	/// <summary>
	/// All sfx audio of the manager are muted.
	/// </summary>
	public bool sfxIsMuted{
		get{
			return _sfxIsMuted;
		}
		set{
			_sfxIsMuted = value;
			if (value){
				OnSfxMutedInternalEvent();
			}else{
				OnSfxUnmutedInternalEvent();
			}
		}
	}
	
	[Range(0, 1)]
	private float _sfxVolume = DEFAULT_VOLUME;

	/// <summary>
	/// Gets or sets the volume of all sfxs.
	/// </summary>
	/// <value>The volume of sfx.</value>
	public float sfxVolume{
		get{ 
			return _sfxVolume;
		}
		set{ 
			// When a new sfx volume is set, we need to save the last sfx volume 
			// so the audio adapts to the new one.
			var sfxLastVolume = _sfxVolume;

			_sfxVolume = value;
			OnSfxVolumeChangedInternalEvent(_sfxVolume, sfxLastVolume);
		}
	}

	[Range(0, 1)]
	private float _sfxPitch = DEFAULT_PITCH;
	/// <summary>
	/// Gets or sets the pitch of all sfxs.
	/// </summary>
	/// <value>The sfx pitch.</value>
	public float sfxPitch{
		get{
			return _sfxPitch;
		}
		set{ 
			var sfxLastPitch = _sfxPitch;
			_sfxPitch = value;
			OnSfxPitchChangedInternalEvent(_sfxPitch, sfxLastPitch);
		}
	}

	#endregion
	#region BackgroundMusicAudio
	/// <summary>
	/// The bgm list.
	/// </summary>
	public List<Audio> bgmList = new List<Audio>();
	private Dictionary<string, AudioSource> _bgmDictionary = new Dictionary<string, AudioSource>();

	//Persistent between scenes state.
	private bool _bgmIsMuted = false;
	/// <summary>
	/// All bgm audio of the manager are muted.
	/// </summary>
	public bool bgmIsMuted{
		get{
			return _bgmIsMuted;
		}
		set{
			_bgmIsMuted = value;
			if (value){
				OnBgmMutedInternalEvent();
			}else{
				OnBgmUnmutedInternalEvent();
			}
		}
	}

	[Range(0, 1)]
	private float _bgmVolume = DEFAULT_VOLUME;

	/// <summary>
	/// Gets or sets the volume of all bgms.
	/// </summary>
	/// <value>The volume of bgm.</value>
	public float bgmVolume{
		get{ 
			return _bgmVolume;
		}
		set{ 
			// When a new bgm volume is set, we need to save the last bgm volume 
			// so the audio adapts to the new one.
			var bgmLastVolume = _bgmVolume;

			_bgmVolume = value;
			OnBgmVolumeChangedInternalEvent(_bgmVolume, bgmLastVolume);
		}
	}

	[Range(0, 1)]
	private float _bgmPitch = DEFAULT_PITCH;
	/// <summary>
	/// Gets or sets the pitch of all bgms.
	/// </summary>
	/// <value>The bgm pitch.</value>
	public float bgmPitch{
		get{
			return _bgmPitch;
		}
		set{ 
			var bgmLastPitch = _bgmPitch;
			_bgmPitch = value;
			OnBgmPitchChangedInternalEvent(_bgmPitch, bgmLastPitch);
		}
	}
	#endregion

	#region Events

	#region Delegates

	/// <summary>
	/// Will be called when the audio manager instance is created.
	/// </summary>
	public delegate void OnAudioManagerInstanceCreatedAction();

	/// <summary>
	/// Audio manager muted delegate.
	/// Will be called when the audio manager gets muted.
	/// </summary>
	public delegate void OnAudioManagerMutedAction();

	/// <summary>
	/// Audio manager unmuted delegate.
	/// Will be called when the audio manager is unmuted.
	/// </summary>
	public delegate void OnAudioManagerUnmutedAction();

	/// <summary>
	/// Audio manager volume changed delegate.
	/// Will be called when the volume of the manager is set.
	/// </summary>
	public delegate void OnAudioManagerVolumeChangedAction(float newVolume, float lastVolume);

	/// <summary>
	/// Audio manager pitch change delegate.
	/// Will be called when the pitch of the manager is set.
	/// </summary>
	public delegate void OnAudioManagerPitchChangeAction(float newPitch, float lastPitch);

	/// <summary>
	/// OnSfxMuted event delegate.
	/// Will be called when all Sfxs gets muted.
	/// </summary>
	public delegate void OnSfxMutedAction();

	/// <summary>
	/// Sfx is unmuted delegate.
	/// Will be called when all Sfxs gets unmuted.
	/// </summary>
	public delegate void OnSfxUnmutedAction();

	/// <summary>
	/// OnSfxVolume change delegate.
	/// Will be called when all sfxs get a new volume.
	/// </summary>
	public delegate void OnSfxVolumeChangedAction(float sfxNewVolume, float sfxLastVolume);

	/// <summary>
	/// OnSfxPitch change delegate.
	/// Will be called when all sfxs get a new pitch.
	/// </summary>
	public delegate void OnSfxPitchChangeAction(float sfxNewPitch, float sfxLastPitch);

	/// <summary>
	/// OnBgmMuted event delegate.
	/// Will be called when all Bgms gets muted.
	/// </summary>
	public delegate void OnBgmMutedAction();

	/// <summary>
	/// Bgm is unmuted delegate.
	/// Will be called when all Bgms gets unmuted.
	/// </summary>
	public delegate void OnBgmUnmutedAction();

	/// <summary>
	/// OnBgmVolume changed delegate.
	/// Will be called when all bgms get a new volume.
	/// </summary>
	public delegate void OnBgmVolumeChangedAction(float bgmNewVolume, float bgmLastVolume);

	/// <summary>
	/// OnBgmPitch change delegate.
	/// Will be called when all bgms get a new pitch.
	/// </summary>
	public delegate void OnBgmPitchChangedAction(float bgmNewPitch, float bgmLastPitch);
	#endregion

	/// <summary>
	/// Occurs when the audio manager is instanced.
	/// This is a singleton so it will be once during all the app.
	/// </summary>
	public static event OnAudioManagerInstanceCreatedAction onAudioManagerInstanceCreated;

	/// <summary>
	/// Occurs when every audio is muted.
	/// </summary>
	public static event OnAudioManagerMutedAction onAudioManagerMuted;

	/// <summary>
	/// Occurs when every audio is unmuted.
	/// </summary>
	public static event OnAudioManagerUnmutedAction onAudioManagerUnmuted;

	/// <summary>
	/// Occurs when the volume is changed.
	/// </summary>
	public static event OnAudioManagerVolumeChangedAction onAudioManagerVolumeChanged;

	/// <summary>
	/// Occurs when the pitch is changed.
	/// </summary>
	public static event OnAudioManagerPitchChangeAction onAudioManagerPitchChanged;

	/// <summary>
	/// Occurs when all sfxs audio are muted.
	/// </summary>
	public static event OnSfxMutedAction onSfxMuted;

	/// <summary>
	/// Occurs when all sfxs audio are unmuted.
	/// </summary>
	public static event OnSfxUnmutedAction onSfxUnmuted;

	/// <summary>
	/// Occurs when the sfxs volume is changed.
	/// </summary>
	public static event OnSfxVolumeChangedAction onSfxVolumeChanged;

	/// <summary>
	/// Occurs when the pitch is changed.
	/// </summary>
	public static event OnSfxPitchChangeAction onSfxPitchChanged;

	/// <summary>
	/// Occurs when all bgms audio are muted.
	/// </summary>
	public static event OnBgmMutedAction onBgmMuted;

	/// <summary>
	/// Occurs when all bgms audio are unmuted.
	/// </summary>
	public static event OnBgmUnmutedAction onBgmUnmuted;

	/// <summary>
	/// Occurs when the bgms volume is changed.
	/// </summary>
	public static event OnBgmVolumeChangedAction onBgmVolumeChanged;

	/// <summary>
	/// On Bgm pitch change event.
	/// Occurs when the pitch of all bgms is changed.
	/// </summary>
	public static event OnBgmPitchChangedAction onBgmPitchChanged;
	#endregion

	/// <summary>
	/// This holds the build index last passed to ActivateSceneLoadedAudios. It is 0 until Awake
	/// sets it.
	/// </summary>
	private int previousLoadedScene;

	#region UnityMethods
	void Awake(){
		// The instance getter may already have found this manager before its Awake.
		if (_instance == null || _instance == this){
			_instance = this;
			// Calling DontDestroyOnLoad on the component keeps its whole GameObject. Sources
			// parented to it survive scene loads with it.
			DontDestroyOnLoad(this);
			
			Debug.Log("Audio manager instance created.");

			// This fires before InitializeSet, so any handler that calls GetSfx or GetBgm at this
			// point finds empty dictionaries and gets null.
			OnAudioManagerInstanceCreatedInternalEvent();
		}else if(this != _instance){
			// A duplicate destroys itself and returns before creating any sources, so only the
			// first instance owns AudioSources.
			Destroy(gameObject);
			Debug.LogError("There is already another instance of audio manager.");
			return;
		}

		// The sources must exist before ActivateSceneLoadedAudios looks them up by name.
		InitializeSet(sfxList, _sfxDictionary, SFX_PREFIX);
		InitializeSet(bgmList, _bgmDictionary, BGM_PREFIX);

		// On this first call previousLoadedScene is still 0. Deactivating scene 0 is harmless here
		// because every source was just created inactive and is not playing.
		ActivateSceneLoadedAudios(Application.loadedLevel);

		previousLoadedScene = Application.loadedLevel;
	}

	// When the level is loaded, the function is called.
	void OnLevelWasLoaded(int level) {
		ActivateSceneLoadedAudios(level);
		// Update this only after ActivateSceneLoadedAudios, which reads it as the scene being
		// left.
		previousLoadedScene = level;
	}		
	#endregion

	#region AllAudioOptions

	/// <summary>
	/// Activates all audios.
	/// </summary>
	public void ActivateAllAudios(){
		// Every list name became a dictionary key in InitializeSet, so this lookup finds a source
		// for each entry.
		foreach (var sfx in sfxList){
			//Activate the audio source object.
			GetSfx(sfx.name).gameObject.SetActive(true);

			//Play the audio if it is play on awake.
			if(sfx.audioOptions.playOnAwake){
				PlaySfx(sfx.name);
			}
		}

		foreach (var bgm in bgmList){
			//Activate the audio source object.
			GetBgm(bgm.name).gameObject.SetActive(true);

			//Play the audio if it is play on awake.
			if(bgm.audioOptions.playOnAwake){
				PlayBgm(bgm.name);
			}
		}
	}

	/// <summary>
	/// Deactivates all audios.
	/// </summary>
	public void DeactivateAllAudios(){
		foreach (var sfx in sfxList){
			//Stop and desactivate audios that are not play in awake.
			if(sfx.audioOptions.playOnAwake){
				PauseSfx(sfx.name);
			}else{
				StopSfx(sfx.name);
				GetSfx(sfx.name).gameObject.SetActive(false);
			}
		}

		foreach (var bgm in bgmList){
			if(bgm.audioOptions.playOnAwake){
				PauseBgm(bgm.name);
			}else{
				StopBgm(bgm.name);
				GetBgm(bgm.name).gameObject.SetActive(false);
			}
		}
	}
	#endregion

	#region GeneralAudioMethods
	/// <summary>
	/// Initializes a specific set of audios creating new audio source objects in the scene depending on the audio options
	/// specified in the inspector.
	/// </summary>
	/// <param name="list">List of audio options of the audios to initalize.</param>
	/// <param name="dictionary">Dictionary to save the audios.</param>
	/// <param name="prefix">Prefix to identify the type of audio.</param>
	private void InitializeSet(List<Audio> list, Dictionary<string, AudioSource> dictionary, string prefix){
		foreach (var audio in list){
			// Each audio gets its own child object, for example "SFX-Jump". The prefix separates
			// sfx and bgm objects, which may share a name across the two dictionaries.
			var newGameObject = new GameObject(prefix + audio.name);
			var newSource = newGameObject.AddComponent<AudioSource>();
			
			newSource.clip = audio.clip;
			
			var options = audio.audioOptions;
			
			newSource.volume = options.volume;
			newSource.pitch = options.pitch;
			newSource.loop = options.loop;
			newSource.playOnAwake = options.playOnAwake;
			newSource.priority = options.priority;
			
			// Dictionary.Add throws on a repeated name, so names must be unique within each list.
			dictionary.Add(audio.name, newSource);

			newGameObject.transform.SetParent(transform);

			// The source stays inactive until a scene in its scenesUsed, or ActivateAllAudios,
			// turns it on.
			newGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates the audio in the specified scene in a specific set of audios.
	/// </summary>
	/// <param name="scene">Scene to activate.</param>
	/// <param name="list">List of audios to loop though.</param>
	/// <param name="getAudio">Get audio function.</param>
	/// <param name="playAudio">Play audio function.</param>
	private void ActivateSceneAudios(int scene, List<Audio> list, Func<string, AudioSource> getAudio,  Action<string> playAudio){
		foreach (var audio in list){
			// scenesUsed holds build indices, the same numbers as Application.loadedLevel. An empty
			// list means every scene.
			if(audio.scenesUsed.Count == 0 || audio.scenesUsed.Contains(scene)){
				getAudio(audio.name).gameObject.SetActive(true);
				// An audio that is already playing is left running, so a track shared by
				// consecutive scenes is not restarted.
				if (audio.audioOptions.playOnAwake && !getAudio(audio.name).isPlaying){
					playAudio(audio.name);
				}
			}
		}
	}

	/// <summary>
	/// Desactivates the audios in the specified scene in a specific set of audios.
	/// </summary>
	/// <param name="scene">Scene.</param>
	/// <param name="list">List.</param>
	/// <param name="getAudio">Get audio.</param>
	/// <param name="stopAudio">Stop audio.</param>
	/// <param name="pauseAudio">Pause audio.</param>
	private void DesactivateSceneAudios(int scene, List<Audio> list, Func<string, AudioSource> getAudio, Action<string> stopAudio, Action<string> pauseAudio){
		foreach (var audio in list){
			if(audio.scenesUsed.Contains(scene)){
				// An audio listed for more than one scene is only paused and stays active, so
				// another of its scenes can take it up again. An audio used by a single scene is
				// stopped and hidden.
				if(audio.scenesUsed.Count > 1){
					pauseAudio(audio.name);
				}else{
					stopAudio(audio.name);
					getAudio(audio.name).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Activates the scene loaded audios.
	/// </summary>
	/// <param name="scene">Scene level that was loaded.</param>
	private void ActivateSceneLoadedAudios(int scene){
		// Deactivation runs before activation so that an audio used by both the old and the new
		// scene ends up active and playing. In the other order, the pause from the old scene would
		// undo the new scene's play.
		DesactivateSceneSfxs(previousLoadedScene);
		DesactivateSceneBgms(previousLoadedScene);

		ActivateSceneSfxs(scene);
		ActivateSceneBgms(scene);
	}

	/// <summary>
	/// Modifies the audio volume in a specific set of audios.
	/// </summary>
	/// <param name="dictionary">Dictionary with the set of audios to loop though.</param>
	/// <param name="newVolume">New volume.</param>
	/// <param name="lastVolume">Last volume.</param>
	/// <param name="getAudio">Get audio function.</param>
	private void ModifyAudioVolume(Dictionary<string, AudioSource> dictionary, float newVolume, float lastVolume, Func<string, Audio> getAudio){
		foreach (var audio in dictionary){
			// Because DEFAULT_VOLUME is 1, the ratio equals the configured volume. With a
			// configured volume of 0.5 and a new volume of 0.8, the source gets 0.4.
			var defaultPercentage = getAudio(audio.Key).audioOptions.volume / DEFAULT_VOLUME;
			// The value is recomputed from the configured volume, not from the source's current
			// volume. Whichever of volume, sfxVolume or bgmVolume was set last decides the result,
			// and they do not multiply together.
			audio.Value.volume = newVolume * defaultPercentage;
		}
	}

	/// <summary>
	/// Modifies the audio pitch in a specific set of audios.
	/// </summary>
	/// <param name="dictionary">Dictionary of the set of audios to loop though.</param>
	/// <param name="newPitch">New pitch.</param>
	/// <param name="lastPitch">Last pitch.</param>
	/// <param name="getAudio">Get audio function.</param>
	private void ModifyAudioPitch(Dictionary<string, AudioSource> dictionary, float newPitch, float lastPitch, Func<string, Audio> getAudio){
		foreach (var audio in dictionary){
			//Get the ratio of the default pitch that the audio has.
			var defaultPitchPercentage = getAudio(audio.Key).audioOptions.pitch / DEFAULT_PITCH;
			
			//Multiply the newPitch with the default pitch ratio so the audio does not lose its original pitch.
			//Example: If the audio has the default pitch the new audio pitch would be the same as the new pitch,
			//but if the audio ha a ratio of 2 again original pitch the audio pitch will be adapted to that
			//so the new pitch will be half of the value just to mantain inmutable the same ratio as its original clip.
			audio.Value.pitch = newPitch * defaultPitchPercentage;
		}
	}
	#endregion

	#region SfxMethods
	/// <summary>
	/// Mutes all the Sfx audios.
	/// </summary>
	public void MuteAllSfx(){
		foreach (var sfx in sfxList){
			GetSfx(sfx.name).mute = true;
		}
	}

	/// <summary>
	/// Unmutes all the Sfx audios.
	/// </summary>
	public void UnmuteAllSfx(){
		foreach (var sfx in sfxList){
			GetSfx(sfx.name).mute = false;
		}
	}

	/// <summary>
	/// Activates all the sfxs in the specified scene.
	/// </summary>
	/// <param name="scene">Scene to activate.</param>
	public void ActivateSceneSfxs(int scene){
		ActivateSceneAudios(scene, sfxList, GetSfx, PlaySfx);
	}

	/// <summary>
	/// Desactivates all the sfxs in the specified scene.
	/// </summary>
	/// <param name="scene">Scene to deactivate.</param>
	public void DesactivateSceneSfxs(int scene){
		DesactivateSceneAudios(scene, sfxList, GetSfx, StopSfx, PauseSfx);
	}
	
	/// <summary>
	/// Gets the specified sfx.
	/// If the sfx does not exists return null.
	/// </summary>
	/// <returns>The specified sfx.</returns>
	/// <param name="name">Name of the sfx.</param>
	public AudioSource GetSfx(string name){
		// A missing name logs an error and returns null. Callers test the result through
		// UnityEngine.Object's bool conversion before using it.
		if(_sfxDictionary.ContainsKey(name)){
			return _sfxDictionary[name];
		}else{
			Debug.LogError("Sfx " + name + " does not exists.");
			return null;
		}
	}

	/// <summary>
	/// Gets the audio clip of the specified sfx.
	/// </summary>
	/// <returns>The audio clip of the specified sfx.</returns>
	/// <param name="name">Name of the sfx.</param>
	public AudioClip GetSfxClip(string name){
		// The bool conversion is false for both null and a destroyed source.
		return GetSfx(name) ? GetSfx(name).clip : null;
	}

	/// <summary>
	/// Gets the sfx audio of the specified sfx.
	/// </summary>
	/// <returns>The sfx audio.</returns>
	/// <param name="name">Name.</param>
	public Audio getSfxAudio(string name){
		// This is a linear, case-sensitive match that returns the first entry. ModifyAudioVolume
		// and ModifyAudioPitch call it once per source, so each change scans the list once for
		// every source.
		foreach (var sfx in sfxList){
			if (sfx.name.Equals(name)){
				return sfx;
			}
		}
		Debug.LogError("Sfx " + name + " does not exists.");
		return null;
	}
	
	/// <summary>
	/// Plays the specified sfx only if it is not playing.
	/// </summary>
	/// <param name="name">Name of the sfx.</param>
	public void PlaySfx(string name){
		// A call on an sfx that is already running does not restart it.
		if(GetSfx(name) && !SfxIsPlaying(name)){
			GetSfx(name).Play();
		}
	}
	
	/// <summary>
	/// Verify if the specified sfx is playing.
	/// </summary>
	/// <returns><c>true</c>, if the specified sfx is playing, <c>false</c> otherwise.</returns>
	/// <param name="name">Name of the sfx.</param>
	public bool SfxIsPlaying(string name){
		return GetSfx(name) && GetSfx(name).isPlaying;
	}
	
	/// <summary>
	/// Pauses the specified sfx if it is playing.
	/// </summary>
	/// <param name="name">Name of the sfx.</param>
	public void PauseSfx(string name){
		// Nothing happens when the sfx is not playing, so repeated calls are harmless.
		if(GetSfx(name) && SfxIsPlaying(name)){
			GetSfx(name).Pause();
		}
	}

	/// <summary>
	/// Stops the specified sfx if it is playing.
	/// </summary>
	/// <param name="name">Name of the sfx.</param>
	public void StopSfx(string name){
		if(GetSfx(name) && SfxIsPlaying(name)){
			GetSfx(name).Stop();
		}
	}

	/// <summary>
	/// Gets the actual time of the specified sfx playing.
	/// </summary>
	/// <returns>The actual time of the specified sfx.</returns>
	/// <param name="name">Name of the sfx.</param>
	public float GetSfxActualTime(string name){
		// This returns 0 both for an unknown name and for a source at its start.
		return GetSfx(name) ? GetSfx(name).time : 0;
	}
	#endregion

	#region BgmMethods
	/// <summary>
	/// Mutes all the Bgm audios.
	/// </summary>
	public void MuteAllBgm(){
		foreach (var bgm in bgmList){
			GetBgm(bgm.name).mute = true;
		}
	}

	/// <summary>
	/// Unmutes all the Bgm audios.
	/// </summary>
	public void UnmuteAllBgm(){
		foreach (var bgm in bgmList){
			GetBgm(bgm.name).mute = false;
		}
	}

	/// <summary>
	/// Activates all the bgms in the specified scene.
	/// </summary>
	/// <param name="scene">Scene to activate.</param>
	public void ActivateSceneBgms(int scene){
		ActivateSceneAudios(scene, bgmList, GetBgm, PlayBgm);
	}

	/// <summary>
	/// Desactivates all the bgms in the specified scene.
	/// </summary>
	/// <param name="scene">Scene to deactivate.</param>
	public void DesactivateSceneBgms(int scene){
		DesactivateSceneAudios(scene, bgmList, GetBgm, StopBgm, PauseBgm);
	}
	
	/// <summary>
	/// Gets the specified bgm.
	/// If the bgm does not exists return null.
	/// </summary>
	/// <returns>The specified bgm.</returns>
	/// <param name="name">Name of the bgm.</param>
	public AudioSource GetBgm(string name){
		if(_bgmDictionary.ContainsKey(name)){
			return _bgmDictionary[name];
		}else{
			Debug.LogError("Bgm " + name + " does not exists.");
			return null;
		}
	}

	/// <summary>
	/// Gets the audio clip of the specified bgm.
	/// </summary>
	/// <returns>The audio clip of the specified bgm.</returns>
	/// <param name="name">Name.</param>
	public AudioClip GetBgmClip(string name){
		return GetBgm(name) ? GetBgm(name).clip : null;
	}

	/// <summary>
	/// Gets the bgm audio of the specified bgm.
	/// </summary>
	/// <returns>The bgm audio.</returns>
	/// <param name="name">Name.</param>
	public Audio getBgmAudio(string name){
		foreach (var bgm in bgmList){
			if (bgm.name.Equals(name)){
				return bgm;
			}
		}
		Debug.LogError("Bgm " + name + " does not exists.");
		return null;
	}
	
	/// <summary>
	/// Plays the specified bgm only if it is not playing.
	/// </summary>
	/// <param name="name">Name of the bgm.</param>
	public void PlayBgm(string name){
		// A call on a bgm that is already running does not restart it.
		if(GetBgm(name) && !BgmIsPlaying(name)){
			GetBgm(name).Play();
		}
	}
	
	/// <summary>
	/// Verify if the specified bgm is playing.
	/// </summary>
	/// <returns><c>true</c>, if the specified bgm is playing, <c>false</c> otherwise.</returns>
	/// <param name="name">Name of the bgm.</param>
	public bool BgmIsPlaying(string name){
		return GetBgm(name) && GetBgm(name).isPlaying;
	}
	
	/// <summary>
	/// Pauses the specified bgm if it is playing.
	/// </summary>
	/// <param name="name">Name of the bgm.</param>
	public void PauseBgm(string name){
		// Nothing happens when the bgm is not playing, so repeated calls are harmless.
		if(GetBgm(name) && BgmIsPlaying(name)){
			GetBgm(name).Pause();
		}
	}

	/// <summary>
	/// Stops the specified bgm if it is playing.
	/// </summary>
	/// <param name="name">Name of the bgm.</param>
	public void StopBgm(string name){
		if(GetBgm(name) && BgmIsPlaying(name)){
			GetBgm(name).Stop();
		}
	}

	/// <summary>
	/// Gets the actual time of the specified bgm playing.
	/// </summary>
	/// <returns>The actual time of the specified bgm.</returns>
	/// <param name="name">Name of the bgm.</param>
	public float GetBgmActualTime(string name){
		// This returns 0 both for an unknown name and for a source at its start.
		return GetBgm(name) ? GetBgm(name).time : 0;
	}
	#endregion

	#region DelegateMethods
	/// <summary>
	/// Triggers the event on audio manager instance created.
	/// </summary>
	private void OnAudioManagerInstanceCreatedInternalEvent(){
		if(onAudioManagerInstanceCreated != null){
			onAudioManagerInstanceCreated();
		}
	}

	/// <summary>
	/// Triggers the OnAudioManagerMuted event.
	/// </summary>
	private void OnAudioManagerMutedInternalEvent(){
		// Listeners run before the sources are muted, so inside a handler the sources still report
		// mute as false.
		if(onAudioManagerMuted != null){
			onAudioManagerMuted();
		}

		MuteAllSfx();
		MuteAllBgm();
	}

	/// <summary>
	/// Triggers the OnAudioManagerUnmuted event.
	/// </summary>
	private void OnAudioManagerUnmutedInternalEvent(){
		if(onAudioManagerUnmuted != null){
			onAudioManagerUnmuted();
		}

		UnmuteAllSfx();
		UnmuteAllBgm();
	}
	
	/// <summary>
	/// Triggers the OnAudioManagerVolumeChanged event.
	/// </summary>
	private void OnAudioManagerVolumeChangedInternalEvent(float newVolume, float lastVolume){
		// Sources are updated before listeners run, so handlers read the new volumes.
		ModifyAudioVolume(_sfxDictionary, newVolume, lastVolume, getSfxAudio);
		ModifyAudioVolume(_bgmDictionary, newVolume, lastVolume, getBgmAudio);
		
		if(onAudioManagerVolumeChanged != null){
			onAudioManagerVolumeChanged(newVolume, lastVolume);
		}
	}
	
	/// <summary>
	/// Triggers the OnAudioManagerPitchChanged event.
	/// </summary>
	private void OnAudioManagerPitchChangedInternalEvent(float newPitch, float lastPitch){
		// Sources are updated before listeners run, so handlers read the new pitches.
		ModifyAudioPitch(_sfxDictionary, newPitch, lastPitch, getSfxAudio);
		ModifyAudioPitch(_bgmDictionary, newPitch, lastPitch, getBgmAudio);

		if(onAudioManagerPitchChanged != null){
			onAudioManagerPitchChanged(newPitch, lastPitch);
		}
	}

	/// <summary>
	/// Triggers the OnSfxMuted event.
	/// </summary>
	private void OnSfxMutedInternalEvent(){
		if(onSfxMuted != null){
			onSfxMuted();
		}

		MuteAllSfx();
	}

	/// <summary>
	/// Triggers the OnSfxUnmuted event.
	/// </summary>
	private void OnSfxUnmutedInternalEvent(){
		if(onSfxUnmuted != null){
			onSfxUnmuted();
		}

		UnmuteAllSfx();
	}

	/// <summary>
	/// Triggers the OnSfxVolumeChanged event.
	/// </summary>
	private void OnSfxVolumeChangedInternalEvent(float sfxNewVolume, float sfxLastVolume){
		ModifyAudioVolume(_sfxDictionary, sfxNewVolume, sfxLastVolume, getSfxAudio);

		if(onSfxVolumeChanged != null){
			onSfxVolumeChanged(sfxNewVolume, sfxLastVolume);
		}
	}

	/// <summary>
	/// Triggers the OnSfxPitchChanged event.
	/// </summary>
	private void OnSfxPitchChangedInternalEvent(float sfxNewPitch, float sfxLastPitch){
		ModifyAudioPitch(_sfxDictionary, sfxNewPitch, sfxLastPitch, getSfxAudio);

		if(onSfxPitchChanged != null){
			onSfxPitchChanged(sfxNewPitch, sfxLastPitch);
		}
	}

	/// <summary>
	/// Triggers the OnBgmMuted event.
	/// </summary>
	private void OnBgmMutedInternalEvent(){
		if(onBgmMuted != null){
			onBgmMuted();
		}

		MuteAllBgm();
	}
	
	/// <summary>
	/// Triggers the OnBgmUnmuted event.
	/// </summary>
	private void OnBgmUnmutedInternalEvent(){
		if(onBgmUnmuted != null){
			onBgmUnmuted();
		}

		UnmuteAllBgm();
	}
	
	/// <summary>
	/// Triggers the OnBgmVolumeChanged event.
	/// </summary>
	private void OnBgmVolumeChangedInternalEvent(float bgmNewVolume, float bgmLastVolume){
		ModifyAudioVolume(_bgmDictionary, bgmNewVolume, bgmLastVolume, getBgmAudio);
		
		if(onBgmVolumeChanged != null){
			onBgmVolumeChanged(bgmNewVolume, bgmLastVolume);
		}
	}
	
	/// <summary>
	/// Triggers the OnBgmPitchChanged event.
	/// </summary>
	private void OnBgmPitchChangedInternalEvent(float bgmNewPitch, float bgmLastPitch){
		ModifyAudioPitch(_bgmDictionary, bgmNewPitch, bgmLastPitch, getBgmAudio);
		
		if(onBgmPitchChanged != null){
			onBgmPitchChanged(bgmNewPitch, bgmLastPitch);
		}
	}
	#endregion
}
