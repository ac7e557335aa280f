/*
 * Plays all game audio through one persistent instance: Awake keeps the first object across
 * scenes, looks up the mixer groups and builds one channel each for BGM, voice, back voice, atoms
 * and test, plus pools of system and effect slots. Volumes from the options are turned from linear
 * levels into mixer decibels. BGM changes go through BgmState, with DOTween fades whose completion
 * callbacks finish the stop or switch. Awake must run before any Play or Stop call, since they use
 * the channels and pools it creates.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


//音声再生クラス
public class SoundManager5 : MonoBehaviour
{
   //音量調整AudioMixer
   public AudioMixer audioMixer;
   //SE
   public List<AudioManagerDatas> audios;
   /// <summary>
   /// Effect slot pool, filled in Awake with FxCountMax entries; audios is the system pool, sized
   /// by SystemCountMax.
   /// </summary>
   public List<AudioManagerDatas> audiox;
   public AudioManagerDatas voice;
   public AudioManagerDatas voiceback;
   public AudioManagerDatas atoms;
   //BGM
   public AudioManagerDatas bgm;

   //ﾃｽﾄ
   public AudioManagerDatas test;

   //最大音声数
   public float fadeTime = 1.0f;
   /// <summary>
   /// Read once in Awake to size the pools; the play and stop loops index the pools up to these
   /// counts, so raising them afterwards runs past the lists.
   /// </summary>
   public int FxCountMax = 5;
   public int SystemCountMax = 3;

   //インスタンス
   public static SoundManager5 Instance;

   //SEゲームオブジェクト名
   string compName = "SoundObject";

   //個別の再生数管理カウンター
   private int m_FxCount;
   private int m_SystemCount;

   //マスタミキサー
   AudioMixerGroup MstMixer;
   AudioMixerGroup BgmMixer;
   AudioMixerGroup SystemMixer;
   AudioMixerGroup[] VoiceMixer;
   AudioMixerGroup FxMixer;
   AudioMixerGroup TestMixer;
   AudioMixerGroup TestChildMixer;

   public AudioSource bgmAudio;

   //オーディオ再生予約用
   string m_playDeley = string.Empty;

   /// <summary>
   /// stoping marks a fade-out in progress whose callback will stop the BGM.
   /// </summary>
   public enum BGMState : int
   {
      play,
      stop,
      stoping,
   };

   public BGMState BgmState = BGMState.stop;

   //初期化
   public void Awake()
   {
      //生成済みなら自分を削除する
      if (Instance != null && Instance != this)
      {
         // A second copy destroys itself and reapplies the saved volumes to the surviving instance
         // instead.
         Destroy(this.gameObject);

         //再設定
         if (GameDatas.Instance != null)
         {
            Instance.SetOptionValue(GameDatas.Instance.optoinData.audioOption);
         }
         return;
      }

      // シーン遷移で破棄されないようにする.
      Instance = this;
      DontDestroyOnLoad(this.gameObject);

      // New lists replace anything assigned in the Inspector.
      audios = new List<AudioManagerDatas>();
      audiox = new List<AudioManagerDatas>();

      // The mixer must contain groups matching these names; test needs at least two matches (the
      // first feeds TestMixer, the second TestChildMixer), and Voice at least three, since matches
      // 1 and 2 feed the voice and back-voice channels.
      MstMixer = audioMixer.FindMatchingGroups("Master")[0];
      BgmMixer = audioMixer.FindMatchingGroups("Bgm")[0];
      SystemMixer = audioMixer.FindMatchingGroups("System")[0];
      FxMixer = audioMixer.FindMatchingGroups("Fx")[0];
      VoiceMixer = audioMixer.FindMatchingGroups("Voice");
      TestMixer = audioMixer.FindMatchingGroups("test")[0];
      TestChildMixer = audioMixer.FindMatchingGroups("test")[1];

      //ゲーム空間にAudioObjectを構築し、すぐにオーディオデータをセットできるようにしておく
      if (bgm == null)
      {
         bgm = new AudioManagerDatas(this.gameObject
            , "bgm", 1.0f, bgmAudio, BgmMixer, this);

      }

      if (voice == null)
      {
         voice = new AudioManagerDatas(this.gameObject
            , "voice", 1.0f, null, VoiceMixer[1], this);
      }

      if (voiceback == null)
      {
         voiceback = new AudioManagerDatas(this.gameObject
            , "backvoice", 1.0f, null, VoiceMixer[2], this);
      }

      if (atoms == null)
      {
         atoms = new AudioManagerDatas(this.gameObject
            , "atoms", 1.0f, null, FxMixer, this);
      }

      if (test == null)
      {
         test = new AudioManagerDatas(this.gameObject
            , "test", 1.0f, null, TestMixer, this);
      }

      //システム効果音
      audios.Clear();
      for (int i = 0; i < SystemCountMax; i++)
      {
         audios.Add(
            new AudioManagerDatas(this.gameObject
            , "audios" + i, 1.0f, null, SystemMixer, this));
      }

      //効果音
      audiox.Clear();
      for (int i = 0; i < FxCountMax; i++)
      {
         audiox.Add(
            new AudioManagerDatas(this.gameObject
            , "audiox" + i, 1.0f, null, FxMixer, this));
      }

   }

   // Use this for initialization
   void Start()
   {
      //各数値を反映させる
      if (GameDatas.Instance != null)
      {
         SetOptionValue(GameDatas.Instance.optoinData.audioOption);
      }
   }

   // Update is called once per frame
   void Update()
   {
   }

   //オーディオレベル設定
   public float par2db(float a)
   {
      // 0 maps to -80 dB as silence, since Log10(0) is negative infinity; otherwise the level is
      // 40 times log10: 1 gives 0 dB, 0.5 about -12 dB, 0.1 gives -40 dB.
      if (a == 0)
      {
         return -80f;
      }
      return 40.0f * Mathf.Log10(a);
   }

   /// <summary>
   /// -80 dB gives 0.01, not 0, so the silence floor of par2db does not round-trip.
   /// </summary>
   public float db2par(float y)
   {
      // The inverse of par2db: -40 dB gives 0.1.
      return Mathf.Pow(10, y / 40f);
   }

   /// <summary>
   /// Applies an option set to the exposed mixer parameters; every value goes through par2db, so
   /// the inputs are linear levels.
   /// </summary>
   public void SetOptionValue(AudioDataSet o)
   {
      audioMixer.SetFloat("MasterVolume", par2db(o.MasterVolume));
      audioMixer.SetFloat("BgmVolume", par2db(o.BgmVolume));
      audioMixer.SetFloat("SystemVolume", par2db(o.SystemVolume));
      audioMixer.SetFloat("FxVolume", par2db(o.FxVolume));
      audioMixer.SetFloat("VoiceVolume", par2db(o.VoiceVolume));

      // The voice sub-volume starts at silence; PlayVoice sets it per clip before playing, so a
      // voice playing keeps it.
      if (!voice.Source.isPlaying)
      {
         audioMixer.SetFloat("v01Volume", par2db(0));
      }
      audioMixer.SetFloat("v02Volume", par2db(o.VoiceBackVolume));
   }

   /// <summary>
   /// Leaves only BGM and the test channel audible among the named channels; the system and effect
   /// pools are not touched.
   /// </summary>
   public void SetTestMute()
   {
      voice.Mute = true;
      voiceback.Mute = true;
      atoms.Mute = true;

      bgm.Mute = false;
      test.Mute = false;

   }

   public void SetMixerVolume(string s, float y)
   {
      audioMixer.SetFloat(s, par2db(y));
   }

   public bool isMasterMute()
   {
      //マスターとSEのバランスがこの値以下ならミュートとみなす
      float masterDb = 0;
      float fxDb = 0;
      audioMixer.GetFloat("MasterVolume", out masterDb);
      audioMixer.GetFloat("FxVolume", out fxDb);

      // Sums the two decibel levels: master 0.5 (about -12 dB) plus effects 0.05 (about -52 dB)
      // gives about -64, below -50, so it counts as muted.
      var totalDb = fxDb + masterDb;

      Debug.Log("isMasterMute= " + totalDb);
      if (totalDb < -50)
      {
         return true;
      }
      return false;
   }

   public bool isMovieMute()
   {
      //マスターとBGMのバランスがこの値以下ならミュートとみなす
      float masterDb = 0;
      float bgmDb = 0;
      audioMixer.GetFloat("MasterVolume", out masterDb);
      audioMixer.GetFloat("BgmVolume", out bgmDb);

      // Same test as isMasterMute with the BGM level in place of effects.
      var totalDb = bgmDb + masterDb;

      Debug.Log("isMasterMute= " + totalDb);
      if (totalDb < -50)
      {
         return true;
      }
      return false;
   }

   public void PlayTest(AudioClip fn, bool agrp)
   {
      // agrp routes the test clip to the second matching test group instead of the first.
      if (agrp)
      {
         test.Source.outputAudioMixerGroup = TestChildMixer;
      }
      else
      {
         test.Source.outputAudioMixerGroup = TestMixer;
      }
      test.Play(fn, 0, false);
   }

   public void StopTest()
   {

      test.Stop();
   }

   /// <summary>
   /// BGM以外のすべての再生を止める
   /// </summary>
   public void StopAllwoBgm()
   {
      // Only voice, back voice and the system pool are stopped; atoms and the effect pool keep
      // playing.
      voice.Stop();
      voiceback.Stop();

      foreach (var a in audios)
      {
         a.Stop();
      }
   }

   /// <summary>
   /// すべての再生を止める
   /// </summary>
   public void StopAll()
   {
      bgm.Stop();
      voice.Stop();
      voiceback.Stop();
      atoms.Stop();

      foreach (var a in audios)
      {
         a.Stop();
      }
      foreach (var a in audiox)
      {
         a.Stop();
      }

   }

   public void StopSoundAll()
   {
      voice.Stop();
      voiceback.Stop();
      atoms.Stop();

      foreach (var a in audios)
      {
         a.Stop();
      }
      foreach (var a in audiox)
      {
         a.Stop();
      }

   }

   public void PlayBgm(string fn, int rs, float sk)
   {
      // Three cases: during a fade-out the fade is cancelled and fn starts at once, even if it is
      // the same file; a different file fades the current BGM out over sk seconds when it is
      // playing and sk is positive, otherwise switches at once; the same file while not fading
      // leaves playback alone.
      if (BgmState == BGMState.stoping)
      {
         // DOKill drops the running tween without running its OnComplete, so an old fade cannot
         // stop or restart the BGM later.
         bgm.Source.DOKill();

         //停止中なのでそのまま再生
         BgmState = BGMState.stop;
         bgm.Stop(true);
         BgmState = BGMState.play;
         bgm.Play(fn, 0, true, false, 0f, rs);
      }

      else if (bgm.file != fn)
      {
         bgm.Source.DOKill();

         //ここからフェードアウトさせたい
         if (BgmState == BGMState.play && sk > 0)
         {
            //フェードアウト
            BgmState = BGMState.stoping;
            // The tween lowers Source.volume to 0 with InCubic easing, slow at first and fastest
            // near the end; the switch to fn happens in its callback.
            bgm.Volume = 1.0f;
            bgm.Source.DOFade(0f, sk).SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
               //停止中なのでそのまま再生
               BgmState = BGMState.stop;
               bgm.Stop(true);
               BgmState = BGMState.play;
               bgm.Play(fn, 0, true, false, 0f, rs);
            });
         }
         else
         {
            //停止中なのでそのまま再生
            BgmState = BGMState.stop;
            bgm.Stop(true);
            BgmState = BGMState.play;
            bgm.Play(fn, 0, true, false, 0f, rs);
         }

      }
   }

   public void StopBgm(float sk)
   {
      // Any fade is cancelled first, so a second stop during a fade ends it at once.
      bgm.Source.DOKill();

      if (BgmState == BGMState.stoping)
      {
         //停止中なので通常停止
         BgmState = BGMState.stop;
         bgm.Stop(true);
      }
      else if (BgmState == BGMState.play && sk > 0)
      {
         //フェードアウト
         BgmState = BGMState.stoping;
         bgm.Volume = 1.0f;
         bgm.Source.DOFade(0f, sk).SetEase(Ease.InCubic)
         .OnComplete(() =>
         {

            //停止
            BgmState = BGMState.stop;
            bgm.Stop(true);
         });
      }
      else
      {
         //停止中なので通常停止
         BgmState = BGMState.stop;
         bgm.Stop(true);
      }
   }

   /// <summary>
   /// Restarts fn from the beginning with no fade, even when it is already playing.
   /// </summary>
   public void PlayBgm(string fn)
   {
      //現在のステートは外部からの呼び出しなので
      //初期化を行う
      BgmState = BGMState.stop;

      bgm.Stop(true);
      BgmState = BGMState.play;
      bgm.Play(fn, 0, true, false);
   }

   public void PlayBgm(string fn, float tm)
   {
      //現在のステートは外部からの呼び出しなので
      //初期化を行う
      BgmState = BGMState.stop;

      bgm.Stop(true);
      BgmState = BGMState.play;
      bgm.Play(fn, 0f, true, false, tm);
   }

   /// <summary>
   /// No Stop here; the current channel is handed to PlayPause with tm, and BgmState becomes play.
   /// </summary>
   public void PlayPauseBgm(float tm)
   {
      //現在のステートは外部からの呼び出しなので
      //初期化を行う
      BgmState = BGMState.stop;

      BgmState = BGMState.play;

      bgm.PlayPause(tm);
   }

   public void PlayBgm(AudioClip fn)
   {
      //現在のステートは外部からの呼び出しなので
      //初期化を行う
      BgmState = BGMState.stop;

      bgm.Stop(true);
      BgmState = BGMState.play;
      bgm.Play(fn, 0, true, false);
   }

   public void StopBgm()
   {
      StopBgm(0f);
   }

   public void PauseBgm()
   {
      bgm.Pause();
   }

   public void PlayVoice(string fn, bool ck, AudioDataSet aud)
   {
      // With ck set, a request for the file already loaded on the voice channel is ignored.
      if (string.IsNullOrEmpty(fn)) return;

      if (voice.file == fn && ck) return;

      //音声停止
      voice.Stop();

      //ボリューム調整
      string subVoice = fn.Split('/')[fn.Split('/').Length == 3 ? 1 : 0].Replace("voice", string.Empty);
      if (string.IsNullOrEmpty(subVoice))
      {
         audioMixer.SetFloat("v01Volume", par2db(1));
      }
      else
      {
         int subVoiceIndex = int.Parse(subVoice);
         audioMixer.SetFloat("v01Volume", par2db(aud.subVoiceVolume[subVoiceIndex]));
      }
      voice.Play(fn, 0, false);
   }

   public void StopVoice()
   {
      if (voice != null)
      {
         voice.Stop();
      }
   }

   //前の音声と次の音声フラグをチェックし音声を止めるかを決める
   public void StopVoiceCheck(bool b)
   {
      if (voice.next)
      {
         Debug.Log("StopVoiceCheck = " + voice.next);
      }

      // The clip is stopped and released only when b is set and the channel's next flag is off.
      if (!voice.next && b)
      {
         voice.Stop();
         voice.DestroyClip();
      }
   }

   public void StorVoice()
   {
      voice.PlayStor();
   }

   public void RestorVoice()
   {
      voice.PlayRestor();
   }

   public float GetVoiceTime()
   {
      return voice.Source.time;
   }

   public bool IsVoicePlay()
   {
      // A looping clip on the voice channel counts as not playing.
      return voice.Source.isPlaying && !voice.Source.loop;
   }

   public void PlayAtoms(string fn)
   {
      // Asking again for the loaded file leaves it running instead of restarting it.
      if (atoms.file != fn)
      {
         atoms.Play(fn, 0.0f, true, true);
      }
   }

   public void StopAtoms()
   {
      atoms.Stop();
   }

   public void PlayVoiceBack(string fn)
   {
      // Same rule as PlayAtoms, on the back-voice channel.
      if (voiceback.file != fn)
      {
         voiceback.Play(fn, 0.0f, true, true);
      }
   }

   public void StopVoiceBack()
   {
      voiceback.Stop();
   }

   public void PlaySound(string n, string fn, float dl)
   {
      AudioManagerDatas slot = null;
      // Takes the first idle slot; when all are busy, slot 0 is cut off and reused. The slot takes
      // the name n, by which StopSound finds it.
      for (int i = 0; i < FxCountMax; i++)
      {
         if (!audiox[i].Source.isPlaying)
         {
            slot = audiox[i];
            break;
         }
      }

      if (slot == null)
      {
         slot = audiox[0];
      }

      slot.name = n;
      slot.Play(fn, dl, false);
   }

   public void StopSound()
   {
      for (int i = 0; i < FxCountMax; i++)
      {
         audiox[i].Stop();
      }
   }

   /// <summary>
   /// Stops every effect slot carrying name n, so several sounds played under one name stop
   /// together.
   /// </summary>
   public void StopSound(string n)
   {
      for (int i = 0; i < FxCountMax; i++)
      {
         if (audiox[i].name == n)
         {
            audiox[i].Stop();
         }
      }
   }

   /// <summary>
   /// Same slot choice as PlaySound, on the system pool.
   /// </summary>
   public void PlaySystem(string n, string fn, float dl = 0f)
   {
      AudioManagerDatas slot = null;
      for (int i = 0; i < SystemCountMax; i++)
      {
         if (!audios[i].Source.isPlaying)
         {
            slot = audios[i];
            break;
         }
      }

      if (slot == null)
      {
         slot = audios[0];
      }

      slot.name = n;
      slot.Play(fn, dl, false);
   }
   public void PlaySystem(string n, AudioClip cp, float dl = 0f)
   {
      AudioManagerDatas slot = null;
      for (int i = 0; i < SystemCountMax; i++)
      {
         if (!audios[i].Source.isPlaying)
         {
            slot = audios[i];
            break;
         }
      }

      if (slot == null)
      {
         slot = audios[0];
      }

      slot.name = n;
      slot.Play(cp, dl, false);
   }

   public void PlaySystem(string fn)
   {
      // Plays under the name sys, so StopSystem("sys") stops all such sounds.
      PlaySystem("sys", fn, 0);
   }
   public void PlaySystem(AudioClip cp)
   {
      PlaySystem("sys", cp, 0);
   }


   public void StopSystem()
   {
      for (int i = 0; i < SystemCountMax; i++)
      {
         audios[i].Stop();
      }
   }

   public void StopSystem(string n)
   {
      for (int i = 0; i < SystemCountMax; i++)
      {
         if (audios[i].name == n)
         {
            audios[i].Stop();
         }
      }
   }

   /// <summary>
   /// n is a system slot index, not a name; an idle slot is left alone, and file is cleared at once
   /// so comparisons against it no longer see the fading clip.
   /// </summary>
   public void StopFadeSound(int n)
   {
      if (audios[n].Source.isPlaying)
      {
         audios[n].file = string.Empty;
         StartCoroutine(this._StopFade(n));
      }
   }

   IEnumerator _StopFade(int n)
   {
      // Example: fadeTime 1 and volume 0.8 give 0.4 after half a second; after the loop the source
      // is stopped and its original volume restored, so the slot's next sound is not silent.
      var vol = audios[n].Source.volume;
      float time = 0;

      while (time <= fadeTime)
      {
         audios[n].Source.volume = vol * Mathf.Lerp(1, 0, time / fadeTime);

         time += Time.deltaTime;

         yield return 0;
      }
      audios[n].Source.Stop();
      audios[n].Source.volume = vol;
   }
}
