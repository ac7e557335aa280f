/*
 * Plays a scenario of cuts loaded from a zipped binary file under StreamingAssets, with a
 * coroutine main loop that moves through start, cut, next, execute and standby states. Each drawn
 * cut is staged (backgrounds, characters, camera, lights, window, BGM), revealed through a
 * snapshot and shader-mask transition, then shown as typed text or a choice list. Skip, auto and
 * scene-jump modes live in a static field, next to LockSkipButton and isLoaded. Outside callers
 * drive playback only by setting the loop status, which MainLoop picks up on its next pass. File
 * name, cut index, jump targets and the call stack are kept on the GameDatas user data, and
 * SetControl must run before OnStartAvg because the stage, camera and UI properties all read
 * through the control object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CoreSystem.AdvSystem;

namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// アドベンチャーセイム用データモデル
    /// </summary>
    public class AdventureDataModel : ComponentsBase
    {
        /// <summary>
        /// Receives the face-image camera effect in SetViewDataStage, either mirrored from the
        /// stage camera effect or taken from the window's own face effect.
        /// </summary>
        [SetComponent("./FaceCamera")]
        public FaceCameraHandler FaceCamera;

        /// <summary>
        /// Replaced in OnStartAvg; file load events and per-cut events are dispatched through its
        /// callFunction.
        /// </summary>
        AdvEventUser _advEventUser;

        /// <summary>
        /// Front overlay used for transitions: snapScreen2 copies the back image into its render
        /// texture, execTransScene or execTransSceneLoad fade it, and execTransSceneEnd hides it
        /// and leaves its colour opaque black.
        /// </summary>
        [SerializeField]
        [SetComponent("./AdvMain/Stage/FrontRawImage")]
        MaterialHandler _fontRawTexture;

        /// <summary>
        /// Source texture that snapScreen2 copies into the front overlay with Graphics.Blit.
        /// </summary>
        [SerializeField]
        [SetComponent("./AdvMain/Stage/BackRawImage")]
        RawImage _backRawTexture;

        /// <summary>
        /// Fix-effect overlay; Awake leaves it clear and off in simple mode and opaque black and on
        /// otherwise, and initFixImageScene and execFixImageScene set it up and tween its mask.
        /// </summary>
        [SerializeField]
        [SetComponent("./AdvMain/Stage/FadeRawImage")]
        MaterialHandler _FixImage;

        //ビューコントローラー
        public bool editmode;
        /// <summary>
        /// Handed to onLoadBytes as the load type whenever CutsStart loads a scenario file.
        /// </summary>
        public BinaryLoad.LoadType scenariomode;
        /// <summary>
        /// 現在のステージ
        /// </summary>
        [NonSerialized]
        public ViewControlData stage;

        /// <summary>
        /// The whole loaded scenario; CutsStart replaces it on each file load, and
        /// CheckDrawViewData sets stage from its cuts list using the current index.
        /// </summary>
        [NonSerialized]
        /// <summary>
        /// データ自体
        /// </summary>
        public ViewControlRoot cutdata;

        /// <summary>
        /// Set while execViewTxt or execViewSelector fills the window; execSceneView starts
        /// execViewTxt only while it is false.
        /// </summary>
        public bool _isTextView;
        /// <summary>
        /// Holds only the non-null, enabled choices of the current cut, in order, so the index
        /// given to onSelected is a position in this list and not in stage.select.
        /// </summary>
        [NonSerialized]
        public List<ViewSelectData> enableSelectors;

        /// <summary>
        /// 自動モード時の次への変更時間チェック
        /// </summary>
        float _autoModeExecTime;

        /// <summary>
        /// ボイスリピートフラグ
        /// </summary>
        bool _autoModeIsVoice;

        /// <summary>
        /// オプション設定値
        /// </summary>
        AdvOptionDataSet _options;

        /// <summary>
        /// Set by SetControl; every stage, camera and UI property reads through it.
        /// </summary>
        AdventureDataControl _advDataControl;

        public bool TextReadMode;

        /// <summary>
        /// 既読ログ設定結果
        /// </summary>
        bool m_logSetter;

        //スペシャルモード
        public static bool LockSkipButton = false;
        //条件付きスキップ時の停止
        [SerializeField]
        private bool _jumpStop = false;

        /// <summary>
        /// Static, so the mode is shared by every instance and carries over between scenes until
        /// SetStandby or a new mode is written.
        /// </summary>
        public static skipModeStatus _skipModes;

        /// <summary>
        /// Copy of the static mode that Update refreshes every frame so it appears in the
        /// Inspector; anything written here is overwritten on the next frame.
        /// </summary>
        [SerializeField]
        private skipModeStatus skipModes;

        /// <summary>
        /// メインループステータス
        /// Start > Cut > [ Next > Execute ] > Cut > ...
        /// </summary>
        private enum MainLoopStatus
        {
            /// <summary>
            /// start loads the file through CutsStart, cut runs CutsNext, next runs GoNext, execute
            /// means a step is in progress and the loop only yields, standby waits for a click or
            /// the auto timer, and end stops MainLoop.
            /// </summary>
            start = 0,
            cut,
            next,
            execute,
            end,
            standby
        }

        /// <summary>
        /// Each mode has a requested and a running state: AutoModeStart turns auto into auting,
        /// SkipStart turns skip into skiping, and the cut branch of MainLoop turns jump into
        /// jumping. The Is* properties treat both states of a pair alike.
        /// </summary>
        public enum skipModeStatus
        {
            stndby = 0,
            auto,
            auting,
            skip,
            skiping,
            jump,
            jumping
        }

        /// <summary>
        /// Last non-empty fileTag seen; it survives runs of untagged cuts and is what
        /// sceneSkipCheck receives.
        /// </summary>
        private string _tagBuff = string.Empty;
        /// <summary>
        /// Written both by MainLoop and by outside callers; the loop reads it once per pass, so the
        /// latest write wins.
        /// </summary>
        private MainLoopStatus mainLoopStatus = MainLoopStatus.start;

        [SerializeField]
        private Color _tagdColor;
        [SerializeField]
        private Color _selectColor;

        /// <summary>
        /// Unscaled timestamp of the previous MainLoop pass, seeded in Awake.
        /// </summary>
        private float _realtimeSince;

        /// <summary>
        /// Static load flag: Awake resets modes when it is set, execSceneView uses the one-second
        /// black fade instead of the mask transition, then clears it after that transition.
        /// </summary>
        public static bool isLoaded;

        /// <summary>
        /// ビューコントローラー
        /// </summary>
        public AdventureDataModel()
        {
        }

        /// <summary>
        /// バックステージスプライト
        /// </summary>
        public BackStageHandler BackStage
        {
            // These stage, camera and UI properties throw a NullReferenceException until
            // SetControl has stored the control object.
            get { return _advDataControl.BackStage; }
        }

        /// <summary>
        /// メインステージスプライト
        /// </summary>
        public CharsStageHandler CharsStage
        {
            get { return _advDataControl.CharsStage; }
        }

        /// <summary>
        /// カメラ設定
        /// </summary>
        public MainCameraHandler MainCamera
        {
            get { return _advDataControl.MainCamera; }
        }

        /// <summary>
        /// Adventureシステム
        /// </summary>
        public AdventureUiControl UiBase
        { 
            get { return _advDataControl.UiBase; } 
        }

        /// <summary>
        /// ユーザーステータスデータ
        /// </summary>
        public AdvDataControlUser controlData
        {
            // Read from the GameDatas singleton on every access, so cut index, jump targets and
            // call stack written here outlive this component.
            get { return GameDatas.Instance.advDataUser; }
        }

        /// <summary>
        /// システムステータスデータ
        /// </summary>
        public AdvDataControlSystem systemData
        {
            get { return GameDatas.Instance.systemData.advDataControl; }
        }

        /// <summary>
        /// 読み込みオプション取得(データのキャッシュ参照)
        /// </summary>
        public AdvOptionDataSet options
        {
            // Cached on first access; changes made inside the cached option object are seen, but a
            // new option object assigned later in GameDatas is not.
            get { return _options ?? (_options = GameDatas.Instance.optoinData.advOption); }
        }

        /// <summary>
        /// スキップ中を確認
        /// </summary>
        public bool IsSkiping
        {
            // These checks read the static mode, so every instance reports the same state.
            get { return _skipModes == skipModeStatus.skip || _skipModes == skipModeStatus.skiping; }
        }

        /// <summary>
        /// オート中を確認
        /// </summary>
        public bool IsAuting
        {
            get { return _skipModes == skipModeStatus.auto || _skipModes == skipModeStatus.auting; }
        }

        /// <summary>
        /// ジャンプ中を確認
        /// </summary>
        public bool IsJumping
        {
            get { return _skipModes == skipModeStatus.jump || _skipModes == skipModeStatus.jumping; }
        }

        /// <summary>
        /// 通常表示中を確認
        /// </summary>
        public bool IsStandby
        {
            get { return _skipModes == skipModeStatus.stndby; }
        }

        /// <summary>
        /// スタンバイへのステータスリセット
        /// </summary>
        public static void SetStandby()
        {
            // Clears any skip, auto or jump request and unlocks the skip button; it does not reset
            // the auto timer or hide the scene-jump display, which OnAutoModeStop and
            // OnSceneJumpStop do themselves.
            _skipModes = skipModeStatus.stndby;
            LockSkipButton = false;
        }

        /// <summary>
        /// すぐに呼び出される
        /// </summary>
        void Awake()
        {
            _realtimeSince = Time.realtimeSinceStartup;

            // A load flag still set from before this component existed drops any skip, auto or
            // jump mode carried over.
            if (isLoaded)
            {
                SetStandby();
            }

            // Simple mode starts with the fix overlay invisible and off; any other mode starts it
            // opaque black and on, and execSceneView switches it off on the first drawn cut.
            if (AdventureDataControl.advMode == AdvMode.simple)
            {
                _FixImage.image.color = Color.clear;
                _FixImage.targetEnabled = false;
            }
            else
            {
                _FixImage.image.color = Color.black;
                _FixImage.targetEnabled = true;
            }
        }

        /// <summary>
        /// 生成イベント
        /// </summary>
        void Start()
        {
        }

        public void SetControl(AdventureDataControl a)
        {
            _advDataControl = a;
        }
        
        void Update()
        {
            skipModes = _skipModes;
        }

        void LateUpdate()
        {
        }

        /// <summary>
        /// scenarioがinactiveになった時に呼び出される
        /// </summary>
        void OnDisable()
        {
        }

        /// <summary>
        /// シナリオ再生開始処理
        /// </summary>
        public void OnStartAvg()
        {
            if (!string.IsNullOrEmpty(controlData.jumplabel))
            {
                Debug.Log("onStartAvg.jumplabel= " + controlData.jumplabel);
            }

            // Calling OnStartAvg while an earlier MainLoop is still running starts a second loop
            // over the same status field.
            _advEventUser = new AdvEventUser();
            mainLoopStatus = MainLoopStatus.start;

            StartCoroutine(MainLoop());
        }

        /// <summary>
        /// メインループ 状態によって表示を実行する
        /// </summary>
        IEnumerator MainLoop()
        {
            // Runs until cutsEnd or a failed load sets end. Each branch switches to execute before
            // working, so if a step sets no new status the loop idles in the last branch until a
            // caller writes one.
            while (mainLoopStatus != MainLoopStatus.end)
            {
                float now = Time.realtimeSinceStartup;
                float _deltaTime = now - _realtimeSince;
                _realtimeSince = now;

                // The start branch does not yield: after a successful CutsStart the status is cut
                // and the cut branch runs in the same frame. When CutsStart returns early for the
                // "scene" label the status stays execute.
                if (mainLoopStatus == MainLoopStatus.start)
                {
                    mainLoopStatus = MainLoopStatus.execute;

                    CutsStart();
                }

                //カット切り替え実行
                else if (mainLoopStatus == MainLoopStatus.cut)
                {
                    mainLoopStatus = MainLoopStatus.execute;

                    CutsNext();
                    // While jumping with _jumpStop off, only the cut that turns jump into jumping
                    // yields; later jumping cuts do not yield, so passed-over cuts run back to
                    // back within one frame.
                    if (IsJumping && !_jumpStop)
                    {
                        if (_skipModes == skipModeStatus.jump)
                        {
                            _skipModes = skipModeStatus.jumping;
                            yield return null;
                        }
                    }
                    else
                    {
                        // Outside a jump, or with _jumpStop set, every cut yields one frame; a
                        // pending jump request is still promoted to jumping.
                        if (_skipModes == skipModeStatus.jump)
                        {
                            _skipModes = skipModeStatus.jumping;
                        }
                        yield return null;
                    }
                }

                //次へ
                else if (mainLoopStatus == MainLoopStatus.next)
                {
                    // GoNext ends running tweens and advances the index, leaving the status at cut
                    // for the next pass.
                    mainLoopStatus = MainLoopStatus.execute;

                    GoNext();
                }

                //オート処理
                else if (AdventureDataControl.stageStatus == AdvStageStatus.clickWaits &&
                         mainLoopStatus == MainLoopStatus.standby && IsAuting)
                {
                    // Auto waits only in standby at a click wait: first until any voice started
                    // for this cut stops, then until the deadline set by AutoModeStart. The
                    // deadline runs from the start of the wait, so with autoModeTime 3 and a 5
                    // second voice it has already passed when the voice ends and the cut advances
                    // on the next pass.
                    if (_autoModeIsVoice)
                    {
                        if (!SoundManager5.Instance.IsVoicePlay())
                        {
                            _autoModeIsVoice = false;
                        }
                    }
                    else
                    {
                        // The fill is the part of autoModeTime gone by. With a start at 100s and
                        // autoModeTime 3, the deadline is 103 and at 101.5s the bar reads 0.5.
                        UiBase.autoBarFillAmount = 1 - (_autoModeExecTime - Time.realtimeSinceStartup)/options.autoModeTime;
                        // The deadline is zeroed before moving to next; AutoModeStart sets a fresh
                        // one when the following text cut reaches its wait.
                        if (Time.realtimeSinceStartup >= _autoModeExecTime)
                        {
                            OnResetAutoMode();
                            mainLoopStatus = MainLoopStatus.next;
                        }
                    }
                    yield return null;
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// 次のシナリオセルを呼び出す(外部から)
        /// </summary>
        public void OnNext()
        {
            // Only sets the status; MainLoop runs GoNext on its next pass whatever step is in
            // progress.
            mainLoopStatus = MainLoopStatus.next;
        }

        /// <summary>
        /// 次のカットへ切り替える
        /// </summary>
        public void OnCutNext()
        {
            // Re-runs CutsNext for the current index without incrementing it, unlike GoNext.
            mainLoopStatus = MainLoopStatus.cut;
        }

        /// <summary>
        /// Decides whether a voice file will be heard: false for an empty name, otherwise whether
        /// the volume for its channel is non-zero.
        /// </summary>
        public bool GetVolPlayVoice(string fn)
        {
            if (string.IsNullOrEmpty(fn))
            {
                return false;
            }

            var opts = GameDatas.Instance.optoinData.audioOption;

            //Voice_XX/voiceXXXXXXX　か　XX/voiceXXXXXXX or XX/voiceXXXXXXX
            var parts = fn.Split('/');
            // Exactly three path parts make the middle one the voice name; any other count takes
            // the first part.
            var nameIndex = parts.Length == 3 ? 1 : 0;
            var voiceNumber = parts[nameIndex].Replace("voice", string.Empty);

            // A name that is exactly "voice" leaves no number and falls back to the main voice
            // volume.
            if (string.IsNullOrEmpty(voiceNumber))
            {
                return opts.VoiceVolume != 0;
            }
            else
            {
                // The number indexes subVoiceVolume as the Voice sliders and PlayVoice do, so
                // "voice3" reads subVoiceVolume[3]. int.Parse throws if anything other than digits
                // is left.
                var channel = int.Parse(voiceNumber);
                return opts.subVoiceVolume[channel] != 0;
            }
        }

        /// <summary>
        /// CoreUiCanvasMessageをアクティブにして、セルの内容を表示
        /// </summary>
        IEnumerator execViewTxt(bool skip)
        {
            // Each step records itself in the static stageStatus, which the auto branch of
            // MainLoop and OnSkipMode read.
            AdventureDataControl.stageStatus = AdvStageStatus.execViewTxt;

            _isTextView = true;

            // With the window disabled only the hide runs: no read log, backlog entry, voice or
            // typing happens for the cut.
            if (stage.window_enable)
            {
                UiBase.windowShow();
                UiBase.SetWindowAlpha(options.windowAlpha);
                UiBase.CanvasWindow.CanvasText.fontSize = stage.window.textsize;
                UiBase.CanvasWindow.CanvasText.text = string.Empty;

                UiBase.CanvasWindow.SetName(stage.window.name);

                // The read-log result sets the text colour: when SetReadLog returns true and
                // skipModeColor is on, the window uses _tagdColor, and in every other case white.
                // TestSkipMode reads the same result later.
                m_logSetter = systemData.SetReadLog(controlData.filename, controlData.indexNum);

                if (m_logSetter)
                {
                    if (options.skipModeColor)
                    {
                        UiBase.CanvasWindow.SetColor(_tagdColor);
                    }
                    else
                    {
                        UiBase.CanvasWindow.SetColor(Color.white);
                    }
                }
                else
                {
                    UiBase.CanvasWindow.SetColor(Color.white);
                }

                // Every shown text cut goes into the backlog, including cuts entered while
                // skipping.
                UiBase.AdvCanvasLogHandler.SetLog(stage.window.name,
                                                  stage.window.text,
                                                  stage.audio.voice.file);

                string texts = string.Empty;

                // Semicolons in scenario text become line breaks.
                if (stage.window.text.Length > 0)
                {
                    texts = stage.window.text.Replace(";", "\n");
                }

                // Entered while skipping, the text is set at once with no voice and no typing.
                if (!skip)
                {
                    if (stage.audio.voice.hasFile())
                    {
                        // The previous voice is stopped first; the background voice is also
                        // stopped when its tag equals this voice's tag or is "all".
                        SoundManager5.Instance.StopVoice();
                        //UI再生
                        if (stage.audio.voiceback.tag != string.Empty)
                        {
                            if (stage.audio.voice.tag == stage.audio.voiceback.tag ||
                                stage.audio.voiceback.tag == "all")
                            {
                                SoundManager5.Instance.StopVoiceBack();
                            }
                        }
                        // Only a voice that will be heard sets _autoModeIsVoice, so on a muted
                        // channel auto mode goes by the timer alone.
                        if (GetVolPlayVoice(stage.audio.voice.file))
                        {
                            SoundManager5.Instance.PlayVoice(
                                stage.audio.voice.file, true,
                                GameDatas.Instance.optoinData.audioOption);
                            _autoModeIsVoice = true;
                        }
                    }

                    if (options.textSpeeds > 0f)
                    {
                        // Larger textSpeeds means slower typing: textSpeeds 5 gives 1/30 × 0.5 ≈
                        // 0.0167 seconds per character, so 60 characters type in 1 second.
                        float secondsPerChar = 1f/30f*((options.textSpeeds)*0.1f);
                        float typeTime = stage.window.text.Length*secondsPerChar;

                        UiBase.CanvasWindow.CanvasText.DOText(texts, typeTime).SetEase(Ease.Linear);
                        // DOComplete after the wait forces the typing tween to its end, so the
                        // full text is in place whenever the wait finishes.
                        yield return new WaitForSecondsSkip(typeTime);
                        UiBase.CanvasWindow.CanvasText.DOComplete();
                    }
                    else
                    {
                        // A textSpeeds of zero or below shows the text at once.
                        UiBase.CanvasWindow.CanvasText.text = texts;
                    }
                }
                else
                {
                    UiBase.CanvasWindow.CanvasText.text = texts;
                }

                _isTextView = false;
            }
            else
            {
                UiBase.windowHide();
                _isTextView = false;
            }
        }

        /// <summary>
        /// CoreUiCanvasSelectListをアクティブにして選択肢の内容を表示
        /// </summary>
        void execViewSelector()
        {
            AdventureDataControl.stageStatus = AdvStageStatus.execViewSelector;

            _isTextView = true;

            UiBase.windowShow();
            // Choice cuts fill the window without typing, voice or a backlog entry.
            UiBase.CanvasWindow.SetTexts(stage.window);

            m_logSetter = systemData.SetReadLog(controlData.filename, controlData.indexNum);

            if (m_logSetter)
            {
                if (options.skipModeColor)
                {
                    UiBase.CanvasWindow.SetColor(_tagdColor);
                }
                else
                {
                    UiBase.CanvasWindow.SetColor(Color.white);
                }
            }
            else
            {
                UiBase.CanvasWindow.SetColor(Color.white);
            }

            // Reused across choice cuts and cleared before each refill.
            if (enableSelectors == null)
            {
                enableSelectors = new List<ViewSelectData>();
            }
            else
            {
                enableSelectors.Clear();
            }

            // Null and disabled choices are dropped, so with select = [A, null, C (disabled), D]
            // buttons 0 and 1 are A and D.
            foreach (var a in stage.select)
            {
                if (a != null && a.enable)
                {
                    enableSelectors.Add(a);
                }
            }

            UiBase.CanvasSelect.selectReset();

            for (int i = 0; i < enableSelectors.Count; i++)
            {
                // Choices already in the select log for this file and cut are drawn in
                // _selectColor, the rest white.
                var wasChosen = systemData.GetSelectLog(controlData.filename, controlData.indexNum,
                                                enableSelectors[i].id);
                UiBase.CanvasSelect.selectSet(i, enableSelectors[i].text,
                                              wasChosen ? _selectColor : Color.white);
            }

            CoreModalControl.Instance.activeModal(UiBase.CanvasSelect.gameObject);

            _isTextView = false;
        }
        /// <summary>
        /// n is a position in enableSelectors, and an n outside it throws. The method records the
        /// choice, hides the list, copies any jump label or file from the choice, runs the cut's
        /// preEvent as a Select event with the choice id (ignoring its result), then advances with
        /// onCutsEnd so the next CutsNext applies the jump.
        /// </summary>
        public void onSelected(int n)
        {
            if (enableSelectors[n] != null)
            {
                systemData.SetSelectLog(controlData.filename, controlData.indexNum,
                                        enableSelectors[n].id);

                UiBase.CanvasSelect.selectShow(false);

                // An empty label or file on the choice leaves the one CheckDrawViewData copied
                // from the cut.
                if (!string.IsNullOrEmpty(enableSelectors[n].jumplabel))
                {
                    controlData.jumplabel = enableSelectors[n].jumplabel;
                }

                if (!string.IsNullOrEmpty(enableSelectors[n].jumpfile))
                {
                    controlData.jumpfile = enableSelectors[n].jumpfile;
                }

                if (stage.preEvent != null)
                {
                    executeEvent(stage.preEvent, EventClassBase.EventType.Select, enableSelectors[n].id);
                }

                onCutsEnd();
            }
        }

        /// <summary>
        /// 再生終了で待機してループを終了
        /// </summary>
        /// <returns></returns>
        IEnumerator execAnimePlay()
        {
            AdventureDataControl.stageStatus = AdvStageStatus.execAnimePlay;

            Animation _cam = MainCamera.gameObject.GetComponent<Animation>();
            Animation _bg = BackStage.gameObject.GetComponent<Animation>();
            Animation _cha = CharsStage.gameObject.GetComponent<Animation>();

            // All three Animation components are stopped first, so the isPlaying checks below pass
            // and each named clip starts over.
            _cam.Stop();
            _bg.Stop();
            _cha.Stop();

            if (!string.IsNullOrEmpty(stage.anime.camera_anime) || !string.IsNullOrEmpty(stage.anime.bg_anime) ||
                !string.IsNullOrEmpty(stage.anime.sprite_anime))
            {
                if (!string.IsNullOrEmpty(stage.anime.camera_anime))
                {
                    if (!_cam.isPlaying)
                    {
                        _cam.Play(stage.anime.camera_anime);
                    }
                }

                if (!string.IsNullOrEmpty(stage.anime.bg_anime))
                {
                    if (!_bg.isPlaying)
                    {
                        _bg.Play(stage.anime.bg_anime);
                    }
                }

                if (!string.IsNullOrEmpty(stage.anime.sprite_anime))
                {
                    if (!_cha.isPlaying)
                    {
                        _cha.Play(stage.anime.sprite_anime);
                    }
                }

                // anime_wait chooses whose clip length to wait for, in real time: 1 for camera, 2
                // for background, 3 for characters, and any other positive value waits zero. The
                // chosen clip name must name an existing state, since the indexer result is used
                // without a check.
                if (stage.anime.anime_wait > 0)
                {
                    float waitLength = 0;

                    switch (stage.anime.anime_wait)
                    {
                        case 1:
                            waitLength = _cam[stage.anime.camera_anime].clip.length;
                            break;

                        case 2:
                            waitLength = _bg[stage.anime.bg_anime].clip.length;
                            break;

                        case 3:
                            waitLength = _cha[stage.anime.sprite_anime].clip.length;
                            break;

                        default:
                            waitLength = 0;
                            break;
                    }

                    yield return new WaitForSecondsRealtime(waitLength);
                }
            }
        }

        /// <summary>
        /// ViewImageDataのmoveDataから移動時間を参照して移動を決定
        /// </summary>
        void execMovePlay()
        {
            // Only images whose first move entry has a positive moveTime get a tween, and each
            // image id indexes the stage's sprite arrays directly.
            AdventureDataControl.stageStatus = AdvStageStatus.execMovePlay;

            ViewImageData image = null;

            for (int i = 0; i < stage.bgimage.Count; i++)
            {
                image = stage.bgimage[i];
                if (image == null)
                {
                    continue;
                }
                if (stage.bgimage[i].moveData.Count > 0)
                {
                    if (image.moveData[0].moveTime > 0)
                    {
                        BackStage.bgSprites[image.id].setMoveTween(image);
                    }
                }
            }

            for (int i = 0; i < stage.mainimage.Count; i++)
            {
                if (stage.mainimage[i] == null)
                {
                    continue;
                }
                if (stage.mainimage[i].moveData.Count > 0)
                {
                    image = stage.mainimage[i];
                    if (image.moveData[0].moveTime > 0)
                    {
                        // A character tweens both its main sprite's movement and the colour of the
                        // sub sprite with the same id.
                        CharsStage.Sprites[image.id].setMoveTween(image);
                        CharsStage.subSprites[image.id].setColorTween(image);
                    }
                }
            }

            // The camera follows the same rule: a tween only when its first move entry has a
            // positive moveTime.
            if (stage.camrrapos.moveData != null &&
                stage.camrrapos.moveData.Count > 0 &&
                stage.camrrapos.moveData[0].moveTime > 0)
            {
                MainCamera.moveControl.setCamMoveTween(stage.camrrapos);
                Debug.Log("stage.camrrapos.moveData.Count= " + stage.camrrapos.moveData.Count);
            }
        }

        /// <summary>
        /// Log処理とサウンド設定再生
        /// </summary>
        void execSoundPlay(bool s)
        {
            AdventureDataControl.stageStatus = AdvStageStatus.execSoundPlay;

            for (int i = 0; i < stage.audio.sound.Count; i++)
            {
                if (stage.audio.sound[i].hasFile())
                {
                    if (s || stage.audio.systemsound.delay == 0f)
                    {
                        // Each sound slot plays on its own channel named sfx plus its index, such
                        // as sfx0 and sfx1.
                        SoundManager5.Instance.PlaySound("sfx" + i, stage.audio.sound[i].file,
                                                         stage.audio.sound[i].delay);
                    }
                }
            }

            if (stage.audio.systemsound.hasFile())
            {
                // With s false the system sound plays only when its delay is zero.
                if (s || stage.audio.systemsound.delay == 0f)
                {
                    SoundManager5.Instance.PlaySound("system", stage.audio.systemsound.file,
                                                     stage.audio.systemsound.delay);
                }
            }

            // Atoms and the background voice are started or stopped on every call, so a cut
            // without them silences the previous ones; the background voice also needs
            // backVoiceEnable.
            if (stage.audio.atoms.hasFile())
            {
                SoundManager5.Instance.PlayAtoms(stage.audio.atoms.file);
            }
            else
            {
                SoundManager5.Instance.StopAtoms();
            }

            if (stage.audio.voiceback.hasFile() && options.backVoiceEnable)
            {
                SoundManager5.Instance.PlayVoiceBack(stage.audio.voiceback.file);
            }
            else
            {
                SoundManager5.Instance.StopVoiceBack();
            }
        }

        void execTransSceneEnd()
        {
            // Leaves the overlay hidden and opaque black, the same state execTransSceneLoad starts
            // from.
            _fontRawTexture.targetEnabled = false;
            _fontRawTexture.rawimage.color = new Color(0, 0, 0, 1f);
        }

        /// <summary>
        /// フロントに再生中の絵を表示してフェードで数秒かけてフェードアウトしてフロントの表示を終了
        /// </summary>
        IEnumerator execTransSceneLoad()
        {
            // Load transition: the overlay is shown opaque black and its alpha tweened to 0 over
            // one second, waited in real time, then hidden.
            AdventureDataControl.stageStatus = AdvStageStatus.execTransScene;

            _fontRawTexture.rawimage.color = new Color(0, 0, 0, 1f);
            _fontRawTexture.targetEnabled = true;
            _fontRawTexture.rawimage.DOFade(0, 1f).SetEase(Ease.Linear);

            yield return new WaitForSecondsRealtime(1f);

            execTransSceneEnd();
        }

        /// <summary>
        /// フロントに再生中の絵を表示してマスク画像とシェーダーで指定時間かけてフェードアウトしてフロントの表示を終了
        /// </summary>
        IEnumerator execTransScene()
        {
            // Shows the snapshot fully opaque, loads the mask named by transfx_mask from Resources
            // and tweens the shader's _Range from 0 to 1 over transfx_time; the real-time wait
            // matches the tween before the overlay is hidden.
            AdventureDataControl.stageStatus = AdvStageStatus.execTransScene;

            _fontRawTexture.rawimage.color = new Color(1, 1, 1, 1);

            _fontRawTexture.material.SetFloat("_Range", 0.0f);
            Texture tx = Resources.Load<Texture>(stage.effect.transfx_mask);
            _fontRawTexture.material.SetTexture("_MaskTex", tx);
            _fontRawTexture.targetEnabled = true;
            _fontRawTexture.material.DOFloat(1f, "_Range", stage.effect.transfx_time);

            yield return new WaitForSecondsRealtime(stage.effect.transfx_time);
            execTransSceneEnd();
        }

        void initFixImageScene()
        {
            _FixImage.image.color = stage.effect.fix_color.ToColor();

            // fix_alpha 0 starts _Range at 1 and any other value starts it at 0; execFixImageScene
            // then tweens to the opposite end.
            float startRange = stage.effect.fix_alpha == 0 ? 1 : 0;
            _FixImage.material.SetFloat("_Range", startRange);
            Texture tx = Resources.Load<Texture>(stage.effect.fix_mask);
            _FixImage.material.SetTexture("_MaskTex", tx);

            // An empty fix_image clears the sprite, leaving only the fix colour under the mask.
            if (!string.IsNullOrEmpty(stage.effect.fix_image))
            {
                _FixImage.image.sprite = AssetLoad.Load<Sprite>(stage.effect.fix_image + ".png");
            }
            else
            {
                _FixImage.image.sprite = null;
            }

            _FixImage.targetEnabled = true;
        }

        /// <summary>
        /// フィックス画像をマスクで指定時間かけてフェードさせる
        /// </summary>
        void execFixImageScene()
        {
            // Recomputes the same start as initFixImageScene and tweens to the other end after
            // fix_delay seconds, e.g. fix_alpha 0 goes from 1 to 0.
            float startRange = stage.effect.fix_alpha == 0 ? 1 : 0;
            float endRange = startRange == 1 ? 0 : 1;
            _FixImage.material.DOFloat(endRange, "_Range", stage.effect.fix_time).SetDelay(stage.effect.fix_delay);
        }

        IEnumerator snapScreen()
        {
            AdventureDataControl.stageStatus = AdvStageStatus.snapScreen;
            // The back image is copied only when no fixeffect is named; the overlay is shown
            // either way.
            if (string.IsNullOrEmpty(stage.effect.fixeffect))
            {
                Graphics.Blit(_backRawTexture.texture, (RenderTexture) _fontRawTexture.rawimage.texture);
            }
            _fontRawTexture.rawimage.color = new Color(1, 1, 1, 1);
            _fontRawTexture.targetEnabled = true;
            yield break;
        }

        void snapScreen2()
        {
            AdventureDataControl.stageStatus = AdvStageStatus.snapScreen;
            // The copied frame is shown on the front overlay at _Range 0 while SetViewDataStage
            // changes the stage underneath.
            Graphics.Blit(_backRawTexture.texture, (RenderTexture) _fontRawTexture.rawimage.texture);
            _fontRawTexture.rawimage.color = new Color(1, 1, 1, 1);
            _fontRawTexture.material.SetFloat("_Range", 0.0f);
            _fontRawTexture.targetEnabled = true;
        }

        /// <summary>
        /// メインルーチン。シナリオの表示を実行する(シーン切り替え)
        /// </summary>
        IEnumerator execSceneView()
        {
            //スキップフラグをカレントにして処理を開始
            var _isSkiping = IsSkiping;

            //画面撮影処理
            _FixImage.targetEnabled = false;
            // Both overlays and the fix-effect canvas are turned off and waits cleared before the
            // snapshot; snapScreen2 then turns the front overlay back on.
            _fontRawTexture.targetEnabled = false;
            UiBase.CanvasFixEffect.enabled = false;
            UiBase.NoneWaits();

            snapScreen2();
            {
                if (stage.effect.fix_enable)
                {
                    initFixImageScene();
                }

                // Stage data is applied with the skip state captured on entry, so a mode change
                // during the transition does not change how this cut is staged.
                SetViewDataStage(_isSkiping);
            }
            //シーン切り替え実行
            {
                // Waits for the frame to finish rendering before choosing a transition.
                yield return new WaitForEndOfFrame();

                // After a load the black one-second fade runs with the fix overlay off; otherwise
                // the mask transition runs when enabled, not skipping and MoveActionEnable is on;
                // otherwise the overlay is hidden at once.
                if (isLoaded)
                {
                    _FixImage.targetEnabled = false;
                    yield return StartCoroutine(execTransSceneLoad());
                }
                else if (stage.effect.transfx_enabled && !_isSkiping && options.MoveActionEnable)
                {
                    yield return StartCoroutine(execTransScene());
                }
                else
                {
                    execTransSceneEnd();
                }

                if (stage.effect.fix_enable&& !_isSkiping && options.MoveActionEnable)
                {
                    execFixImageScene();
                }
            }
            //サウンド再生
            if (!_isSkiping)
            {
                // Cut sounds are left out entirely while skipping; MoveActionEnable is passed on
                // as the rule for delayed sounds.
                execSoundPlay(options.MoveActionEnable);
            }

            // Cleared after the first transition, so only one cut uses the load fade.
            isLoaded = false;
            //バック/メインステージスプライトの制御

            //背景画像の移動/拡大縮小
            if (!_isSkiping && options.MoveActionEnable)
            {
                // Moves and preWait happen only when not skipping and moves are enabled; otherwise
                // the cut goes straight to its window.
                execMovePlay();
                yield return new WaitForSecondsRealtime(stage.preWait);
            }

            //選択肢表示
            if (stage.select_enable)
            {
                // Choice cuts end in standby; onSelected is what advances the loop.
                execViewSelector();

                Debug.Log(AdventureDataControl.stageStatus);

                //スキップオート中の待機解除
                UiBase.onClickSelectWait();

                if (_optoinData.advOption.skipModeSelect)
                {
                    LockSkipButton = false;
                }
            }
            else
            {
                //ウィンドウあり

                if (!stage.window_enable || string.IsNullOrEmpty(stage.window.text))
                {
                    // A cut with no visible text moves on without waiting for a click.
                    mainLoopStatus = MainLoopStatus.next;
                    yield break;
                    //ウィンドウメッセージは非表示で次へ進める
                }

                //スキップオートオフ
                UiBase.onClickTextWait();

                if (!_isTextView)
                {
                    // Skip state captured at entry decides whether text is typed.
                    yield return StartCoroutine(execViewTxt(_isSkiping));
                }
                // Reads the live mode rather than the captured one, so a skip started during
                // typing advances now.
                if (IsSkiping)
                {
                    AdventureDataControl.stageStatus = AdvStageStatus.clickSkip;
                    mainLoopStatus = MainLoopStatus.next;
                    yield break;
                    //スキップ中は次へ進めて終了
                }

                //オートモード開始
                AutoModeStart();

                // Locked here and released at the top of the next CutsNext.
                CoreModalControl.Instance.SetLock(true);
                //クリックを待つ場合の待機
                AdventureDataControl.stageStatus = AdvStageStatus.clickWaits;

                //テキスト表示中のスキップオートオフ
                UiBase.OnClickWait(!IsAuting);
            }
            // Standby lets the auto branch of MainLoop take over, or waits for OnNext.
            mainLoopStatus = MainLoopStatus.standby;
        }

        /// <summary>
        /// シナリオの表示データをカットから流して、スキップ及びジャンプフラグの確認
        /// </summary>
        /// <returns></returns>
        bool CheckDrawViewData()
        {
            // Loads the cut at indexNum into stage and returns whether it should be drawn and
            // logged: false for control cuts and for cuts a scene jump passes over.
            AdventureDataControl.stageStatus = AdvStageStatus.CheckDrawViewData;

            //データーの更新　シーン進行対象
            stage = cutdata.cuts[controlData.indexNum];
            // Only a non-empty tag replaces the buffer, so a run of untagged cuts keeps the last
            // tag.
            if (!string.IsNullOrEmpty(this.stage.fileTag) && _tagBuff != this.stage.fileTag)
            {
                _tagBuff = this.stage.fileTag;
            }

            // Control cuts are never drawn or logged.
            bool writeLog = !stage.controlCut;

            // The sub title is stored every cut; the scene-jump display below reads it back.
            GameDatas.Instance.rootManagerSave.SaveSubName = stage.subTitle;
            // Each cut's own label and file overwrite the pending ones; a preEvent result can
            // still replace the label.
            controlData.jumplabel = stage.jumplabel;
            controlData.jumpfile = stage.jumpfile;

            if (stage.preEvent != null)
            {
                // The event result picks a label by index; -1 or an index past the list keeps the
                // cut's own label, e.g. labels [A, B] and result 1 give B.
                int labelIndex = executeEvent(stage.preEvent, EventClassBase.EventType.Pre, -1);
                if (labelIndex > -1 && labelIndex < stage.preEvent.label.Count)
                {
                    controlData.jumplabel = stage.preEvent.label[labelIndex];
                }
            }

            if (!string.IsNullOrEmpty(controlData.jumplabel))
            {
                Debug.Log("setViewDataExec.controlData.jumplabel= " + controlData.jumplabel);
            }

            // With sceneJump on, in normal mode, outside recollection and on a non-choice cut,
            // standby turns into a jump request by itself.
            if (!AdventureDataControl.RecollectionMode &&
                _skipModes == skipModeStatus.stndby &&
                options.sceneJump &&
                AdventureDataControl.advMode == AdvMode.normal &&
                !stage.select_enable)
            {
                _skipModes = skipModeStatus.jump;
            }

            // During a jump in normal mode the cut is passed over when sceneJump is off or
            // sceneSkipCheck returns true; choice cuts never pass, so they end the jump and return
            // to standby.
            if (IsJumping && AdventureDataControl.advMode == AdvMode.normal)
            {
                bool jumpFlag = false;

                if (!options.sceneJump && !stage.select_enable)
                {
                    jumpFlag = true;
                }
                else if (systemData.sceneSkipCheck(_tagBuff, options, controlData.filename, controlData.indexNum, stage.window_enable) 
                    && !stage.select_enable)
                {
                    jumpFlag = true;
                }
                if (jumpFlag)
                {
                    //アドベンチャー画面に入るBGMをストップ
                    writeLog = false;
                    // Stops all sound and shows the scene-jump display with the save name and sub
                    // title, or with empty text when there is no sub title.
                    SoundManager5.Instance.StopAll();
                    var savedSceneJump = GameDatas.Instance.rootManagerSave;
                    var sceneJumpLocationText = string.Empty;
                    if (savedSceneJump.SaveSubName != string.Empty)
                    {
                        sceneJumpLocationText = savedSceneJump.SaveName + " " + savedSceneJump.SaveSubName;
                    }

                    UiBase.ShowSceneJump(true, sceneJumpLocationText);
                    AdventureDataControl.stageStatus = AdvStageStatus.sceneSkip;
                }
                else
                {
                    SetStandby();
                    UiBase.ShowSceneJump(false, string.Empty);
                }
            }
            else if (
                //ウィンドウメッセージがある
                stage.window != null && stage.window_enable
                && !string.IsNullOrEmpty(stage.window.text)
                //シナリオ未読で前回からスキップ中
                && !systemData.GetReadLog(controlData.filename, controlData.indexNum)
                && !options.skipModeType
                && IsSkiping)
            {
                // Skip stops at an unread text cut unless skipModeType is set.
                SetStandby();
            }

            return writeLog;
        }

        /// <summary>
        /// ステージの表示データ(画像・カメラ・ライト・ウィンドウ・BGM)を設定
        /// </summary>
        private void SetViewDataStage(bool skip)
        {
            AdventureDataControl.stageStatus = AdvStageStatus.SetViewDataStage;

            // actSkip also covers moves turned off in options, so images and camera are placed
            // directly instead of tweened.
            bool actSkip = skip || !options.MoveActionEnable;

            if (stage != null)
            {
                //ログセーブ　捜査時間縮小最適化
                for (int i = 0; i < stage.bgimage.Count; i++)
                {      
                    // Background images whose path contains savedImageDir go to the image log by
                    // file name without extension, e.g. "bg/cg/room01.png" logs "room01" when
                    // savedImageDir is "cg".
                    if (stage.bgimage[i].image.IndexOf(options.savedImageDir)!=-1)
                    {
                        systemData.SetImageLog(Path.GetFileNameWithoutExtension(stage.bgimage[i].image));
                    }
                }
                BackStage.SetBGSprite(stage.bgimage, false, actSkip);
                CharsStage.SetSubSprite(stage.subimage, false, actSkip);
                CharsStage.SetSprite(stage.mainimage, false, actSkip);
                if (actSkip)
                {
                    MainCamera.moveControl.setData2Transform(stage.camrrapos);
                }
                else
                {
                    MainCamera.moveControl.updateCam2Transform(stage.camrrapos);
                }
                //カメラ環境設定
                if (stage.effect.cam_efx.enable)
                {
                    MainCamera.SetCameraEfx(stage.effect);
                }
                else
                {
                    MainCamera.SetCameraEfx(null);
                }

                //フェイスカメラ環境設定
                if (stage.window != null)
                {
                    // With sync, the face effect follows the stage camera effect and its enable
                    // flag is written back into the cut data.
                    if (stage.window.faceeffect.sync)
                    {
                        stage.window.faceeffect.enable = stage.effect.cam_efx.enable;
                        FaceCamera.SetCameraEfx(stage.effect.cam_efx);
                    }
                    else
                    {
                        if (stage.window.faceeffect.enable)
                        {
                            FaceCamera.SetCameraEfx(stage.window.faceeffect);
                        }
                        else
                        {
                            FaceCamera.SetCameraEfx(null);
                        }
                    }
                }

                if (stage.effect.fixdis_enabled)
                {
                    MainCamera.SetEfx(stage.effect);
                }
                else
                {
                    MainCamera.SetEfx(null);
                }



                //ライトの設定、RenderSettingsで全体的に影響を与えるので注意。
                //ポイントライトは、ConfigDataによって必要ない設定でも、FogColorを実行するのでActive解除
                if (BackStage.Pointlight != null)
                {
                    // Each light's enabled state follows the cut; its settings are applied only
                    // when it is switched on.
                    BackStage.Pointlight.lights.enabled = stage.lights.point.enable;
                    if (stage.lights.point.enable)
                    {
                        BackStage.SetPointlight(stage.lights.point);
                    }
                }
                if (BackStage.SpotlightL != null)
                {
                    BackStage.SpotlightL.lights.enabled = stage.lights.spotL.enable;
                    if (stage.lights.spotL.enable)
                    {
                        BackStage.SetSpotlight(SpotSide.Left, stage.lights.spotL);
                    }
                }
                if (BackStage.SpotlightR != null)
                {
                    BackStage.SpotlightR.lights.enabled = stage.lights.spotR.enable;
                    if (stage.lights.spotR.enable)
                    {
                        BackStage.SetSpotlight(SpotSide.Right, stage.lights.spotR);
                    }
                }
                if (BackStage.DirectLight != null)
                {
                    BackStage.DirectLight.lights.enabled = stage.lights.direct.enable;
                    if (stage.lights.direct.enable)
                    {
                        BackStage.SetDirectLight(stage.lights.direct);
                    }
                }

                if (stage.window != null)

                {
                    if (stage.window.faceimage_enable)
                    {
                        UiBase.CanvasWindow.SetAutoFaceImage(stage.window);
                    }
                    UiBase.CanvasWindow.SetFaceImageEnable(stage.window.faceimage_enable);
                    // Window visibility follows window_enable, and a window image is applied only
                    // when one is named.
                    if (stage.window_enable)
                    {
                        UiBase.windowShow();
                        if (!string.IsNullOrEmpty(stage.window.windowimage))
                        {
                            UiBase.CanvasWindow.SetWindowImage(stage.window.windowimage);
                        }
                    }
                    else
                    {
                        UiBase.windowHide();
                    }
                }
                else
                {
                    UiBase.windowHide();
                }
            }
            //BGM設定
            if (stage.audio.bgm.delay > 0f)
            {
                // A positive BGM delay stops the current BGM with that delay; otherwise the file
                // is played, passing 2 when restor is set or 0, and 0 when skipping or 0.3
                // otherwise.
                SoundManager5.Instance.StopBgm(stage.audio.bgm.delay);
            }
            else
            {
                SoundManager5.Instance.PlayBgm(stage.audio.bgm.file,
                                               stage.audio.bgm.restor ? 2 : 0,
                                               skip ? 0f : 0.3f);
            }

            // The BGM log uses the same hasFile() test that gates playback in the other audio
            // branches.
            if (stage.audio.bgm.hasFile())
            {
                systemData.SetBgmLog(stage.audio.bgm.file);
            }

            if (stage.audio.voicestop)
            {
                SoundManager5.Instance.StopVoice();
            }

            if (stage.audio.soundstop)
            {
                SoundManager5.Instance.StopSound();
            }
        }

        /// <summary>
        /// オート用の秒数計算用
        /// </summary>
        public void OnResetAutoMode()
        {
            _autoModeExecTime = 0f;
            _autoModeIsVoice = false;
        }

        public bool TestSkipMode()
        {
            // True when skipModeType is off and the last SetReadLog call returned false.
            return !options.skipModeType && !m_logSetter;
        }

        /// <summary>
        /// スキップモードを開始する
        /// </summary>
        public bool OnSkipMode()
        {
            // A skip started at a click wait advances at once; in other states the request is
            // picked up as cuts proceed. The method returns true in every case.
            if (!IsSkiping)
            {
                CoreModalControl.WaitForSecondsCounter = 0;
                _skipModes = skipModeStatus.skip;

                if (AdventureDataControl.stageStatus == AdvStageStatus.clickWaits)
                {
                    AdventureDataControl.stageStatus = AdvStageStatus.clickSkip;
                    mainLoopStatus = MainLoopStatus.next;
                }
            }
            return true;
        }

        /// <summary>
        /// スキップ開始時にサウンドを停止してスキップ中に移行する
        /// </summary>
        public void SkipStart()
        {
            // CutsNext calls this for each cut within range; only the first call after a request
            // stops voices, atoms and sounds and moves to skiping.
            if (_skipModes == skipModeStatus.skip)
            {
                _skipModes = skipModeStatus.skiping;
                SoundManager5.Instance.StopVoice();
                SoundManager5.Instance.StopVoiceBack();
                SoundManager5.Instance.StopAtoms();
                SoundManager5.Instance.StopSound();
            }
            CoreModalControl.WaitForSecondsCounter = 0;
        }

        /// <summary>
        /// スキップを停止する
        /// </summary>
        public void OnSkipStop()
        {
            // スキップ中だったらスキップステータスを解除
            if (IsSkiping)
            {
                SetStandby();
            }

            // The skip button is unlocked even when no skip was running.
            LockSkipButton = false;
        }

        /// <summary>
        /// Toggles auto; switching it on also sets next, so a cut waiting for a click advances at
        /// once.
        /// </summary>
        public void OnAutoMode()
        {
            if (IsAuting)
            {
                OnAutoModeStop();
            }
            else
            {
                _skipModes = skipModeStatus.auto;
                mainLoopStatus = MainLoopStatus.next;
            }
        }

        public void OnAutoModeStop()
        {
            if (IsAuting)
            {
                SetStandby();
                OnResetAutoMode();
                UiBase.OnClickWait(true);
            }
        }

        public void AutoModeStart()
        {
            // 自動モードなら自動モード待機
            if (IsAuting)
            {
                _skipModes = skipModeStatus.auting;
                // Deadline for the auto branch of MainLoop: at 100 seconds with autoModeTime 3 it
                // is 103.
                _autoModeExecTime = Time.realtimeSinceStartup + options.autoModeTime;
            }
        }
        public void OnSceneJump()
        {
            // Requests a jump and leaves the current cut; CheckDrawViewData then decides cut by
            // cut whether to pass over.
            _skipModes = skipModeStatus.jump;
            mainLoopStatus = MainLoopStatus.next;
        }
        public void OnSceneJumpStop()
        {
            if (IsJumping)
            {
                SetStandby();
                UiBase.ShowSceneJump(false, string.Empty);
            }
        }

        /// <summary>
        /// ユーザー定義関数の実行条件包含実行
        /// </summary>
        public int executeEvent(ViewCallbackEventData ev, EventClassBase.EventType tp, int sel)
        {
            // テストモードで設定した分岐コードがあれば、問答無用で使う
            int ret = -1;
            // A testMode of 0 or more forces the result of a Pre event without calling any
            // function; for a Select event the functions still run, with testMode taking the place
            // of the choice id.
            if (tp != EventClassBase.EventType.Select && ev.testMode > -1)
            {
                ret = ev.testMode;
            }
            else if (!string.IsNullOrEmpty(stage.preEvent.func))
            {
                Debug.Log("executeEvent(" + ev.func + "[" + ev.option + "])= " + ret);
                if (tp == EventClassBase.EventType.Select && ev.testMode > -1)
                {
                    sel = ev.testMode;
                }
                // The function list is split on semicolons, with a trailing one allowed, so
                // "f1;f2;" calls f1 then f2, each with the cut data, the current cut, the choice
                // and the event type.
                var functions = ev.func.TrimEnd(';').Split(';');
                foreach (var function in functions)
                {
                    var result = _advEventUser.callFunction(function, new object[]
                    {
                        cutdata,
                        stage,
                        sel,
                        tp
                    });
                    // The last non-null result wins; unboxing throws if a function returns an
                    // object that is not an int.
                    ret = (result) != null ? (int) result : ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// シナリオファイルの次のセルへ進む
        /// </summary>

        void GoNext()
        {
            // With moves off, tweens end through stopTweenNext; with moves on, through stopTween.
            // Either way onCutsEnd then moves to the next index.
            if (!options.MoveActionEnable)
            {
                //アクションなし
                for (int i = 0; i < BackStage.bgSprites.Length; i++)
                {
                    BackStage.bgSprites[i].stopTweenNext();
                }
                for (int i = 0; i < CharsStage.Sprites.Length; i++)
                {
                    CharsStage.Sprites[i].stopTweenNext();
                }
                MainCamera.moveControl.stopTweenNext();
            }
            else
            {
                for (int i = 0; i < BackStage.bgSprites.Length; i++)
                {
                    BackStage.bgSprites[i].stopTween();
                }
                for (int i = 0; i < CharsStage.Sprites.Length; i++)
                {
                    CharsStage.Sprites[i].stopTween();
                }
                MainCamera.moveControl.stopTween();
            }
            onCutsEnd();
        }
        /// <summary>
        /// Advances the index by one and lets the next CutsNext apply any pending jump, or return
        /// from a call or end the scenario when the index passes the last cut.
        /// </summary>
        public void onCutsEnd()
        {
            controlData.indexNum++;
            mainLoopStatus = MainLoopStatus.cut;
        }

        /// <summary>
        /// スタート時処理
        /// </summary>
        void CutsStart()
        {
            //呼び出し元から初めての場合の処理
            Debug.Log("cutsStart");
            SoundManager5.Instance.StopVoice();
            SoundManager5.Instance.StopAtoms();
            SoundManager5.Instance.StopSound();

            //スキップ
            if (options.skipModeScene && IsSkiping)
            {
                SetStandby();
            }

            // The "scene" label skips loading; the status stays execute, so MainLoop idles until a
            // caller changes it.
            if (controlData.jumplabel == "scene")
            {
                return;
            }

            //ロード関数
            cutdata = onLoadBytes(controlData.filename, scenariomode);

            // A failed load ends the loop without cutsEnd, so no next root node is chosen.
            if (cutdata == null)
            {
                Debug.LogError(controlData.filename + "が読み込めなかったか他の原因");
                mainLoopStatus = MainLoopStatus.end;
                return;
            }

            Debug.Log("スタートインデックス= " + controlData.indexNum);

            if (!string.IsNullOrEmpty(controlData.jumplabel))
            {
                Debug.Log("cutsStart.jumplabel= " + controlData.jumplabel);
            }

            controlData.indexMax = cutdata.cuts.Count;

            // A saved index past the end is clamped to the last cut, e.g. 12 cuts and index 15
            // give 11.
            if (controlData.indexNum >= controlData.indexMax)
            {
                controlData.indexNum = controlData.indexMax - 1;
            }

            // File load events use the same semicolon list, called with no current cut, choice -1
            // and the Load type; their results are ignored.
            if (!string.IsNullOrEmpty(cutdata.fileEvent))
            {
                Debug.Log("OnLoadEvent= " + cutdata.fileEvent);

                var functions = cutdata.fileEvent.TrimEnd(';').Split(';');
                foreach (var function in functions)
                {
                    _advEventUser.callFunction(function, new object[]
                    {
                        cutdata,
                        null,
                        -1,
                        EventClassBase.EventType.Load
                    });
                }
            }
            mainLoopStatus = MainLoopStatus.cut;
        }

        /// <summary>
        /// カット毎ループ処理
        /// </summary>
        void CutsNext()
        {
            // Runs once per cut: releases the click lock, applies call and return, file jumps and
            // label jumps, then either starts execSceneView or passes over the cut.
            CoreModalControl.Instance.SetLock(false);

            if (options.VoiceCutEnable)
            {
                SoundManager5.Instance.StopVoice();
            }

            if (!IsSkiping && !IsJumping)
            {
                Debug.Log( "cutsNext= " + controlData.indexNum + " / " + cutdata.count );
            }

            UiBase.CanvasWindow.SetText(string.Empty, string.Empty);

            if (!IsSkiping && !IsJumping)
            {
                if (!string.IsNullOrEmpty(controlData.jumpfile))
                {
                    Debug.Log("controlData.jumpfile= " + controlData.jumpfile);
                }
                if (!string.IsNullOrEmpty(controlData.jumplabel))
                {
                    Debug.Log("controlData.jumplabel= " + controlData.jumplabel);
                }
            }

            // stage still holds the previous cut here, so its tag is what reaches sceneSkipSave.
            if (this.stage != null && this.stage.fileTag.IndexOf("saveTagControl;") != -1)
            {
                systemData.sceneSkipSave(this.stage.fileTag, options);
            }

            // 今回入るLABEL名により、以下のラベルジャンプ／削除処理
            // QUIT：cutsEnd()を呼び出し終了（シナリオを変更）
            if (controlData.jumplabel == "QUIT")
            {
                // QUIT clears the label and ends the scenario through cutsEnd.
                controlData.jumplabel = string.Empty;
                cutsEnd();
                return;
            }

            //呼び出し処理
            if (stage != null)
            {
                // indexNum already points past the call cut here, so a call at cut 4 pushes 5 and
                // the return resumes at 5. Code 2 pops only when the stack allows and hands back
                // the caller file as a jump target. The code is zeroed in the cut data so a
                // revisit does not push or pop again.
                if (stage.controlCall == 1)
                {
                    // sub
                    controlData.stackCall(controlData.filename, controlData.indexNum, controlData.IsCall);
                    controlData.IsCall = true;
                }
                else if (controlData.IsEnableCallStack && stage.controlCall == 2)
                {
                    // return
                    var caller = controlData.returnCall();
                    controlData.jumpfile = caller.file;
                    controlData.indexNum = caller.index;
                    controlData.IsCall = caller.isCall;
                }
                stage.controlCall = 0;
            }

            //指定シナリオにジャンプ
            if (!string.IsNullOrEmpty(controlData.jumpfile))
            {
                // A file jump restarts through start, keeping indexNum as the index into the new
                // file; a pending label is applied by the CutsNext after the load.
                controlData.filename = controlData.jumpfile;
                controlData.jumpfile = string.Empty;
                mainLoopStatus = MainLoopStatus.start;
                return;
            }

            // 指定ラベルにジャンプ
            if (!string.IsNullOrEmpty(controlData.jumplabel))
            {
                // Label jumps replace the index outright; an unknown label lands on cut 0.
                controlData.indexNum = seekLabelIndex(controlData.jumplabel);
                controlData.jumplabel = string.Empty;
            }

            //indexがカット配列を越えていないかチェック
            if (cutdata.cuts.Count > controlData.indexNum)
            {
                SkipStart();

                if (CheckDrawViewData())
                {
                    StartCoroutine(execSceneView());
                }
                else
                {
                    // A passed-over cut in the jump-requested state goes through one GoNext;
                    // otherwise the index advances and CutsNext recurses straight into the
                    // following cut, so a run of passed-over cuts is handled within one call.
                    if (_skipModes == skipModeStatus.jump)
                    {
                        mainLoopStatus = MainLoopStatus.next;
                    }
                    else
                    {
                        controlData.indexNum++;
                        CutsNext();
                    }
                    return;
                }
            }
            else
            {
                // Past the last cut inside a call, playback returns to the caller's file and index
                // through start; outside a call the scenario ends.
                if (controlData.IsCall)
                {
                    var caller = controlData.returnCall();
                    controlData.jumpfile = string.Empty;
                    controlData.filename = caller.file;
                    controlData.indexNum = caller.index;
                    controlData.IsCall = caller.isCall;
                    mainLoopStatus = MainLoopStatus.start;
                }
                else
                {
                    cutsEnd();
                }
            }
        }

        /// <summary>
        /// シナリオの終了。BGMを止めて次のルートノードへ遷移
        /// </summary>
        public void cutsEnd()
        {
            mainLoopStatus = MainLoopStatus.end;

            // The last cut's jumpOtption picks the next root node; the BGM stop argument is 0
            // while skipping and 1 otherwise.
            Debug.Log("RootManagerEnd -> " + this.stage.jumpOtption);
            SoundManager5.Instance.StopBgm(IsSkiping ? 0f : 1f);
            RootManagers.RootManager.Instance.NextRootNode(this.stage.jumpOtption);
            RootManagers.RootManager.Instance.GoNode();
        }

        /// <summary>
        /// シナリオ上の指定名ラベルのインデックスを取得
        /// </summary>
        public int seekLabelIndex(string label)
        {
            // Any label beginning with "Begin" maps to cut 0, and an unknown label also falls back
            // to 0; seeking "L2" in cuts labelled [L1, L2] gives 1.
            if (label.IndexOf("Begin") == 0)
            {
                return 0;
            }

            var index = cutdata.cuts.FindIndex(a => a.labelname == label);
            if (index == -1) index = 0;
            Debug.Log("seekLabelIndex(" + label + ")=" + index);
            return index;
        }

        public ViewControlRoot onLoadResBytes(string fn)
        {
            if (!string.IsNullOrEmpty(fn))
            {
                // Loads from Resources under scenario/; an empty name returns null.
                var path = "scenario/" + fn;

                var res = BinaryLoad.LoadFromBinaryResources<ViewControlRoot>(path);
                Debug.Log("onLoadResBytes(" + res.cuts.Count + ")=" + path);
                return res;
            }
            else
            {
                Debug.Log("onLoadResBytes.unloding");
                return null;
            }
        }
        public ViewControlRoot onLoadBytes(string fn, BinaryLoad.LoadType md)
        {
            if (!string.IsNullOrEmpty(fn))
            {
                string path;
                var fileName = fn + ".bytes";

                string fpath;

                // The path is streamingAssetsPath, then loadDataDir, then the name plus .bytes,
                // read as a zipped binary: loadDataDir "data" and name "ch01" give
                // streamingAssetsPath/data/ch01.bytes.
                fpath = options.loadDataDir + "/" + fileName;

                ViewControlRoot res = null;

                Debug.Log("onLoadBytes.シナリオロード開始= " + fileName);
                path = Application.streamingAssetsPath + "/" + fpath;
                res = BinaryLoad.LoadFromBinaryFileZip<ViewControlRoot>(path);
                if (res != null)
                {
                    Debug.Log("StreamingAssets.ロード= " + path + "->" + res.cuts.Count);
                }
                else
                {
                    Debug.Log("シナリオがロードできませんでした= " + fpath + res);
                }

                return res;
            }
            // An empty name returns null, which CutsStart treats the same as a failed load.
            return null;
        }
    }
}
