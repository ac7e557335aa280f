/*
 * Checks the ADV data classes' bookkeeping directly, without running the player. It covers the
 * user's call stack, the system's read log and its copy, the gallery's image and BGM logs,
 * scene-skip records, and the copying of cuts. Each test builds fresh objects and inspects them
 * after a few calls.
 */
using CoreSystem;
using CoreSystem.AdvSystem;
using Xunit;

public class AdvDataRulesTests
{
    [Fact]
    public void CallStackReturnsTheLastCallFirst()
    {
        AdvDataControlUser user = new AdvDataControlUser();
        // The entries are pushed as (file, index, isCall); "sub" goes on last.
        user.stackCall("main", 4, false);
        user.stackCall("sub", 2, true);
        Assert.True(user.IsEnableCallStack);
        // returnCall pops the newest entry, so "sub" comes back before "main".
        Assert.Equal("sub", user.returnCall().file);
        AdvDataControlUser.CallStackData first = user.returnCall();
        Assert.Equal(("main", 4, false), (first.file, first.index, first.isCall));
        // Both entries have been popped, so the stack reports itself empty.
        Assert.False(user.IsEnableCallStack);
    }

    [Fact]
    public void ReadLogTellsWhetherTheLineWasReadBefore()
    {
        AdvDataControlSystem system = new AdvDataControlSystem();
        // SetReadLog returns whether the line was already read: false on the first call, true on
        // the repeat.
        Assert.False(system.SetReadLog("a", 3));
        Assert.True(system.SetReadLog("a", 3));
        // Index 4 of the same file is still unread.
        Assert.False(system.GetReadLog("a", 4));
        AdvDataControlSystem copy = new AdvDataControlSystem(system);
        copy.SetReadLog("a", 4);
        // The copy constructor gives the copy its own log, so marking a line there leaves the
        // source untouched.
        Assert.False(system.GetReadLog("a", 4));
    }

    [Fact]
    public void GalleryLogsMatchByGroupAndBareName()
    {
        AdvDataControlSystem system = new AdvDataControlSystem();
        system.SetImageLog("ev01a");
        system.SetImageLog("ev01b");
        system.SetBgmLog("bgm/track01.wav");
        // "ev01a" and "ev01b" both count under the group name "ev01".
        Assert.Equal(2, system.GetImageLogCount("ev01"));
        Assert.False(system.CheckImageLog2("ev02"));
        // The BGM was logged with its folder and extension but matches its bare name "track01".
        Assert.True(system.CheckBgmLog("track01"));
        system.sceneSkipSave("s01;saveTagControl;", new AdvOptionDataSet());
        // Only "s01" from the saved text lands in scenarioLog.
        Assert.Equal(new[] { "s01" }, system.scenarioLog);
        Assert.True(system.sceneSkipCheck("s01;", null, "f", 0, true));
        Assert.False(system.sceneSkipCheck("s02;", null, "f", 0, true));
    }

    [Fact]
    public void CutCopiesAreIndependent()
    {
        ViewControlDataLoad cut = new ViewControlDataLoad();
        cut.mainimage.Add(new ViewImageData("a"));
        cut.labelname = "L1";
        ViewControlData stored = cut.Optimization();
        ViewControlDataLoad next = new ViewControlDataLoad(cut);
        next.clearJump();
        next.mainimage[0].transform.position.Set(1, 2, 3);
        Assert.Equal("L1", cut.labelname);
        Assert.Equal(0, cut.mainimage[0].transform.position.x);
        // The optimized form leaves preEvent and window null.
        Assert.Null(stored.preEvent);
        Assert.Null(stored.window);
        // Even a null source yields a cut with a window.
        Assert.NotNull(new ViewControlDataLoad(null).window);
    }
}
