using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UiKit: the reusable UI controls, one object each with its serialized fields, and the utilities in the few
/// lines that use them. The buttons under Drivers stand for the game code that would open the loader and dialogs.
/// </summary>
public static partial class SampleScenes
{
    /// <summary>
    /// The one-line BaseController a scene needs.
    /// </summary>
    public class KitController : BaseController<KitController> { }

    static partial void RegisterUiKit(string[] args)
    {
        EngineHost.RegisterScene("UiKit", BuildUiKit);
    }

    static void BuildUiKit()
    {
        Console.WriteLine("[Player] scene UiKit");
        new LoadConfigLocalization().LoadFromLocal(false);

        // World-space parts placed from an orthographic camera of size 5 over the 9:16 screen (5.625 wide).
        GameObject camera = SceneBuilder.Root("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        GameObject anchor = SceneBuilder.Child(camera, "Anchor");
        anchor.AddComponent<SpriteRenderer>().sprite = SceneBuilder.Sprite("anchor");
        SceneBuilder.Set(anchor.AddComponent<WorldUIAnchor>(), "vecWorldAnchorPoint", new Vector2(1f, 0.5f));
        WorldUIFullHorizontal bar = SceneBuilder.Child(camera, "Bar").AddComponent<WorldUIFullHorizontal>();
        SceneBuilder.Set(bar, "leftPaddingX", 0.5f);
        SceneBuilder.Set(bar, "rightPaddingX", 1f);

        GameObject canvas = SceneBuilder.Root("Canvas");
        SceneBuilder.Root("EventSystem").AddComponent<EventSystem>();
        GameObject background = SceneBuilder.Child(canvas, "Background");
        background.AddComponent<Image>();
        background.AddComponent<KHUIChangeBGColor>();
        background.AddComponent<AutoScaleBackground>();

        SceneBuilder.Transition(SceneBuilder.Child(canvas, "Transition"));

        GameObject manager = SceneBuilder.Child(canvas, "UIManager");
        manager.AddComponent<UIManager>();
        SceneBuilder.MessageDialog(manager);

        // The game's calls: progress and the overlay through the message bus and the global services, the
        // dialogs through UIManager (the Yes/No answer closes, the Ok/Cancel one keeps the dialog open).
        GameObject drivers = SceneBuilder.Child(canvas, "Drivers");
        SceneBuilder.Child(drivers, "Progress").AddComponent<InputField>().onValueChanged.AddListener(
            text => MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, int.Parse(text))));
        SceneBuilder.Button(drivers, "ShowLoading", "SHOW", () => GameGlobalServices.Instance.ShowHideTransition(0f, TransitionShowHideEffect.Show));
        SceneBuilder.Button(drivers, "HideLoading", "HIDE", () => GameGlobalServices.Instance.ShowHideTransition(0f, TransitionShowHideEffect.Hide));
        SceneBuilder.Button(drivers, "AskYesNo", "QUIT", () => UIManager.ShowMessageDialog("Quit?", 3.ToLocalizedText(),
            UIMessageDialogActionStyle.Yes_No, Answer(true), null));
        SceneBuilder.Button(drivers, "AskOkCancel", "RETRY", () => UIManager.ShowMessageDialog(2.ToLocalizedText(), 3.ToLocalizedText(),
            UIMessageDialogActionStyle.Ok_Cancel, Answer(false), null));

        // Tapping the search field swaps the panels; what is typed is filtered.
        GameObject searchBox = SceneBuilder.Child(canvas, "Search");
        UISearch search = searchBox.AddComponent<UISearch>();
        SceneBuilder.Set(search, "animator", searchBox.AddComponent<Animator>());
        SceneBuilder.Set(search, "mainContent", SceneBuilder.Child(searchBox, "MainPanel").AddComponent<UICanvasShowHide>());
        UICanvasShowHide results = SceneBuilder.Child(searchBox, "SearchPanel").AddComponent<UICanvasShowHide>();
        results.gameObject.SetActive(false);
        SceneBuilder.Set(search, "searchContent", results);
        GameObject searchInput = SceneBuilder.Child(searchBox, "Input");
        InputField searchField = searchInput.AddComponent<InputField>();
        searchField.onValueChanged.AddListener(search.OnSearchInputTextChangeValue);
        searchInput.AddComponent<OnClickEvent>().onInteraction.AddListener(search.OnBeginEnterSearchInputText);
        SceneBuilder.Set(search, "mainInputField", searchField);
        SceneBuilder.Button(searchBox, "CancelButton", "CANCEL", search.OnTouchCancelButton);

