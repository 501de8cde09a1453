using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using Prime31;
using QUAVITO;
using QUAVITO.Monetisation;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static Bullsi;
using Scene = Bullsi.Scene;
using Object = UnityEngine.Object;

public class CoinsTests
{
    /// <summary>
    /// Catalogue identifiers of the parts that the shop and editor tests put on sale.
    /// </summary>
    static readonly string England = DartFlight.England.GetCatalogueIdentifier();
    static readonly string Wales = DartFlight.Wales.GetCatalogueIdentifier();
    static readonly string ProBarrel = DartBarrel.ProBarrel1.GetCatalogueIdentifier();

    // The loading scene starts the services (ads, billing, the coins validator, Supersonic), then a guest logs in.
    static OnlineProfile StartAsGuest()
    {
        MenuHost.Reset();
        // The loading scene is built on demand, with its controller set to move on to the title
        // scene.
        Host.RegisterScene("Mobile_LoadingApp", () => new GameObject("Loading").AddComponent<LoadingAppController>().nextScene = Scene.Title);
        Host.RegisterScene(Scene.ProShop.GetStringValue(), BuildProShop);
        Host.RegisterScene(Scene.DartsEditor.GetStringValue(), BuildDartsEditor);
        // A prefab is created for the asset path of every flight, shaft and barrel. A part for
        // which this throws KeyNotFoundException gets no prefab, and the loop goes on.
        foreach (Enum part in Enum.GetValues(typeof(DartFlight)).Cast<Enum>().Concat(Enum.GetValues(typeof(DartShaft)).Cast<Enum>()).Concat(Enum.GetValues(typeof(DartBarrel)).Cast<Enum>()))
            try { Host.CreatePrefab(Part(part).AssetPath()); } catch (KeyNotFoundException) { }
        SceneManager.LoadScene("Mobile_LoadingApp");
        // Half a second lets the loading scene start its services before the login begins.
        Host.Step(0.5f);
        PlayFabLoginManager.LoginWithDeviceID();
        // Waits up to 2 seconds until the current profile is a PlayFab profile and the login
        // manager reports a login. The extra 0.2 seconds that follow let the profile settle.
        Assert.True(Host.RunUntil(() => ProfileManager.currentProfile is PlayFabProfile && PlayFabLoginManager.IsLoggedIn, 2f));
        Host.Step(0.2f);
        return (OnlineProfile)ProfileManager.currentProfile;
    }

    /// <summary>
    /// Sets exactly one member of the union, chosen by the enum's type; any part that is neither a
    /// flight nor a shaft is taken as a barrel.
    /// </summary>
    static DartComponent.DiscriminatedUnion Part(Enum part)
    {
        var du = new DartComponent.DiscriminatedUnion();
        if (part is DartFlight) du.Flight = (DartFlight)part;
        else if (part is DartShaft) du.Shaft = (DartShaft)part;
        else du.Barrel = (DartBarrel)part;
        return du;
    }

    /// <summary>
    /// Polls every frame for up to 5 seconds, and fails the test if no such object ever appears.
    /// </summary>
    static T Find<T>() where T : Object
    {
        T found = null;
        Assert.True(Host.RunUntil(() => (found = Object.FindObjectOfType<T>()) != null, 5f));
        return found;
    }

    // Waits for the reward alert, dismisses it and answers its footer.
    static string Reward()
    {
        RewardAlertBox alert = Find<RewardAlertBox>();
        // A short step lets the alert fill in its footer before it is read. Button 0 then
        // dismisses it.
        Host.Step(0.05f);
        string footer = alert.footerLabel.text;
        alert.ButtonPushed(0);
        Host.Step(0.1f);
        return footer;
    }

    static int Balance(OnlineProfile player)
    {
        // The balance is fetched from the server again, and 0.2 seconds are given for the answer
        // to arrive.
        player.RefreshBalance();
        Host.Step(0.2f);
        return player.coins;
    }

    static CoinBank Bank(GameObject parent)
    {
        // The bank sits on an Animator object, because its visibility is read from the Animator's
        // IsVisible flag.
        CoinBank bank = MenuHost.Add<Animator>(parent, "Coin Bank").gameObject.AddComponent<CoinBank>();
        bank.amountLabel = MenuHost.Add<Text>(bank.gameObject, "Amount");
        return bank;
    }

