/*
 * Plays looping background music through one AudioSource and one-shot sound effects at world
 * positions, loading each clip by name from the audio Resources folder. Awake stores the component
 * in the static instance field and copies mute and volume from Global, so it must run before other
 * code uses instance.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioControl : MonoBehaviour
{
	public static AudioControl instance;

	private AudioSource audioSource;

	private void Awake()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();

		// BGMusic 进行循环播放，不需要 OneShot
		{
			audioSource.loop = true;
			audioSource.playOnAwake = false;
		}

		audioSource.mute = Global.bgMusicMute;
		audioSource.volume = Global.bgMusicVolume;

	}

	public void PlayBGMusic(string audioName)
	{
		if (Global.musicOn)
		{
			// A clip is loaded only when nothing is playing, so a call during playback keeps the
			// current track even if audioName differs.
			if (!audioSource.isPlaying)
			{
				AudioClip ac = Resources.Load<AudioClip>(Constant.RES_AUDIO_PATH + "/" + audioName);
				audioSource.clip = ac;
				audioSource.Play();
			}
		}
		else
		{
			StopBGMusic();
		}

	}

	public void StopBGMusic()
	{
		if (audioSource.isPlaying)
		{
			audioSource.clip = null;
			audioSource.Stop();
		}
	}

	public void PlayAudio(string audioName)
	{
		if (Global.soundOn)
		{
			if (audioName == null)
			{
				Debug.Log("音效文件名称为空！");
				return;
			}
			AudioClip ac = Resources.Load<AudioClip>(Constant.RES_AUDIO_PATH + "/" + audioName);
			AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, Global.audioVolume);
		}
	}

	public void PlayAudioAtPosition(string audioName, System.Object audioPosition)
	{
		if (Global.soundOn)
		{
			if (audioName == null)
			{
				Debug.Log("音效文件名称为空！");
				return;
			}
			if (audioPosition == null)
			{
				Debug.Log("播放音效位置为空！");
				return;
			}
			AudioClip ac = Resources.Load<AudioClip>(Constant.RES_AUDIO_PATH + "/" + audioName);
			// Only a boxed Vector3 or Vector2 plays; any other type is silently ignored.
			if (audioPosition.GetType() == typeof(Vector3))
			{
				AudioSource.PlayClipAtPoint(ac, (Vector3)audioPosition, Global.audioVolume);
			}
			else if (audioPosition.GetType() == typeof(Vector2))
			{
				AudioSource.PlayClipAtPoint(ac, (Vector2)audioPosition, Global.audioVolume);
			}
		}
	}
}
