using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using CoreSystem.AdvSystem;
using DataSet;
using Xunit;

public class BinaryLoadTests
{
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
    public void GzipMessagePackFileRoundTrip()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        BinaryLoad.SaveToBinaryFileZip(Sample(), path);
        LDExtraDataSet back = BinaryLoad.LoadFromBinaryFileZip<LDExtraDataSet>(path);
        File.Delete(path);

        Assert.Single(back);
        Assert.Equal("cg01", back[0].ident);
        Assert.Equal("cg01_a", back[0].data[0]);
        Assert.Equal(1, back[0].dataCount);
        Assert.Null(BinaryLoad.LoadFromBinaryFileZip<LDExtraDataSet>(path));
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
        flags["a"] = 2;
        file.SaveToBinaryFile(flags, path);
        DicSerializer<int> back = (DicSerializer<int>)file.LoadFromBinaryFile(path);
        Assert.Equal(1, back.Count);
        Assert.Equal(2, back["a"]);

        // A file naming a type the game doesn't keep is refused.
        file.SaveToBinaryFile(new StringBuilder("a"), path);
        Assert.Throws<SerializationException>(() => file.LoadFromBinaryFile(path));
        File.Delete(path);
    }

    [Fact]
    public void AMountedBundleServesItsAssetsAndOnceUnmountedIsMountedAnew()
    {
        Play.Reset();
        BinaryLoad.MountAssetBundle("advchars");
        Assert.NotNull(BinaryLoad.LoadFromAssetBundleToBinary("advchars/cn00_100.bytes"));
        BinaryLoad.UnmountAssetBundle("advchars", false);
        BinaryLoad.MountAssetBundle("advchars");
        Assert.NotNull(BinaryLoad.LoadFromAssetBundleToBinary("advchars/cn00_100.bytes"));
    }
}
