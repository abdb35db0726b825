// The host's part: what loading the Unity scene does for these scripts. It builds the objects the
// scripts look up, under the names they use, sets their serialized fields while they are still
// inactive, registers the assets and prefabs (blank placeholder sprites and clips), wires each
// button to its handler, and activates the managers before the menu.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>The office panel, opened by a tap on the map that this project doesn't hold.</summary>
    public static GameObject OfficePrefab;

    /// <summary>
    /// Reset clears the objects, the frame count, the screen size and the registered assets, so
    /// each Load starts from an empty world. The camera is the only root activated at once, while
    /// the other roots are built inactive and switched on below.
    /// </summary>
    public static void Load()
    {
        PlayerLoop.Reset();
        Resources.Register("Texture/UI/mainMenu/zjm_w3", Blank("zjm_w3"));
        Resources.Register("Texture/UI/mainMenu/zjm_rw2", Blank("zjm_rw2"));
        GameObject camera = Node("Main Camera", null);
        Camera.main = camera.AddComponent<Camera>();
        camera.SetActive(true);

        // The office root is never activated here. It only serves as the template that the open
        // office command copies, and each copy runs its own Awake.
        OfficePrefab = Office();
        GameObject managers = Managers();
        GameObject menu = Menu();
        // Activating the managers first runs their Awake, which sets each Instance static before
        // any menu script wakes.
        managers.SetActive(true);
        menu.SetActive(true);
        // The tutorial is over at step 49: its hint is hidden, and the map shows the shops bought.
        UI_Teach.Instance.gameObject.SetActive(false);
        MarketManager.Instance.FlashMap();
    }

    private static GameObject Managers()
    {
        GameObject root = Node("Managers", null);
        // Step 49 is stored while the root is still inactive, so it is already in place before any
        // script wakes.
        Node("Teach", root).AddComponent<Teach>().CurTeachStatus = 49;
        Node("UI_Teach", root).AddComponent<UI_Teach>();
        Node("AndroidTouch", root).AddComponent<AndroidTouch>();
        Node("UI_ProfitBanner", root, 320, 1100).AddComponent<UI_ProfitBanner>();
        // The mission panel becomes prefab 16, so setting UICalledManager.OpenUIID to 16 copies it
        // under UICalledManager and takes touch control from the map.
        Node("UICalledManager", root).AddComponent<UICalledManager>().Panels[16] = TaskPanel();

        MarketManager market = Node("MarketManager", root).AddComponent<MarketManager>();
        market.EffectManager = Node("EffectManager", root).transform;
        market.ShopList = new GameObject[11];
        // Eleven shops, Shop1 to Shop11, stand at x = 0, 100, …, 1000 and y = 500. A shop's index,
        // 0 to 10, is the area whose served count GetShopCustomerNum reads, and FlashMap shows the
        // shops whose index is up to CurMarketlv.
        for (int i = 0; i < 11; i++)
        {
            market.ShopList[i] = Node("Shop" + (i + 1), market.gameObject, 100 * i, 500);
            market.ShopList[i].AddComponent<Shop>().index = i;
        }

        FullScreenMaskManager mask = Node("FullScreenMaskManager", root).AddComponent<FullScreenMaskManager>();
        mask.mask = Node("Mask", mask.gameObject);
        mask.top = Node("Top", mask.mask).AddComponent<Image>();
        mask.bottom = Node("Bottom", mask.mask).AddComponent<Image>();
        // The mask and its top and bottom halves start hidden.
        mask.mask.SetActive(false);

        VipCarManager vipCar = Node("VipCarManager", root).AddComponent<VipCarManager>();
        vipCar.Spawnpool = Node("Pool", vipCar.gameObject).AddComponent<SpawnPool>();
        // The two effects stay inactive roots, and the pool holds them as prefabs.
        vipCar.Spawnpool.prefabs = new[] { Effect("ScattersMoneyShow"), Effect("ScattersDiamondShow") };

        GameObject sound = Node("Sound", root);
        Sound player = sound.AddComponent<Sound>();
        player.source = sound.AddComponent<AudioSource>();
        // Sound.PlayAudioByName finds these clips by their exact names, and any other name plays
        // nothing.
        player.clips = new[] { Clip("6"), Clip("8"), Clip("10") };
        return root;
    }

    private static GameObject Menu()
    {
        GameObject root = Node("UI_MainMenu", null);
        UI_MainMenu menu = root.AddComponent<UI_MainMenu>();
        GameObject bg = Node("BG", root);
        // Each menu button calls the named UI_MainMenu method when tapped. Task and NewCity each
        // get complete and imcomplete children, and only Task's complete marker starts hidden.
        menu.Task = WiredButton("BT_Task", bg, 560, 700, menu, "TaskClick");
        Node("complete", menu.Task.gameObject).AddComponent<Image>().gameObject.SetActive(false);
        Node("imcomplete", menu.Task.gameObject).AddComponent<Image>();
        menu.NewCity = WiredButton("BT_NewCity", bg, 560, 850, menu, "NewCityClick");
        Node("complete", menu.NewCity.gameObject).AddComponent<Image>();
        Node("imcomplete", menu.NewCity.gameObject).AddComponent<Image>();
        menu.Manager = WiredButton("BT_Manager", bg, 80, 40, menu, "ManagerClick");
        Label("Text", menu.Manager.gameObject, "经理");
        // managerState is the manager button's own Image, origin is the sprite it starts with, and
        // managerComplete is a second sprite held beside it.
        menu.managerState = menu.Manager.image;
        menu.origin = menu.Manager.image.sprite = Blank("manager");
        menu.managerComplete = Blank("managerComplete");
        menu.BuyEpicUpdate = WiredButton("BT_BuyEpicUpdate", bg, 200, 40, menu, "BuyEpicUpdateClick");
        menu.Settings = WiredButton("BT_Settings", bg, 600, 1080, menu, "SettingsClick");
        menu.Stastistics = WiredButton("BT_Stastistics", bg, 440, 40, menu, "StastisticsClick");
        menu.WatchVideo = WiredButton("BT_WatchVideo", bg, 320, 40, menu, "WatchVideoClick");
        // With no target and no method, a tap on this button runs nothing.
        menu.GoToStore = WiredButton("BT_GoToStore", bg, 560, 40, null, null);

        // DontHaveAd and HaveAd share the same place and both start active.
        menu.dontHaveAd = Node("DontHaveAd", bg, 320, 120);
        menu.haveAd = Node("HaveAd", bg, 320, 120);
        Label("Time", menu.haveAd, "00小时00分钟");

        // The four event buttons call CheckEvent with 0 to 3 and stand 166 apart in y (820, 986,
        // 1152, 1318). Each has a target at x = 560 on its own row.
        menu.BusEvent = WiredButton("BT_BusEvent", bg, 495, 820, menu, "CheckEvent", 0);
        menu.ExpressCheckoutEvent = WiredButton("BT_ExpressCheckoutEvent", bg, 495, 986, menu, "CheckEvent", 1);
        menu.FastTrackCashierEvent = WiredButton("BT_FastTrackCashierEvent", bg, 495, 1152, menu, "CheckEvent", 2);
        menu.AdvertisementEvent = WiredButton("BT_AdvertisementEvent", bg, 495, 1318, menu, "CheckEvent", 3);
        menu.target = Node("BusTarget", bg, 560, 820).transform;
        menu.Expresstarget = Node("ExpressTarget", bg, 560, 986).transform;
        menu.FastTrackCashiertarget = Node("FastTrackCashierTarget", bg, 560, 1152).transform;
        menu.AdvertisementTarget = Node("AdvertisementTarget", bg, 560, 1318).transform;

        // The express and fast track timers sit left of their buttons at x = 430 and start at
        // "0:00".
        menu.expressCheckoutTimeGo = Node("ExpressCheckoutTime", bg, 430, 986);
        menu.expressCheckoutTimeText = Label("Text", menu.expressCheckoutTimeGo, "0:00");
        menu.fastTrackCashierTimeGo = Node("FastTrackCashierTime", bg, 430, 1152);
        menu.fastTrackCashierTimeText = Label("Text", menu.fastTrackCashierTimeGo, "0:00");
        return root;
    }

    /// <summary>The mission panel; its number texts hold "0" until a mission is loaded.</summary>
    private static GameObject TaskPanel()
    {
        // As a root this panel stays inactive, and UICalledManager copies it when it opens.
        // Instantiate remaps the copy's engine-object fields to the copy's own children.
        GameObject root = Node("UI_Task", null);
        UI_Task task = root.AddComponent<UI_Task>();
        task.slider = Node("Slider", root).AddComponent<Slider>();
        task.taskName = Label("TaskName", root, "");
        task.taskDescription = Label("TaskDescription", root, "");
        task.minText = Label("Min", root, "0");
        task.maxText = Label("Max", root, "0");
        task.rewardImage = Node("RewardImage", root).AddComponent<Image>();
        task.rewardNum = Label("RewardNum", root, "0");
        task.state = Node("State", root).AddComponent<Image>();
        // GetReward, GoToStore and Close are UI_Task methods, wired by name.
        task.getReward = WiredButton("BT_GetReward", root, 320, 300, task, "GetReward");
        task.task = Node("task", root);
        task.goToStore = WiredButton("BT_GoToStore", root, 120, 200, task, "GoToStore");
        task.back = WiredButton("BT_Back", root, 560, 1000, task, "Close");
        task.completeSprite = Blank("getReward");
        task.imcompleteSprite = Blank("getRewardGrey");
        task.completeLogo = Blank("done");
        task.imcompleteLogo = Blank("notDone");
        task.type1Img = Blank("cash");
        task.type2Img = Blank("diamond");
        return root;
    }

    /// <summary>A reward effect: the particles and the amount.</summary>
    private static GameObject Effect(string name)
    {
        GameObject root = Node(name, null);
        Node("ScattersMoney", root).AddComponent<ParticleSystem>();
        Node("Money", root).AddComponent<TMPro.TextMeshPro>();
        return root;
    }

    /// <summary>A root holding the UI_Office object, whose Back removes the root.</summary>
    private static GameObject Office()
    {
        GameObject root = Node("UI_Office", null);
        GameObject panel = Node("Office", root);
        UI_Office office = panel.AddComponent<UI_Office>();
        office.enabledSprite = Blank("enabled");
        office.completeSprite = Blank("complete");
        panel.AddComponent<Image>();
        // The nesting is Scroll View, then Viewport, then Content, and the ScrollRect goes on
        // Scroll View, two parents above Content.
        GameObject content = Node("Content", Node("Viewport", Node("Scroll View", panel)));
        content.transform.parent.parent.gameObject.AddComponent<ScrollRect>();
        var costs = new Text[12];
        var highlights = new GameObject[12];
        // Grids 1 to 11 stand at y = 1000 − 90 × i, which puts grid1 at 910 and grid11 at 10.
        // Button i calls Build(i), and icon i goes to IconSprite[i − 1], filling slots 0 to 10.
        for (int i = 1; i < 12; i++)
        {
            GameObject grid = Node("grid" + i, content, 0, 1000 - 90 * i);
            Button button = WiredButton("Button", grid, 0, 0, office, "Build", i);
            button.image.sprite = Blank("locked");
            costs[i] = Label("cost", button.gameObject, "");
            highlights[i] = Node("highlight", button.gameObject);
            highlights[i].SetActive(false);
            Node("logo", grid).AddComponent<Image>();
            office.IconSprite[i - 1] = Blank("icon" + i);
        }
        (office.cost2, office.cost3, office.cost4, office.cost5, office.cost6) = (costs[2], costs[3], costs[4], costs[5], costs[6]);
        (office.cost7, office.cost8, office.cost9, office.cost10, office.cost11) = (costs[7], costs[8], costs[9], costs[10], costs[11]);
        (office.bt2, office.bt3, office.bt4, office.bt5, office.bt6) = (highlights[2], highlights[3], highlights[4], highlights[5], highlights[6]);
        (office.bt7, office.bt8, office.bt9, office.bt10, office.bt11) = (highlights[7], highlights[8], highlights[9], highlights[10], highlights[11]);
        WiredButton("BT_back", panel, 560, 1080, office, "Back");
        office.BT_goToStastistics = WiredButton("BT_goToStastistics", panel, 80, 1080, office, "GoToStastistics");
        return root;
    }

    /// <summary>A new object; a root starts inactive so that its fields can be set before Awake.</summary>
    public static GameObject Node(string name, GameObject parent, float x = 0, float y = 0)
    {
        // Only a root is made inactive, while a child keeps activeSelf true and follows its
        // parent. The x and y values are local, so they are relative to the parent.
        GameObject node = new GameObject(name);
        if (parent == null)
        {
            node.SetActive(false);
        }
        node.transform.SetParent(parent?.transform, false);
        node.transform.localPosition = new Vector3(x, y, 0);
        return node;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with its Image, whose click calls method(argument) on target.</summary>
    private static Button WiredButton(string name, GameObject parent, float x, float y, MonoBehaviour target,
        string method, int? argument = null)
    {
        // The Image gets a blank sprite named after the button. A null argument makes the tap call
        // the method with no parameters, so that method must take none.
        GameObject node = Node(name, parent, x, y);
        node.AddComponent<Image>().sprite = Blank(name);
        Button button = node.AddComponent<Button>();
        button.onClickTarget = target;
        button.onClickMethod = method;
        button.onClickArgument = argument;
        return button;
    }

    /// <summary>
    /// Sprites and clips carry only a name, which Show prints in brackets for sprites.
    /// </summary>
    private static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
