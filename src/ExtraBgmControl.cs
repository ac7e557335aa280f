/*
 * Drives a music-room panel that plays background tracks and tracks their playback state. On wake
 * it loads the BGM entries, numbers one track button per entry, and enables only the buttons whose
 * play log check passes or debug switch 0 is on. Buttons past the entry count are hidden.
 * Selecting a track sets `tracks` and shows its name and thumbnail. BgmPlay, BgmPause and BgmStop
 * call SoundManager5 and keep `played` and `playTracks` in step with the play/stop buttons and the
 * track highlight. While shown and playing, Update mirrors progress in the slider; OnOpen and
 * OnClose reset to stopped and fade the black Front overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem;

public class ExtraBgmControl : ControlBase
{
    public int sceneMode;
    [SerializeField, SetComponent("Panel")]
    private CanvasGroup _canvs;
    /// <summary>
    /// BGM entries; an index into this list is also the track index and the button index.
    /// </summary>
    private DataSet.LDExtraDataSet _datas;
    [SerializeField]
    private GameObject _prefab;

    [SerializeField, SetComponent("Panel/BgmMode/TrackText")]
    private Text _TrackText;
    [SerializeField, SetComponent("Panel/BgmMode/PlayTrackText")]
    private Text _PlayTrackText;
    [SerializeField, SetComponent("Panel/BgmMode/TrackSlider")]
    private Slider _TrackSlider;
    [SerializeField, SetComponent("Panel/BgmMode/Track")]
    private GameObject _Track;
    [SerializeField, SetComponent("Panel/BgmMode/Images/Image")]
    private Image _Images;

    /// <summary>
    /// 68 buttons, Button_0 to Button_67; Awake hides every one whose index is not below the entry
    /// count.
    /// </summary>
    [SerializeField, SetComponent("Panel/BgmMode/Track/Button_{0}", 68)]
    private GameObject[] _Tracks;

    [SerializeField, SetComponent("Front")]
    private Image _Front;
    [SerializeField, SetComponent("Panel/BgmMode/Pages/PlayButton")]
    private coreButtonExpander _PlayButton;
    [SerializeField, SetComponent("Panel/BgmMode/Pages/StopButton")]
    private coreButtonExpander _StopButton;
    [SerializeField]
    private Selectable _upNavigation;
    [SerializeField]
    private Selectable _downNavigation;

    /// <summary>
    /// 0 stopped, 1 playing, 2 paused; only the value 1 turns the Play button's check on.
    /// </summary>
    public int played;
    /// <summary>
    /// Selected track index, or -1 when nothing is selected or the selected entry is locked;
    /// BgmPlay does nothing at -1.
    /// </summary>
    public int tracks = -1;
    /// <summary>
    /// Index of the track last started, reset to -1 by BgmStop; BgmPlay and BgmPlayStop compare it
    /// with `tracks` to choose between resuming, switching and stopping.
    /// </summary>
    public int playTracks = -1;
    void OnDestroy()
    {
        // Releases the bundle that Awake mounts, which thumbnails are loaded from.
        AssetLoad.UnmountAssetBundle("extra", true);
    }
    void Awake()
    {
        AssetLoad.MountAssetBundle("extra");
        ExtraSceneDatas extraMainSceneDataSet = new ExtraSceneDatas();
        _datas = extraMainSceneDataSet.GetData((int)ExtraMainControl.ExtraMode.BGM);
        _Front.rectTransform.anchoredPosition = Vector2.zero;
        _Front.color = Color.black;
        var list = new List<GameObject>();
        // Each button's index is set to i, so SelectTrack(e.buttonIndex) reads _datas[i]; labels
        // are 1-based, so i = 0 shows "1".
        for (int i = 0; i < _Tracks.Length; i++)
        {
            var track = _Tracks[i];
            track.name = "track" + i.ToString();
            var button = track.GetComponent<coreButtonExpander>();
            button.buttonIndex = i;
            if (i < _datas.Count)
            {
                button.LabelTarget.text = (i + 1).ToString();
                var isCheck = _systemData.advDataControl.CheckBgmLog(_datas[i].ident) ||
                    GameDatas.debugSwitch[0];

                // Locked entries stay visible and stay in navigation, but their click events are
                // off and their label reflects the locked state.
                button.enabledEvent = isCheck;
                button.SetLabel(isCheck);
                list.Add(track);
            }
            track.SetActive(i < _datas.Count);
            
        }

        // Only the visible buttons are collected, so navigation never lands on a hidden slot.
        NavigationSetters.SetterSelectable(list, 17);
        NavigationSetters.SideSetterSelectable(list, _upNavigation, PositionSide.Up,
            17);
        NavigationSetters.SideSetterSelectable(list, _downNavigation, PositionSide.Down,
            17);
        played = 0;
        // Since played was just set to 0, the Play check is off and the Stop check is on.
        _PlayButton.SetActiveCheck(played == 1);
        _StopButton.SetActiveCheck(!(played == 1));

        // No track is highlighted until BgmPlay marks the one that is playing.
        for (int j = 0; j < _Tracks.Length; j++)
        {
            _Tracks[j].GetComponent<coreButtonExpander>()
                .SetActiveCheck(false);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while paused (2), so the slider keeps its position for a later resume.
        if (IsShow && played == 1)
        {
            _TrackSlider.value = SoundManager5.Instance.bgm.PlayPar();
            // A slider value of exactly 1 counts as the end of the track and goes through BgmStop,
            // which also sets the slider back to 0.
            if (_TrackSlider.value == 1)
            {
                BgmStop();
            }
        }
    }
    public void SelectTrack(coreButtonEventData e)
    {
        SelectTrack(e.buttonIndex);
    }
    /// <summary>
    /// Checks the unlock state again instead of trusting the button. A locked entry sets tracks to
    /// -1, which makes a later BgmPlay return early; neither branch stops playback already running.
    /// </summary>
    public void SelectTrack(int n)
    {
        var isCheck = GameDatas.Instance.systemData.advDataControl.CheckBgmLog(_datas[n].ident)
                        || GameDatas.debugSwitch[0];
        if (isCheck)
        {
            tracks = n;
            _TrackText.text = _datas[tracks].name;

            var thumb = string.Format("extra/thum_{0}.png", _datas[tracks].ident);
            _Images.sprite = AssetLoad.Load<Sprite>(thumb);
        }
        else
        {
            tracks = -1;
        }
    }

    public void BgmPlay()
    {
        if (tracks == -1) return;
        // From pause, the paused track resumes at the slider position instead of restarting the
        // file; another selected track is played.
        if (played == 2 && playTracks == tracks)
        {
            SoundManager5.Instance.PlayPauseBgm(_TrackSlider.value);
            played = 1;
        }
        else
        {
            // Starts from the slider value, which BgmStop has set to 0, so after a stop the track
            // begins at its start.
            SoundManager5.Instance.PlayBgm("bgm/" + _datas[tracks].ident, _TrackSlider.value);
            played = 1;
        }

        _PlayTrackText.text = _datas[tracks].name;
        playTracks = tracks;

        _PlayButton.SetActiveCheck(played == 1);
        _StopButton.SetActiveCheck(!(played == 1));
        // Only the button for playTracks is highlighted; BgmStop does not clear this highlight.
        for (int j = 0; j < _Tracks.Length; j++)
        {
            _Tracks[j].GetComponent<coreButtonExpander>()
                .SetActiveCheck(playTracks == j);
        }
    }

    /// <summary>
    /// Leaves `tracks` selected, so a following BgmPlay can start the same entry again.
    /// </summary>
    public void BgmStop()
    {
        SoundManager5.Instance.StopBgm();
        _TrackSlider.value = 0;
        played = 0;
        playTracks = -1;
        _PlayTrackText.text = string.Empty;
        _PlayButton.SetActiveCheck(played == 1);
        _StopButton.SetActiveCheck(!(played == 1));
    }

    /// <summary>
    /// Leaves the buttons and playTracks as they are; a BgmPlay on the same track then resumes
    /// instead of restarting.
    /// </summary>
    public void BgmPause()
    {
        SoundManager5.Instance.bgm.Pause();
        played = 2;
    }

    /// <summary>
    /// Tapping a track button toggles it. From stopped it plays the track. While track 3 plays,
    /// tapping 5 gives playTracks 3 != tracks 5, so it stops and plays 5. Tapping 3 again stops it,
    /// and so does tapping it while paused. Tapping a locked entry makes tracks -1, so it stops and
    /// BgmPlay then returns early.
    /// </summary>
    public void BgmPlayStop(coreButtonEventData e)
    {

        SelectTrack(e.buttonIndex);
        if (played == 0)
        {
            BgmPlay();
        }
        else if (playTracks != tracks)
        {
            BgmStop();
            BgmPlay();
        }
        else
        {
            BgmStop();
        }
    }
    public void OnSlider(float f)
    {

    }
    /// <summary>
    /// Only moves the index, with wrap-around. With 10 entries, next from 9 gives 0, and previous
    /// from 0 or from -1 gives 9. It does not refresh the name, thumbnail or playback.
    /// </summary>
    public void BgmTrack(bool nx)
    {
        if (nx)
            tracks++;
        else
            tracks--;
        if (tracks < 0)
        {
            tracks = _datas.Count - 1;
        }
        if (tracks >= _datas.Count)
        {
            tracks = 0;
        }
    }


    public override IEnumerator OnOpen()
    {
        // Input stays locked while the state is reset to stopped with track 0 selected; ShowMotion
        // unlocks it after the fade.
        IsShow = true;
        OnlockInput();
        BgmStop();
        SelectTrack(0);
        yield return StartCoroutine(ShowMotion());
    }
    public override IEnumerator OnClose()
    {
        IsShow = false;
        BgmStop();
        OnlockInput();
        yield return StartCoroutine(CloseMotion());
    }
    public override void OnKeyUpdate()
    {

    }
    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(this.gameObject);
    }
    IEnumerator ShowMotion()
    {
        // Fades the black overlay to transparent over 0.3 seconds, then unlocks input.
        _Front.DOFade(0, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.3f);
        OnUnlockInputFirst();
    }
    IEnumerator CloseMotion()
    {
        // Stops music with a 0.5 argument while the overlay fades back to black over 0.2 seconds;
        // the coroutine waits only for the overlay.
        SoundManager5.Instance.StopBgm(0.5f);
        _Front.DOFade(1, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.2f);
    }

}
