/*
 * Creates the game scene in code and starts it. Load clears the engine and the game's statics,
 * sets the save path and screen size, then calls Build and EngineHost.Load. Build makes blank
 * sprites, asset-marked prefabs, the Canvas with its HUD, floors, truck and hidden panels, and the
 * objects under Managers. It wires each component by plain field assignment, or through Set's
 * reflection for fields that may be private, and adds GameManager near the end, after the objects
 * it points to. The static canvas and panels transforms are set early in Build and serve as
 * parents for MakeDrone, Booster and Panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Boosters;
using Config;
using Quests;
using Shop;
using Statistics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game's scene: builds in code the objects, components and references the scene file would hold
/// (no scene file or art exists here; every sprite is a blank placeholder), then loads it on the engine stand-in.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Number of floors Build creates through Floor and of worker sprites in UpdateData.workers;
    /// Floor also uses it to stack the floors so that floor 0 sits highest.
    /// </summary>
    public const int Floors = 5;
    /// <summary>
    /// Build makes this many product sprites and as many gold ones, for UpdateData.products and
    /// GameManager.GoldProducts.
    /// </summary>
    public const int ProductCount = 8;
    /// <summary>
    /// Slots per product-choice panel; it sizes each panel's profits and productionTime arrays,
    /// which ChoosePanel fills by slot index.
    /// </summary>
    public const int Slots = 3;
    /// <summary>
    /// Starting text of the HUD Version label; that one Text is then shared by AnalyticsManager,
    /// WhatsNew, Settings and ABTestsManager as their versionText.
    /// </summary>
    public const string Version = "1.0.0";

    /// <summary>
    /// Parent for the HUD, floors, truck, drones, boosters and tutorial. Build assigns it before
    /// MakeDrone or Booster read it, and each Load replaces it with the new scene's canvas.
    /// </summary>
    static Transform canvas;
    /// <summary>
    /// Parent of every panel made by Panel. Build sets it under the canvas before its first Panel
    /// call, so calling Panel any earlier would use the previous scene's value or null.
    /// </summary>
    static Transform panels;

    /// <summary>
    /// A new app start: forgets the previous scene and the game's statics, points the saved data at dataPath, builds the
    /// scene and loads it. configUrl, when given, is where ConfigManager fetches its config; log, when given, takes what
    /// the engine and the stand-ins print.
    /// </summary>
    public static void Load(string dataPath, string configUrl = null, TextWriter log = null)
    {
        // Clears the previous scene first; the log writer is applied only after this, and a null
        // log keeps whatever Reset leaves.
        EngineHost.Reset();
        if (log != null)
            EngineHost.Log = log;
        // Resets statics in the assembly that holds GameManager, so a second Load in one process
        // starts the game's types as a fresh launch would.
        EngineHost.ResetStatics(typeof(GameManager).Assembly);
        // Set before Build and Load, so any component that reads saved data while the scene is
        // made or started uses this folder.
        EngineHost.SetPersistentDataPath(dataPath);
        // Matches the 1080 by 1920 size Build gives the canvas.
        EngineHost.SetScreen(1080, 1920);
        Build(configUrl);
        // Build only creates objects; this starts the built scene, so Build must finish first.
        EngineHost.Load();
    }

    static void Build(string configUrl)
    {
        // Six HUD upgrade-button looks and two floor-buy looks, all handed to GameManager near the
        // end of Build.
        Sprite hudBasic = Art(200, 80), hudPressed = Art(200, 80), hudNotCoins = Art(200, 80), hudPressedNotCoins = Art(200, 80);
        Sprite hudPrestige = Art(200, 80), hudPressedPrestige = Art(200, 80), buyActive = Art(150, 60), buyInactive = Art(150, 60);
        var products = new List<Sprite>();
        var goldProducts = new List<Sprite>();
        // Each pass adds one sprite to each list, so both end with ProductCount entries.
        for (int i = 0; i < ProductCount; i++)
        {
            products.Add(Art(123, 82));
            goldProducts.Add(Art(123, 82));
        }

        // Prefabs: not in the scene, copied by Instantiate.
        var dawPrefab = Obj("Daw");
        // Daw gets a Tick image child. It is marked as an asset so it is not part of the loaded
        // scene, and registered under the name Daw so a resource lookup by that name returns it.
        Img(dawPrefab.transform, "Tick");
        EngineHost.MarkAsset(dawPrefab);
        EngineHost.RegisterResource("Daw", dawPrefab);
        // Each of these three prefabs is built and marked as an asset by its own method, then
        // handed to GameManager for spawning.
        GameObject workerPrefab = WorkerPrefab();
        GameObject productPrefab = ProductPrefab();
        GameObject boxToCarPrefab = BoxToCarPrefab();
        // A bare Text that StatisticsManager gets as its entry prefab.
        var entryPrefab = Obj("Entry").AddComponent<Text>();
        EngineHost.MarkAsset(entryPrefab.gameObject);

        var music = Obj("Music").AddComponent<AudioSource>();
        // Music sits outside the canvas; Settings takes it as musicAS and IronSourceManager as
        // musicAudioSource, so both act on this one source.
        music.volume = 0.6f;

        // x is half the 1080 screen width.
        canvas = Obj("Canvas", null, true, 540, 0).transform;
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        var hud = Obj("HUD", canvas).transform;
        var coinsText = Txt(hud, "Coins", "150");
        var profitText = Txt(hud, "Profit", "0");
        var profitCarText = Txt(hud, "ProfitCar", "0");
        var versionText = Txt(hud, "Version", Version);
        // Debug starts empty and inactive; ConfigManager, ConfigHandler and ABTestsManager all
        // receive this same Text.
        var debugText = Txt(hud, "Debug", "");
        debugText.gameObject.SetActive(false);
        // Scroll and ArrowsScroll are handed only to Tutorial, in the tutorial section below.
        var scroll = Obj("Scroll", canvas).AddComponent<ScrollRect>();
        var arrowsScroll = Obj("ArrowsScroll", canvas);
        panels = Obj("Panels", canvas).transform;

        // Managers (GameManager comes last, so its Awake runs after these).
        var managers = Obj("Managers").transform;
        // SoundManager and the sounds AudioSource share one object; Settings later gets that
        // source as soundsAS.
        var soundManager = Obj("SoundManager", managers).AddComponent<SoundManager>();
        var sounds = soundManager.gameObject.AddComponent<AudioSource>();
        // Gives every public AudioClip field of SoundManager a clip named after the field, so none
        // is null; a new AudioClip field needs no change here.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(soundManager, new AudioClip { name = field.Name });
        var vibrations = Obj("VibrationsManager", managers).AddComponent<VibrationsManager>();
        var analytics = Obj("AnalyticsManager", managers).AddComponent<AnalyticsManager>();
        // Set is used where the field may be private; a misspelt name throws MissingFieldException
        // during Build.
        Set(analytics, "version", versionText);
        Obj("FacebookAnalytics", managers).AddComponent<FacebookAnalytics>();
        Obj("AppsFlyer", managers).AddComponent<AppsFlye>();
        var adsManager = Obj("AdsManager", managers).AddComponent<AdsManager>();
        var reloadBoosters = Obj("ReloadBoosters", managers).AddComponent<ReloadBoosters>();
        // ReloadBoosters sits beside AdsManager under Managers and is linked only through this
        // field.
        Set(adsManager, "reloadBoosters", reloadBoosters);
        var ironSource = Obj("IronSourceManager", managers).AddComponent<IronSourceManager>();
        ironSource.musicAudioSource = music;
        var interstitials = Obj("Interstitials", managers).AddComponent<Ads.Interstitials>();
        Obj("FloorsManager", managers).AddComponent<FloorsManager>();
        var effects = Obj("Effects", managers).AddComponent<Effects>();
        // The coin effect starts inactive and the bubble particle active; both are parented to the
        // canvas, not to their managers.
        Set(effects, "coinEffect", Particle(canvas, "CoinEffect", false));
        var bubble = Obj("Bubble", managers).AddComponent<Bubble>();
        bubble.particle = Particle(canvas, "BubbleParticle", true);
        // The What's new button lives in the HUD, while its WhatsNew component lives under
        // Managers and reaches it only through the button field.
        var whatsNewButton = Btn(hud, "WhatsNew");
        Txt(whatsNewButton.transform, "Text", "What's new");
        var whatsNew = Obj("WhatsNew", managers).AddComponent<WhatsNew>();
        Set(whatsNew, "button", whatsNewButton.gameObject);
        Set(whatsNew, "versionText", versionText);
        var uiManager = Obj("UIManager", managers).AddComponent<UIManager>();
        var shining = Obj("ShiningManager", managers).AddComponent<ShiningManager>();
        // All five shine flags start on; each target below is an object in the HUD whose inner
        // Shine child starts inactive.
        shining.minionShineEnable = shining.upradesShineEnable = shining.dressingRoomShineEnable = true;
        shining.boxShineEnable = shining.welcomeBundleShineEnable = true;
        shining.minionBtn = Shine(hud, "MinionShine");
        shining.upgradesBtn = Shine(hud, "UpgradesShine");
        shining.dressingRoomBtn = Shine(hud, "DressingRoomShine");
        shining.boxIndicator = Shine(hud, "BoxShine");
        shining.welcomeBundleBadge = Shine(hud, "WelcomeBundleShine");
        var upgradeBoosts = Obj("UpgradeBoosts", hud).AddComponent<UpgradeBoosts>();
        // Starts with the text LVL 15 and an empty bar.
        upgradeBoosts.textLvlUpdateBoost = Txt(upgradeBoosts.transform, "Text", "LVL 15");
        // Img defaults to a full fill of 1; passing 0 makes the bar start empty, as with the other
        // progress bars in Build.
        upgradeBoosts.barExp = Img(upgradeBoosts.transform, "Bar", null, 0);

        // Floors: rootFloors' children, floor 0 at the top next to the storage.
        var rootFloors = Obj("Floors", canvas).transform;
        var lift = Obj("Lift", canvas);   // its children are the boxes only: the lift button speeds up each child's WorkerBehavior
        lift.AddComponent<Image>();
        var liftClick = lift.AddComponent<VerticalAccelerationClick>();
        lift.AddComponent<Button>().onClick.AddListener(liftClick.UpSpeedBoxes);
        var energy = Obj("Energy", canvas);
        energy.AddComponent<Image>();
        // The energy bar starts empty; a click on Energy calls OnActiveAcceleration.
        var acceleration = energy.AddComponent<MachineryAcceleration>();
        Set(acceleration, "barVolumeAcceleration", Img(energy.transform, "Bar", null, 0));
        energy.AddComponent<Button>().onClick.AddListener(acceleration.OnActiveAcceleration);

        // Truck.
        var truck = Obj("Truck", canvas, true, 0, 1400).transform;
        // Local x positions under Truck: car at -400, PointLeft at 0, PointRight at 400,
        // BoxesToCar at -300; the truck itself sits at y 1400 on the canvas.
        var car = Obj("Car", truck, true, -400, 0);
        car.AddComponent<Image>();
        car.AddComponent<Animator>();
        var carBehavior = car.AddComponent<CarBehavior>();
        carBehavior.carSpeedMove = 400;
        carBehavior.testDistantion = 5;
        carBehavior.pointLeft = Obj("PointLeft", truck, true, 0, 0).transform;
        carBehavior.pointRight = Obj("PointRight", truck, true, 400, 0).transform;
        carBehavior.barPercentProfit = Img(truck, "BarProfit", null, 0);
        carBehavior.textPercent = Txt(truck, "Percent", "0%");
        carBehavior.coinsSprite = Art(40, 40);
        car.AddComponent<Button>().onClick.AddListener(carBehavior.UpSpeedTookBoxesToCar);
        var arrival = Txt(truck, "ArrivalTime", "");
        // CarArrivalTime sits on the ArrivalTime label, and it and CarBehavior point at each
        // other; both links are set before Load.
        var carArrivalTime = arrival.gameObject.AddComponent<CarArrivalTime>();
        carArrivalTime.carBehavior = carBehavior;
        carBehavior.carArrivalTime = carArrivalTime;
        // Boxes headed for the car are spawned under this object, which GameManager gets as
        // parentForSpawnBoxToCar.
        var boxesToCar = Obj("BoxesToCar", truck, true, -300, 0).transform;
        var carWheels = Obj("Wheels", car.transform);
        // The wheels start with image and Animator disabled; the same Animator is handed to the
        // truck-speed booster below.
        carWheels.AddComponent<Image>().enabled = false;
        var carWheelsAnim = carWheels.AddComponent<Animator>();
        carWheelsAnim.enabled = false;

        // The DELIVERY upgrade button: child 1 is its level text.
        var delivery = Obj("DELIVERY", truck, true, 0, -150);
        delivery.AddComponent<Image>();
        var deliveryButton = delivery.AddComponent<Button>();
        // This UIUpdateBehavior is also GameManager.uiUpdateBehavior, and the Button beside it is
        // UpdateData.GlowClock.
        var deliveryUpdate = delivery.AddComponent<UIUpdateBehavior>();
        // Cost is created first so that Lvl ends up as child 1; adding a child before these shifts
        // that index.
        deliveryUpdate.cost = Txt(delivery.transform, "Cost", "");
        deliveryUpdate.currentLvl = Txt(delivery.transform, "Lvl", "");
        deliveryUpdate.imageAvailableUpgrade = Obj("Available", delivery.transform);
        delivery.AddComponent<OtherUpdateBehavior>();
        delivery.AddComponent<UIInicializationOneUpdate>();
        // UpgradeCarHelper and the upgrade behaviour reference each other; the helper is also
        // GameManager.upgradeCarHelper.
        var carHelper = delivery.AddComponent<UpgradeCarHelper>();
        Set(carHelper, "carUpgrade", deliveryUpdate);
        // The hint finger starts inactive.
        var deliveryFinger = Obj("Finger", delivery.transform, false);
        Txt(deliveryFinger.transform, "Text", "Upgrade the truck");
        Set(carHelper, "finger", deliveryFinger);
        deliveryUpdate.upgradeCarHelper = carHelper;

        // Level.
        var level = Obj("Level", hud);
        level.AddComponent<AudioSource>();
        var lvl = level.AddComponent<Lvl>();
        lvl.maxLvl = 30;
        lvl.textLvl = Txt(level.transform, "Text", "LEVEL 1");
        lvl.barExp = Img(level.transform, "Bar", null, 0);
        lvl.ImageActiveUpLvl = Art(100, 100);
        lvl.ImageInActiveUpLvl = Art(100, 100);
        // Both LvlUp and Avatar call lvl.LvlUp. LvlUp starts non-interactable with its Animator
        // disabled, and Avatar has its Button component disabled.
        lvl.lvlUp = Btn(level.transform, "LvlUp", lvl.LvlUp);
        lvl.lvlUp.interactable = false;
        lvl.lvlUp.gameObject.AddComponent<Animator>().enabled = false;
        lvl.lvlUp2 = Btn(level.transform, "Avatar", lvl.LvlUp);
        lvl.lvlUp2.enabled = false;
        // The finger hint starts inactive, with a Level up label.
        lvl.FingerHelper = Obj("Finger", level.transform, false);
        Txt(lvl.FingerHelper.transform, "Text", "Level up");

        // Panels.
        var rewardPanel = Panel("Reward");
        // MoveToCoinsTopPanel on this panel becomes GameManager.rewardPanel.
        var moveToCoins = rewardPanel.AddComponent<MoveToCoinsTopPanel>();
        moveToCoins.textCoins = Txt(rewardPanel.transform, "Coins", "");
        // CloseButton hides the panel and then calls interstitials.OnClick_OnPanelClose.
        CloseButton(rewardPanel, interstitials);

        // UIGetBonusCoins and UIStarsLvlUp share this panel. stars.uiGetBonusCoins points at the
        // former, and the panel becomes Lvl.panelBonusLvlUp.
        var bonus = Panel("LevelUpBonus");
        var bonusCoins = bonus.AddComponent<UIGetBonusCoins>();
        bonusCoins.freeButton = Txt(bonus.transform, "FreeCoins", "");
        bonusCoins.adsButton = Txt(bonus.transform, "AdsCoins", "");
        var stars = bonus.AddComponent<UIStarsLvlUp>();
        stars.animatedStar = Img(bonus.transform, "Star");
        stars.fillBarStars = Img(bonus.transform, "StarsBar", null, 0);
        stars.leftStarLvl = Txt(bonus.transform, "LeftStar", "");
        stars.middleStarLvl = Txt(bonus.transform, "MiddleStar", "");
        stars.rightStarLvl = Txt(bonus.transform, "RightStar", "");
        stars.animatedTextReward = Txt(bonus.transform, "RewardLabel", "REWARD");
        stars.animatedTextReward.enabled = false;
        // Both collect buttons here start inactive, unlike those on the offline panel.
        stars.buttonCollect = Btn(bonus.transform, "ButtonCollect", bonusCoins.OnClick_Collect).gameObject;
        stars.buttonCollect.SetActive(false);
        // The lambda passes the placement name LevelUp; the offline and drone buttons pass their
        // own names.
        stars.buttonAdsCollect = Btn(bonus.transform, "ButtonAds", () => adsManager.OnClick_ShowRewardedVideo("LevelUp")).gameObject;
        stars.buttonAdsCollect.SetActive(false);
        stars.uiGetBonusCoins = bonusCoins;
        lvl.panelBonusLvlUp = bonus;

        // Offline earnings reuse UIGetBonusCoins. AdsManager gets this one as offlineEarnings and
        // the level-up one as levelUp, and GameManager reaches the panel through
        // panelOfflineEarnings.
        var offline = Panel("OfflineEarnings");
        var offlineCoins = offline.AddComponent<UIGetBonusCoins>();
        offlineCoins.freeButton = Txt(offline.transform, "FreeCoins", "");
        offlineCoins.adsButton = Txt(offline.transform, "AdsCoins", "");
        Btn(offline.transform, "ButtonCollect", offlineCoins.OnClick_Collect);
        Btn(offline.transform, "ButtonAds", () => adsManager.OnClick_ShowRewardedVideo("OfflineEarnings"));
        Set(adsManager, "offlineEarnings", offlineCoins);
        Set(adsManager, "levelUp", bonusCoins);

        // The two choose panels differ only in pro: the PRO one shows each slot's profit and time
        // texts.
        var chooseItem = ChoosePanel("ChooseProduct", false);
        var chooseItemPRO = ChoosePanel("ChooseProductPRO", true);

        // The panel's ads button calls Prestige.LaunchAds, and GameManager gets the panel as
        // panelPrestige.
        var prestigePanel = Panel("Prestige");
        var prestige = prestigePanel.AddComponent<Prestige>();
        Btn(prestigePanel.transform, "ButtonAds", prestige.LaunchAds);
        CloseButton(prestigePanel, interstitials);

        // Made with Obj rather than Panel, so it stays active, has no Image of its own and is left
        // out of uiManager.Panels. Its close button starts inactive and holds the reward image as
        // a child.
        var rewardPrestigeRoot = Obj("RewardPrestige", panels);
        var rewardPrestige = rewardPrestigeRoot.AddComponent<RewardPrestigePanel>();
        rewardPrestige.buttonClosePanelReward = Btn(rewardPrestigeRoot.transform, "ButtonClose", rewardPrestige.CallAnimationClose);
        rewardPrestige.buttonClosePanelReward.gameObject.SetActive(false);
        rewardPrestige.panelReward = Img(rewardPrestige.buttonClosePanelReward.transform, "Panel");
        Txt(rewardPrestige.panelReward.transform, "Text", "PRESTIGE");

        // Drones: child 0 is the flying box.
        var droneCoins = MakeDrone("Drone", Drone.Type.Coins, adsManager);
        MakeDrone("DroneShare", Drone.Type.Share, adsManager);
        Set(adsManager, "drone", droneCoins);

        // Share and ShareReward share one object under Managers, and each gets its own panel.
        var shareObject = Obj("Share", managers);
        var share = shareObject.AddComponent<Share>();
        var shareReward = shareObject.AddComponent<ShareReward>();
        share.MessageToShare = "Look at my factory! ";
        var sharePanel = Panel("Share");
        Set(share, "sharePanel", sharePanel);
        Set(share, "descriptionText", Txt(sharePanel.transform, "Description", ""));
        Set(share, "screenshotImg", Img(sharePanel.transform, "Screenshot"));
        Set(share, "linkToPlayMarket", "https://play.google.com/store/apps/details?id=com.example.factory");
        Set(share, "linkToAppStore", "https://apps.apple.com/app/id0");
        Btn(sharePanel.transform, "ButtonShare", share.OnClick_Share);
        // Listeners run in the order given: the share close first, then the interstitials hook.
        Btn(sharePanel.transform, "ButtonClose", share.OnClick_Close, interstitials.OnClick_OnPanelClose);
        var shareRewardPanel = Panel("ShareReward");
        Set(shareReward, "rewardPanel", shareRewardPanel);
        Set(shareReward, "rewardText", Txt(shareRewardPanel.transform, "Coins", ""));
        // Get calls OnClick_GetReward, then hides the reward panel.
        Btn(shareRewardPanel.transform, "ButtonGet", shareReward.OnClick_GetReward, () => shareRewardPanel.SetActive(false));

        var ratePanel = Panel("RateMe");
        // No HUD button opens the rate panel; RateMe holds it through its panel field, and
        // GameManager holds RateMe as rateMeScript.
        var rateMe = Obj("RateMe", managers).AddComponent<RateMe>();
        rateMe.panel = ratePanel;
        rateMe.storeUrl = "https://play.google.com/store/apps/details?id=com.example.factory";
        Btn(ratePanel.transform, "ButtonRate", rateMe.OnClick_Rate);
        CloseButton(ratePanel, interstitials);

        var settingsPanel = Panel("Settings");
        // Settings and the time boost run from the start (settings applied, boost time counted and saved), panel or not.
        var settings = Obj("Settings", managers).AddComponent<Settings>();
        Sprite btnOn = Art(60, 60), btnOff = Art(60, 60);
        // The notifications manager has no panel; Settings reaches it through
        // notificationsManager.
        var notifications = Obj("Notifications", managers).AddComponent<MyNotificationsManager>();
        // Settings receives each toggle button's Image, along with the btnOn and btnOff sprites
        // set below.
        Set(settings, "musicImage", Btn(settingsPanel.transform, "Music", settings.OnClick_Music).GetComponent<Image>());
        Set(settings, "soundImage", Btn(settingsPanel.transform, "Sound", settings.OnClick_Sound).GetComponent<Image>());
        Set(settings, "vibrationImage", Btn(settingsPanel.transform, "Vibration", settings.OnClick_Vibration).GetComponent<Image>());
        var notificationButton = Btn(settingsPanel.transform, "Notification", settings.OnClick_Notification);
        // The notification checkbox is a child of its button.
        Set(settings, "notificationCheckbox", Obj("Checkbox", notificationButton.transform));
        Btn(settingsPanel.transform, "SendEmail", settings.SendEmail);
        // GameManager.GM is read when Exit is clicked, not while Build runs, which is before
        // GameManager has been added.
        Btn(settingsPanel.transform, "Exit", () => GameManager.GM.ExitGame());
        Set(settings, "btnOn", btnOn);
        Set(settings, "btnOff", btnOff);
        Set(settings, "soundsAS", sounds);
        Set(settings, "musicAS", music);
        Set(settings, "versionText", versionText);
        Set(settings, "notificationsManager", notifications);
        Set(settings, "email", "support@example.com");
        CloseButton(settingsPanel, interstitials);
        // The HUD buttons for settings, statistics, shop and time boost each activate their panel,
        // after any other listeners they carry.
        Btn(hud, "SettingsButton", () => settingsPanel.SetActive(true));

        var statisticsPanel = Panel("Statistics");
        var statistics = Obj("StatisticsManager", managers).AddComponent<StatisticsManager>();
        // Nine entries, each a name and a view, in this order; StatisticsManager gets the list
        // through its Entries field, together with the Entries parent and entryPrefab.
        var entries = new List<Entry>();
        foreach (var (name, view) in new[] {
            ("Earned", Entry.View.Currency), ("Workers", Entry.View.Int), ("Upgrades", Entry.View.Int),
            ("Items shippied", Entry.View.Int), ("Floors", Entry.View.Int), ("Boost Consumed", Entry.View.Int),
            ("Speed Up Workers", Entry.View.Int), ("Offline Earningns", Entry.View.Currency), ("Playtime", Entry.View.Seconds) })
            entries.Add(new Entry { Name = name, view = view });
        Set(statistics, "Entries", entries);
        Set(statistics, "entriesParent", Obj("Entries", statisticsPanel.transform).transform);
        Set(statistics, "entryPrefab", entryPrefab);
        // Playtime sits on the StatisticsManager object.
        var playtime = statistics.gameObject.AddComponent<Playtime>();
        // StatisticsScreen's four texts are children of the panel, not of its own object;
        // ShopManager and GameManager both hold this screen.
        var statisticsScreen = Obj("StatisticsScreen", statisticsPanel.transform).AddComponent<StatisticsScreen>();
        statisticsScreen.profitText = Txt(statisticsPanel.transform, "Profit", "");
        statisticsScreen.speedWorkersText = Txt(statisticsPanel.transform, "SpeedWorkers", "");
        statisticsScreen.offlineCoinText = Txt(statisticsPanel.transform, "OfflineCoins", "");
        statisticsScreen.incomeText = Txt(statisticsPanel.transform, "Income", "");
        CloseButton(statisticsPanel, interstitials);
        // Listeners in order: Playtime, then StatisticsManager, then the panel is shown.
        Btn(hud, "StatisticsButton", playtime.OnClick_OpenStatisticsPanel, statistics.OnClick_OpenPanel,
            () => statisticsPanel.SetActive(true));

        var shopPanel = Panel("Shop");
        // On an active object, so its Awake loads a saved purchase at start (the panel stays hidden until opened).
        var shop = Obj("ShopManager", managers).AddComponent<ShopManager>();
        // The buy button only starts a purchase with ShopSku; the shop learns of success from
        // Billing.PurchaseSucceeded below.
        Set(shop, "permanentBoostersBuyButton", Btn(shopPanel.transform, "ButtonBuy", () => Billing.Purchase(ShopSku)).gameObject);
        Set(shop, "permanentBoosterPurchasedText", Txt(shopPanel.transform, "Purchased", "PURCHASED").gameObject);
        Set(shop, "statisticsScreen", statisticsScreen);
        // Restore starts inactive.
        Set(shop, "restoreButton", Obj("Restore", shopPanel.transform, false));
        Billing.PurchaseSucceeded += shop.OnPurchaseSuccess;
        CloseButton(shopPanel, interstitials);
        Btn(hud, "ShopButton", () => shopPanel.SetActive(true));

        var timeBoostPanel = Panel("TimeBoost");
        // TimeBoostOffline lives under Managers while its text, bar and button sit in the hidden
        // panel; GameManager holds it as timeBoostOffline.
        var timeBoost = Obj("TimeBoostOffline", managers).AddComponent<TimeBoostOffline>();
        timeBoost.timeText = Txt(timeBoostPanel.transform, "Time", "");
        timeBoost.barTime = Img(timeBoostPanel.transform, "Bar", null, 0);
        timeBoost.buttonBoost = Btn(timeBoostPanel.transform, "ButtonBoost", timeBoost.UpSpeedBoost);
        CloseButton(timeBoostPanel, interstitials);
        Btn(hud, "TimeBoostButton", () => timeBoostPanel.SetActive(true));

        // Boosters: one per BoosterType, in enum order, each a button under a timer that runs from the start.
        var boostersManager = Obj("BoostersManager", managers).AddComponent<BoostersManager>();
        boostersManager.frequency = 20;
        var boosterButtons = new List<GameObject>();
        // Each BoosterType value gets a Booster with offered set, so each button starts inactive
        // with a LinkOnBooster; buttonsBoosters keeps them in enum order.
        foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
        {
            BoosterBase booster = Booster(type + "Booster", type, adsManager, true);
            boosterButtons.Add(booster.button);
        }
        boostersManager.buttonsBoosters = boosterButtons.ToArray();
        // Passing no type picks the switch's default arm, so the cast holds. Since it is not
        // offered, its button stays active, has no LinkOnBooster and is not in buttonsBoosters.
        var truckBooster = (BoosterTruckSpeed)Booster("TruckSpeedBooster", null, adsManager, false);
        truckBooster.carWheelsAnim = carWheelsAnim;

        // Tutorial: one object per step.
        var tutorialObject = Obj("Tutorial", canvas);
        var tutorial = tutorialObject.AddComponent<Tutorial>();
        tutorial.scrollGame = scroll;
        tutorial.arrowsButtonsScroll = arrowsScroll;
        var steps = new List<GameObject>();
        // steps is filled in enum order and indexed by (int)step below, which matches only while
        // Tutorial.Step values run 0, 1, 2 and so on.
        foreach (Tutorial.Step step in Enum.GetValues(typeof(Tutorial.Step)))
        {
            // Each step object starts inactive, with a Hint text holding the step's name.
            var stepObject = Obj(step.ToString(), tutorialObject.transform, false);
            Txt(stepObject.transform, "Hint", step.ToString());
            steps.Add(stepObject);
        }
        tutorial.ObjectStep = steps.ToArray();
        // The Welcome button calls CheckFinishStep then LaunchStep; the WaitWorkerThrowFirstItem
        // button calls only CheckFinishStep.
        Btn(steps[(int)Tutorial.Step.Welcome].transform, "Button", tutorial.CheckFinishStep, tutorial.LaunchStep);
        Btn(steps[(int)Tutorial.Step.WaitWorkerThrowFirstItem].transform, "Button", tutorial.CheckFinishStep);

        var config = Obj("Config", managers);
        var configManager = config.AddComponent<ConfigManager>();
        // Without a config URL, the url field keeps the value ConfigManager already has.
        if (configUrl != null)
            Set(configManager, "url", configUrl);
        Set(configManager, "debugText", debugText);
        var configHandler = config.AddComponent<ConfigHandler>();
        Set(configHandler, "debugText", debugText);
        // Set matches field names exactly, so the name is written as the field declares it.
        Set(configHandler, "insterstitials", interstitials);
        var abTests = config.AddComponent<ABTestsManager>();
        Set(abTests, "debugText", debugText);
        Set(abTests, "versionText", versionText);

        // Floors are built in index order under rootFloors, so floor i is child i.
        var uiSetFloors = Obj("UISetFloors", managers).AddComponent<UISetFloors>();
        for (int i = 0; i < Floors; i++)
            Floor(i, rootFloors);

        // The game manager, with Income as child 0.
        var gm = Obj("GameManager");
        // Income is the first child of the GameManager object and shows coins on the HUD Coins
        // text.
        var income = Obj("Income", gm.transform).AddComponent<Income>();
        income.textCoins = coinsText;
        var updateData = gm.AddComponent<UpdateData>();
        // UpdateData and SaveManager are added before GameManager on the same object.
        gm.AddComponent<SaveManager>();
        var gameManager = gm.AddComponent<GameManager>();
        // ConfigHandler's gameManager link can only be set here, once GameManager exists.
        Set(configHandler, "gameManager", gameManager);
        // The floor cost and profit lists start empty.
        updateData.openFloorEachAmountLvl = 2;
        updateData.costsFloors = new List<double>();
        updateData.profitsFloors = new List<double>();
        updateData.products = products;
        updateData.workers = new List<Sprite>();
        updateData.GlowClock = deliveryButton;
        // One 90 by 160 worker sprite per floor.
        for (int i = 0; i < Floors; i++)
            updateData.workers.Add(Art(90, 160));

        // Coins start at 150, matching the HUD Coins text.
        gameManager.coins = 150;
        gameManager.ChooseItemPanelPRO = true; // as the config's default, so a PRO save's profits are read back at start
        gameManager.profitBoost = 1;
        gameManager.speedBoost = 1;
        gameManager.speedUpClickCar = 1;
        gameManager.carArrivalTime = 5;
        gameManager.maxPrestige = 10;
        gameManager.OfflineTime = 600;
        // The lift, floors, car and box parent come from earlier in Build; these assignments only
        // link objects that already exist.
        gameManager.liftForAllBoxes = lift.transform;
        gameManager.rootFloors = rootFloors;
        gameManager.panelOfflineEarnings = offline;
        gameManager.uiUpdateBehavior = deliveryUpdate;
        gameManager.prefabWorker = workerPrefab;
        gameManager.prefabProduct = productPrefab;
        gameManager.prefabBoxToCar = boxToCarPrefab;
        gameManager.currentAmountProfit = profitText;
        gameManager.currentAmountProfitCar = profitCarText;
        gameManager.soundManager = soundManager;
        gameManager.rewardPanel = moveToCoins;
        gameManager.basicSpriteHudUpgrade = hudBasic;
        gameManager.basicPressedSpriteHudUpgrade = hudPressed;
        gameManager.notCoinsSpriteHudUpgrade = hudNotCoins;
        gameManager.pressedNotCoinsSpriteHudUpgrade = hudPressedNotCoins;
        gameManager.prestigeSpriteHudUpgrade = hudPrestige;
        gameManager.pressedPrestigeSpriteHudUpgrade = hudPressedPrestige;
        gameManager.ImageByFloorButtonActive = buyActive;
        gameManager.ImageByFloorButtonInActive = buyInactive;
        gameManager.canvas = canvas.GetComponent<RectTransform>();
        // A fresh RuntimeAnimatorController, not tied to any loaded asset.
        gameManager.setAnimatorWorker = new RuntimeAnimatorController();
        gameManager.tutorial = tutorial;
        gameManager.rateMeScript = rateMe;
        gameManager.uiSetFloorsScript = uiSetFloors;
        gameManager.lvScript = lvl;
        gameManager.parentForSpawnBoxToCar = boxesToCar;
        gameManager.car = car.transform;
        gameManager.panelChooseItem = chooseItem;
        gameManager.panelChooseItemPRO = chooseItemPRO;
        // Child 1 of the coins drone is PanelDrone because MakeDrone adds BoxWings first;
        // reordering those children changes what this picks.
        gameManager.panelDron = droneCoins.transform.GetChild(1).gameObject;
        gameManager.spriteFrenzy = Art(60, 80);
        gameManager.spriteBasketball = Art(60, 80);
        gameManager.spriteMonster = Art(60, 80);
        gameManager.spriteGold = Art(60, 80);
        gameManager.GoldProducts = goldProducts;
        gameManager.panelPrestige = prestigePanel;
        gameManager.shopManager = shop;
        gameManager.rewardPrestigePanel = rewardPrestige;
        gameManager.statisticsScreen = statisticsScreen;
        gameManager.timeBoostOffline = timeBoost;
        gameManager.uiManager = uiManager;
        gameManager.boostersManager = boostersManager;
        gameManager.upgradeCarHelper = carHelper;
        gameManager.carForInicUpdatePanel = Art(100, 60);
        // Fourteen objects: every panel made by Panel plus the drone panel; RewardPrestige is not
        // included.
        uiManager.Panels = new[] { rewardPanel, bonus, offline, chooseItem, chooseItemPRO, prestigePanel, sharePanel,
            shareRewardPanel, ratePanel, settingsPanel, statisticsPanel, shopPanel, timeBoostPanel, gameManager.panelDron };
    }

    /// <summary>
    /// Product id that the shop's buy button passes to Billing.Purchase.
    /// </summary>
    public const string ShopSku = "permanent_boosters";

    /// <summary>
    /// Floor i: [machinery FLOORi, empty-floor cover, decoration]. Floor 0 is the top floor.
    /// </summary>
    static void Floor(int i, Transform rootFloors)
    {
        // Floor i's y is 234.56 × (Floors - 1 - i); with five floors, floor 0 is at 938.24 and
        // floor 4 at 0.
        var floor = Obj("Floor" + i, rootFloors, true, 0, 234.56f * (Floors - 1 - i)).transform;
        // Machinery is child 0; EmptyFloor and Decor follow as children 1 and 2.
        var machinery = Obj("FLOOR" + i, floor);
        machinery.AddComponent<Image>();
        machinery.AddComponent<Button>();
        var update = machinery.AddComponent<UIUpdateBehavior>();
        var workers = machinery.AddComponent<WorkerMachineryBehavior>();
        // The worker behaviour starts disabled.
        workers.enabled = false;
        machinery.AddComponent<OtherUpdateBehavior>();
        workers.rootBoxesSapwn = Obj("Workers", machinery.transform).transform;
        workers.pointSpawn = Obj("PointSpawn", machinery.transform, true, 100, 0).transform;
        // The feed image sits at x -150, is 60 by 210, and holds three product images as children.
        workers.feed = Img(machinery.transform, "Feed");
        workers.feed.transform.localPosition = new Vector3(-150, 0);
        workers.feed.rectTransform.sizeDelta = new Vector2(60, 210);
        for (int j = 0; j < 3; j++)
            Img(workers.feed.transform, "Product" + j);
        // WorkersCount starts at 0.
        workers.textAmountSpawnWorkers = Txt(machinery.transform, "WorkersCount", "0");
        workers.productInButtonUpgrade = Img(machinery.transform, "ProductIcon");
        workers.VerticalLineAnimation = Obj("VerticalLine", machinery.transform).AddComponent<Animator>();
        workers.VerticalLineAnimation.enabled = false;
        update.cost = Txt(machinery.transform, "Cost", "");
        update.profitText = Txt(machinery.transform, "Profit", "");
        update.currentLvl = Txt(machinery.transform, "Lvl", "");
        update.numberFloor = Txt(machinery.transform, "Number", "");
        // BarWorkers starts empty, and its flash image is disabled.
        update.barNewAddWorker = Img(machinery.transform, "BarWorkers", null, 0);
        update.barNewAddWorkerAnimation = Img(machinery.transform, "BarWorkersFlash");
        update.barNewAddWorkerAnimation.enabled = false;
        // alfaColor is fully transparent white.
        update.alfaColor = new Color(1, 1, 1, 0);
        update.prestigeText = Txt(machinery.transform, "Prestige", "0");
        update.prestigeMultiplierText = Txt(machinery.transform, "PrestigeMultiplier", "");
        update.imageAvailableUpgrade = Obj("Available", machinery.transform);
        // Each floor's quest is an Image object with a RewardIcon and a Text; UIUpdateBehavior
        // reaches it through floorQuest.
        var questObject = Obj("Quest", machinery.transform);
        questObject.AddComponent<Image>();
        var quest = questObject.AddComponent<FloorQuest>();
        Set(quest, "rewardIcon", Obj("RewardIcon", questObject.transform));
        Set(quest, "questText", Txt(questObject.transform, "Text", ""));
        update.floorQuest = quest;

        // The cover shares the machinery's WorkerMachineryBehavior.
        var empty = Obj("EmptyFloor", floor);
        var cover = empty.AddComponent<InicCostEmptyFloor>();
        cover.workerMachineryBehavior = workers;
        cover.lockForByFreeFloor = Obj("Lock", empty.transform);
        cover.requestLvlForOpenFloor = Txt(cover.lockForByFreeFloor.transform, "RequestLevel", "");
        cover.numberFloorLockArea = Txt(cover.lockForByFreeFloor.transform, "Number", "");
        var buy = Btn(empty.transform, "ButtonBuy");
        // The listener passes the button itself to ByFloor; buy is assigned before the lambda can
        // run.
        buy.onClick.AddListener(() => cover.ByFloor(buy));
        // The buy button is tagged Simple and the video button Ads; buy starts non-interactable.
        buy.gameObject.tag = "Simple";
        buy.interactable = false;
        cover.textCostFloor = Txt(buy.transform, "Cost", "");
        // The ads area starts inactive and holds the video button, whose Views text starts at 0/2.
        cover.byAdsFloorAreaImage = Obj("AdsArea", empty.transform, false);
        cover.buttonByAdsFloor = Btn(cover.byAdsFloorAreaImage.transform, "ButtonAds", cover.OnClick_UnlockForVideo);
        cover.buttonByAdsFloor.gameObject.tag = "Ads";
        cover.textAdsButtonFloor = Txt(cover.buttonByAdsFloor.transform, "Views", "0/2");
        Obj("Decor", floor);
    }

    /// <summary>
    /// Builds a hidden choose panel with Slots buttons and a Done button that calls FinishChoice.
    /// </summary>
    static GameObject ChoosePanel(string name, bool pro)
    {
        var panel = Panel(name);
        var choose = panel.AddComponent<UIChooseProduct>();
        choose.productSelection = new List<Image>();
        choose.profits = new Text[Slots];
        choose.productionTime = new Text[Slots];
        for (int i = 0; i < Slots; i++)
        {
            // image is declared inside the loop, so each slot's listener passes its own Image; a
            // lambda capturing i would see Slots in every listener.
            var slot = Btn(panel.transform, "Slot" + i);
            var image = slot.GetComponent<Image>();
            slot.onClick.AddListener(() => choose.ChooseProduct(image));
            choose.productSelection.Add(image);
            choose.profits[i] = Txt(slot.transform, "Profit", "");
            choose.productionTime[i] = Txt(slot.transform, "Time", "");
            // Profit and time texts are active only on the PRO panel.
            choose.profits[i].gameObject.SetActive(pro);
            choose.productionTime[i].gameObject.SetActive(pro);
        }
        choose.buttonDone = Btn(panel.transform, "ButtonDone", choose.FinishChoice).gameObject;
        return panel;
    }

    static Drone MakeDrone(string name, Drone.Type type, AdsManager adsManager)
    {
        // Drones are children of the canvas, and their BoxWings box starts inactive.
        var droneObject = Obj(name, canvas);
        var drone = droneObject.AddComponent<Drone>();
        drone.BoxType = type;
        Set(drone, "frequency", 30f);
        var box = Obj("BoxWings", droneObject.transform, false);
        box.AddComponent<Image>();
        box.AddComponent<Animator>();
        box.AddComponent<MoveBoxWings>();
        // The coins drone's box calls PressedBox, and the share drone's box calls PressedShare.
        box.AddComponent<Button>().onClick.AddListener(type == Drone.Type.Coins ? drone.PressedBox : drone.PressedShare);
        drone.objectBoxWings = box;
        if (type == Drone.Type.Coins)
        {
            var panel = Obj("PanelDrone", droneObject.transform, false);
            panel.AddComponent<Image>();
            drone.textFreeRewardCoins = Txt(panel.transform, "FreeCoins", "");
            drone.textAdsRewardCoins = Txt(panel.transform, "AdsCoins", "");
            // The free button calls GetFreeReward and then hides the panel; the video button
            // requests the Drone placement.
            Btn(panel.transform, "ButtonFree", drone.GetFreeReward, () => panel.SetActive(false));
            Btn(panel.transform, "ButtonVideo", () => adsManager.OnClick_ShowRewardedVideo("Drone"));
        }
        return drone;
    }

    /// <summary>
    /// A booster: its Timer and effect sit on an object that runs from the start; its button is the object shown when
    /// the booster is offered (LinkOnBooster restarts the timer on each show).
    /// </summary>
    static BoosterBase Booster(string name, BoosterType? type, AdsManager adsManager, bool offered)
    {
        // Each booster object is a canvas child that stays active; only its button may be hidden.
        var boosterObject = Obj(name, canvas);
        var timer = boosterObject.AddComponent<Timer>();
        // Frenzy, Basketball, Monster and Gold get their own component; null or any other value
        // gets BoosterTruckSpeed.
        BoosterBase booster = type switch
        {
            BoosterType.Frenzy => boosterObject.AddComponent<BoosterFrenzy>(),
            BoosterType.Basketball => boosterObject.AddComponent<BoosterBasketball>(),
            BoosterType.Monster => boosterObject.AddComponent<BoosterMonster>(),
            BoosterType.Gold => boosterObject.AddComponent<BoosterGold>(),
            _ => boosterObject.AddComponent<BoosterTruckSpeed>(),
        };
        // Fireworks start inactive.
        Set(booster, "fireworks", Particle(boosterObject.transform, "Fireworks", false));
        // A click selects the booster on its timer, then asks AdsManager for the ReloadBoosters
        // video.
        var button = Btn(boosterObject.transform, "Button", timer.SetSelectedBooster,
            () => adsManager.OnClick_ShowRewardedVideo("ReloadBoosters"));
        booster.button = button.gameObject;
        // Every timer starts waiting to activate, with effectDuration 20 and
        // durationPossibleActivation 15.
        timer.state = Timer.State.WaitingToActivate;
        timer.effectDuration = 20;
        timer.durationPossibleActivation = 15;
        Set(timer, "timerText", Txt(button.transform, "Timer", ""));
        Set(timer, "buttonImage", button.GetComponent<Image>());
        timer.circleFillBar = Img(button.transform, "Circle");
        timer.blackCircleFillBar = Img(button.transform, "BlackCircle");
        timer.GrowButton = button.gameObject.AddComponent<Animator>();
        timer.advertisingBadge = Img(button.transform, "AdBadge");
        if (offered)
        {
            button.gameObject.AddComponent<LinkOnBooster>().booster = timer;
            button.gameObject.SetActive(false);
        }
        return booster;
    }

    static GameObject WorkerPrefab()
    {
        // The worker moves at speed 100 facing left, and a click calls UpSpeed. Its product sits
        // at (-12.8, 34.6), and the monster product image and glow Animator start disabled.
        var worker = Obj("Worker");
        worker.AddComponent<Image>();
        worker.AddComponent<Animator>();
        var behavior = worker.AddComponent<WorkerBehavior>();
        behavior.speed = 100;
        behavior.left = true;
        worker.AddComponent<Button>().onClick.AddListener(behavior.UpSpeed);
        behavior.product = Img(worker.transform, "Product");
        behavior.product.transform.localPosition = new Vector3(-12.8f, 34.6f);
        behavior.productForMonster = Img(worker.transform, "ProductMonster");
        behavior.productForMonster.enabled = false;
        behavior.animationGlowDrinks = Obj("Glow", worker.transform).AddComponent<Animator>();
        behavior.animationGlowDrinks.enabled = false;
        behavior.objBarWaitProduct = Obj("BarWait", worker.transform, false);
        behavior.objBarWaitProduct.AddComponent<Image>();
        // The wait bar starts inactive, and its BarWorkerWaitProduct and the WorkerBehavior point
        // at each other.
        behavior.barWorkerWaitProduct = behavior.objBarWaitProduct.AddComponent<BarWorkerWaitProduct>();
        behavior.barWorkerWaitProduct.workerBehavior = behavior;
        EngineHost.MarkAsset(worker);
        return worker;
    }

    static GameObject ProductPrefab()
    {
        // Tagged Product; carries a WorkerBehavior at speed 100 with only a disabled glow Animator
        // set.
        var product = Obj("ProductBox");
        product.tag = "Product";
        product.AddComponent<Image>();
        var behavior = product.AddComponent<WorkerBehavior>();
        behavior.speed = 100;
        behavior.animationGlowDrinks = Obj("Glow", product.transform).AddComponent<Animator>();
        behavior.animationGlowDrinks.enabled = false;
        EngineHost.MarkAsset(product);
        return product;
    }

    static GameObject BoxToCarPrefab()
    {
        var boxToCar = Obj("BoxToCar");
        var move = boxToCar.AddComponent<BoxMoveToCar>();
        move.boxSpeedMove = 150;
        // The box moves at 150; the coin image and both value texts start disabled.
        move.box = Img(boxToCar.transform, "Box").transform;
        move.imageCoin = Img(boxToCar.transform, "Coin");
        move.imageCoin.enabled = false;
        move.textValueCoin = Txt(boxToCar.transform, "Value", "");
        move.textValueCoin.enabled = false;
        // textIncome and textValueCoin are the same Text, so a change through one shows in the
        // other.
        move.textIncome = move.textValueCoin;
        move.textValueCoinX3 = Txt(boxToCar.transform, "X3", "");
        move.textValueCoinX3.enabled = false;
        move.coinSprite = Art(40, 40);
        move.boxSprite = Art(40, 40);
        EngineHost.MarkAsset(boxToCar);
        return boxToCar;
    }

    static ShineEffect Shine(Transform parent, string name)
    {
        var shine = Obj(name, parent).AddComponent<ShineEffect>();
        // The inner Shine child starts inactive.
        shine.shine = Obj("Shine", shine.transform, false);
        return shine;
    }

    static ParticleSystem Particle(Transform parent, string name, bool active)
    {
        return Obj(name, parent, active).AddComponent<ParticleSystem>();
    }

    static GameObject Panel(string name)
    {
        // Panels start inactive under panels, each with a background Image; CloseButton or a HUD
        // button toggles them.
        var panel = Obj(name, panels, false);
        panel.AddComponent<Image>();
        return panel;
    }

    static void CloseButton(GameObject panel, Ads.Interstitials interstitials)
    {
        // Hides the panel first, then lets Interstitials react to the close.
        Btn(panel.transform, "ButtonClose", () => panel.SetActive(false), interstitials.OnClick_OnPanelClose);
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        // SetParent with false keeps local values, and the position is then set as local (x, y); a
        // null parent leaves a root object. Activation comes last, after parenting.
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Text Txt(Transform parent, string name, string text)
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(Transform parent, string name, Sprite sprite = null, float fill = 1)
    {
        var image = Obj(name, parent).AddComponent<Image>();
        // Without a sprite, a 40 by 40 blank one is made; fill defaults to 1, which is full.
        image.sprite = sprite ?? Art(40, 40);
        image.fillAmount = fill;
        return image;
    }

    /// <summary>
    /// Adds an Image with a 150 by 60 sprite and a Button; listeners are added in the order passed,
    /// and passing none is allowed.
    /// </summary>
    static Button Btn(Transform parent, string name, params UnityAction[] listeners)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>().sprite = Art(150, 60);
        var button = go.AddComponent<Button>();
        foreach (var listener in listeners)
            button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>
    /// A blank placeholder sprite of the given size (no art is shipped).
    /// </summary>
    static Sprite Art(int width, int height)
    {
        // A new texture of the given size, used whole as the sprite, with its pivot at the centre.
        return Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Sets a serialized field, private ones too, as the scene file would.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // Walks from the object's type through its base types because GetField does not return
        // private fields declared on a base type; the most derived match is set. No match throws
        // MissingFieldException, and a value of the wrong type makes SetValue throw.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
