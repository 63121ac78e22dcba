using UnityEngine;

/// <summary>
/// The level map's click sound, at the stored music volume.
/// </summary>
public class AdjustVolumeLevelMap : MonoBehaviour
{
	public static AdjustVolumeLevelMap instance;

	public AudioSource ClickSource;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		ClickSource.volume = TheGameController.instance.GetMusics ();
	}
}
