/*
 * Exercises the remaining scene components by building small object trees with the Scene helpers
 * and letting Engine run frames. The tests then read back transforms, colours and material values.
 * Components whose private fields must be wired are made inactive, filled with Set, and only then
 * switched on.
 */
using System.Collections;
using System.Linq;
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static DebugToolTests;
using static Scene;

/// <summary>The remaining components: marks and cameras that move with time, sprite effects and materials, stage prefabs, the modal starter.</summary>
public class ComponentTests
{
    [Fact]
    public void MarksCamerasAndFlashesMoveWithTimeAndFollowTheirTargets()
    {
        Play.Reset();
        // The camera sits behind the origin at z −10, and the billboard turns to face it, giving
        // the 180° yaw checked below.
        Add<Camera>("Main Camera").transform.position = new Vector3(0f, 0f, -10f);
        SpriteBillboard billboard = Add<SpriteBillboard>("Sprite");
        new GameObject("bg_Sprite0").transform.position = new Vector3(10f, 5f, 10f);
        FollowCamera face = Add<FollowCamera>("FaceCamera");
        face.transform.position = new Vector3(0f, 1f, 0f);
        face.setTarget(2);
        SimpleMoveSlider slider = Add<RectTransform>("Slider").gameObject.AddComponent<SimpleMoveSlider>();
        MarkRot spinner = Add<MarkRot>("Spinner");
        MarkSlide arrow = Add<Image>("Arrow").gameObject.AddComponent<MarkSlide>();
        // The arrow is to slide 10 units over 1 second while fading; after 30 frames it is
        // halfway, at x 5 and alpha 0.5.
        arrow.posx = 10f;
        arrow.time = 1f;
        arrow.fead = true;
        EffectSlide rain = Add<SpriteRenderer>("Rain").gameObject.AddComponent<EffectSlide>();
        // These are four blank sprites; after 30 frames the effect shows the third of them.
        rain.image = Enumerable.Range(0, 4).Select(i => Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero)).ToArray();
        rain.rot = new Vector3(0f, 0f, 30f);
        GameObject sync = new GameObject("Cursor");
        CoreSystem.FlashObject flash = Inactive<CoreSystem.FlashObject>("Flash");
        Set(flash, "_image", Add<Image>("Glow", flash));
        Set(flash, "_sync", sync);
        Image lit = Add<Image>("Lit", flash);
        Set(flash, "_imageEnb", lit);
        flash.gameObject.SetActive(true);
        Engine.Run(30);

        Assert.Equal(180f, billboard.transform.eulerAngles.y, 3);
        // The face sits at (0, 1, 0) and bg_Sprite0 at (10, 5, 10), an offset of (10, 4, 10). That
        // gives a 45° yaw, while the expected pitch stays 0.
        Assert.Equal(new Vector3(0f, 45f, 0f), face.transform.eulerAngles);
        Assert.Equal(7.75f, slider.GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.Equal(270f, (spinner.transform.localEulerAngles.z + 360f) % 360f, 2);
        Assert.Equal(5f, arrow.transform.localPosition.x, 3);
        Assert.Equal(0.5f, arrow.GetComponent<Image>().color.a, 3);
        Assert.Same(rain.image[2], rain.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Vector3(0f, 0f, 500f), rain.transform.localPosition);
        Image glow = flash.transform.Find("Glow").GetComponent<Image>();
        Assert.Equal(0.5f, glow.color.a, 1);
        // Once the sync object is hidden, the glow goes to full alpha and the lit image is
        // switched off.
        sync.SetActive(false);
        Engine.Run(10);
        Assert.Equal(1f, glow.color.a);
        Assert.False(lit.enabled);
        // Target 0 leaves the camera with no target.
        face.setTarget(0);
        Assert.Null(face.target);
    }

    [Fact]
    public void SpriteEffectsMaterialsAndStagePrefabsApplyToTheirObjects()
    {
        Play.Reset();
        SpriteFxHandler fx = Inactive<SpriteFxHandler>("Chara");
        SpriteRenderer sprite = fx.gameObject.AddComponent<SpriteRenderer>();
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        block.SetFloat("_Color", 3f);
        sprite.SetPropertyBlock(block);
        Set(fx, "_sepiaEnabled", true);
        Set(fx, "_blurEnabled", 0.5f);
        fx.gameObject.SetActive(true);
        sprite.GetPropertyBlock(block);
        // Sepia on becomes 1, the blur value 0.5 lands in _TexelSize, and the unset gray and
        // negative flags read 0.
        Assert.Equal(new[] { 3f, 0f, 1f, 0f, 0.5f }, new[] { "_Color", "_GrayEnabled", "_SepiaEnabled", "_NegaEnabled", "_TexelSize" }.Select(block.GetFloat));

        Material shared = new Material();
        Image[] images = Enumerable.Range(0, 2).Select(i => Add<Image>("Image" + i)).ToArray();
        MaterialHandler[] handlers = images.Select(i =>
        {
            i.material = shared;
            // The image is switched off so _image can be set on the handler before it runs.
            i.gameObject.SetActive(false);
            MaterialHandler h = i.gameObject.AddComponent<MaterialHandler>();
            Set(h, "_image", i);
            i.gameObject.SetActive(true);
            return h;
        }).ToArray();
        // Each handler puts its own copy of the shared material on its image, so no two images
        // share one.
        Assert.Same(handlers[0].material, images[0].material);
        Assert.NotSame(shared, handlers[0].material);
        Assert.NotSame(handlers[0].material, handlers[1].material);

        // bg3dPrefabs instantiates the registered "shops" object as its child, at the stage's own
        // position.
        Engine.RegisterResource("shops", new GameObject("shops"));
        GameObject stage = new GameObject("bg3d");
        stage.transform.position = new Vector3(1f, 2f, 3f);
        stage.AddComponent<bg3dPrefabs>();
        Assert.Equal("shops", stage.transform.GetChild(0).name);
        Assert.Equal(new Vector3(1f, 2f, 3f), stage.transform.GetChild(0).position);
    }

    /// <summary>A window as CoreModalControl finds one in a scene.</summary>
    class Window : ControlBase
    {
        /// <summary>
        /// OnOpen sets this flag, so the test can see that the modal system opened the window.
        /// </summary>
        public bool opened;
        public override IEnumerator OnOpen() { opened = true; yield break; }
        public override IEnumerator OnClose() { yield break; }
        public override void OnKeyUpdate() { }
    }

    class Redraw : MonoBehaviour, ICallUpdareDraw
    {
        public int count;
        public void OnCallUpdareDraw() { count++; }
    }

    [Fact]
    public void StarterOpensItsModalAndTheModalReachesItsHiddenWidgets()
    {
        Play.Reset();
        Window window = Scene.Make<Window>("Window");
        Redraw redraw = Add<Redraw>("Redraw", Add<RectTransform>("Hidden", window));
        redraw.transform.parent.gameObject.SetActive(false);
        Scene.Modals();
        CreateTest starter = Add<CreateTest>("CreateTest");
        // The starter is given the window to open, and the engine runs until OnOpen has been
        // called.
        starter.start = window.gameObject;
        Assert.True(Engine.RunUntil(() => window.opened, 600));
        Assert.Same(window.gameObject, CoreModalControl.Instance.avtiveGameObject);
        CoreModalControl.Instance.CallUpdateDrawEvent();
        Assert.Equal(1, redraw.count);
    }
}
