// The start: builds the map scene and its prefabs in code, as the engine would load them, then
// reads commands from standard input and runs frames of 1/30 s. README.md lists the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Top-level objects made by Node with no parent, kept in creation order. The tree command
    /// prints each one, and Build starts the list afresh.
    /// </summary>
    static List<Transform> roots;
    /// <summary>
    /// Holds the templates that Open copies. It is hidden and made directly rather than through
    /// Node, so it is never in roots and tree doesn't print it.
    /// </summary>
    static Transform prefabs;

    public static void Main(string[] args)
    {
        // Arguments are read in pairs, flag then value. A trailing flag with no value is ignored,
        // and an unknown flag also skips the word after it. "--screen 720x1280" splits on 'x' into
        // 720 and 1280. A bad number or language name throws here, before anything is built.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--screen")
            {
                string[] size = args[i + 1].Split('x');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
            }
            if (args[i] == "--language")
            {
                Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1]);
            }
        }
        // The scene is built and one frame of 1/30 s runs before the first command is read.
        Build();
        Engine.Frame(1 / 30f);
        string line;
        // Reading stops at end of input or once Engine.quit is set. Lines are trimmed, and blank
        // ones are skipped without running a frame.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "") Run(line.Trim());
        }
        // Stored values are written out once more when input ends.
        PlayerPrefs.Save();
    }

    // One command, then its frames.
    public static void Run(string line)
    {
        // Splitting into at most two parts keeps the rest of the line whole as arg. "get
        // Canvas/Shop ShopManager.vedioRewardCoin" gives the command "get" and one argument with
        // its space kept.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Every command is followed by at least one frame, even when it fails; only wait asks for
        // more.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "open": Open(arg); break;
                // The click goes straight to the button's handler with a new event and no hit
                // test. It works wherever the object sits but still obeys interactable.
                case "click": Find(arg).GetComponent<AnimatedButton>().OnPointerClick(new PointerEventData()); break;
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg)); break;
                // Seconds become whole frames, rounded up. 0.5 gives 15 frames and 0.01 gives 1,
                // and zero or negative times still give 1.
                case "wait": frames = Math.Max(1, (int)Math.Ceiling(float.Parse(arg) * 30)); break;
                case "get": Get(arg); break;
                case "tree": roots.ForEach(t => Tree(t, "")); break;
                default: Console.WriteLine("Unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // Any failure, from a bad path to a bad number, is printed as its type name and
            // message, and the command's frames still run.
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Frames stop early once Engine.quit is set.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame(1 / 30f);
    }

    /// <summary>
    /// GameObject.Find gives null when nothing active matches the path; this turns that into an
    /// exception for Run to print.
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

    // A popup under "Canvas", a help page under "Help", as the map's buttons open them.
    static void Open(string name)
    {
        // The template is found by exact name among the direct children of prefabs, and the first
        // match wins; deeper objects are not searched.
        Transform prefab = Enumerable.Range(0, prefabs.childCount).Select(prefabs.GetChild).FirstOrDefault(t => t.gameObject.name == name)
            ?? throw new ArgumentException("no prefab " + name);
        GameObject popup = UnityEngine.Object.Instantiate(prefab.gameObject);
        // A copy with HelpPopup goes under the Help object and anything else under Canvas. Passing
        // false keeps the copy's local position rather than its world position.
        popup.transform.SetParent(Find(popup.GetComponent<HelpPopup>() != null ? "Help" : "Canvas").transform, false);
    }

    static void Get(string arg)
    {
        // The argument is "path Component.member", split at the last space, so the path may itself
        // contain spaces. With no space at all, the path substring throws and Run prints it.
        int split = arg.LastIndexOf(' ');
        string[] member = arg.Substring(split + 1).Split('.');
        GameObject go = Find(arg.Substring(0, split));
        // The word "GameObject" reads the object itself; any other name is looked up as a
        // component type name, and a missing one throws. A member part without a dot has no second
        // element and also throws.
        object target = member[0] == "GameObject" ? go : go.GetComponent(member[0]) ?? throw new ArgumentException("no " + member[0]);
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // A field of that name is tried first, public or private, instance or static, then a
        // property. If the field exists but holds null, the property lookup still runs. A null
        // result prints an empty line.
        object value = target.GetType().GetField(member[1], flags)?.GetValue(target) ?? target.GetType().GetProperty(member[1], flags)?.GetValue(target);
        // Lists and arrays print their items joined by ", ", so the wheel's sectorCoinList prints
        // "10, 20, 50, 100, 20, 10, 200, 30".
        Console.WriteLine(value is IList list ? string.Join(", ", list.Cast<object>()) : value);
    }

    static void Tree(Transform t, string indent)
    {
        // Only the object's own active flag is checked, and returning here also skips its whole
        // subtree.
        if (!t.gameObject.activeSelf) return;
        // A Text's string wins; UILabel's is used only when there is no Text component.
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<UILabel>()?.text;
        Image image = t.GetComponent<Image>();
        // An override sprite, when set, is shown instead of the image's own sprite.
        Sprite sprite = image == null ? null : image.overrideSprite ?? image.sprite;
        // Each line is the name, then the quoted text and the bracketed sprite name when present.
        // Children follow, indented two more spaces per level.
        Console.WriteLine(indent + t.gameObject.name + (text != null ? " \"" + text + "\"" : "") + (sprite ? " [" + sprite.name + "]" : ""));
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), indent + "  ");
    }

    static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name);
        // With no parent the object becomes a root and is recorded for tree. Otherwise it is
        // attached keeping its local values, so positions set later are relative to the parent.
        if (parent == null) roots.Add(go.transform);
        else go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

    /// <summary>
    /// Deactivates and hands back the same transform, so it can wrap a creation call inside an
    /// assignment.
    /// </summary>
    static Transform Hidden(Transform t)
    {
        t.gameObject.SetActive(false);
        return t;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The button gets an Image and an AnimatedButton. Listeners run in the order given, so popups
    /// pass ButtonClickAudio before their action.
    /// </summary>
    static Transform Button(string name, Transform parent, params UnityAction[] calls)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        AnimatedButton button = go.AddComponent<AnimatedButton>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return go.transform;
    }

    /// <summary>
    /// Sprites carry only a name, which is what tree prints.
    /// </summary>
    static List<Sprite> Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToList();

    /// <summary>
    /// Both reward popups get the same nine sprites in the same order.
    /// </summary>
    static List<Sprite> RewardSprites() =>
        Sprites("goldsp", "props_1", "props_2", "props_3", "props_4", "props_5", "beginprops_1", "beginprops_2", "beginprops_3");

    // Four hidden reward slots, each an icon and a count.
    static void RewardSlots(Transform parent, List<Transform> slots, List<Image> images, List<Text> texts)
    {
        // Makes four slots; the three lists grow in step, so index i in each refers to the same
        // slot.
        for (int i = 0; i < 4; i++)
        {
            Transform slot = Hidden(Node("Reward" + (i + 1), parent).transform);
            slots.Add(slot);
            images.Add(Add<Image>("Image", slot));
            texts.Add(Label("Text", slot));
        }
    }

    // The map scene, with the game's design values as the scene sets them.
    public static void Build()
    {
        // Build can start over: roots is replaced, and prefabs is made directly so it isn't a
        // root. DontDestroyOnLoad keeps the templates across scene loads.
        roots = new List<Transform>();
        prefabs = Hidden(new GameObject("Prefabs").transform);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);

        GameObject cam = Node("Main Camera", null);
        cam.AddComponent<Camera>().orthographicSize = 6.4f;
        cam.AddComponent<Game_FixOrthographicSize>();

        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
        canvas.AddComponent<Game_FixResolution>();
        Transform map = canvas.transform;

        // The coin display sits under its own root, "Canvas Up", apart from the map's Canvas.
        Transform coin = Node("Coin", Node("Canvas Up", null).transform).transform;
        coin.localPosition = new Vector3(-250, 600, 0);
        Add<Image>("Image", coin);
        // MapScene is a separate root whose coin label is the Text on Coin.
        Add<MapScene>("MapScene", null).text_CoinAmount = Label("Text", coin);

        GameObject audio = Node("AudioManager", null);
        audio.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.audioClip_ButtonClick = new AudioClip { name = "ButtonClick" };
        audioManager.audioClip_CoinAdd = new AudioClip { name = "CoinAdd" };

        Star star = Add<Star>("Star", map);
        star.trans_StarLight = Hidden(Node("Light", star.transform).transform);
        // The three '|'-separated lists run in step, one entry per chest. The second chest pairs
        // rank 2 with 30 and "goldsp:200+props_2:2", with the items inside an entry joined by '+'.
        star.rewardRank = "1|2|3";
        star.rewardRequireInfo = "10|30|60";
        star.rewardInfo = "goldsp:100+props_1:1|goldsp:200+props_2:2|goldsp:300+props_3:1+beginprops_1:1";

        LuckySpin luckySpin = Add<LuckySpin>("LuckySpin", map);
        luckySpin.trans_redPoint = Hidden(Node("RedPoint", luckySpin.transform).transform);

        DailyTask dailyTask = Add<DailyTask>("DailyTask", map);
        dailyTask.trans_redPoint = Hidden(Node("RedPoint", dailyTask.transform).transform);

        DailyRewards dailyRewards = Add<DailyRewards>("DailyRewards", map);
        dailyRewards.trans_redPoint = Hidden(Node("RedPoint", dailyRewards.transform).transform);
        // Seven days, each made of "name:count" items joined by '|'. With seven entries,
        // DailyRewards.Init wraps a saved LastReward of 7 back to day 1.
        dailyRewards.rewards = new List<string> { "goldsp:50", "props_1:1|goldsp:50", "props_2:1|goldsp:80", "props_3:1|props_4:1",
            "goldsp:100|props_5:1", "beginprops_1:1|beginprops_2:1", "goldsp:200|beginprops_3:1|props_4:1" };
        dailyRewards.transList_Day = new List<Transform>();
        for (int i = 0; i < dailyRewards.rewards.Count; i++)
        {
            // Each pass needs its own copy. A lambda capturing the shared loop variable would see
            // its final value 7, and every chest would ask for day index 7.
            int day = i;
            Transform chest = Button("Day" + (i + 1), dailyRewards.transform, () => dailyRewards.ButtonClick_Day(day));
            // Chests sit 100 apart, from x = -300 to 300; the day index handed to ButtonClick_Day
            // is zero-based.
            chest.localPosition = new Vector3(-300 + 100 * i, -200, 0);
            dailyRewards.transList_Day.Add(chest);
        }

        ShopManager shop = Add<ShopManager>("Shop", map);
        shop.vedioRewardCoin = 50;
        Button("WatchVedio", shop.transform, shop.ButtonClick_WatchVedio);

        AdmobManager admob = Add<AdmobManager>("AdmobManager", null);
        // The tip is built under the hidden prefabs holder, not on the map.
        admob.watchVedioTip = Node("WatchVedioTip", prefabs);
        Label("Text", admob.watchVedioTip.transform, "No video is ready, please try again later");

        Add<GooglePlayManager>("GooglePlayManager", null);
        Add<Help>("Help", null);

        FiveStar fiveStar = Add<FiveStar>("FiveStar", null);
        Transform bg = fiveStar.trans_BgNode = Node("BgNode", fiveStar.transform).transform;
        fiveStar.uiLabel_Title = Add<UILabel>("Title", bg);
        UnityAction[] starClicks = { fiveStar.OnStar1Click, fiveStar.OnStar2Click, fiveStar.OnStar3Click, fiveStar.OnStar4Click, fiveStar.OnStar5Click };
        UnityAction[] solidStarClicks = { fiveStar.OnStar6Click, fiveStar.OnStar7Click, fiveStar.OnStar8Click };
        fiveStar.trans_EmptyStarList = new List<Transform>();
        fiveStar.trans_SolidStarList = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            fiveStar.trans_EmptyStarList.Add(Button("EmptyStar" + (i + 1), bg, starClicks[i]));
            // All five empty stars get a handler. Only the first three solid stars do, wired to
            // OnStar6Click through OnStar8Click, and the last two get none.
            fiveStar.trans_SolidStarList.Add(Button("SolidStar" + (i + 1), bg, i < 3 ? new[] { solidStarClicks[i] } : new UnityAction[0]));
        }
        fiveStar.trans_Tip = Label("Tip", bg, "Thank you!").transform;
        fiveStar.trans_LoadSprite = Node("LoadSprite", bg).transform;
        // The Exit button's UILabel is the one FiveStar keeps as uiLabel_Exit.
        fiveStar.uiLabel_Exit = Button("Exit", bg, fiveStar.OnLeaveClick).gameObject.AddComponent<UILabel>();
        Button("Back", bg, fiveStar.OnButtonClick_Back);
        fiveStar.trans_MaskNode = Hidden(Node("MaskNode", fiveStar.transform).transform);

        // Prefabs
        DailyTaskPopup tasks = Add<DailyTaskPopup>("DailyTaskPopup", prefabs);
        // Each popup template gets a Popup, so its close button destroys the copy that Open made
        // rather than the template.
        Popup tasksPopup = tasks.gameObject.AddComponent<Popup>();
        tasks.dailyTaskDataList = new List<string> { "1|20", "3|30", "3|50", "100|50", "1|20", "5|100" };
        tasks.spriteList_ButtonSp = Sprites("ButtonOff", "ButtonOn", "ButtonDone");
        tasks.imageList_InfoNode = new List<Image>();
        tasks.textList_InfoData = new List<Text>();
        tasks.textList_InfoRewardData = new List<Text>();
        tasks.transList_InfoMask = new List<Transform>();
        tasks.transList_CoinImg = new List<Transform>();
        string[] taskNames = { "OpeningProp", "GameProps", "PassLevels", "Eliminations", "TurnWheels", "AllTasks" };
        UnityAction[] claims = { tasks.ButtonClick_OpeningProp, tasks.ButtonClick_GameProps, tasks.ButtonClick_PassLevels,
            tasks.ButtonClick_Eliminations, tasks.ButtonClick_TurnWheels, tasks.ButtonClick_AllTasks };
        // taskNames, claims and the five lists all follow task order, and dailyTaskDataList has
        // one entry per row in that same order.
        for (int i = 0; i < 6; i++)
        {
            Transform row = Node(taskNames[i], tasks.transform).transform;
            // Rows step down 120 units, from y = 300 to y = -300.
            row.localPosition = new Vector3(0, 300 - 120 * i, 0);
            tasks.textList_InfoData.Add(Label("Progress", row));
            tasks.textList_InfoRewardData.Add(Label("Reward", row));
            tasks.transList_CoinImg.Add(Add<Image>("Coin", row).transform);
            // ButtonClickAudio runs before the row's claim; the button's Image is kept in
            // imageList_InfoNode.
            tasks.imageList_InfoNode.Add(Button("Button", row, tasks.ButtonClickAudio, claims[i]).GetComponent<Image>());
            tasks.transList_InfoMask.Add(Hidden(Node("Mask", row).transform));
        }
        Button("Close", tasks.transform, tasks.ButtonClickAudio, tasksPopup.Close);
        DailyTaskRewardCoin coinFx = Add<DailyTaskRewardCoin>("CoinFx", prefabs);
        coinFx.trans_Coin = Add<Image>("Coin", coinFx.transform).transform;
        // The coin effect template is built under prefabs and only reached through coinFxPrefab.
        tasks.coinFxPrefab = coinFx.gameObject;

        StarPopup starPopup = Add<StarPopup>("StarPopup", prefabs);
        Popup starPopupPopup = starPopup.gameObject.AddComponent<Popup>();
        starPopup.animator_Baoxiang = Add<Animator>("Baoxiang", starPopup.transform);
        starPopup.trans_RequireInfo1 = Node("RequireInfo1", starPopup.transform).transform;
        starPopup.text_RewardRequireInfo = Label("Text", starPopup.trans_RequireInfo1);
        starPopup.trans_RequireIndo2 = Hidden(Label("RequireInfo2", starPopup.transform, "All chests are open").transform);
        // The three reward buttons start hidden, like the reward node below them.
        starPopup.trans_ClaimButton = Hidden(Button("Claim", starPopup.transform, starPopup.ButtonClickAudio, starPopup.ButtonClick_Claim));
        starPopup.trans_DoubleRewardButton = Hidden(Button("Double", starPopup.transform, starPopup.ButtonClickAudio, starPopup.ButtonClick_DoubleReward));
        starPopup.trans_ReceiveButton = Hidden(Button("Receive", starPopup.transform, starPopup.ButtonClickAudio, starPopup.ButtonClick_Receive));
        starPopup.trans_RewardNode = Hidden(Node("RewardNode", starPopup.transform).transform);
        starPopup.transList_Reward = new List<Transform>();
        starPopup.imageList_RewardImg = new List<Image>();
        starPopup.textList_RewardTxt = new List<Text>();
        RewardSlots(starPopup.trans_RewardNode, starPopup.transList_Reward, starPopup.imageList_RewardImg, starPopup.textList_RewardTxt);
        starPopup.spriteList_RewardSprite = RewardSprites();
        Button("Close", starPopup.transform, starPopup.ButtonClickAudio, starPopupPopup.Close);

        DailyTreasureRewardsImpl treasure = Add<DailyTreasureRewardsImpl>("DailyTreasure", prefabs);
        Popup treasurePopup = treasure.gameObject.AddComponent<Popup>();
        treasure.trans_Bg = Hidden(Node("Bg", treasure.transform).transform);
        treasure.trans_Baoxiang = Add<Animator>("Baoxiang", treasure.transform).transform;
        // The treasure popup's Claim button only closes the popup.
        treasure.trans_ClaimButton = Hidden(Button("Claim", treasure.transform, treasure.ButtonClickAudio, treasurePopup.Close));
        treasure.rewardNodeList = new List<Transform>();
        treasure.rewardImageList = new List<Image>();
        treasure.rewardTextList = new List<Text>();
        RewardSlots(treasure.transform, treasure.rewardNodeList, treasure.rewardImageList, treasure.rewardTextList);
        treasure.rewardImageSpriteList = RewardSprites();
        // This template is what DailyRewards.ButtonClick_Day copies under Canvas.
        dailyRewards.dailyTreasurePrefab = treasure.gameObject;

        UILosePopup lose = Add<UILosePopup>("UILosePopup", prefabs);
        lose.gameObject.AddComponent<Popup>();
        Button("WatchVedio", lose.transform, lose.ButtonClick_WatchVedio);

        LifePopup life = Add<LifePopup>("LifePopup", prefabs);
        life.gameObject.AddComponent<Popup>();
        Button("WatchVedio", life.transform, life.ButtonClick_WatchVedio);

        FortuneWheelManager wheel = Add<FortuneWheelManager>("FortuneWheel", prefabs);
        wheel.gameObject.AddComponent<Popup>();
        // Eight sectors; 10 and 20 each appear twice.
        wheel.sectorCoinList = new List<int> { 10, 20, 50, 100, 20, 10, 200, 30 };
        Button("FreeTurn", wheel.transform, wheel.ButtonClick_FreeTurn);
        Button("WatchVedio", wheel.transform, wheel.ButtonClick_WatchVedio);

        // HelpPage carries HelpPopup, so Open puts its copies under Help rather than Canvas.
        Label("Text", Add<HelpPopup>("HelpPage", prefabs).transform, "Match three of a kind to clear them");
    }
}
