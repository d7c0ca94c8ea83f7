using System;
using System.Collections.Generic;
using Evvezo.CrossPromotion;
using Evvezo.Utils;
using KH_Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The knife game's scenes: Splash (start-up, loading overlay, the global object kept across scenes) and
/// MainGame (the operator and its controllers, the prefabs, the canvases). Placeholder art is blank.
/// </summary>
public static class KnifeScenes
{
    /// <summary>
    /// Registers Splash and MainGame; a version link makes the start-up download the config (online).
    /// </summary>
    public static void Register(string versionLink = null)
    {
        EngineHost.RegisterScene("Splash", () => BuildSplash(versionLink));
        EngineHost.RegisterScene("MainGame", BuildMainGame);
    }

    static void BuildSplash(string versionLink)
    {
        Console.WriteLine("[Player] scene Splash");

        // Ads, analytics and cross promotion live on one object that GlobalData keeps across scenes; the
        // cross-promotion plug-in answers it by name.
        GameObject global = SceneBuilder.Root("Global");
        global.AddComponent<GlobalData>();
        SceneBuilder.Set(global.AddComponent<AdHelper>(), "adsEnabled", true);
        global.AddComponent<InterstitialManager>();
        global.AddComponent<AppsFlyerService>();
        global.AddComponent<UserPropertiesTracker>();
        global.AddComponent<InHouseCrossPromotionHelper>();

        SceneBuilder.Transition(SceneBuilder.Root("Transition"));

        SplashScene splash = SceneBuilder.Root("SplashScene").AddComponent<SplashScene>();
        splash.isUseOnlineConfig = versionLink != null;
        splash.gameVersionAndroidLink = versionLink ?? string.Empty;
        // Beneath the overlay: what a failed download leaves on screen when the overlay hides.
        SceneBuilder.Button(splash.gameObject, "RetryButton", "RETRY", splash.Retry);
    }

