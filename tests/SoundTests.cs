using System;
using System.Collections.Generic;
using System.Linq;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandIn;
using Xunit;

/// <summary>The sound service: BGM from the bgm bundle, voices and sounds from Resources, the mixer's volumes.</summary>
public class SoundTests
{
    static SoundManager5 Sound { get { return SoundManager5.Instance; } }
    static AudioSource Bgm { get { return Sound.bgm.Source; } }

    /// <summary>The channel's file while it is heard, else empty.</summary>
    static string Playing(AudioManagerDatas a) { return a.Source.isPlaying ? a.file : ""; }

    static float Mixer(string name)
    {
        Sound.audioMixer.GetFloat(name, out float v);
        return v;
    }

    [Fact]
    public void BgmFadesOutIsReplacedAndARestoredOneResumesWhereItStopped()
    {
        Play.Boot();
        Sound.PlayBgm("bgm/town");
        Engine.Run(30);
        Assert.Equal("bgm/town", Playing(Sound.bgm));
        Assert.InRange(Bgm.time, 0.45f, 0.55f);

        // A second one fades the first out over 0.3 s, then starts from the top at full volume.
        Sound.PlayBgm("bgm/title", 0, 0.3f);
        Engine.Run(9);
        Assert.Equal(("bgm/town", SoundManager5.BGMState.stoping), (Playing(Sound.bgm), Sound.BgmState));
        Assert.InRange(Bgm.volume, 0.1f, 0.95f);
        Assert.True(Engine.RunUntil(() => Sound.bgm.file == "bgm/title", 20));
        Assert.Equal(("bgm/title", 0f, 1f), (Playing(Sound.bgm), Bgm.time, Bgm.volume));

        // Restored, the first comes back where it stopped (0.5 s and the fade's 0.3 s), fading in.
        Sound.PlayBgm("bgm/town", 2, 0.3f);
        Assert.True(Engine.RunUntil(() => Sound.bgm.file == "bgm/town", 20));
        Assert.InRange(Bgm.time, 0.78f, 0.84f);
        Assert.True(Bgm.volume < 1f);
        Engine.Run(15);
        Assert.Equal(1f, Bgm.volume);

        // A name no bundle holds stops the one playing and plays nothing.
        Sound.PlayBgm("bgm/none");
        Assert.Equal("", Playing(Sound.bgm));
        Sound.PlayBgm("bgm/sea");
        Sound.StopBgm(0.5f);
        Engine.Run(15);
        Assert.True(Bgm.isPlaying && Bgm.volume < 1f);
        Engine.Run(16);
        Assert.Equal(("", SoundManager5.BGMState.stop), (Playing(Sound.bgm), Sound.BgmState));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AVoicePlaysAndStopsAndTheVoiceCutOptionStopsItAtTheNextLine()
    {
        Play.Boot();
        // The voice level, silent between voices, is set for each as it starts: full for the plain voice folder. The
        // options set again while it plays keep it.
        AudioDataSet audio = GameDatas.Instance.optoinData.audioOption;
        Sound.SetOptionValue(audio);
        Assert.Equal(-80f, Mixer("v01Volume"));
        Sound.PlayVoice("voice/hain01", false, audio);
        Sound.SetOptionValue(audio);
        Assert.Equal(("voice/hain01", 0f), (Playing(Sound.voice), Mixer("v01Volume")));
        Sound.StopVoice();
        Assert.Equal("", Playing(Sound.voice));

        // The prologue's first line speaks; a click on to the next line cuts it, unless the option is off.
        RootManager.Instance.GoNode();
        Engine.Step();
        RootManager.Instance.GoNode("start");
        Engine.Step();
        AdvScreen.Open();
        Assert.True(Engine.RunUntil(() => AdventureDataControl.stageStatus == AdvStageStatus.clickWaits, 600));
        Assert.Equal("voice/hain01", Playing(Sound.voice));
        Engine.Press("LeftButton");
        Engine.Run(2);
        Assert.Equal("", Playing(Sound.voice));
        Assert.True(Engine.RunUntil(() => AdventureDataControl.stageStatus == AdvStageStatus.clickWaits, 600));
        GameDatas.Instance.optoinData.advOption.VoiceCutEnable = false;
        Sound.PlayVoice("voice/hain01", false, audio);
        Engine.Press("LeftButton");
        Engine.Run(2);
        Assert.Equal("voice/hain01", Playing(Sound.voice));
    }

    [Fact]
    public void SoundsKeepToTheirPoolsAndTheOptionsVolumesReachTheMixer()
    {
        Play.Boot();
        foreach (var (pool, play) in new (List<AudioManagerDatas>, Action)[]
            { (Sound.audiox, () => Sound.PlaySound("fx", "se_logo", 0f)), (Sound.audios, () => Sound.PlaySystem("se_logo")) })
        {
            for (int i = 0; i < pool.Count; i++)
            {
                play();
                Engine.Step();
            }
            // All busy: one more starts over in the first slot.
            play();
            Assert.All(pool, a => Assert.Equal("se_logo", Playing(a)));
            Assert.Equal((0f, 1f / 60f), (pool[0].Source.time, pool[pool.Count - 1].Source.time));
        }
        Assert.Equal((5, 3), (Sound.audiox.Count, Sound.audios.Count));
        // Each stops by the name it was played under.
        Sound.StopSound("fx");
        Sound.StopSystem("sys");
        Assert.All(Sound.audiox.Concat(Sound.audios), a => Assert.Equal("", Playing(a)));

        // The options reach the mixer at the start; a later scene's own sound manager hands them on and goes. Master at zero
        // mutes all, every channel being under Master.
        AudioDataSet audio = GameDatas.Instance.optoinData.audioOption;
        Assert.Equal(40f * Mathf.Log10(0.7f), Mixer("BgmVolume"));
        Assert.Equal(0.7f, Sound.db2par(Mixer("BgmVolume")), 5);
        Assert.False(Sound.isMasterMute() || Sound.isMovieMute());
        audio.MasterVolume = 0f;
        GameObject second = new GameObject("SoundManager", typeof(SoundManager5));
        Engine.Step();
        Assert.False(second);
        Assert.Equal(-80f, Mixer("MasterVolume"));
        Assert.True(Sound.isMasterMute() && Sound.isMovieMute());
        AudioMixerGroup[] master = Sound.audioMixer.FindMatchingGroups("Master");
        Assert.All(Sound.GetComponents<AudioSource>(), s => Assert.Contains(s.outputAudioMixerGroup, master));
    }
}
