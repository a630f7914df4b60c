using UnityEngine;

/// <summary>
/// Plays the game's sound effects (by clip, or by id from Resources/se) and its background music
/// (by name from Resources/bgm).
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	private AudioSource se_;
	private AudioSource bgm_;

	void Awake()
	{
		se_ = gameObject.AddComponent<AudioSource>();
		bgm_ = gameObject.AddComponent<AudioSource>();
	}

	public void sePlay(string seId)
	{
		sePlay(Resources.Load("se/" + seId, typeof(AudioClip)) as AudioClip);
	}

	// A clip that was never loaded plays nothing.
	public void sePlay(AudioClip clip)
	{
		if (clip == null) {
			return;
		}
		se_.PlayOneShot(clip);
	}

	public void bgmPlayStream(string name, float volume)
	{
		bgm_.clip = Resources.Load("bgm/" + name, typeof(AudioClip)) as AudioClip;
		bgm_.volume = volume;
		bgm_.Play();
	}

	public void bgmStopWWW(float fadeTime)
	{
		bgm_.Stop();
	}
}
