/*
 * Round-trips data through BinaryLoad's gzip MessagePack files, data contract XML and JSON,
 * through CloneObj's deep copy and through AdvDataSaveLoad's binary files. It also checks that
 * asset bundles serve their assets after remounting, and how stage sprites and UI images load and
 * release their textures. Every file test writes to a random temp path and deletes it afterwards.
 * Tests that need the game's assets start with Play.Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using CoreSystem.AdvSystem;
using DataSet;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class BinaryLoadTests
{
    /// <summary>
    /// A one-entry CG list with a single data slot filled; the tests expect its dataCount to read
    /// 1.
    /// </summary>
    static LDExtraDataSet Sample()
    {
        ExtraDataSet cg = new ExtraDataSet();
        cg.type = 0;
        cg.ident = "cg01";
        cg.name = "First";
        cg.data[0] = "cg01_a";
        return new LDExtraDataSet { cg };
    }

    [Fact]
    public void GzipMessagePackFileAndDataContractRoundTrips()
    {
        // A random name in the temp folder keeps runs from clashing.
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        BinaryLoad.SaveToBinaryFileZip(Sample(), path);
        LDExtraDataSet back = BinaryLoad.LoadFromBinaryFileZip<LDExtraDataSet>(path);
        File.Delete(path);

        Assert.Single(back);
        Assert.Equal("cg01", back[0].ident);
        Assert.Equal("cg01_a", back[0].data[0]);
        // The count is rebuilt on load to match the single filled slot.
        Assert.Equal(1, back[0].dataCount);
        // The file was deleted above, so this load of a missing path gives null instead of
        // throwing.
        Assert.Null(BinaryLoad.LoadFromBinaryFileZip<LDExtraDataSet>(path));
        // The data contract serializer, which makes no use of the constructor, gives the same count.
        Assert.Equal(1, BinaryLoad.XmlStreamReader<ExtraDataSet>(BinaryLoad.XmlStreamWriter(Sample()[0])).dataCount);
    }

    [Fact]
    public void JsonFileRoundTrip()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        BinaryLoad.SaveToJson(new Dictionary<string, int> { { "a", 1 } }, path);
        Dictionary<string, int> back = BinaryLoad.LoadFromJson<Dictionary<string, int>>(path);
        File.Delete(path);
        Assert.Equal(1, back["a"]);
    }

    [Fact]
    public void CloneObjCopiesDeeply()
    {
        List<List<int>> source = new List<List<int>> { new List<int> { 1, 2 } };
        List<List<int>> copy = CloneObj.CloneObject(source);
        // Only the copy's inner list grows, so the nested lists were copied too, not shared.
        copy[0].Add(3);
        Assert.Equal(2, source[0].Count);
        Assert.Equal(3, copy[0].Count);
    }

    [Fact]
    public void AdvBinaryFileRoundTripTakesOnlyTheGamesOwnTypes()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        AdvDataSaveLoad file = new AdvDataSaveLoad();
        DicSerializer<int> flags = new DicSerializer<int>();
        flags["a"] = 1;
        // Assigning the same key again replaces its value, leaving one entry holding 2.
        flags["a"] = 2;
        file.SaveToBinaryFile(flags, path);
        DicSerializer<int> back = (DicSerializer<int>)file.LoadFromBinaryFile(path);
        Assert.Equal(1, back.Count);
        Assert.Equal(2, back["a"]);

        // A file naming a type the game doesn't keep is refused.
        file.SaveToBinaryFile(new StringBuilder("a"), path);
        // Saving the StringBuilder succeeds, but loading it back throws SerializationException.
        Assert.Throws<SerializationException>(() => file.LoadFromBinaryFile(path));
        File.Delete(path);
    }

    [Fact]
    public void AMountedBundleServesItsAssetsAndOnceUnmountedIsMountedAnew()
    {
        Play.Reset();
        BinaryLoad.MountAssetBundle("advchars");
        Assert.NotNull(BinaryLoad.LoadFromAssetBundleToBinary("advchars/cn00_100.bytes"));
        // After unmounting, a fresh mount must serve the same asset again.
        BinaryLoad.UnmountAssetBundle("advchars", false);
        BinaryLoad.MountAssetBundle("advchars");
        Assert.NotNull(BinaryLoad.LoadFromAssetBundleToBinary("advchars/cn00_100.bytes"));
    }

    [Fact]
    public void ImagesSwapFreeingTheOldAndAMissingOneLeavesNone()
    {
        Play.Reset();
        // A stage image's texture goes with its sprite when another image or none replaces it.
        MoveHandler stage = new GameObject("bg_Sprite0", typeof(SpriteRenderer), typeof(MoveHandler)).GetComponent<MoveHandler>();
        // Each call swaps the stage sprite to a new image, dropping the previous one.
        stage.updateSpriteData(new ViewImageData { image = "advchars/cn00_100" }, 0.5f, 0.5f, true);
        Texture2D first = stage.spriteRenderer.sprite.texture;
        stage.updateSpriteData(new ViewImageData { image = "advchars/cn01_100" }, 0.5f, 0.5f, true);
        Texture2D second = stage.spriteRenderer.sprite.texture;
        stage.imageClear();
        Engine.Step();
        // A destroyed Unity object converts to false, so both textures are gone once imageClear
        // has run and a frame has passed.
        Assert.False(first || second);

        Image image = new GameObject("Image", typeof(Image)).GetComponent<Image>();
        BinaryLoad.LoadImageUpdate(image, "extra/thum_ev01.png");
        Assert.Equal("thum_ev01", image.sprite.name);
        // A missing file leaves the image with no sprite rather than the old one.
        BinaryLoad.LoadImageUpdate(image, "extra/none.png");
        Assert.Null(image.sprite);

        // A sprite of a sheet in a folder is found by its own name.
        string sheet = Path.Combine(Play.Home, "Assets", "Resources", "ui", "btn");
        Directory.CreateDirectory(sheet);
        // The files are empty; the test checks only which name the lookup finds.
        File.WriteAllBytes(Path.Combine(sheet, "btn_0.png"), new byte[0]);
        File.WriteAllBytes(Path.Combine(sheet, "btn_1.png"), new byte[0]);
        // Pointing DataPath at the new Assets folder lets the loader see the Resources folder made
        // above.
        Engine.DataPath = Path.Combine(Play.Home, "Assets");
        Assert.Equal("btn_1", BinaryLoad.LoadSpriteMultiple("ui/btn_1.png").name);
        // AssetLoad takes the path without an extension and finds the same sprite.
        Assert.Equal("btn_1", AssetLoad.LoadSpriteMultiple("ui/btn_1").name);
    }
}
