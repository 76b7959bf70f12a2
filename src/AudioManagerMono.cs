/*
 * Loads each sound clip from Resources once in Awake, caches it in a private field, and plays it
 * through one shared AudioSource as a one-shot. Every named Play method passes its cached clip and
 * a fixed volume scale to PlayAudioFromClip. That method starts a coroutine that waits for an
 * optional delay and then plays the clip. The source's volume follows SettingsManager: Start
 * copies the current value, and the event subscribed in Awake copies later changes.
 */
using System.Collections;
using UnityEngine;

public class AudioManagerMono : MonoBehaviour
{
	/// <summary>
	/// Reassigned in every Awake, so it holds the most recently awakened manager, and it stays null
	/// until the first Awake runs.
	/// </summary>
	public static AudioManagerMono Instance;

	/// <summary>
	/// Not set in this class, so it must be assigned in the inspector. Its volume carries the
	/// global sound setting, and each per-call volume scales that value.
	/// </summary>
	public AudioSource _audioSource;

	private AudioClip _spinSquareSound;

	private AudioClip _stopTimeSound;

	private AudioClip _extraMovesSound;

	private AudioClip _smashersSound;

	private AudioClip _colorChangersSound;

	private AudioClip _thunderPlaceSound;

	private AudioClip _thunderEffectSound;

	private AudioClip _thunderShootEffectSound;

	private AudioClip _tileDragSound;

	private AudioClip _removeTile;

	private AudioClip _createNewTile;

	private AudioClip _achievementUnlocked;

	private AudioClip _blockFall;

	private AudioClip _vintageEffect;
	
	private AudioClip _blackDeathEffect;

	private AudioClip _leechEffect;

	private AudioClip _leechEffectHurt;

	private AudioClip _blackHoleSpawn;

	private AudioClip _bombBlast;

	private AudioClip _bombPlaced;

	private AudioClip _activateDoublePoints;

	private AudioClip _wildOneEffect;

	private AudioClip _buttonClicked;

	private AudioClip _enterNextWorld;

	private AudioClip _enterLevel;

	private AudioClip _shieldEnemies;

	private AudioClip _lostLife;

	private AudioClip _endLevelSound;
	
	/// <summary>
	/// Loading here means later playback does no resource lookup. A path with no asset leaves its
	/// field null.
	/// </summary>
	private void Awake()
	{
		AudioManagerMono.Instance = this;
		_spinSquareSound = GetAudioClipFromPath("Sounds/SpinSquare");
		_smashersSound = GetAudioClipFromPath("Sounds/Smashers");
		_extraMovesSound = GetAudioClipFromPath("Sounds/ExtraMoves");
		_stopTimeSound = GetAudioClipFromPath("Sounds/StopTime");
		_colorChangersSound = GetAudioClipFromPath("Sounds/ColorChangers");
		_thunderPlaceSound = GetAudioClipFromPath("Sounds/ThunderPlace");
		_thunderEffectSound = GetAudioClipFromPath("Sounds/ThunderEffect");
		_thunderShootEffectSound = GetAudioClipFromPath("Sounds/ThunderShootEffect");
		_tileDragSound = GetAudioClipFromPath("Sounds/TileDrag");
		_removeTile = GetAudioClipFromPath("Sounds/RemoveTile");
		_createNewTile = GetAudioClipFromPath("Sounds/CreateNewTile");
		_achievementUnlocked = GetAudioClipFromPath("Sounds/AchievementUnlocked");
		_blockFall = GetAudioClipFromPath("Sounds/BlockFall");
		_vintageEffect = GetAudioClipFromPath("Sounds/VintageEffect");
		_blackDeathEffect = GetAudioClipFromPath("Sounds/BlackDeathEffect");
		_leechEffect = GetAudioClipFromPath("Sounds/LeechEffectEat");
		_leechEffectHurt = GetAudioClipFromPath("Sounds/LeechEffectHurt");
		_blackHoleSpawn = GetAudioClipFromPath("Sounds/BlackHoleSpawn");
		_bombBlast = GetAudioClipFromPath("Sounds/BombBlast");
		_bombPlaced = GetAudioClipFromPath("Sounds/BombPlaced");
		_activateDoublePoints = GetAudioClipFromPath("Sounds/ActivateDoublePoints");
		_wildOneEffect = GetAudioClipFromPath("Sounds/WildOneEffect");
		_buttonClicked = GetAudioClipFromPath("Sounds/ButtonPressSound");
		_enterNextWorld = GetAudioClipFromPath("Sounds/EnterNextWorld");
		_enterLevel = GetAudioClipFromPath("Sounds/EnterLevel");
		_shieldEnemies = GetAudioClipFromPath("Sounds/ShieldEnemies");
		_lostLife = GetAudioClipFromPath("Sounds/LostLife");
		_endLevelSound = GetAudioClipFromPath("Sounds/EndLevelSound");

		// Without this subscription, the source would keep the volume read in Start and ignore
		// later changes to the setting.
		SettingsManager.instance.onSoundVolumeChanged += OnVolumeChanged;
	}

	private void OnVolumeChanged(float newVolume)
	{
		_audioSource.volume = newVolume;
	}

