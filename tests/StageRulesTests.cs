/*
 * Checks how MoveHandler plays an image's queued moves: one after another, each easing toward the
 * image's values, cut short to the end state by stopTween, and a shake that returns to its exact
 * start. Sprite resets the engine before building a fresh object, so each test starts from a reset
 * engine.
 */
using CoreSystem;
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StageRulesTests
{
    /// <summary>
    /// Builds one move step from its own start x, its duration in seconds and its easing mode,
    /// stored as the enum's int value.
    /// </summary>
    static ViewImageMoveData Move(float x, float time, XmlDecoder.typeString mode)
    {
        ViewImageMoveData m = new ViewImageMoveData { moveTime = time, moveMode = (int)mode };
        m.transform.position.Set(x, 0, 0);
        return m;
    }

    static MoveHandler Sprite()
    {
        Engine.Reset();
        return new GameObject("bg_Sprite0", typeof(SpriteRenderer), typeof(MoveHandler)).GetComponent<MoveHandler>();
    }

    [Fact]
    public void MovesPlayInTurnAndAClickEndsThem()
    {
        MoveHandler sprite = Sprite();
        ViewImageData d = new ViewImageData();
        d.transform.position.Set(300, 0, 0);
        // Each move starts from its own values and eases to the image's.
        d.moveData.Add(Move(100, 0.5f, XmlDecoder.typeString.linear));
        d.moveData.Add(Move(200, 0.5f, XmlDecoder.typeString.linear));
        d.moveData[1].color = new ColorSerializer(1, 1, 1, 0);

        sprite.setMoveTween(d);
        // 15 steps land midway in the first move: x eased from 100 toward 300 sits near 200.
        Engine.Run(15);
        Assert.InRange(sprite.transform.localPosition.x, 190, 210);
        // 45 steps in, the second move is midway: x from 200 toward 300 is near 250, and alpha
        // from 0 toward 1 is near 0.5.
        Engine.Run(30);
        Assert.InRange(sprite.transform.localPosition.x, 240, 260);
        Assert.InRange(sprite.spriteRenderer.color.a, 0.4, 0.6);
        Engine.Run(30);
        Assert.Equal(300, sprite.transform.localPosition.x, 1);
        Assert.Equal(1, sprite.spriteRenderer.color.a, 2);

        sprite.transform.localPosition = Vector3.zero;
        sprite.setMoveTween(d);
        // Cut off after 5 steps, the move jumps to the image's end position and stays there.
        Engine.Run(5);
        sprite.stopTween();
        Engine.Run(5);
        Assert.Equal(300, sprite.transform.localPosition.x);
    }

    [Fact]
    public void ShakeEndsWhereItBegan()
    {
        MoveHandler sprite = Sprite();
        ViewImageData d = new ViewImageData();
        d.moveData.Add(Move(20, 0.5f, XmlDecoder.typeString.shake));
        // The z of 989 shows the shake restores every axis, not only the one it shakes.
        sprite.transform.localPosition = new Vector3(5, 5, 989);

        sprite.setMoveTween(d);
        Engine.Run(10);
        Assert.NotEqual(new Vector3(5, 5, 989), sprite.transform.localPosition);
        Engine.Run(30);
        Assert.Equal(new Vector3(5, 5, 989), sprite.transform.localPosition);
    }
}
