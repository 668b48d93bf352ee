/*
 * Plays sound effects, voices and BGM through AudioSource components added to this object on first
 * use: one per SE clip, one per BGM clip and one shared voice source. Every play goes through
 * Play, which does nothing while the saved sound setting is off. Otherwise Play restarts the
 * source with the new clip and settings. SetSound saves the setting and, when turning sound off,
 * stops what is playing.
 */
using UnityEngine;

/// <summary>
/// サウンド管理(BGM・SE・ボイス). サウンドOFFの間は鳴らさない.
/// </summary>
public class AudioManager : SingletonCustom<AudioManager> {

	/// <summary>
	/// SEの種類.
	/// </summary>
	public enum SE_INDEX {
		BUTTON_COMMON,	// ボタン
		TRAIN			// 電車
	}

	/// <summary>
	/// 女の子ボイスの種類.
	/// </summary>
	public enum VOICE_GIRL_INDEX {
		TITLE_CALL,
		ROULETTE_HIT_0,
		ROULETTE_HIT_1,
		ROULETTE_HIT_2,
		ROULETTE_TWO_BASE_0,
		ROULETTE_TWO_BASE_1,
		ROULETTE_TWO_BASE_2,
		ROULETTE_OUT_0,
		ROULETTE_OUT_1,
		ROULETTE_OUT_2,
		ROULETTE_DOUNBLE_PLAY_0,
		ROULETTE_DOUNBLE_PLAY_1,
		ROULETTE_DOUNBLE_PLAY_2
	}

	/// <summary>
	/// 男の子ボイスの種類.
	/// </summary>
	public enum VOICE_BOY_INDEX {
		TITLE_CALL
	}

	/// <summary>
	/// BGMの種類.
	/// </summary>
	public enum BGM_INDEX {
		MENU,
		/// <summary>
		/// MAX_NUM equals the count of the BGM entries above it and has no clip or source of its
		/// own. BgmStop treats it as every BGM.
		/// </summary>
		MAX_NUM	// 停止時は全BGM
	}

	[SerializeField, Header("SE(SE_INDEX順)")]
	private AudioClip[] seClip = null;

	[SerializeField, Header("女の子ボイス(VOICE_GIRL_INDEX順)")]
	private AudioClip[] voiceGirlClip = null;

	[SerializeField, Header("男の子ボイス(VOICE_BOY_INDEX順)")]
	private AudioClip[] voiceBoyClip = null;

	[SerializeField, Header("BGM(BGM_INDEX順)")]
	private AudioClip[] bgmClip = null;

	private const string PREF_SOUND = "PREF_SOUND";

	private AudioSource[] seSource = null;
	private AudioSource[] bgmSource = null;
	private AudioSource voiceSource = null;

	/// <summary>
	/// AudioSource作成(初めて使う時).
	/// </summary>
	private void InitSource() {
		// voiceSource is created last, so a non-null value means all three source sets exist.
		if(voiceSource != null) {
			return;
		}
		seSource = CreateSource(seClip.Length);
		bgmSource = CreateSource(bgmClip.Length);
		// With a single voice source, a new voice always cuts off the previous one.
		voiceSource = CreateSource(1)[0];
	}

	private AudioSource[] CreateSource(int _num) {
		AudioSource[] source = new AudioSource[_num];
		for(int i = 0; i < _num; i++) {
			source[i] = gameObject.AddComponent<AudioSource>();
			source[i].playOnAwake = false;
		}
		return source;
	}

	private void Play(AudioSource _source, AudioClip _clip, bool _isLoop, float _delay, float _volume, float _pitch) {
		if(!IsSound()) {
			return;
		}
		// Each SE index owns one source, so replaying an SE stops and restarts it rather than
		// layering a second copy.
		_source.Stop();
		_source.clip = _clip;
		_source.loop = _isLoop;
		_source.volume = _volume;
		_source.pitch = _pitch;
		_source.PlayDelayed(_delay);
	}

	/// <summary>
	/// SE再生.
	/// </summary>
	/// <param name="_startTime">再生開始位置(秒)</param>
	public void SePlay(SE_INDEX _index, bool _isLoop = false, float _delay = 0f, float _volume = 1f, float _pitch = 1f, float _startTime = 0f) {
		InitSource();
		Play(seSource[(int)_index], seClip[(int)_index], _isLoop, _delay, _volume, _pitch);
		// The start position is set after PlayDelayed, and it is set even when sound is off and
		// nothing started.
		seSource[(int)_index].time = _startTime;
	}

	/// <summary>
	/// 女の子ボイス再生(前のボイスは止める).
	/// </summary>
	public void VoicePlay(VOICE_GIRL_INDEX _index, bool _isLoop = false) {
		InitSource();
		Play(voiceSource, voiceGirlClip[(int)_index], _isLoop, 0f, 1f, 1f);
	}

	/// <summary>
	/// 男の子ボイス再生(前のボイスは止める).
	/// </summary>
	public void VoicePlay(VOICE_BOY_INDEX _index) {
		InitSource();
		Play(voiceSource, voiceBoyClip[(int)_index], false, 0f, 1f, 1f);
	}

	/// <summary>
	/// BGM再生.
	/// </summary>
	public void BgmPlay(BGM_INDEX _index, bool _isLoop, float _delay, float _volume) {
		InitSource();
		Play(bgmSource[(int)_index], bgmClip[(int)_index], _isLoop, _delay, _volume, 1f);
	}

	/// <summary>
	/// BGM停止(MAX_NUMなら全BGM).
	/// </summary>
	/// <param name="_isStop">falseなら一時停止</param>
	public void BgmStop(BGM_INDEX _index, bool _isStop = true) {
		InitSource();
		for(int i = 0; i < bgmSource.Length; i++) {
			if(_index == BGM_INDEX.MAX_NUM || i == (int)_index) {
				if(_isStop) {
					bgmSource[i].Stop();
				} else {
					bgmSource[i].Pause();
				}
			}
		}
	}

	/// <summary>
	/// BGM再生中かどうか.
	/// </summary>
	public bool IsBgmPlaying(BGM_INDEX _index) {
		InitSource();
		return bgmSource[(int)_index].isPlaying;
	}

	/// <summary>
	/// サウンドONかどうか.
	/// </summary>
	public bool IsSound() {
		// A missing key counts as on, because the default is 1.
		return PlayerPrefs.GetInt(PREF_SOUND, 1) == 1;
	}

	/// <summary>
	/// サウンドON/OFF設定(OFFにしたら鳴っている音を止める).
	/// </summary>
	public void SetSound(bool _isSound) {
		PlayerPrefs.SetInt(PREF_SOUND, _isSound ? 1 : 0);
		PlayerPrefs.Save();
		if(!_isSound) {
			BgmStop(BGM_INDEX.MAX_NUM);
			// BgmStop on the line above calls InitSource, so voiceSource and seSource exist here
			// even if nothing has played yet.
			voiceSource.Stop();
			foreach(AudioSource source in seSource) {
				source.Stop();
			}
		}
	}
}
