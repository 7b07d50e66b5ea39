using UnityEngine;

/// <summary>
/// Centralised referece to audio clips - set up in the Awake function - means less duplication of object reference 
/// throughout code and scenes (only need one copy per scene). Also provides a single method for playing sound so that
/// better control is achieved.
/// </summary>
public class AudioClips: MonoBehaviour
{
	public AudioClip BatBallHit;
	public AudioClip CrowdUnhappy;
	public AudioClip CrowdCheer;
	
	private static AudioClips _instance;
	
	AudioSource _audio;
	
	public static AudioClips Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public AudioSource Audio
	{
		get
		{
			return _audio;
		}
	}
	
	void Awake()
	{
		// The last AudioClips to wake owns Instance. The object needs an AudioSource, or _audio is
		// null and the next line throws.
		_instance = this;
		_audio = audio;
		_audio.ignoreListenerVolume = true;	// ignore Listener volume as maybe alert sound shouldn't be impacted by the game's sound setting?
	}
}
