using System;
using System.Collections.Generic;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The song demo's scenes: Splash (the start, the loading overlay), MainMenu (the song list) and MainGame
/// (the rhythm play: pads, balls, the loading and message dialogs). Placeholder art is blank.
/// </summary>
public static class SongScenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Splash", BuildSplash);
        EngineHost.RegisterScene("MainMenu", BuildMainMenu);
        EngineHost.RegisterScene("MainGame", BuildMainGame);
    }

    static void BuildSplash()
    {
        Console.WriteLine("[Player] scene Splash");
        SceneBuilder.Transition(SceneBuilder.Root("Transition"));
        SceneBuilder.Root("AmaDemoSplash").AddComponent<AmaDemoSplash>();
    }

    static void BuildMainMenu()
    {
        Console.WriteLine("[Player] scene MainMenu");
        SceneBuilder.Transition(SceneBuilder.Root("Transition"));
        GameObject menu = SceneBuilder.Root("Menu");
        AmaDemoMenu demoMenu = menu.AddComponent<AmaDemoMenu>();
        GameObject scroll = SceneBuilder.Child(menu, "Scroll");
        demoMenu.verticleScroll = scroll.AddComponent<InfinityScrollView>();
        demoMenu.verticleScroll.content = SceneBuilder.Child(scroll, "Content").transform;

        // The row prefab, kept inactive: the song's name and singer, and a button over the row.
        GameObject row = demoMenu.verticleScroll.itemPrefab = SceneBuilder.Child(scroll, "Row");
        AmaDemoMenuSongItem item = row.AddComponent<AmaDemoMenuSongItem>();
        item.lblSongName = SceneBuilder.Label(row, "SongName", string.Empty);
        item.lblSingerName = SceneBuilder.Label(row, "Singer", string.Empty);
        row.AddComponent<Image>();
        row.AddComponent<Button>().onClick.AddListener(item.OnClick);
        row.SetActive(false);
    }

    static void BuildMainGame()
    {
        Console.WriteLine("[Player] scene MainGame");
        SceneBuilder.Transition(SceneBuilder.Root("Transition"));

        // A 9:16 portrait view 20 high: balls fall from y 8 to the pads at y -6.
        GameObject camera = SceneBuilder.Root("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Camera view = camera.AddComponent<Camera>();
        view.orthographicSize = 10f;

        GameObject canvas = SceneBuilder.Root("Canvas");
        GameObject game = SceneBuilder.Root("GamePlay");
        AmaDemoGamePlay gamePlay = game.AddComponent<AmaDemoGamePlay>();
        SceneBuilder.Set(gamePlay, "gameplayCamera", view);
        SceneBuilder.Set(gamePlay, "lblScore", SceneBuilder.Label(canvas, "Score", "0"));

        GameObject balls = SceneBuilder.Child(game, "Balls");
        BallRhythmEffectManager manager = balls.AddComponent<BallRhythmEffectManager>();
        Transform[] begin = new Transform[3], end = new Transform[3];
        var pads = new List<AmaDemoPadControl>();
        for (int i = 0; i < 3; i++)
        {
            float x = (i - 1) * 3f;
            GameObject pad = SceneBuilder.Child(game, "Button" + (i + 1), x, -6f);
            pad.layer = LayerMask.NameToLayer("GamePlay");
            pad.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2f);
            AmaDemoPadControl control = pad.AddComponent<AmaDemoPadControl>();
            GameObject light = SceneBuilder.Child(pad, "Light");
            light.AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("light");
            light.SetActive(false);
            SceneBuilder.Set(control, "lightObject", light);
            SceneBuilder.Set(control, "animator", pad.AddComponent<Animator>());
            pads.Add(control);
            begin[i] = SceneBuilder.Child(balls, "Begin" + (i + 1), x, 8f).transform;
            end[i] = SceneBuilder.Child(balls, "End" + (i + 1), x, -6f).transform;
        }
        SceneBuilder.Set(gamePlay, "listPadControl", pads);
        SceneBuilder.Set(gamePlay, "ballEffectManager", manager);
        SceneBuilder.Set(manager, "locationBegin", begin);
        SceneBuilder.Set(manager, "locationEnd", end);
        SceneBuilder.Set(manager, "rootBall", SceneBuilder.Child(balls, "Root").transform);

        // The ball prefab under an inactive root: a sprite for each lane's colour on its image child.
        GameObject ball = SceneBuilder.Child(SceneBuilder.Root("Prefabs", false), "Ball");
        BallRhythmEffect effect = ball.AddComponent<BallRhythmEffect>();
        effect.imageSprite = SceneBuilder.Child(ball, "Image").AddComponent<SpriteRenderer>();
        effect.listSprite = new List<Sprite> { SceneBuilder.Sprite("red"), SceneBuilder.Sprite("green"), SceneBuilder.Sprite("blue") };
        SceneBuilder.Set(manager, "prefabBallEffect", ball);

        GameObject ui = SceneBuilder.Root("UIManager");
        ui.AddComponent<UIManager>();
        GameObject loading = SceneBuilder.Child(ui, UIDialogName.DialogLoadingSong.ToString());
        UIDialogInGameLoading dialog = loading.AddComponent<UIDialogInGameLoading>();
        GameObject started = SceneBuilder.Child(loading, "Begin");
        SceneBuilder.Set(dialog, "objLoadingBegin", started);
        SceneBuilder.Set(dialog, "lblSongName", SceneBuilder.Label(started, "SongName", string.Empty));
        SceneBuilder.Set(dialog, "progressLoadingUI", SceneBuilder.Child(started, "Progress").AddComponent<Image>());
        GameObject failed = SceneBuilder.Child(loading, "Failed");
        SceneBuilder.Set(dialog, "objLoadingFailed", failed);
        SceneBuilder.Set(dialog, "lblErrorInfo", SceneBuilder.Label(failed, "Error", string.Empty));
        SceneBuilder.Button(failed, "RetryButton", "RETRY", dialog.Retry);
        SceneBuilder.Button(failed, "ExitButton", "EXIT", dialog.Exit);
        SceneBuilder.MessageDialog(ui);
    }
}
