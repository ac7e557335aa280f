/*
 * Wraps one Unity AudioSource as a named playback channel that loads clips by file name, plays
 * them, and can stop, resume or restore them. The constructor uses a given AudioSource or adds a
 * new one to the GameObject, routes it to a mixer group and turns off play-on-awake. Play resolves
 * a clip through PlayLoader, seeks to a start position and fades in when that position is not
 * zero. Stop(true) saves the position per file in a dictionary that play mode 2 reads back.
 * PlayStor and PlayRestor keep one snapshot of file, loop, next and volume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

public class AudioManagerDatas
{
// Audioの情報
	public AudioSource			Source;
	public string				name = string.Empty;
	public string				file = string.Empty;
	public float				masterVolume = 1.0f;
	public bool					next;
	public bool					loop;
// stop時に停止場所を記録
	private Dictionary<string,float> _stopTime;
// 状態の保存用
	private string				m_fileBackup = string.Empty;
	private bool				m_nextBackup;
	private bool				m_nextLoop;
	private bool				m_loopBackup;
	private float				m_VolumeBackup = 1.0f;
	private SoundManager5		parent;

// コンストラクタ
	public AudioManagerDatas( GameObject ob, string nm, float ms, AudioSource aus, AudioMixerGroup agrp, SoundManager5 pa ){
		// Positions saved by Stop(true), keyed by file name; a later save for the same file
		// overwrites the earlier one.
		_stopTime = new Dictionary<string,float>();
		this.parent = pa;
		this.name = nm;
		if ( aus != null ){
			this.Source = aus;
		} else {
			this.Source = ob.AddComponent<AudioSource>();
		}
		this.Source.outputAudioMixerGroup = agrp;
		this.Source.playOnAwake = false;
		this.next = false;

		// setVolume only records the value in masterVolume; the source itself is set to full
		// volume.
		this.setVolume( ms );
	}


// 管理類
	//	ボリューム
	public float Volume {
		get { return this.Source.volume; }
		set { this.Source.volume = value; }
	}
	public bool Mute {
		get { return this.Source.mute; }
		set { this.Source.mute = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void DestroyClip(){
	}


	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <param name="ms">Ms.</param>
	public void setVolume( float ms ){
		this.masterVolume = ms;
		this.Volume = 1.0f;
	}

// 再生類
	/// <summary>
	/// サウンドの再生
	/// </summary>
	/// <param name="fn">Fn.</param>
	public void Play( string fn, float dl, bool lp, bool nx = false ){
		// The short overloads stop the channel first, because the six-argument Play does not stop
		// it itself.
		this.Stop();
		this.Play( fn, dl, lp, nx, 0.0f, 0 );
	}
	public void Play( string fn, float dl, bool lp, bool nx, float tm ){
		this.Stop();
		this.Play( fn, dl, lp, nx, tm, 1 );
	}
	/// <summary>
	/// tmm picks the start: 1 seeks to a fraction tm of the clip (tm 0.25 on a 120 s clip gives 30
	/// s), 2 resumes from the position Stop(true) saved for this file, and any other value starts
	/// at 0.
	/// </summary>
	public void Play( string fn, float dl, bool lp, bool nx, float tm, int tmm ){
		Debug.Log( "Play(" + name + "/" + this.Source.outputAudioMixerGroup + ")= " + fn );
		// An empty name or "stop" returns before any state changes, so after the overloads' Stop
		// the channel stays silent with an empty file.
		if ( string.IsNullOrEmpty( fn ) || fn == "stop" ){
			return;
		}

		this.file = fn;
		this.loop = lp;
		this.next = nx;

		// Volume is zeroed first so the fade below rises from silence.
		this.Volume = 0.0f;
		this.Source.clip = PlayLoader( this.file );
		this.Source.loop = this.loop;
		switch ( tmm ){
		default:
			this.Source.time = 0.0f;
			break;
		case 1:
			// The loader returns null on failure, and a missing clip starts at 0.
			this.Source.time = this.Source.clip != null ? this.Source.clip.length * tm : 0.0f;
			break;
		case 2:
			if ( _stopTime.ContainsKey( file ) ){
				this.Source.time = _stopTime[file];
			} else {
				this.Source.time = 0.0f;
			}
			break;
		}
		// Only offset starts fade in over 0.2 s; a start at 0 plays at full volume at once.
		if ( this.Source.time != 0.0f ){
			this.Source.DOFade( 1.0f, 0.2f ).SetEase(Ease.OutCubic);
		} else {
			this.Volume = 1.0f;
		}
		this.Source.PlayDelayed( dl );
	}
	public void PlayPause( float tm ){
		this.Source.time = this.Source.clip.length * tm;
		this.Source.Play();
	}
	/// <summary>
	/// Takes a clip directly, so there is no loader, no seek and no fade.
	/// </summary>
	public void Play( AudioClip fn, float dl, bool lp, bool nx = false ){
		this.Stop();

		Debug.Log( "Play(" + name + "/" + nx + ")= " + fn );
		this.file = fn.name;
		this.loop = lp;
		this.Volume = 1.0f;
		this.next = nx;

		this.Source.clip = fn;
		this.Source.loop = this.loop;
		this.Source.PlayDelayed( dl );
	}
	public void Play(){
		Debug.Log( "Play(" + name + ")" );
		this.Source.Play();
	}
	public void PlayCheck( string fn, float dl, bool lp, bool nx ){
		// Matches on file name only; Stop empties file, so a stopped channel plays again.
		if ( this.file != fn ){
			this.Play( fn, dl, lp, nx );
		}
	}
	public void PlayCheck( AudioClip fn, float dl, bool lp, bool nx ){
		if ( this.file != fn.name ){
			this.Play( fn, dl, lp, nx );
		}
	}
	/// <summary>
	/// 現在の状態を保存
	/// </summary>
	public void PlayStor(){
		this.m_fileBackup = this.file;
		this.m_nextBackup = this.next;
		this.m_loopBackup = this.loop;
		this.m_VolumeBackup = this.Source.volume;
	}
	/// <summary>
	/// 保存しておいた状態に戻す
	/// </summary>
	public void PlayRestor(){
		// Only a looping snapshot with a file is brought back, and the clip restarts through the
		// loader.
		if ( !string.IsNullOrEmpty( this.m_fileBackup ) && this.m_loopBackup ){
			this.Stop();
			this.file = this.m_fileBackup;
			this.Source.clip = PlayLoader( this.m_fileBackup );
			this.Source.loop = this.m_loopBackup;
			this.Source.volume = this.m_VolumeBackup;
			this.Source.Play();
			this.next = this.m_nextBackup;
		}
	}

	/// <summary>
	/// 再生位置の取得
	/// </summary>
	/// <returns></returns>
	public float PlayPar(){
		// Returns position as a 0 to 1 fraction; 0 when no clip is loaded.
		return this.Source.clip != null ? this.Source.time/this.Source.clip.length : 0.0f;
	}

	/// <summary>
	/// サウンドの停止
	/// </summary>
	public void Stop(){
		this.Stop( false );
	}
	/// <summary>
	/// With bk true, the position is stored under the current file before file is cleared below, so
	/// this order must hold.
	/// </summary>
	public void Stop( bool bk ){
		this.Volume = 0.0f;
		if ( this.Source.clip != null ){
			if ( bk ){
				_stopTime[file] = Source.time;
			}
			if ( this.Source.isPlaying ){
				this.Source.Stop();
			}
			// Clearing the clip makes PlayPar return 0 until the next Play.
			this.Source.clip = null;
		}
		this.file = string.Empty;
		this.next = false;
	}
	public void Pause(){
		if ( this.Source.isPlaying ){
			this.Source.Pause();
		}
	}
	public void Reset(){
		// Clearing name also changes PlayLoader's branch, since only the channel name "bgm" loads
		// .wav files.
		this.name = string.Empty;
		this.file = string.Empty;
		this.Volume = 1.0f;
		this.next = false;

	}

// サウンドの読み込み
	private AudioClip PlayLoader( string fn ){
		// These checks read the channel name, not the file name in fn.
		if ( name == "stop" ){
			return null;
		}

		AudioClip clip = null;
		string fileName = string.Empty;
		Debug.Log( "name= " + name );
		// The "bgm" channel loads fn plus ".wav" from an asset bundle; every other channel loads
		// fn plus ".ogg" with the default load type.
		if ( name == "bgm" ){
			fileName = fn + ".wav";
			clip = AssetLoad.AudioLoad( fileName, AssetLoad.LoadType.AssetBundle );
		} else {
			fileName = fn + ".ogg";
			clip = AssetLoad.AudioLoad( fileName );
		}

		if ( clip == null ){
			Debug.LogWarning( "PlayLoader.ロード失敗(" + clip + ")= " + fileName );
		}

		return clip;
	}
}