    static NewIcon Icon(GameObject parent)
    {
        NewIcon icon = MenuHost.Add<NewIcon>(parent, "New");
        icon.gameObject.AddComponent<CanvasGroup>();
        icon.countLabel = MenuHost.Add<Text>(icon.gameObject, "Count");
        return icon;
    }

    // The shop activates its copies of a template; the editor's templates are active in the scene.
    static GameObject Template(CarouselItemPanel panel)
    {
        var go = new GameObject("Template");
        // A shop template (with a panel) starts inactive, because the shop activates its copies.
        // An editor template (panel null) is active in the scene.
        go.SetActive(panel == null);
        CarouselItem item = go.AddComponent<CarouselItem>();
        item.panel = panel;
        item.nameLabel = MenuHost.Add<Text>(go, "Name");
        new GameObject("Animator Object").transform.SetParent(go.transform, false);
        return go;
    }

    static GameObject Animated(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        return go;
    }

    static void BuildProShop()
    {
        var root = new GameObject("Pro Shop");
        // The root is built inactive and activated last, so the controller wakes only once all its
        // fields are wired.
        root.SetActive(false);
        ProShopController shop = root.AddComponent<ProShopController>();
        MenuHost.Add<Camera>(null, "Main Camera").tag = "MainCamera";
        shop.flightsCarousel = MenuHost.Add<CarouselStage>(root, "Flights");
        shop.shaftsCarousel = MenuHost.Add<CarouselStage>(root, "Shafts");
        shop.barrelsCarousel = MenuHost.Add<CarouselStage>(root, "Barrels");
        ProShopCarouselItemPanel panel = MenuHost.Add<ProShopCarouselItemPanel>(null, "Panel");
        panel.gameObject.AddComponent<Animator>();
        panel.titleLabel = MenuHost.Add<Text>(panel.gameObject, "Title");
        panel.priceLabel = MenuHost.Add<Text>(panel.gameObject, "Price");
        shop.flightTemplateItem = Template(panel);
        shop.shaftTemplateItem = Template(panel);
        shop.barrelTemplateItem = Template(panel);
        // Three folder buttons, each with a Button, a NewIcon and a child tagged SoldOutBadge.
        shop.folderButtons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject button = shop.folderButtons[i] = Animated("Folder " + i);
            button.AddComponent<Button>();
            Icon(button);
            new GameObject("Sold Out") { tag = "SoldOutBadge" }.transform.SetParent(button.transform, false);
        }
        shop.loadingScreen = Animated("Loading");
        shop.purchasingScreen = Animated("Purchasing");
        shop.outOfStockBanner = new GameObject("Out Of Stock");
        shop.coinBank = Bank(root);
        root.SetActive(true);
    }

    static void BuildDartsEditor()
    {
        var root = new GameObject("Darts Editor");
        // Built inactive for the same reason as the shop, and activated once wired.
        root.SetActive(false);
        DartsEditorController editor = root.AddComponent<DartsEditorController>();
        editor.flightsCarousel = MenuHost.Add<CarouselStage>(root, "Flights");
        editor.shaftsCarousel = MenuHost.Add<CarouselStage>(root, "Shafts");
        editor.barrelsCarousel = MenuHost.Add<CarouselStage>(root, "Barrels");
        editor.flightTemplateItem = Template(null);
        editor.shaftTemplateItem = Template(null);
        editor.barrelTemplateItem = Template(null);
        editor.newButton = Icon(root);
        editor.saveButton = MenuHost.Add<Button>(root, "Save");
        root.SetActive(true);
    }

    static void Buy(string itemId, int price)
    {
        // A throwaway purchasable is used to buy one item. The test waits up to 2 seconds for the
        // success callback, and no failure callback is given.
        PlayFabPurchasable item = new GameObject("Item").AddComponent<PlayFabPurchasable>();
        item.Identifier = itemId;
        item.Price = price;
        bool bought = false;
        item.Purchase(() => bought = true, null);
        Assert.True(Host.RunUntil(() => bought, 2f));
    }

    [Fact]
    public void ARewardedVideoFromGetCoinsIsValidatedByTheServerAndRaisesTheBalance()
    {
        OnlineProfile player = StartAsGuest();
        CoinBank bank = Bank(null);
        Host.Step(0.1f);
        // A logged-in player's balance is shown, so the bank's Animator has IsVisible set.
        Assert.True(bank.GetComponent<Animator>().GetBool("IsVisible")); // a player's balance shows
        bank.ButtonPushed();
        GetCoinsController getCoins = Find<GetCoinsController>();

        getCoins.RewardedVideoCellPushed();
        // The rewarded video pays 10 coins once the server validates it, and the bank shows the
        // new total of 10.
        Assert.Equal("+10", Reward());
        Assert.Equal("10", bank.amountLabel.text);
        Animator fader = Object.FindObjectOfType<SceneFader>().animator;
        Assert.True(Host.RunUntil(() => fader.GetCurrentAnimatorStateInfo(0).IsName("screen_fading_in"), 1f));

        // An offer wall that fails to show fades the screen back in
        Environment.SetEnvironmentVariable("SUPERSONIC_STANDIN_OFFERWALL_FAIL", "1");
        getCoins.OfferWallCellPushed();
        Assert.True(fader.GetCurrentAnimatorStateInfo(0).IsName("screen_fading_out"));
        Host.Step(0.6f);
        Environment.SetEnvironmentVariable("SUPERSONIC_STANDIN_OFFERWALL_FAIL", null);
        Assert.True(Host.RunUntil(() => fader.GetCurrentAnimatorStateInfo(0).IsName("screen_fading_in"), 2f));

        // Back in the app, Get Coins fetches what was credited meanwhile and the bank shows it
        PlayFabStandIn.AddVirtualCurrency(5);
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Host.Step(0.2f);
        Assert.Equal(15, player.coins);
        Assert.Equal("15", bank.amountLabel.text);
    }

    [Fact]
    public void ARefusedTicketIsRetriedThenDroppedWithoutStoppingTheQueue()
    {
        OnlineProfile player = StartAsGuest();
        // Rewarded-video validation is refused for 2.5 seconds and then allowed, so a retry still
        // pays the 10 coins.
        PlayFabStandIn.FailCloudScript(PlayFabCoinsValidator.validateRewardedVideoPrize_FunctionName, "Refused");
        PlayFabCoinsValidator.ValidateRewardedVideoCoins("CO", 10);
        Host.Step(2.5f);
        PlayFabStandIn.FailCloudScript(PlayFabCoinsValidator.validateRewardedVideoPrize_FunctionName, null);
        Assert.Equal("+10", Reward());

        // Refused on every attempt: dropped, and the next ticket still goes through
        PlayFabStandIn.FailCloudScript(PlayFabCoinsValidator.validateOfferWallPrize_FunctionName, "Refused");
        PlayFabCoinsValidator.ValidateOfferWallCoins("CO", 7);
        Host.Step(7f);
        PlayFabStandIn.FailCloudScript(PlayFabCoinsValidator.validateOfferWallPrize_FunctionName, null);
        PlayFabCoinsValidator.ValidateOfferWallCoins("CO", 3);
        Assert.Equal("+3", Reward());
        Host.Step(3f);
        Assert.True(Object.FindObjectOfType<RewardAlertBox>() == null);
        Assert.Equal(13, Balance(player));
    }

    static string[] Listed(CarouselStage stage)
    {
        // Catalogue identifiers of a carousel's items, in carousel order.
        return stage.Children.Select(c => c.GetComponent<Purchasable>().Identifier).ToArray();
    }

    [Fact]
    public void TheShopListsUnownedPartsAndSellsThemForCoinsOrOpensGetCoins()
    {
        OnlineProfile player = StartAsGuest();
        PlayFabStandIn.AddCatalogItem("DartComponents", England, "England", 60);
        PlayFabStandIn.AddCatalogItem("DartComponents", Wales, "Wales", 20);
        PlayFabStandIn.AddCatalogItem("DartComponents", ProBarrel, "Pro Barrel", 80);
        // The player owns none of the three items and has 120 coins. The flight and barrel rows
        // list the unowned items, and the shaft row is empty because the catalogue has no shafts.
        PlayFabStandIn.AddVirtualCurrency(120);
        SceneManager.LoadScene(Scene.ProShop.GetStringValue());
        ProShopController shop = Find<ProShopController>();
        Assert.True(Host.RunUntil(() => shop.flightsCarousel.Children.Length > 0 && player.coins == 120, 2f));
        Assert.Equal(new[] { England, Wales }, Listed(shop.flightsCarousel));
        Assert.Empty(shop.shaftsCarousel.Children);
        Assert.Equal(new[] { ProBarrel }, Listed(shop.barrelsCarousel));

        // The row flicked back past its first item, and its folder button tapped while it still moves: the new item
        CarouselStage flights = shop.flightsCarousel;
        flights.InputBegan(Vector3.zero);
        Host.Step(0.02f);
        // A drag of 600 pixels in 0.02 seconds flicks the row past its first item. Folder button 0
        // is then pressed while the row still moves, and the wait checks that the selection
        // settles on Children[1].
        flights.InputMoved(Vector3.zero, new Vector3(600f, 0f, 0f), 0.02f);
        flights.InputEnded(Vector3.zero);
        Host.Step(0.1f);
        shop.FolderButtonPushed(shop.folderButtons[0]);
        Assert.True(Host.RunUntil(() => flights.SelectedChild == flights.Children[1], 2f));

        // The last of a row bought: the purchasing screen closes and the row's other item is selected
        shop.flightsCarousel.SelectChild(1, false);
        Host.Step(0.1f);
        shop.PurchaseButtonPressed();
        Host.Step(0.5f);
        Assert.True(shop.purchasingScreen.GetComponent<Animator>().GetBool("Hide"));

        shop.PurchaseButtonPressed();
        Assert.True(Host.RunUntil(() => shop.flightsCarousel.Children.Length == 0, 2f));
        Host.Step(0.2f);
        Assert.Equal(40, player.coins);
        Assert.True(player.inventory.ownsItemId(England));

        // The barrel is in focus now and costs more than is left
        shop.PurchaseButtonPressed();
        Find<GetCoinsController>();
        Assert.Equal(40, Balance(player));
        Assert.False(player.inventory.ownsItemId(ProBarrel));
        Assert.Equal(new[] { ProBarrel }, Listed(shop.barrelsCarousel));
    }

    [Fact]
    public void TheEditorListsOwnedPartsAndSavesTheChosenDartOnline()
    {
        OnlineProfile player = StartAsGuest();
        PlayFabStandIn.AddCatalogItem("DartComponents", England, "England", 60);
        // The player is given exactly England's price and buys it, ending at 0 coins.
        PlayFabStandIn.AddVirtualCurrency(60);
        Buy(England, 60);
        SceneManager.LoadScene(Scene.DartsEditor.GetStringValue());
        DartsEditorController editor = Find<DartsEditorController>();
        Host.Step(0.1f);
        DartFlight[] flights = editor.flightsCarousel.Children.Select(c => c.GetComponent<DartComponent.Flight>().flight).ToArray();
        // The owned England flight is listed ahead of the five standard flights. The shaft and
        // barrel rows hold 5 and 6 parts.
        Assert.Equal(new[] { DartFlight.England, DartFlight.StandardBlue, DartFlight.StandardRed, DartFlight.StandardGreen,
            DartFlight.StandardPurple, DartFlight.StandardYellow }, flights);
        Assert.Equal(5, editor.shaftsCarousel.Children.Length);
        Assert.Equal(6, editor.barrelsCarousel.Children.Length);

        editor.flightsCarousel.SelectChild(0, false);
        editor.shaftsCarousel.SelectChild(1, false);
        editor.barrelsCarousel.SelectChild(2, false);
        DartShaft shaft = editor.shaftsCarousel.SelectedChild.GetComponent<DartComponent.Shaft>().shaft;
        DartBarrel barrel = editor.barrelsCarousel.SelectedChild.GetComponent<DartComponent.Barrel>().barrel;
        // Saving updates the profile's first dart at once and then loads the carousel scene.
        editor.SaveButtonPushed();
        Assert.Equal(DartFlight.England, player.darts[0].flight);
        Assert.True(Host.RunUntil(() => Host.SceneLoads.Last() == Scene.Carousel.GetStringValue(), 2f));

        // A new profile for the same membership downloads the user data and must find only the
        // saved dart, which shows that the dart reached the server.
        var fresh = new PlayFabProfile(player.membershipId, LoginType.Guest);
        fresh.DownloadPlayFabUserInfo();
        Host.Step(0.2f);
        Assert.Single(fresh.darts);
        Assert.Equal(new DartConfig { flight = DartFlight.England, shaft = shaft, barrel = barrel }, fresh.darts[0]);
    }

    [Fact]
    public void InterstitialsWaitForTheFirstLaunchDelayThenShowAndCloseBetweenLegs()
    {
        StartAsGuest();
        Host.Step(0.5f);
        Assert.True(AdmobController.IsInterstitialAdsEnabled);
        // Just after launch, interstitials are enabled but not yet ready. A show request then
        // calls its callback at once without showing anything.
        Assert.False(AdmobController.IsReadyToShowInterstitialAdvert());
        bool finished = false;
        AdmobController.ShowInterstitialAd(() => finished = true);
        Assert.True(finished && !AdmobController.IsShowingInterstitialAd());

        // 36 hours on, as Umpire's advert break between legs: game time stops until the advert closes
        PlayerPrefs.SetString("InterstitialAdDisplayDate", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
        Assert.True(AdmobController.IsReadyToShowInterstitialAdvert());
        Time.timeScale = 0f;
        finished = false;
        // The callback restores the time scale, so the test checks that game time resumes only
        // when the advert closes.
        AdmobController.ShowInterstitialAd(() => { finished = true; Time.timeScale = 1f; });
        Assert.True(AdmobController.IsShowingInterstitialAd());
        Assert.True(Host.RunUntil(() => finished, 3f));
        Assert.False(AdmobController.IsShowingInterstitialAd());
        Assert.Equal(1f, Time.timeScale);
        // The next one waits five minutes
        Host.Step(0.5f);
        // Half a second after an advert has closed, no new interstitial is ready.
        Assert.False(AdmobController.IsReadyToShowInterstitialAdvert());
    }

    [Fact]
    public void RemoveAdvertsStaysUnpaidUntilBillingReportsThePurchaseThenAdsTurnOff()
    {
        StartAsGuest();
        SceneManager.LoadScene(Scene.Carousel.GetStringValue());
        Host.Step(0.2f);
        var screen = MenuHost.Add<Canvas>(null, "Canvas").gameObject.AddComponent<RectTransform>();
        screen.sizeDelta = new Vector2(1080, 1920);
        AdmobBannerLayoutAdjuster adjuster = MenuHost.Add<AdmobBannerLayoutAdjuster>(screen.gameObject, "Content");
        RectTransform content = adjuster.gameObject.AddComponent<RectTransform>();
        Host.Step(0.1f);
        Assert.True(content.rect.height < screen.rect.height); // room for the banner at the bottom

        // Billing does not report this first purchase, so Remove Ads stays unpaid and both kinds
        // of advert stay on.
        MenuHost.Carousel.PurchaseButtonPushed();
        Host.Step(0.2f);
        Assert.False(InAppPurchaseManager.IsProductPurchased(InAppPurchaseManager.RemoveAds_ProductID));
        Assert.True(AdmobController.IsBannerAdsEnabled && AdmobController.IsInterstitialAdsEnabled);

        GoogleIABStandIn.CompleteNextPurchase(true);
        MenuHost.Carousel.PurchaseButtonPushed();
        Host.Step(0.1f);
        Assert.True(InAppPurchaseManager.IsProductPurchased(InAppPurchaseManager.RemoveAds_ProductID));
        Assert.False(AdmobController.IsBannerAdsEnabled || AdmobController.IsInterstitialAdsEnabled);
        Assert.Equal(screen.rect, content.rect);
    }
}
