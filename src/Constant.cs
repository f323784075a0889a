/*
 * Holds the Resources subfolder names that other code joins with "/" and an asset name to load
 * prefabs and audio, plus key strings for audio mute and volume settings.
 */
using UnityEngine;

public class Constant
{
	public const string RES_PREFABS_PATH = "01-Prefabs";
	public const string RES_SPRITES_PATH = "02-Sprites";
	public const string RES_AUDIO_PATH = "03-Audio";
	public const string RES_UI_PATH = "04-UI";
	public const string RES_MATERIAL_PATH = "05-Material";
	public const string RES_ANIMATIONS_PATH = "06-Animations";

	public const string BG_MUSIC_MUTE = "BGMusicMute";
	public const string BG_MUSIC_VOLUME = "BGMusicVolume";
	public const string AUDIO_MUTE = "AudioMute";
	public const string AUDIO_VOLUME = "AudioVolume";
}
