using System;
using System.Globalization;
using CodeStage.AntiCheat.Examples;
using Evvezo.NativeAudioBySP;
using UnityEngine;

/// <summary>
/// The sample screens: native audio, content tool, note chart, country lookup, board test, rotator.
/// `--position LAT,LON` is where the location stand-in puts the device for Country.
/// </summary>
public static partial class SampleScenes
{
    static partial void RegisterSampleScreens(string[] args)
    {
        EngineHost.RegisterScene("NativeAudioSamples", BuildNativeAudio);
        EngineHost.RegisterScene("ContentTool", () => SampleScreen("ContentTool").AddComponent<AmaContentToolsDemo>());
        EngineHost.RegisterScene("NoteSamples", () => SampleScreen("NoteSamples").AddComponent<Samples>());
        EngineHost.RegisterScene("Country", () => BuildCountry(Program.Option(args, "--position")));
        EngineHost.RegisterScene("BoardTest", BuildBoardTest);
        EngineHost.RegisterScene("Rotator", () => SampleScreen("Rotator").AddComponent<ActRotatorExample>().speed = 45f);
    }

    static GameObject SampleScreen(string name)
    {
        Console.WriteLine("[Player] scene " + name);
        return SceneBuilder.Root(name);
    }

    static void BuildNativeAudio()
    {
        GameObject canvas = SampleScreen("NativeAudioSamples");
        SceneBuilder.Root("AmaSoundControl").AddComponent<AmaSoundControl>().isShowLog = true;
        NativeAudioSamples samples = canvas.AddComponent<NativeAudioSamples>();
        samples.textInfo = SceneBuilder.Label(canvas, "TextInfo", string.Empty);
        SceneBuilder.Button(canvas, "LoadAssetButton", "LOAD ASSET", samples.LoadFileFromAssetSteam);
        SceneBuilder.Button(canvas, "LoadInternetButton", "LOAD INTERNET", samples.LoadFileFromInternet);
        SceneBuilder.Button(canvas, "InitRecordButton", "INIT RECORD", samples.InitRecord);
        SceneBuilder.Button(canvas, "StartRecordButton", "START RECORD", samples.StartRecord);
        SceneBuilder.Button(canvas, "StopRecordButton", "STOP RECORD", samples.StopRecord);
        GameObject group = samples.groupUIControl = SceneBuilder.Child(canvas, "GroupUIControl");
        SceneBuilder.Button(group, "PlayButton", "PLAY", samples.Play);
        SceneBuilder.Button(group, "PadButton", "PAD", samples.Stop);
        SceneBuilder.Button(group, "PauseButton", "PAUSE", samples.Pause);
        SceneBuilder.Button(group, "Seek10Button", "SEEK 10", samples.Seek10);
        SceneBuilder.Button(group, "InfoButton", "INFO", samples.GetInfo);
        group.SetActive(false);
    }

    static void BuildCountry(string position)
    {
        if (position != null)
        {
            string[] latLon = position.Split(',');
            Input.location.SetPosition(float.Parse(latLon[0], CultureInfo.InvariantCulture), float.Parse(latLon[1], CultureInfo.InvariantCulture));
        }
        GameObject canvas = SampleScreen("Country");
        SceneBuilder.Button(canvas, "GetCountryButton", "GET COUNTRY", canvas.AddComponent<InHouseCrossPromotionGetCountry>().GeographicalCoordinates);
    }

    /// <summary>
    /// Six boards and six knives kept under inactive holders; the clones go under Dynamic.
    /// </summary>
    static void BuildBoardTest()
    {
        TestScript test = SampleScreen("BoardTest").AddComponent<TestScript>();
        test.boards = SceneBuilder.Root("Boards", false);
        test.knives = SceneBuilder.Root("Knives", false);
        for (int i = 0; i < 6; i++)
        {
            SceneBuilder.Child(test.boards, "Board" + i).AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("board" + i);
            SceneBuilder.Child(test.knives, "Knife" + i).AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("knife" + i);
        }
        test.Dynamic = SceneBuilder.Root("Dynamic");
        test.mainCanvas = SceneBuilder.Root("MainCanvas");
        SceneBuilder.Label(test.mainCanvas, "Title", "TAP FOR THE NEXT BOARD");
        test.popup = SceneBuilder.Root("Popup", false);
        SceneBuilder.Label(test.popup, "Text", "LOADING");
    }
}
