/*
 * These tests drive the root-node flow from boot through RootManager calls and step one engine
 * frame after each move so the node's scene has loaded. Each check then reads two things together:
 * the current node in the save set held by the GameDatas singleton, and the name of the active
 * scene. Along the way they check what the nodes' events do, such as setting the
 * scenarioRestriction flag, filling the splash settings and clearing RecollectionMode. Both tests
 * begin with Play.Boot, so neither depends on where the other left the flow.
 */
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// This re-reads GameDatas.Instance on every access, so after a boot it never returns the save
    /// set of an earlier instance.
    /// </summary>
    static RootManagerSaveSet Position { get { return GameDatas.Instance.rootManagerSave; } }

    /// <summary>
    /// The scene name changes only once a load has finished at the end of a frame, so callers step
    /// the engine before calling this.
    /// </summary>
    static void AssertAt(string guid, string scene)
    {
        Assert.Equal(guid, Position.currentNode.guid);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartWalksTheGraphAndOutLinksMoveOn()
    {
        Play.Boot();
        // init → pass-through → sub-flow (its pre event flips the flag) → back → splash scene with its event's options.
        AssertAt("splash", "SplashScene");
        Assert.Equal("rootnode", Position.currentNode.file);
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
        Assert.Equal("logo", SplashSceneControl.imageFile);
        Assert.Equal(2f, SplashSceneControl.duration);

        // The skip node leaves by its second out-link; the gate's pre-event picks "locked" and returns 2, leaving at once.
        RootManager.Instance.GoNode();
        // Without this frame the node would already have moved but the active scene would still be
        // SplashScene.
        UnityStandIn.Engine.Step();
        AssertAt("title", "TitleScene");

        // This is set before entering start so the assert below can show that the start node
        // clears it again.
        AdventureDataControl.RecollectionMode = true;
        RootManager.Instance.GoNode("start");
        UnityStandIn.Engine.Step();
        AssertAt("start", "AdvViews");
        Assert.Equal("prologue", GameDatas.Instance.advDataUser.filename);
        Assert.Equal(false, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
        Assert.False(AdventureDataControl.RecollectionMode);

        // Choosing the "bad" link and then leaving by the default out-link brings the flow back to
        // the title with the restriction flag set once more.
        RootManager.Instance.NextRootNode("bad");
        RootManager.Instance.GoNode();
        UnityStandIn.Engine.Step();
        AssertAt("title", "TitleScene");
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);

        RootManager.Instance.GoToNode("chapter1", "rootnode");
        UnityStandIn.Engine.Step();
        AssertAt("chapter1", "AdvViews");
        Assert.Equal("chapter1", GameDatas.Instance.advDataUser.filename);
    }

    [Fact]
    public void GoToTitleReachesTheRootFilesTitle()
    {
        Play.Boot();
        // The integer overload picks the node by its id within rootnode's graph; this id leads to
        // tutorial.
        RootManager.Instance.GoToNode(12, "rootnode");
        UnityStandIn.Engine.Step();
        AssertAt("tutorial", "AdvViews");
        RootManager.Instance.GoToTitle();
        UnityStandIn.Engine.Step();
        AssertAt("title", "TitleScene");
        Assert.Equal("rootnode", Position.currentNode.file);

        // A warp into another file takes the id from that file's graph.
        RootManager.Instance.SetToRootNode(1, "subflow");
        // The tuples compare file and guid in one assert, so a mismatch in either field fails it.
        Assert.Equal(("subflow", "subevent"), (Position.currentNode.file, Position.currentNode.guid));
    }
}
