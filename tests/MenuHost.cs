/*
 * Builds, in code, the objects the menu scenes and their UI-object scenes hold, and serves a fixed
 * news feed from this machine. The static constructor starts a loopback TCP server on a free port
 * that answers every connection with Feed as an HTTP 200 body, and points the http_proxy variables
 * at it so proxied plain-HTTP requests are served that string. Reset rebuilds the world per test
 * with a fresh temp save folder, resets services, creates the fader prefab and a one-match
 * practice tournament, and registers builders for the carousel, title, how-to-play, alert and
 * get-coins scenes. Each builder creates its objects inactive, fills their fields, then activates
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PlayFab;
using Facebook.Unity;
using QUAVITO;
using QUAVITO.Monetisation;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static Bullsi;
using Scene = Bullsi.Scene;

/// <summary>What the menu scenes (Title, Carousel, HowToPlay) and the UI objects the menus load hold,
/// built as their inspectors would; and a news server on this machine that the feed's host is
/// pointed at through the proxy variables.</summary>
static class MenuHost
{
    /// <summary>
    /// Read by the server on each request, so setting it changes what the next fetch of the feed
    /// returns; the default is an RSS channel with no items.
    /// </summary>
    public static string Feed = "<rss><channel></channel></rss>";
    /// <summary>
    /// Replaced each time the carousel scene is built, so it holds the last-built controller.
    /// </summary>
    public static CarouselController Carousel;
    /// <summary>
    /// Replaced by each Reset; every game item of the carousel points at it.
    /// </summary>
    public static TournamentConfig Tournament;

    /// <summary>
    /// A static constructor runs once, before MenuHost is first used, so one server and one proxy
    /// setting last for the whole process.
    /// </summary>
    static MenuHost()
    {
        // Port 0 lets the system choose a free loopback port, read back from LocalEndpoint once
        // the listener has started.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            // Connections are served one after another, each closed after its single reply.
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                {
                    // Request lines are skipped up to the blank line that ends the headers; any
                    // body is ignored, and every request, whatever its path, gets the feed.
                    while (reader.ReadLine().Length > 0) { }
                    byte[] body = Encoding.UTF8.GetBytes(Feed);
                    // Content-Length counts the UTF-8 bytes, not characters: a Feed holding "é" is
                    // one character but two bytes. With Connection: close the client also knows
                    // the reply ends when the socket closes.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    // Head and body go out as one write before the using blocks close the
                    // connection.
                    client.GetStream().Write(head.Concat(body).ToArray(), 0, head.Length + body.Length);
                }
            }
        });
        string proxy = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        // Both spellings are set, since HTTP clients differ in which one they read.
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
    }

    /// <summary>A fresh world: engine, services, saved data, the fader prefab and the scenes.</summary>
    public static void Reset()
    {
        Host.Reset();
        // A new folder named by a 32-hex-digit GUID under the temp path, so saved data from an
        // earlier test is never seen.
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "menus-" + Guid.NewGuid().ToString("N"));
        PlayFabStandIn.Reset();
        FBStandIn.Reset();
        PlayFabLoginManager.Init("MENUS");
        Prime31.GoogleIABStandIn.Reset();
        // The menus start with no current profile.
        ProfileManager.currentProfile = null;

        GameObject fader = Host.CreatePrefab("Prefabs/Scene Fader");
        fader.AddComponent<SceneFader>().animator = fader.AddComponent<Animator>();

        // One practice match named "Final", persisted as the local tournament and played in the
        // practice scene; all three game items share this config.
        Tournament = ScriptableObject.CreateInstance<TournamentConfig>();
        Tournament.persistenceIdentifier = Bullsi.Tournament.Local;
        Tournament.scene = Scene.Practice_Game;
        Tournament.matchConfigs = new[] { new MatchConfig { matchName = "Final", gameType = GameType.Practice } };

        Host.RegisterScene(Scene.Carousel.GetStringValue(), BuildCarousel);
        Host.RegisterScene(Scene.Title.GetStringValue(), BuildTitle);
        Host.RegisterScene(Scene.HowToPlay.GetStringValue(), BuildHowToPlay);
        foreach (Bullsi.Scene alert in new[] { Scene.UIObject_Login, Scene.UIObject_AlertBox, Scene.UIObject_WarningAlertBox, Scene.UIObject_RewardAlertBox })
            Host.RegisterScene(alert.GetStringValue(), () => BuildAlert(alert));
        Host.RegisterScene(Scene.UIObject_GetCoins.GetStringValue(), BuildGetCoins);
    }

    /// <summary>
    /// A null parent makes a root object; otherwise the child keeps zero local position and
    /// rotation under the parent.
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static Text Label(Object parent)
    {
        // A Component parent is resolved to its GameObject; any other Object is cast to
        // GameObject, and a null parent yields a root label.
        return Add<Text>(parent is Component ? ((Component)parent).gameObject : (GameObject)parent, "Label");
    }

    /// <summary>
    /// Panels are root objects with an Animator and a description label.
    /// </summary>
    static T Panel<T>(string name) where T : CarouselItemPanel
    {
        T panel = Add<T>(null, name);
        panel.gameObject.AddComponent<Animator>();
        panel.descriptionText = Label(panel);
        return panel;
    }

    /// <summary>
    /// Items are created inactive under their stage, titled with their menu item's name, each with
    /// a Padlock child; BuildCarousel activates them once the whole carousel is filled.
    /// </summary>
    static T Item<T>(CarouselStage stage, MenuItem id, CarouselItemPanel panel = null) where T : CarouselItem
    {
        var go = new GameObject(id.ToString());
        go.SetActive(false);
        go.transform.SetParent(stage.transform, false);
        T item = go.AddComponent<T>();
        item.menuItem = id;
        item.title = id.ToString();
        item.panel = panel;
        item.padlock = new GameObject("Padlock");
        item.padlock.transform.SetParent(go.transform, false);
        return item;
    }

    static void BuildCarousel()
    {
        var root = new GameObject("Carousel Controller");
        // The root stays inactive until every stage and item is wired.
        root.SetActive(false);
        Carousel = root.AddComponent<CarouselController>();
        root.AddComponent<CarouselConfigurator>();
        FeedChecker feed = Add<FeedChecker>(root, "Feed Checker");
        // Serialised as loading: the news card reads the feed's status before the checker starts
        feed.status = FeedCheckerStatus.Loading;
        OfflineIndicator offline = root.AddComponent<OfflineIndicator>();
        offline.offlineIndicator = new GameObject("Offline");

        CarouselTitle title = Add<CarouselTitle>(null, "Title");
        title.gameObject.AddComponent<CanvasGroup>();
        title.gameObject.AddComponent<Animator>();
        title.titleLabel = Label(title);
        title.subTitleLabel = Label(title);
        Carousel.title = title;
        Carousel.newButton = Add<NewIcon>(null, "New");
        Carousel.newButton.gameObject.AddComponent<CanvasGroup>();
        Carousel.newButton.countLabel = Label(Carousel.newButton);
        Carousel.carouselUI = new GameObject("Carousel UI");
        Add<CarouselUI>(Carousel.carouselUI, "Arrows").carouselController = Carousel;

        TournamentItemPanel tournamentPanel = Panel<TournamentItemPanel>("Tournament Panel");
        tournamentPanel.playButton = new GameObject("Play");
        tournamentPanel.resumeButton = new GameObject("Resume");
        tournamentPanel.restartButton = new GameObject("Restart");
        AppLinkCarouselItemPanel appPanel = Panel<AppLinkCarouselItemPanel>("App Panel");
        appPanel.buttonLabel = Label(appPanel);

        // Stage i is named after the eCarouselStageID whose value is i, so the Games and Player
        // ids set on folder items name stages in this array.
        var stages = new CarouselStage[5];
        for (int i = 0; i < stages.Length; i++)
            stages[i] = Add<CarouselStage>(root, ((eCarouselStageID)i).ToString());
        Carousel.carouselStages = stages;

        NewsCarouselItem news = Item<NewsCarouselItem>(stages[0], MenuItem.News);
        news.feedChecker = feed;
        news.titleLabel = Label(news);
        news.dateLabel = Label(news);
        news.bodyLabel = Label(news);
        news.newIcon = Add<Image>(news.gameObject, "News Icon");
        Item<FolderCarouselItem>(stages[0], MenuItem.Games).nextStageID = eCarouselStageID.Games;
        Item<FolderCarouselItem>(stages[0], MenuItem.GuestPlayerMenu).nextStageID = eCarouselStageID.Player;
        Item<FolderCarouselItem>(stages[0], MenuItem.ProPlayerMenu).nextStageID = eCarouselStageID.Player;
        Item<EmailCarouselItem>(stages[0], MenuItem.HelpEmail).emailAddress = "help@games-portal.example";
        AppLinkCarouselItem app = Item<AppLinkCarouselItem>(stages[0], MenuItem.StrikeApp, appPanel);
        app.bundleID = "com.veltelio.strike";
        app.appLink = "https://play.google.com/store/apps/details?id=com.veltelio.strike";
        Item<WebLinkCarouselItem>(stages[0], MenuItem.All4Games).webLink = "http://www.games-portal.example/darts";
        Item<CarouselItem>(stages[0], MenuItem.RemoveAdverts);

        stages[1].shouldRepeatChildren = false;
        // The DartsEditor pack and the Unknown item's product share the product id "gold".
        Item<CarouselItem>(stages[1], MenuItem.DartsEditor).gameObject.AddComponent<PackDetails>().productID = "gold";
        Item<CarouselItem>(stages[1], MenuItem.ProShop);
        Item<CarouselItem>(stages[1], MenuItem.GuestProfileCard);
        CarouselItem gold = Item<CarouselItem>(stages[1], MenuItem.Unknown);
        // Set after Item, this title replaces the enum name that Item gave it.
        gold.title = "Gold darts";
        gold.gameObject.AddComponent<ProductDetails>().productID = "gold";

        Item<CarouselItem>(stages[2], MenuItem.WonTrophyLocal);
        // The three game items share one panel and one tournament config.
        Item<GameCarouselItem>(stages[3], MenuItem.Practice, tournamentPanel).tournamentConfig = Tournament;
        Item<CarouselItem>(stages[3], MenuItem.HowToPlay);
        Item<GameCarouselItem>(stages[4], MenuItem.LocalTournament, tournamentPanel).tournamentConfig = Tournament;
        Item<GameCarouselItem>(stages[4], MenuItem.CountyTournament, tournamentPanel).tournamentConfig = Tournament;

        // Items activated while the root is still inactive stay inactive in the hierarchy, so they
        // start together with the controller when the root is activated.
        foreach (CarouselStage stage in stages)
            foreach (Transform child in stage.transform)
                child.gameObject.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// Screens are built inactive so BullsiUIController starts only after its clips and starting
    /// alpha are set.
    /// </summary>
    static BullsiUIController UIScreen(string name, float alpha)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // The starting alpha is 1 for a screen shown first and 0 for one that fades in later; the
        // title uses 1 for Main and 0 for Credits.
        go.AddComponent<CanvasGroup>().alpha = alpha;
        Animation animation = go.AddComponent<Animation>();
        BullsiUIController screen = go.AddComponent<BullsiUIController>();
        // Show fades the CanvasGroup from 0 to 1, and hide from 1 to 0.
        screen.showAnimation = Clip(animation, name + "_show", 0f, 1f);
        screen.hideAnimation = Clip(animation, name + "_hide", 1f, 0f);
        go.SetActive(true);
        return screen;
    }

    static AnimationClip Clip(Animation animation, string name, float from, float to)
    {
        // legacy must be true for a clip played by the legacy Animation component.
        var clip = new AnimationClip { name = name, legacy = true };
        // An empty path animates the CanvasGroup on the Animation's own object; m_Alpha is the
        // serialised alpha field, keyed over 0.25 s.
        clip.SetCurve("", typeof(CanvasGroup), "m_Alpha", new AnimationCurve(new Keyframe(0f, from), new Keyframe(0.25f, to)));
        animation.AddClip(clip, name);
        return clip;
    }

    static void BuildTitle()
    {
        var go = new GameObject("Title Controller");
        go.SetActive(false);
        TitleController title = go.AddComponent<TitleController>();
        title.mainUIController = UIScreen("Main", 1f);
        title.creditsUIController = UIScreen("Credits", 0f);
        go.SetActive(true);
    }

    static void BuildHowToPlay()
    {
        var go = new GameObject("How To Play");
        go.SetActive(false);
        HowToPlayController controller = go.AddComponent<HowToPlayController>();
        // The video player is a root object, not a child of the controller.
        controller.mediaPlayer = Add<MediaPlayerCtrl>(null, "Video");
        controller.mediaPlayer.m_strFileName = "how_to_play.mp4";
        controller.instructionAnimator = go.AddComponent<Animator>();
        controller.finishButton = Add<Button>(go, "Finish");
        go.SetActive(true);
    }

    static void BuildGetCoins()
    {
        var go = new GameObject("Get Coins");
        go.SetActive(false);
        GetCoinsController coins = go.AddComponent<GetCoinsController>();
        coins.busyLabel = Label(go);
        // Each busy panel is its label's own object, so showing or hiding the panel shows or hides
        // the label.
        coins.busyPanel = coins.busyLabel.gameObject;
        coins.purchaseBusyLabel = Label(go);
        coins.purchaseBusyPanel = coins.purchaseBusyLabel.gameObject;
        // The template cell is a child of the controller, while its banner is a separate root
        // object.
        coins.templatePurchaseCell = Add<GetCoinsCell>(go, "Cell");
        coins.templatePurchaseCell.banner = new GameObject("Banner");
        go.SetActive(true);
    }

    static void BuildAlert(Bullsi.Scene scene)
    {
        var go = new GameObject(scene.ToString());
        go.SetActive(false);
        // The reward alert scene gets a RewardAlertBox and every other alert a plain AlertBox,
        // both stored through the AlertBox type.
        AlertBox alert = scene == Scene.UIObject_RewardAlertBox ? go.AddComponent<RewardAlertBox>() : go.AddComponent<AlertBox>();
        alert.titleLabel = Label(go);
        alert.bodyLabel = Label(go);
        alert.warningLabel = Label(go);
        alert.primaryButtonLabel = Label(go);
        alert.secondaryButtonLabel = Label(go);
        // Each button is the object of its own label.
        alert.primaryButton = alert.primaryButtonLabel.gameObject;
        alert.secondaryButton = alert.secondaryButtonLabel.gameObject;
        // Only the reward box has a footer label.
        if (alert is RewardAlertBox) ((RewardAlertBox)alert).footerLabel = Label(go);
        go.SetActive(true);
    }
}