    static void BuildMainGame()
    {
        Console.WriteLine("[Player] scene MainGame");

        GameObject camera = SceneBuilder.Root("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // Sees the board (centre y 3.4, radius 4) and the waiting knife (y -5) in a 9:16 portrait screen.
        camera.AddComponent<Camera>().orthographicSize = 10f;
        SceneBuilder.Root("EventSystem").AddComponent<EventSystem>();

        // The board turns in Dynamic; Holder is where it rests (y 3.4) and what a hit shakes. A knife waits
        // at (0, -5) and flies straight up into the board's bottom.
        GameObject holder = SceneBuilder.Root("Holder");
        holder.transform.position = new Vector3(0f, 3.4f, 0f);
        GameObject dynamic = SceneBuilder.Child(holder, "Dynamic");

        Prefabs prefabs = new Prefabs(SceneBuilder.Root("Prefabs", false));

        GameObject canvas = SceneBuilder.Root("Canvas");
        KHUIController ui = canvas.AddComponent<KHUIController>();

        GameObject game = SceneBuilder.Root("Game");
        KHGameOperator op = game.AddComponent<KHGameOperator>();
        op.Dynamic = dynamic;
        op.boardController = SceneBuilder.Child(game, "Board").AddComponent<KHBoardController>();
        op.knifeController = SceneBuilder.Child(game, "Knives").AddComponent<KHKnifeController>();
        op.fruitsController = SceneBuilder.Child(game, "Fruits").AddComponent<KHFruitsController>();
        op.preknivesController = SceneBuilder.Child(game, "PreKnives").AddComponent<KHPreKnivesController>();
        op.rngController = SceneBuilder.Child(game, "Rng").AddComponent<KHRngController>();
        op.fxController = SceneBuilder.Child(game, "Effects").AddComponent<KHEffectController>();
        op.uiController = ui;

        KHBoardController board = op.boardController;
        board.gameOperator = op;
        board.Dynamic = dynamic;
        board.Holder = holder;
        board.m_boardsPrefab = prefabs.boards;
        board.audioSource = board.gameObject.AddComponent<AudioSource>();
        board.audioSource.loop = true;

        KHKnifeController knives = op.knifeController;
        knives.gameOperator = op;
        knives.uiScript = ui;
        knives.Holder = holder;
        knives.Dynamic = dynamic;
        knives.m_knivesModel = prefabs.knives;

        op.fruitsController.gameOperator = op;
        op.fruitsController.Dynamic = dynamic;
        op.fruitsController.fruitsModel = prefabs.fruit;

        op.preknivesController.gameOperator = op;
        op.preknivesController.Dynamic = dynamic;
        op.preknivesController.m_knivesModel = prefabs.knives;

        op.fxController.gameOperator = op;
        op.fxController.hitBoardFx = prefabs.hitBoardFx;
        op.fxController.hitFruitFx = prefabs.hitFruitFx;
        op.fxController.ExplodeFx = prefabs.explodeFx;

        BuildCanvas(canvas, ui, op, prefabs);
    }

    static void BuildCanvas(GameObject canvas, KHUIController ui, KHGameOperator op, Prefabs prefabs)
    {
        ui.gameOperator = op;
        ui.UIWeaponsModel = prefabs.weaponIcon;
        ui.m_UIWeaponsSprite = prefabs.weaponSprites;

        GameObject background = SceneBuilder.Child(canvas, "Background");
        background.AddComponent<Image>();
        background.AddComponent<KHUIChangeBGColor>();

        GameObject menu = ui.menuCanvas = SceneBuilder.Child(canvas, "MenuCanvas");
        SceneBuilder.Button(menu, "PlayButton", "PLAY", ui.Play);
        SceneBuilder.Button(menu, "ChallengeButton", "CHALLENGE", ui.ChallengeModeAccess);
        ui.challengeRecord = SceneBuilder.Label(menu, "ChallengeRecord", string.Empty);
        ui.configButton = SceneBuilder.Button(menu, "ConfigButton", "CONFIG", ui.Config);
        ui.bestScoreMenu = SceneBuilder.Label(menu, "BestScore", string.Empty);
        ui.KnifeImage = SceneBuilder.Child(menu, "KnifeImage");
        ui.KnifeImage.AddComponent<Image>();

        GameObject ingame = ui.IngameUI = SceneBuilder.Child(canvas, "IngameUI");
        ui.scoreText = SceneBuilder.Label(ingame, "Score", string.Empty);
        ui.stageText = SceneBuilder.Label(ingame, "Stage", string.Empty);
        ui.fruitsHitText = SceneBuilder.Label(ingame, "FruitsHit", string.Empty);
        ui.tutorialText = SceneBuilder.Label(ingame, "Tutorial", "TAP TO THROW");
        ui.isChallengeText = SceneBuilder.Label(ingame, "ChallengeText", "CHALLENGE").gameObject;
        ui.uiWeaponCanvas = SceneBuilder.Child(ingame, "Weapons");
        ui.uiWeaponCanvas.AddComponent<HorizontalLayoutGroup>();

        GameObject gameover = ui.gameoverCanvas = SceneBuilder.Child(canvas, "GameOverCanvas");
        ui.gameoverScoreText = SceneBuilder.Label(gameover, "Score", string.Empty);
        ui.bestScoreGameover = SceneBuilder.Label(gameover, "BestScore", string.Empty);
        SceneBuilder.Button(gameover, "RestartButton", "RESTART", ui.Play);
        SceneBuilder.Button(gameover, "MenuButton", "MENU", ui.Menu);

        GameObject config = ui.configCanvas = SceneBuilder.Child(canvas, "ConfigCanvas");
        KHConfigPopup popup = config.AddComponent<KHConfigPopup>();
        popup.gameOperator = op;
        popup.knifeController = op.knifeController;
        popup.boardController = op.boardController;
        popup.fruitsController = op.fruitsController;
        // Each tuning value: its live value and an input field whose end of edit calls the LockEdit method.
        foreach (string value in new[] { "KnifeThrowForce", "KnifeSize", "DonutRotationSpeedOffset", "DonutShakeAngle",
            "FruitsSize", "FruitsJumpDistance", "KnifeDepthInDonut" })
        {
            GameObject row = SceneBuilder.Child(config, value);
            SceneBuilder.Set(popup, "current" + value, SceneBuilder.Label(row, "Current", string.Empty));
            SceneBuilder.Set(popup, "input" + value, SceneBuilder.Child(row, "Input").AddComponent<InputField>());
        }
        // Apply also shows the in-game UI, Close the menu: second listeners of the buttons in the scene.
        SceneBuilder.Button(config, "ApplyButton", "APPLY", popup.ApplyChanges, () => ingame.SetActive(true));
        SceneBuilder.Button(config, "CloseButton", "CLOSE", popup.ConfigEsc, ui.Menu);
        config.SetActive(false);

        GameObject cont = ui.continueCanvas = SceneBuilder.Child(canvas, "ContinueCanvas");
        KHUIContinue continuePopup = ui.continueController = cont.AddComponent<KHUIContinue>();
        continuePopup.UIcontroller = ui;
        continuePopup.gameOperator = op;
        ui.progressBar = SceneBuilder.Child(cont, "ProgressBar").AddComponent<Image>();
        SceneBuilder.Button(cont, "ContinueButton", "CONTINUE", continuePopup.OnClickContinue);
        SceneBuilder.Button(cont, "NoThanksButton", "NO THANKS", continuePopup.OnClickOnBack);
        cont.SetActive(false);

        GameObject over = ui.challengeoverCanvas = SceneBuilder.Child(canvas, "ChallengeOverCanvas");
        SceneBuilder.Label(over, "Title", "CHALLENGE COMPLETE");
        SceneBuilder.Button(over, "MenuButton", "MENU", ui.Menu);
        over.SetActive(false);
        gameover.SetActive(false);
        ingame.SetActive(false);
    }

    /// <summary>
    /// The prefabs, kept under an inactive root: boards (tag Gameboard, a circle), knives (a body, a blade
    /// outline, tag Knife), the fruit (a trigger with its sprite child), effects and the UI knife icon.
    /// </summary>
    class Prefabs
    {
        public readonly List<GameObject> boards = new List<GameObject>();
        public readonly List<GameObject> knives = new List<GameObject>();
        public readonly List<GameObject> explodeFx = new List<GameObject>();
        public readonly List<Sprite> weaponSprites = new List<Sprite>();
        public readonly GameObject fruit, hitBoardFx, hitFruitFx, weaponIcon;

        public Prefabs(GameObject root)
        {
            for (int i = 0; i < KHGameConsts.NUMBER_DONUTS_MODELS; i++)
            {
                GameObject board = SceneBuilder.Child(root, "Board" + i);
                board.tag = KHGameConsts.COLLIDE_BOARD;
                board.AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("board" + i);
                board.AddComponent<CircleCollider2D>().radius = 4f;
                boards.Add(board);
                explodeFx.Add(Effect(root, "ExplodeFx" + i));
            }
            for (int i = 0; i < KHGameConsts.NUMBER_KNIVES_MODELS; i++)
            {
                // 3 long with the tip up (+y), pivot in the middle: stuck at 4.8 from the board's centre,
                // the tip reaches the board's collider (4 - 0.7).
                GameObject knife = SceneBuilder.Child(root, "Knife" + i);
                knife.tag = KHGameConsts.COLLIDE_KNIFE;
                knife.AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("knife" + i);
                knife.AddComponent<Rigidbody2D>().gravityScale = 0f;
                knife.AddComponent<PolygonCollider2D>().points = new[]
                {
                    new Vector2(0f, 1.5f), new Vector2(0.2f, 0.9f), new Vector2(0.2f, -1.5f), new Vector2(-0.2f, -1.5f), new Vector2(-0.2f, 0.9f)
                };
                knife.AddComponent<KHKnifeScript>();
                knives.Add(knife);
                weaponSprites.Add(SceneBuilder.Sprite("weapon" + i));
            }

            fruit = SceneBuilder.Child(root, "Fruit");
            fruit.tag = KHGameConsts.COLLIDE_FRUIT;
            fruit.AddComponent<BoxCollider2D>().isTrigger = true;
            SceneBuilder.Child(fruit, "Sprite").AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("fruit");
            fruit.AddComponent<KHFruitScript>();

            hitBoardFx = Effect(root, "HitBoardFx");
            hitFruitFx = Effect(root, "HitFruitFx");
            weaponIcon = SceneBuilder.Child(root, "WeaponIcon");
            weaponIcon.AddComponent<Image>();
        }

        static GameObject Effect(GameObject root, string name)
        {
            GameObject fx = SceneBuilder.Child(root, name);
            fx.AddComponent<ParticleSystem>();
            return fx;
        }
    }
}