        // Three tabs 100 px apart, each with its page; a swipe moves along them and a marker of each kind
        // follows the tab that is on. The first is on by default.
        GameObject tabs = SceneBuilder.Child(canvas, "Tabs");
        ToggleGroup group = tabs.AddComponent<ToggleGroup>();
        UIToggleDragger dragger = tabs.AddComponent<UIToggleDragger>();
        List<Toggle> toggles = new List<Toggle>();
        for (int i = 0; i < 3; i++)
        {
            Toggle toggle = SceneBuilder.Child(tabs, "Tab" + i, 100f * i - 100f).AddComponent<Toggle>();
            toggle.group = group;
            TabToggleListener page = SceneBuilder.Child(tabs, "Page" + i).AddComponent<TabToggleListener>();
            page.gameObject.SetActive(false);
            toggle.onValueChanged.AddListener(page.OnToggleChange);
            toggles.Add(toggle);
        }
        toggles[0].gameObject.AddComponent<DefaultToggle>();
        SceneBuilder.Set(dragger, "toggles", toggles);
        foreach (UITogglePicker.TransacionType type in Enum.GetValues(typeof(UITogglePicker.TransacionType)))
        {
            GameObject marker = SceneBuilder.Child(tabs, type + "Marker");
            marker.AddComponent<Image>();
            UITogglePicker picker = marker.AddComponent<UITogglePicker>();
            SceneBuilder.Set(picker, "activedGroup", group);
            SceneBuilder.Set(picker, "toggles", new List<Toggle>(toggles));
            SceneBuilder.Set(picker, "type", type);
        }

        GameObject controller = SceneBuilder.Child(canvas, "Controller");
        GameObject view = SceneBuilder.Child(controller, "View");
        SceneBuilder.Label(view, "Title", "SETTINGS");
        view.SetActive(false);
        SceneBuilder.Set(controller.AddComponent<KitController>(), "view", view);

        GameObject nameInput = SceneBuilder.Child(canvas, "NameInput");
        UIInputField nameField = nameInput.AddComponent<UIInputField>();
        SceneBuilder.Set(nameField, "limitedChar", 5);
        SceneBuilder.Set(nameField, "btnClear", SceneBuilder.Button(nameInput, "ClearButton", "X"));

        // One marker per difficulty, listed in a table of type and name.
        DataTable levels = new DataTable { Columns = { "type", "name" } };
        foreach (DifficultType type in Enum.GetValues(typeof(DifficultType)))
        {
            levels.AddRow(new object[] { type, type + "Marker" });
        }
        GameObject difficulty = SceneBuilder.Child(canvas, "Difficulty");
        List<DifficultyInfo> markers = new List<DifficultyInfo>();
        foreach (DataRow row in levels.Rows)
        {
            markers.Add(new DifficultyInfo { type = (DifficultType)row["type"], targetObject = SceneBuilder.Child(difficulty, (string)row["name"]) });
        }
        SceneBuilder.Set(difficulty.AddComponent<UIDifficulty>(), "difficultList", markers);

        GameObject filler = SceneBuilder.Child(canvas, "Filler");
        Image fill = SceneBuilder.Child(filler, "Fill").AddComponent<Image>();
        fill.fillAmount = 0.25f;
        SceneBuilder.Set(SceneBuilder.Child(filler, "Handle").AddComponent<UIImageFillerHandle>(), "targetImage", fill);

        // A price list: the price of ten, the number in a price, a long name cut, a song's cached file name.
        GameObject shop = SceneBuilder.Child(canvas, "Shop");
        SceneBuilder.Label(shop, "Title", 1.ToLocalizedText());
        SceneBuilder.Label(shop, "TenPrice", CommonUtils.MultiCurrency("$1,234", 10));
        SceneBuilder.Label(shop, "Number", CommonUtils.GetCurrenyNumber("$1,234").ToString());
        SceneBuilder.Label(shop, "Name", "Rock'n Roll Forever".Truncate(10));
        SceneBuilder.Label(shop, "File", new ResourcesController { id = 3, urlSongData = "https://media.example/songs/a+b.mp3" }.GetAudioFileName());

        // A queue of steps: the second waits until the last tab is on.
        GlobalActionQueue.Instance.AddAction(done => { Debug.Log("UiKit: queue step 1"); done(); });
        GlobalActionQueue.Instance.AddWaitUtil(() => toggles[2].isOn);
        GlobalActionQueue.Instance.AddAction(done => { Debug.Log("UiKit: queue step 2, the last tab is on"); done(); });
    }

    static UIMessageDialogParameter.OnMessageBoxAction Answer(bool close)
    {
        return action =>
        {
            Debug.Log("UiKit: answered " + action);
            return close;
        };
    }
}
