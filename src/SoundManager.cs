using UnityEngine;

/// <summary>
/// Plays the game's sounds; each clip is Sound/NAME.
/// </summary>
public class SoundManager : SingletoneMonobehaviour<SoundManager>
{
	private AudioSource _audioSource;

	public override void Init()
	{
		_audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(SOUND_INDEX index)
	{
		if (index == SOUND_INDEX.none)
			return;
		_audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + index));
	}
}
