// The start: plays Unity's part for the game's scripts. It creates what the first scene would hold,
// runs the frame loop with the log on stdout, and stops on Application.Quit or the frame limit.
// "import" remakes the binary data under Assets/StreamingAssets from the sources kept beside it.
using System;
using System.Collections.Generic;
using System.IO;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using DataSet;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "import")
        {
            Import();
            return 0;
        }
        int frames = 600;
        foreach (string a in args) { if (int.TryParse(a, out int n)) { frames = n; } }
        Boot();
        Engine.Run(frames);
        Console.WriteLine(Engine.HasQuit ? "[Host] quit at frame " + Engine.FrameCount : "[Host] stopped at the frame limit (" + Engine.FrameCount + ")");
        return 0;
    }

    /// <summary>What the first scene holds: the game data, the sound manager with its mixer, and the object that starts the flow.</summary>
    public static void Boot()
    {
        // GameDatas keeps the saves under MyDocuments, which .NET reports only once the folder exists.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
        GameDatas.GetInstance();
        GameObject sound = new GameObject("SoundManager");
        sound.SetActive(false);
        sound.AddComponent<SoundManager5>().audioMixer = new AudioMixer("Master", "Master/Bgm", "Master/System", "Master/Fx",
            "Master/Voice", "Master/Voice/v01", "Master/Voice/v02", "Master/test", "Master/test/testChild");
        sound.SetActive(true);
        new GameObject("RootManagerStart", typeof(RootManagerStart));
    }

    /// <summary>The editor's missing export: flow graphs and data sets from JSON, scenarios from XML.</summary>
    public static void Import()
    {
        // A list the JSON gives replaces the one a constructor made (an extras record starts with 20 empty data slots).
        JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        string system = Application.streamingAssetsPath + "/system";
        Dictionary<string, NodeEditDataSave> flows = new Dictionary<string, NodeEditDataSave>();
        foreach (string json in Directory.GetFiles(system, "*.json"))
        {
            string name = Path.GetFileNameWithoutExtension(json);
            if (name == "nodesystem") { continue; }
            flows[name] = BinaryLoad.LoadFromJson<NodeEditDataSave>(json);
            BinaryLoad.SaveToBinaryFileZip(new NodeDataSave(flows[name]), system + "/" + name + ".dat");
        }
        NodeEditSystemData nodeSystem = BinaryLoad.LoadFromJson<NodeEditSystemData>(system + "/nodesystem.json");
        nodeSystem.SetNodeDB(flows);
        BinaryLoad.SaveToBinaryFileZip(nodeSystem, system + "/nodesystem.dat");

        foreach (string json in Directory.GetFiles(Application.streamingAssetsPath + "/data", "*.json"))
        {
            BinaryLoad.SaveToBinaryFileZip(BinaryLoad.LoadFromJson<LDExtraDataSet>(json), Path.ChangeExtension(json, ".bytes"));
        }

        string scenarios = Application.dataPath + "/GameBundles/importTxt";
        foreach (string xml in Directory.GetFiles(scenarios, "*.xml"))
        {
            // getDecodeExec's own steps, as it drops execParsing's null for a file it rejects.
            ViewControlRoot root = new ViewControlRoot();
            XmlDecoder decoder = new XmlDecoder();
            if (decoder.execParsing(root, string.Concat(decoder.setPreDecodeTxt(xml)), xml) == null)
            {
                Console.WriteLine("[Import] " + xml + " was rejected by the decoder; nothing written for it");
                continue;
            }
            BinaryLoad.SaveToBinaryFileZip(root, Application.streamingAssetsPath + "/scenario/" + Path.GetFileNameWithoutExtension(xml) + ".bytes");
        }
    }
}