	private void Start()
	{
		// Reads the setting once at start. Changes after this arrive through OnVolumeChanged.
		_audioSource.volume = SettingsManager.instance.soundVolume;
	}

	public void EndLevelSound()
	{
		PlayAudioFromClip(_endLevelSound);
	}

	public void PlayLostLifeSound()
	{
		PlayAudioFromClip(_lostLife);
	}

	public void PlayShieldEnemiesSound()
	{
		PlayAudioFromClip(_shieldEnemies);
	}

	public void PlayButtonClickedSound()
	{
		PlayAudioFromClip(_buttonClicked);
	}

	public void PlayEnterNextWorldSound()
	{
		PlayAudioFromClip(_enterNextWorld);
	}

	public void PlayEnterLevelSound()
	{
		PlayAudioFromClip(_enterLevel);
	}

	public void PlayBlackDeathEffect()
	{
		// A scale of 1f plays at exactly the source volume, the same as the default argument.
		PlayAudioFromClip(_blackDeathEffect, 1f);
	}

	public void PlayLeechEffect()
	{
		PlayAudioFromClip(_leechEffect, 1f);
	}

	public void PlayLeechEffectHurt()
	{
		PlayAudioFromClip(_leechEffectHurt, 1f);
	}

	public void PlayBlackHoleSpawn()
	{
		PlayAudioFromClip(_blackHoleSpawn, 1f);
	}

	public void PlayBombBlast()
	{
		PlayAudioFromClip(_bombBlast, 1f);
	}
	public void PlayBombPlaced()
	{
		PlayAudioFromClip(_bombPlaced, 1f);
	}

	public void PlayActivateDoublePoints()
	{
		PlayAudioFromClip(_activateDoublePoints);
	}

	public void PlayWildOneEffect()
	{
		PlayAudioFromClip(_wildOneEffect,1f);
	}

	public void PlayVintageEffect()
	{
		PlayAudioFromClip(_vintageEffect,1f);
	}

	public void PlayBlockFall()
	{
		PlayAudioFromClip(_blockFall,1f);
	}

	public void PlayAchievementUnlockedSound()
	{
		// PlayOneShot multiplies the scale by the source volume. With the setting at 0.5, this
		// clip plays at 0.8 × 0.5 = 0.4.
		PlayAudioFromClip(_achievementUnlocked, 0.8f);
	}

	public void PlayDraggedTileSound()
	{
		PlayAudioFromClip(_tileDragSound, 0.7f);
	}

	public void PlayRemoveTileSound()
	{
		// At 0.5 these tile sounds play at half the level of the 1f effects for the same setting.
		PlayAudioFromClip(_removeTile, 0.5f);
	}

	public void PlayCreateNewTileSound()
	{
		PlayAudioFromClip(_createNewTile, 0.5f);
	}

	public void PlaySpinSquareSound()
	{
		PlayAudioFromClip(_spinSquareSound, 0.7f);
	}

	public void PlayExtraMovesSound()
	{
		PlayAudioFromClip(_extraMovesSound, 0.7f);
	}

	public void PlayStopTimeSound()
	{
		PlayAudioFromClip(_stopTimeSound, 0.7f);
	}

	public void PlaySmashersSound()
	{
		PlayAudioFromClip(_smashersSound, 0.7f);
	}

	public void PlayColorChangersSound()
	{
		PlayAudioFromClip(_colorChangersSound, 0.7f);
	}

	public void PlayThunderPlaceSound()
	{
		PlayAudioFromClip(_thunderPlaceSound, 0.7f);
	}
	public void PlayThunderEffectSound()
	{
		PlayAudioFromClip(_thunderEffectSound, 0.7f);
	}

	public void PlayThunderShootEffectSound()
	{
		PlayAudioFromClip(_thunderShootEffectSound, 0.7f);
	}

	/// <summary>
	/// The clip comes from the caller rather than the cache. It plays at 0.7 scale after a
	/// 0.35-second delay.
	/// </summary>
	public void PlayPromptSound(AudioClip promptClip)
	{
		PlayAudioFromClip(promptClip, 0.7f, 0.35f);
	}

	/// <summary>
	/// Unlike the cached sounds, this loads the clip on each call and plays it at once, without the
	/// coroutine. It returns false and plays nothing when no asset is found at the path.
	/// </summary>
	public bool PlayAudioFromPath(string path, float volume = 1)
	{
		AudioClip audioClipFromPath = GetAudioClipFromPath(path);
		if (audioClipFromPath != null)
		{
			_audioSource.PlayOneShot(audioClipFromPath, volume);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The coroutine runs on this component, so disabling or destroying the manager before the
	/// delay ends stops the clip from playing.
	/// </summary>
	public void PlayAudioFromClip(AudioClip clip, float volume = 1, float delay = 0)
	{
		StartCoroutine(PlayAudioFromClipCo(clip, volume, delay));
	}

	private IEnumerator PlayAudioFromClipCo(AudioClip clip, float volume, float delay)
	{
		yield return new WaitForSeconds(delay);
		_audioSource.PlayOneShot(clip, volume);
	}

	public AudioClip GetAudioClipFromPath(string path)
	{
		// Returns null when nothing exists at the path. The cast throws if the asset there is not
		// an AudioClip.
		return (AudioClip)Resources.Load(path);
	}
}
