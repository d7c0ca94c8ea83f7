/*
 * Exercises the shared UI controls and utilities through the UiKit sample scene. Each scene test
 * calls Open, which resets the world, registers the sample scenes, loads UiKit and lets its
 * opening effects settle; the test then drives the scene with text commands and checks components
 * by path. Get and Shown look objects up through EngineHost.Find and expect the path to exist. The
 * utility tests build ActionQueue, DataTable and CommonUtils values directly; the queue test also
 * opens the scene to reach GlobalActionQueue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI controls and utilities through the samples program's UiKit scene and the player's
/// commands: overlay and dialogs, search, tabs, fades, inputs, layout, and the utilities' rules.
/// </summary>
public class UiKitTests
{
    readonly Commands commands = new Commands(TextWriter.Null);

    void Open()
    {
        TestWorld.Reset();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // screenRatio is set through the type, so it is static and outlives a test; it is reset
        // here with the rest of the world.
        WorldScreenUtil.screenRatio = 0;
        SampleScenes.Register(new string[0]);
        SceneManager.LoadScene("UiKit");
        // One Step starts the scene, and 0.6 s more lets its opening effects finish before any
        // value is read.
        EngineHost.Step();
        Run("wait 0.6");
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    static T Get<T>(string path)
    {
        return EngineHost.Find(path).GetComponent<T>();
    }

    static bool Shown(string path)
    {
        // Unlike the song tests' helper, this does not allow a missing path.
        return EngineHost.Find(path).activeInHierarchy;
    }

    // Overlay and dialogs

    [Fact]
    public void TransitionShowsProgressAndSetsEachEffectsTriggersOnce()
    {
        Open();
        TransitionController transition = Get<TransitionController>("Canvas/Transition");
        // Typing into the Progress driver sends that percent to the overlay, which shows it as a
        // number followed by " %".
        Run("type Canvas/Drivers/Progress 40");
        Assert.Equal("40 %", Get<Text>("Canvas/Transition/Loading/Percent").text);
        // Turned off and on again, the overlay hears the progress once more.
        transition.gameObject.SetActive(false);
        transition.gameObject.SetActive(true);
        Run("wait 0.6", "type Canvas/Drivers/Progress 70");
        Assert.Equal("70 %", Get<Text>("Canvas/Transition/Loading/Percent").text);

        // The transition animator receives one trigger per actual change, so repeating Hide or
        // Show adds nothing to it. The loading animator's list pins its exact order across this
        // whole test.
        Run("click Canvas/Drivers/ShowLoading", "click Canvas/Drivers/HideLoading", "click Canvas/Drivers/HideLoading",
            "click Canvas/Drivers/ShowLoading", "click Canvas/Drivers/ShowLoading");
        Assert.Equal(new[] { "HideEffect", "ShowEffect" }, transition.transitionAnimator.triggers);
        Assert.Equal(new[] { "Show", "Show", "Hide", "Show" }, transition.loadingAnimator.triggers);
        Assert.True(Shown("Canvas/Transition/Loading"));
        // After the last Show, the percent label is cleared to an empty string.
        Assert.Equal(string.Empty, Get<Text>("Canvas/Transition/Loading/Percent").text);
    }

    [Fact]
    public void MessageDialogButtonsCallbacksBackKeyAndCancel()
    {
        Open();
        const string box = "Canvas/UIManager/MessageDialog/";
        List<UIMessageDialogAction> answers = new List<UIMessageDialogAction>();
        bool close = false;
        // The callback logs each action, and its return value decides whether the dialog closes;
        // flipping close between calls tests both outcomes.
        UIMessageDialogParameter.OnMessageBoxAction answer = a =>
        {
            answers.Add(a);
            return close;
        };

        UIManager.ShowMessageDialog("Quit?", "Sure?", UIMessageDialogActionStyle.Yes_No, answer, null);
        Run("wait 0.1");
        Assert.Equal("Quit?", Get<Text>(box + "Title").text);
        // Yes_No shows only the Yes and No buttons.
        Assert.Equal(new[] { false, false, false, true, true },
            new[] { "OkButton", "CancelButton", "OkCenterButton", "YesButton", "NoButton" }.Select(b => Shown(box + b)));
        // A Yes that keeps the dialog open can be tapped again.
        Run("click " + box + "YesButton", "click " + box + "YesButton");
        Assert.True(Shown(box + "YesButton"));
        close = true;
        // The back key answers No and, with close now true, hides the dialog.
        Run("call " + box + " UIMessageDialog.OnKeyBack");
        Assert.False(Shown("Canvas/UIManager/MessageDialog"));
        Assert.Equal(new[] { UIMessageDialogAction.Yes, UIMessageDialogAction.Yes, UIMessageDialogAction.No }, answers);

        UIManager.ShowMessageDialog("Quit?", "Sure?", UIMessageDialogActionStyle.Yes_No, answer, null);
        Run("wait 0.1", "click " + box + "YesButton");
        Assert.False(Shown("Canvas/UIManager/MessageDialog"));

        close = false;
        // With Ok_Cancel and close false, Ok leaves the dialog open. Cancel then closes it even
        // though the callback still returns false, and Cancel is the last answer logged.
        UIManager.ShowMessageDialog("Retry", "Again?", UIMessageDialogActionStyle.Ok_Cancel, answer, null);
        Run("wait 0.1", "click " + box + "OkButton");
        Assert.True(Shown(box + "CancelButton"));
        Run("click " + box + "CancelButton");
        Assert.False(Shown("Canvas/UIManager/MessageDialog"));
        Assert.Equal(UIMessageDialogAction.Cancel, answers[answers.Count - 1]);
    }

    // Search, tabs and fades

    [Fact]
    public void SearchSwapsPanelsFiltersTheTextAndCancelSwapsBack()
    {
        Open();
        Run("click Canvas/Search/Input", "wait 0.5");
        Assert.True(Shown("Canvas/Search/SearchPanel"));
        Assert.False(Shown("Canvas/Search/MainPanel"));
        // The apostrophe and the exclamation mark are dropped, while the letters and the space
        // stay.
        Run("type Canvas/Search/Input \"Rock'n Roll!\"");
        Assert.Equal("Rockn Roll", Get<InputField>("Canvas/Search/Input").text);

        // Cancel empties the input and, after 0.5 s, swaps the panels back.
        Run("click Canvas/Search/CancelButton", "wait 0.5");
        Assert.Equal(string.Empty, Get<InputField>("Canvas/Search/Input").text);
        Assert.True(Shown("Canvas/Search/MainPanel"));
        Assert.False(Shown("Canvas/Search/SearchPanel"));
    }

    [Fact]
    public void SwipesMoveAlongTheTabsAndTheMarkersFollow()
    {
        Open();
        // Single throws unless exactly one tab is on, so every use of on() also checks that the
        // tabs are exclusive.
        Func<int> on = () => Enumerable.Range(0, 3).Single(i => Get<Toggle>("Canvas/Tabs/Tab" + i).isOn);
        Assert.Equal(0, on());
        Assert.True(Shown("Canvas/Tabs/Page0"));

        // A 99-pixel leftward drag does nothing, while a 100-pixel one moves to the next tab.
        Run("drag 600 900 501 900");
        Assert.Equal(0, on());
        Run("drag 600 900 500 900");
        Assert.Equal(1, on());
        // Right after the swipe each marker shows its own style. NONE is already in place, FADE
        // starts nearly transparent and MOVE_TO starts off to the left. After 0.6 s, FADE is
        // opaque and MOVE_TO has reached 0.
        Assert.Equal(0f, EngineHost.Find("Canvas/Tabs/NONEMarker").transform.localPosition.x);
        Assert.True(Get<Image>("Canvas/Tabs/FADEMarker").color.a < 0.2f);
        Assert.True(EngineHost.Find("Canvas/Tabs/MOVE_TOMarker").transform.localPosition.x < -10f);
        Run("wait 0.6");
        Assert.Equal(1f, Get<Image>("Canvas/Tabs/FADEMarker").color.a);
        Assert.Equal(0f, EngineHost.Find("Canvas/Tabs/MOVE_TOMarker").transform.localPosition.x, 3);
        Assert.True(Shown("Canvas/Tabs/Page1"));
        Assert.False(Shown("Canvas/Tabs/Page0"));

        // A drag that travels mostly vertically (20 across, 300 along y) leaves the tab alone.
        Run("drag 600 900 620 1200");
        Assert.Equal(1, on());
        // Dragging right goes back one tab. At tab 0 a further right swipe stays at 0 and does not
        // wrap around.
        Run("drag 400 900 600 900");
        Assert.Equal(0, on());
        Run("drag 400 900 600 900");
        Assert.Equal(0, on());
    }

    [Fact]
    public void ShowFadesInAndCallsBackHideFadesOutThenDeactivates()
    {
        Open();
        SampleScenes.KitController controller = Get<SampleScenes.KitController>("Canvas/Controller");
        UICanvasShowHide panel = Get<UICanvasShowHide>("Canvas/Search/MainPanel");
        TabToggleListener page = Get<TabToggleListener>("Canvas/Tabs/Page0");
        // The three show/hide implementations share one contract, so a single loop checks them
        // all.
        var parts = new (GameObject view, Action<Action> show, Action<Action> hide)[]
        {
            (EngineHost.Find("Canvas/Controller/View"), controller.Show, controller.Hide),
            (panel.gameObject, panel.Show, panel.Hide),
            (page.gameObject, page.Show, page.Hide),
        };
        foreach (var part in parts)
        {
            int calls = 0;
            // Show activates the view at alpha 0 and fades it to 1 by 0.5 s. Hide fades it out
            // over about 0.5 s and then deactivates it. calls ends at 11 only if each callback ran
            // exactly once: 1 from show and 10 from hide.
            part.show(() => calls++);
            CanvasGroup group = part.view.GetComponent<CanvasGroup>();
            Assert.True(part.view.activeSelf);
            Assert.Equal(0f, group.alpha);
            Run("wait 0.5");
            Assert.Equal(1f, group.alpha);
            part.hide(() => calls += 10);
            Run("wait 0.1");
            Assert.True(group.alpha < 1f);
            Run("wait 0.4");
            Assert.Equal(0f, group.alpha);
            Assert.False(part.view.activeSelf);
            Assert.Equal(11, calls);
        }
    }

    // Inputs, layout and small parts

    [Fact]
    public void InputFieldLimitsAndCleansAndClearsDifficultyShowsItsMarker()
    {
        Open();
        // The field keeps three characters and drops "!", so typing a!b!cde leaves abc; the
        // ClearButton child then empties it.
        Run("type Canvas/NameInput a!b!cde");
        Assert.Equal("abc", Get<InputField>("Canvas/NameInput").text);
        Run("click Canvas/NameInput/ClearButton");
        Assert.Equal(string.Empty, Get<InputField>("Canvas/NameInput").text);

        Run("call Canvas/Difficulty UIDifficulty.SetDifficult Expert");
        // Only the chosen difficulty's marker is shown.
        Assert.Equal(new[] { false, true, false }, new[] { "HARD", "Expert", "Master" }.Select(d => Shown("Canvas/Difficulty/" + d + "Marker")));
    }

    [Fact]
    public void HandleAnchorBarAndBackgroundSizeFollowTheScreen()
    {
        Open();
        // The handle follows the fill amount: it sits at -25 at the starting fill and at 25 at
        // 0.75.
        Assert.Equal(-25f, EngineHost.Find("Canvas/Filler/Handle").transform.localPosition.x);
        Run("call Canvas/Filler/Fill Image.set_fillAmount 0.75");
        Assert.Equal(25f, EngineHost.Find("Canvas/Filler/Handle").transform.localPosition.x);

        Vector3 anchor = EngineHost.Find("MainCamera/Anchor").transform.position;
        // Anchor and bar values are world units that depend on the screen, compared to four
        // decimals.
        Assert.Equal(2.8125f, anchor.x, 4);
        Assert.Equal(0f, anchor.y, 4);
        GameObject bar = EngineHost.Find("MainCamera/Bar");
        Assert.Equal(4.125f, bar.GetComponent<SpriteRenderer>().size.x, 4);
        Assert.Equal(-2.3125f, bar.transform.position.x, 4);

        // A request for 1440x1920 yields 1080x1440, which keeps the 3:4 ratio at a smaller size.
        // The frame rate is set to 60.
        Screen.SetResolution(1440, 1920, true);
        Run("wait 0.1");
        Assert.Equal(1080, Screen.width);
        Assert.Equal(1440, Screen.height);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ClickRaisesOnInteractionDefaultToggleIsOnBackgroundCyclesColours()
    {
        Open();
        int clicks = 0;
        // onInteraction fires once per click.
        Get<OnClickEvent>("Canvas/Search/Input").onInteraction.AddListener(() => clicks++);
        Run("click Canvas/Search/Input");
        Assert.Equal(1, clicks);
        Assert.True(Get<Toggle>("Canvas/Tabs/Tab0").isOn);

        // The colour turns from white to red in 3 s, then to yellow in the next 3.
        Image background = Get<Image>("Canvas/Background");
        // These 2.4 s plus Open's 0.6 s make 3 s since load, when the colour reaches red; 3 s more
        // brings it to yellow.
        Run("wait 2.4");
        Assert.True(Near(Color.red, background.color));
        Run("wait 3");
        Assert.True(Near(Color.yellow, background.color));
    }

    static bool Near(Color a, Color b)
    {
        // Sums the absolute differences of the colour channels, ignoring alpha; a total under 0.05
        // counts as equal.
        return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) < 0.05f;
    }

    // Utilities

    [Fact]
    public void ActionQueueRunsOneAtATimeAndTheGlobalWaitEndsWhenItsPredicateHolds()
    {
        List<string> log = new List<string>();
        Action first = null;
        ActionQueue queue = new ActionQueue();
        // The first action keeps its done callback instead of calling it, so the second action
        // waits in the queue until first() is called.
        queue.AddAction(done => { log.Add("a"); first = done; });
        queue.AddAction(done => { log.Add("b"); done(); });
        Assert.Equal(new[] { "a" }, log);
        first();
        Assert.Equal(new[] { "a", "b" }, log);

        // The scene's queue waits for the last tab before its next step; an action added now comes after it.
        Open();
        GlobalActionQueue.Instance.AddAction(done => { log.Add("c"); done(); });
        // One swipe plus 0.5 s is not enough: the log still holds only a and b. The second swipe
        // reaches the last tab, and c runs within 0.3 s.
        Run("drag 600 900 400 900", "wait 0.5");
        Assert.Equal(2, log.Count);
        Run("drag 600 900 400 900", "wait 0.3");
        Assert.Equal("c", log[2]);

        // After a Reset, a done from the action that was running then does not end the new one.
        queue.AddAction(done => { log.Add("old"); first = done; });
        // Reset drops the running action, so "new" starts at once. The stale first() called
        // afterwards must not advance the queue, so "next" never runs.
        queue.Reset();
        queue.AddAction(done => log.Add("new"));
        queue.AddAction(done => log.Add("next"));
        first();
        Assert.Equal(new[] { "old", "new" }, log.Skip(3));
    }

    [Fact]
    public void DataTableRowsByColumn()
    {
        // Rows are read by column name, and an unknown name gives null. A row with fewer values
        // than columns throws IndexOutOfRangeException and is not added.
        DataTable table = new DataTable { Columns = { "type", "name" } };
        table.AddRow(new object[] { 1, "one" });
        Assert.Equal("one", table[0]["name"]);
        Assert.Null(table[0]["missing"]);
        Assert.Throws<IndexOutOfRangeException>(() => table.AddRow(new object[] { 2 }));
        Assert.Single(table.Rows);
    }

    [Fact]
    public void CommonUtilsAndFileNamesInTheSceneAndTheirRules()
    {
        Open();
        Assert.Equal("Loading...", Get<Text>("Canvas/Shop/Title").text);
        // The price is shown with thousands separators, and the name is cut short with "..."
        // appended.
        Assert.Equal("$12,340", Get<Text>("Canvas/Shop/TenPrice").text);
        Assert.Equal("1234", Get<Text>("Canvas/Shop/Number").text);
        Assert.Equal("Rock'n Rol...", Get<Text>("Canvas/Shop/Name").text);
        Assert.Equal("3_a_b.mp3", Get<Text>("Canvas/Shop/File").text);

        // Code 3 maps to the two-line connection message.
        Assert.Equal("No connection.\nPlease try again.", 3.ToLocalizedText());
        // Truncate leaves a string unchanged when it already fits the length.
        Assert.Equal("abc", "abc".Truncate(3));
        // A price with no number in it reads as 0.
        Assert.Equal(0f, CommonUtils.GetCurrenyNumber("free"));
        // With a factor of 10, both of these strings come back unchanged, one with a dot decimal
        // and one with a comma decimal.
        Assert.Equal("$1.50", CommonUtils.MultiCurrency("$1.50", 10));
        Assert.Equal("$0,99", CommonUtils.MultiCurrency("$0,99", 10));
        // The note file name joins the id and the URL's file name with "_" and replaces "+" with
        // "_", so 7 and c+d.bin give 7_c_d.bin.
        Assert.Equal("7_c_d.bin", new ResourcesController { id = 7, urlNoteData = "https://media.example/c+d.bin" }.GetNoteDataName());
    }
}
