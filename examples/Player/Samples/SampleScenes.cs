using System;
using UnityEngine;

/// <summary>
/// The samples program: one scene for each sample or test screen of the code. Splash only names them; the
/// command `scene NAME` opens one. Each group of screens registers its scenes in a file of its own.
/// </summary>
public static partial class SampleScenes
{
    public static void Register(string[] args)
    {
        RegisterSampleScreens(args);
        RegisterServices(args);
        RegisterUiKit(args);
        EngineHost.RegisterScene("Splash", () => Console.WriteLine("[Player] samples: open one with `scene NAME`"));
    }

    static partial void RegisterSampleScreens(string[] args);

    static partial void RegisterServices(string[] args);

    static partial void RegisterUiKit(string[] args);
}
