using UnityEngine;

/// <summary>
/// The level's sound sources, at the stored music volume, and the zombie death clips.
/// </summary>
public class AdjustVolumeGamePlay : MonoBehaviour
{
	public static AdjustVolumeGamePlay instance;

	public AudioSource[] SoundSource;
	public AudioClip[] zombieDeath;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		for (int i = 0; i < SoundSource.Length; i++) 
		{
			SoundSource [i].volume = TheGameController.instance.GetMusics ();
		}
	}
}
