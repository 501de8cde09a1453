/*
 * Runs a shop scene where unowned dart barrels, shafts and flights sit on stacked carousels and
 * the camera slides between them. Start fetches the PlayFab catalogue once per app run and keeps
 * it in a static cache, then builds carousel items for parts that are for sale, not yet owned and
 * listed in the catalogue. Carousel delegates and folder buttons decide which stage is focused and
 * which item fills the info panel. A successful purchase removes the bought item and moves focus
 * to what remains. Items the player has viewed are saved to PlayerPrefs as JSON.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

public class ProShopController : MonoBehaviour
{
    #region Unity

    /// <summary>
    /// Collects the stages from child objects; their order must match folderButtons, because the
    /// same index is used for both. An index of -1 means no stage has focus yet.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        carouselStages = gameObject.GetComponentsInChildren<CarouselStage>();
        currentStageIndex = -1;
    }

    void Start()
    {
        // Every overlay and item panel starts hidden; ShowUI reactivates only the panel of the
        // focused item.
        loadingScreen.SetActive(false);
        purchasingScreen.SetActive(false);
        outOfStockBanner.SetActive(false);

        CarouselItemPanel[] panels = GameObject.FindObjectsOfType<CarouselItemPanel>();
        foreach (CarouselItemPanel panel in panels)
            panel.gameObject.SetActive(false);

        // Must exist before SetupCarousels, because with a cached catalogue the carousels load at
        // once and ConfigureUIWithItem marks items as seen.
        seenItems = new SeenItems();

        SetupCarousels();

        // The cast yields null for a profile that is not online, so only online profiles refresh
        // their coin balance.
        OnlineProfile olProfile = ProfileManager.currentProfile as OnlineProfile;
        if (olProfile != null)
            olProfile.RefreshBalance();

        QUAVITO.SceneFader.FadeIn(0.0f);
    }

    #endregion

    #region Positioning

    /// <summary>
    /// Shared by LayoutCarousels and ShowCarousel, so stage n sits at y = n * 15 and the camera
    /// targets the same height, e.g. stage 2 at y = 30.
    /// </summary>
    private const float CarouselYSpacing = 15.0f;

    private float targetYPos;
    /// <summary>
    /// Velocity that SmoothDamp carries from frame to frame; it must persist between calls for the
    /// easing to stay smooth.
    /// </summary>
    private float targetYPosVel;

    /// <summary>
    /// Eases the camera's height toward targetYPos over about 0.25 seconds and leaves x and z
    /// untouched.
    /// </summary>
    void Update()
    {
        if (targetYPos != Camera.main.transform.position.y)
        {
            Vector3 camPos = Camera.main.transform.position;
            camPos.y = Mathf.SmoothDamp(Camera.main.transform.position.y, targetYPos, ref targetYPosVel, 0.25f);
            Camera.main.transform.position = camPos;
        }
    }

    #endregion

    #region Catalogue

    private CarouselStage[] carouselStages;
    public CarouselStage barrelsCarousel;
    public CarouselStage shaftsCarousel;
    public CarouselStage flightsCarousel;

    public GameObject barrelTemplateItem;
    public GameObject shaftTemplateItem;
    public GameObject flightTemplateItem;

    public CoinBank coinBank;

    private int currentStageIndex;
    private bool carouselsLoaded = false;
    /// <summary>
    /// Static so the catalogue outlives this scene; reopening the shop in the same run skips the
    /// download and the loading screen.
    /// </summary>
    static private List<CatalogItem> downloadedCatalogue;

    /// <summary>
    /// When the app resumes from pause, refreshes an online profile's balance, since coins may have
    /// changed meanwhile.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            OnlineProfile olProfile = ProfileManager.currentProfile as OnlineProfile;
            if (olProfile != null)
                olProfile.RefreshBalance();
        }
    }

    /// <summary>
    /// Registers for selection and scroll events from every stage, then loads the carousels from
    /// the cache or from a fresh download. If the download fails, the back button is triggered to
    /// leave the shop.
    /// </summary>
    void SetupCarousels()
    {
        foreach (CarouselStage carousel in carouselStages)
        {
            carousel.childSelectedDelegate += CarouselChildSelected;
            carousel.begunScrollingDelegate += CarouselBegunScrolling;
        }

        if (downloadedCatalogue != null)
        {
            LoadCarousels();
            loadingScreen.GetComponent<Animator>().SetTrigger("Hide");
        }
        else
        {
            loadingScreen.SetActive(true);
            // Both callbacks run later. The success path caches the items before loading, so later
            // visits use the cache.
            PlayFabPurchasable.DownloadCatalogue(
                (List<CatalogItem> items) =>
                {
                    downloadedCatalogue = items;

                    LoadCarousels();
                    loadingScreen.GetComponent<Animator>().SetTrigger("Hide");
                },
                (string errorMessage) =>
                {
                    Debug.Log("DownloadCatalogue failed: " + errorMessage);
                    backButton.BackButtonPushed();
                }
            );
        }
    }

    /// <summary>
    /// Builds one list per part type with the same filter. A part is skipped if it is not for sale,
    /// is already in the profile inventory, or has no catalogue entry with the same identifier. The
    /// price shown is the catalogue's "CO" currency amount.
    /// </summary>
    void LoadCarousels()
    {
        Profile profile = ProfileManager.currentProfile;

        // Barrels

        List<DartComponent.DiscriminatedUnion> barrelsToDisplay = new List<DartComponent.DiscriminatedUnion>();
        foreach (Bullsi.DartBarrel barrel in System.Enum.GetValues(typeof(Bullsi.DartBarrel)))
        {
            string barrelIdentifier = barrel.GetCatalogueIdentifier();

            if (!barrel.isForSale()) continue;

            if (profile.inventory.ownsItemId(barrelIdentifier)) continue;

            CatalogItem catItem = downloadedCatalogue.Find(((CatalogItem ci) => ci.ItemId == barrelIdentifier));
            if (catItem == null) continue;

            DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion();
            du.Barrel = barrel;
            du.onlinePrice = (int)catItem.VirtualCurrencyPrices["CO"];
            barrelsToDisplay.Add(du);
        }

        // Shafts

        List<DartComponent.DiscriminatedUnion> shaftsToDisplay = new List<DartComponent.DiscriminatedUnion>();
        foreach (Bullsi.DartShaft shaft in System.Enum.GetValues(typeof(Bullsi.DartShaft)))
        {
            string shaftIdentifier = shaft.GetCatalogueIdentifier();

            if (!shaft.isForSale()) continue;

            if (profile.inventory.ownsItemId(shaftIdentifier)) continue;

            CatalogItem catItem = downloadedCatalogue.Find(((CatalogItem ci) => ci.ItemId == shaftIdentifier));
            if (catItem == null) continue;

            DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion();
            du.Shaft = shaft;
            du.onlinePrice = (int)catItem.VirtualCurrencyPrices["CO"];
            shaftsToDisplay.Add(du);
        }

        // Flights

        List<DartComponent.DiscriminatedUnion> flightsToDisplay = new List<DartComponent.DiscriminatedUnion>();
        foreach (Bullsi.DartFlight flight in System.Enum.GetValues(typeof(Bullsi.DartFlight)))
        {
            string flightIdentifier = flight.GetCatalogueIdentifier();

            if (!flight.isForSale()) continue;

            if (profile.inventory.ownsItemId(flightIdentifier)) continue;

            CatalogItem catItem = downloadedCatalogue.Find(((CatalogItem ci) => ci.ItemId == flightIdentifier));
            if (catItem == null) continue;

            DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion();
            du.Flight = flight;
            du.onlinePrice = (int)catItem.VirtualCurrencyPrices["CO"];
            flightsToDisplay.Add(du);
        }

        // Each carousel is filled by cloning its template, so the templates are destroyed only
        // after all three lists are built. That makes this method single-use for each scene
        // instance.
        LoadCarousel(flightsCarousel, flightsToDisplay.ToArray(), flightTemplateItem);
        LoadCarousel(shaftsCarousel, shaftsToDisplay.ToArray(), shaftTemplateItem);
        LoadCarousel(barrelsCarousel, barrelsToDisplay.ToArray(), barrelTemplateItem);

        Destroy(flightTemplateItem);
        Destroy(shaftTemplateItem);
        Destroy(barrelTemplateItem);

        // Positions and activates the stages before focus is chosen, so ShowCarousel's camera
        // target lines up with a stage.
        LayoutCarousels();

        carouselsLoaded = true;
        ConfigureSceneWithFirstValidCarousel();
    }

    /// <summary>
    /// For each part, loads its prefab from Resources and skips any that is missing. It places a
    /// copy inside a clone of the template, under the template's "Animator Object" child, reset to
    /// the origin and turned -90 degrees about x. The item takes its localised name as title and
    /// gets a PlayFabPurchasable with its identifier and price.
    /// </summary>
    void LoadCarousel(CarouselStage carousel, DartComponent.DiscriminatedUnion[] dartComponents, GameObject templateContainer)
    {
        foreach (DartComponent.DiscriminatedUnion dUnion in dartComponents)
        {
            string assetPath = dUnion.AssetPath();

            GameObject originalGObject = Resources.Load(assetPath, typeof(GameObject)) as GameObject;
            if (originalGObject == null)
            {
                Debug.Log("Failed to load item asset at Path = " + assetPath);
                continue;
            }

            GameObject itemObject = GameObject.Instantiate(originalGObject);
            itemObject.name = originalGObject.name;

            GameObject item = GameObject.Instantiate(templateContainer);
            // The name is set before the item is parented, so childCount is the count before
            // adding. On an empty carousel the first item is "Item 0".
            item.name = "Item " + carousel.transform.childCount;
            item.SetActive(true);

            itemObject.transform.parent = item.transform.FindChild("Animator Object");
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localRotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
            itemObject.transform.localScale = Vector3.one;

            CarouselItem citem = item.GetComponent<CarouselItem>();
            itemObject.name = citem.nameLabel.GetLocalisedStringForKey(dUnion.GetStringValue());
            citem.title = itemObject.name;
            citem.transform.parent = carousel.transform;

            PlayFabPurchasable pfPurchasable = citem.gameObject.AddComponent<PlayFabPurchasable>();
            pfPurchasable.Identifier = dUnion.GetCatalogueIdentifier();
            pfPurchasable.Price = dUnion.GetPrice();

            citem.ShowNewBadge(false);
        }
        Resources.UnloadUnusedAssets();
        // Children repeat only when there are more than four: five items repeat, four do not.
        carousel.shouldRepeatChildren = carousel.transform.childCount > 4;
    }

    void LayoutCarousels()
    {
        // Stages are placed in array order at y = 0, 15, 30 and so on, matching the camera targets
        // set in ShowCarousel.
        float yPos = 0.0f;
        foreach (CarouselStage carousel in carouselStages)
        {
            carousel.gameObject.SetActive(true);
            carousel.gameObject.transform.position = new Vector3(0, yPos, 0);
            yPos += CarouselYSpacing;
        }
    }

    private CarouselStage CurrentStage
    {
        get
        {
            // Null before any stage is shown, so the delegate handlers ignore every event until a
            // stage is focused.
            if (currentStageIndex == -1) return null;
            return carouselStages[currentStageIndex];
        }
    }

    /// <summary>
    /// Hides the current panel and moves the "In Focus" animator flag from the old folder button to
    /// the new one. It then sets the camera target, e.g. index 1 gives y = 15. Without animation
    /// the camera jumps there directly, so Update has nothing left to ease.
    /// </summary>
    void ShowCarousel(int carouselIndex, bool animated)
    {
        HideUI();

        if (currentStageIndex >= 0)
            folderButtons[currentStageIndex].GetComponent<Animator>().SetBool("In Focus", false);

        currentStageIndex = carouselIndex;

        folderButtons[carouselIndex].GetComponent<Animator>().SetBool("In Focus", true);

        targetYPos = carouselIndex * CarouselYSpacing;
        if (!animated)
        {
            Vector3 camPos = Camera.main.transform.position;
            camPos.y = targetYPos;
            Camera.main.transform.position = camPos;
        }

        // Must follow the change to currentStageIndex, because CarouselGainedFocus ignores any
        // stage that is not current.
        CarouselGainedFocus(CurrentStage);
    }

    /// <summary>
    /// Shows the first stage that has items, without animation. If every stage is empty, a null
    /// item refreshes the badges and the out-of-stock banner and clears the panel, so ShowUI shows
    /// nothing.
    /// </summary>
    void ConfigureSceneWithFirstValidCarousel()
    {
        for (int n = 0; n < carouselStages.Length; n++)
        {
            CarouselStage carousel = carouselStages[n];
            if (carousel.Children.Length > 0)
            {
                ShowCarousel(n, false);
                return;
            }
        }

        ConfigureUIWithItem(null);
        ShowUI();
    }

    void CarouselGainedFocus(CarouselStage stage)
    {
        if (stage != CurrentStage) return;

        ConfigureSkyBoxForStage(stage);
        // A focused stage with no selected child leaves the panel hidden, because ShowCarousel has
        // already hidden it.
        if (stage.SelectedChild != null)
        {
            ConfigureUIWithItem(stage.SelectedChild.GetComponent<CarouselItem>());
            ShowUI();
        }
    }

    void CarouselBegunScrolling(CarouselStage stage)
    {
        // Scrolling hides the panel. It returns when CarouselChildSelected reports the newly
        // selected item.
        if (stage != CurrentStage) return;

        HideUI();
    }

    void CarouselChildSelected(CarouselStage stage, GameObject child, int itemIndex)
    {
        if (stage != CurrentStage) return;

        CarouselItem item = child.GetComponent<CarouselItem>();
        ConfigureUIWithItem(item);
        ShowUI();
    }

    void ConfigureSkyBoxForStage(CarouselStage stage)
    {
        TileSkyBoxConfig skyBoxConfig = stage.GetComponent<TileSkyBoxConfig>();
        if (skyBoxConfig != null)
            skybox.Configure(skyBoxConfig);
    }
    /// <summary>
    /// For each folder button, sets the new-item count and the sold-out badge. A button whose stage
    /// has no items shows the badge and has its Button component disabled, so it cannot be pressed.
    /// </summary>
    void ConfigureFolderButtons()
    {
        for (int n = 0; n < folderButtons.Length; n++)
        {
            GameObject button = folderButtons[n];
            NewIcon newIcon = button.GetComponentInChildren<NewIcon>();
            int numberNewItems = 0;
            newIcon.Configure(numberNewItems);

            GameObject soldOutBadge = button.FindChildWithTag("SoldOutBadge");
            int numberItemsInStage = carouselStages[n].Children.Length;
            bool outOfStock = (numberItemsInStage == 0);
            soldOutBadge.SetActive(outOfStock);

            button.GetComponent<Button>().enabled = !outOfStock;
        }
    }

    void ConfigureOutOfStockBanner()
    {
        // The banner appears only when every stage is empty; a single stage with items hides it.
        bool outOfStock = true;
        foreach (CarouselStage carousel in carouselStages)
        {
            if (carousel.Children.Length > 0)
                outOfStock = false;
        }

        outOfStockBanner.SetActive(outOfStock);
    }
    /// <summary>
    /// Refreshes the folder badges and the banner on every call. A real item is marked seen, which
    /// saves it to PlayerPrefs, and loses its new badge. Its panel becomes currentPanel only if it
    /// is a ProShopCarouselItemPanel; otherwise currentPanel is null.
    /// </summary>
    void ConfigureUIWithItem(CarouselItem item)
    {
        ConfigureFolderButtons();
        ConfigureOutOfStockBanner();

        if (item != null)
        {
            Purchasable purchasable = item.GetComponent<Purchasable>();
            seenItems.SetSeen(purchasable.Identifier);
            item.ShowNewBadge(false);

            currentPanel = item.Panel() as ProShopCarouselItemPanel;
            if (currentPanel != null)
                currentPanel.ConfigureWithItem(item, purchasable);
        }
        else
            currentPanel = null;
    }

    void ShowUI()
    {
        if (currentPanel != null)
        {
            // The panel is activated before Show because Start deactivated every item panel.
            currentPanel.gameObject.SetActive(true);
            currentPanel.Show();
        }
    }

    void HideUI()
    {
        if (currentPanel != null)
            currentPanel.Hide();
    }

    void ShowPurchasingScreen()
    {
        // The first display only activates the screen; later displays replay the "Show" trigger on
        // the object that is already active.
        if (!purchasingScreen.activeSelf)
            purchasingScreen.SetActive(true);
        else
            purchasingScreen.GetComponent<Animator>().SetTrigger("Show");
    }

    void HidePurchasingScreen()
    {
        // Does nothing if the screen was never shown, so the "Hide" trigger is not fired on an
        // inactive animator.
        if (!purchasingScreen.activeSelf) return;
        purchasingScreen.GetComponent<Animator>().SetTrigger("Hide");
    }

    /// <summary>
    /// Finds the pressed button's index. A different stage is brought into view with animation.
    /// Pressing the current stage's button again selects the nearest item whose identifier is not
    /// yet in seenItems.
    /// </summary>
    public void FolderButtonPushed(GameObject button)
    {
        for (int n = 0; n < folderButtons.Length; n++)
        {
            if (folderButtons[n] == button)
            {
                if (currentStageIndex != n)
                    ShowCarousel(n, true);
                else
                {
                    CurrentStage.SelectNearestChildByFunction((GameObject item, int idx) =>
                    {
                        Purchasable purchasable = item.GetComponent<Purchasable>();
                        bool seen = seenItems.isSeen(purchasable.Identifier);
                        return !seen;
                    }, true);                    
                }
                break;
            }
        }
    }

    public void PurchaseButtonPressed()
    {
        // Assumes an item panel is showing and the profile is an online one.
        Purchasable pItem = currentPanel.purchasableItem;

        OnlineProfile olProfile = ProfileManager.currentProfile as OnlineProfile;
        // If the player cannot afford the item, e.g. price 500 with 300 coins, the coin bank opens
        // instead of a purchase.
        if (pItem.Price > olProfile.coins)
        {
            coinBank.ButtonPushed();
            return;
        }

        ShowPurchasingScreen();
        HideUI();

        pItem.Purchase(
            () =>
            {
                // On success, the child with the bought identifier is deactivated and currentPanel
                // is cleared. Focus then moves to another item in the same stage or, if none are
                // left, to the first stage with items.
                GameObject child = CurrentStage.GetChildMatching((GameObject gObj) => gObj.GetComponent<Purchasable>().Identifier == pItem.Identifier);
                child.SetActive(false);

                currentPanel = null;

                if (CurrentStage.Children.Length > 0)
                {
                    CurrentStage.SelectNearestChildByFunction((GameObject a, int b) => true, true);
                }
                else
                    ConfigureSceneWithFirstValidCarousel();

                HidePurchasingScreen();
            },
            () =>
            {
                // On failure the texts are localisation keys. Dismissing the alert hides the
                // purchasing screen and shows the panel again, since currentPanel was kept.
                AlertBox.ShowError("${PurchaseFailedAlertTitle}",
                            "${PurchaseFailedAlertBody}",
                            "${PurchaseFailedAlertButtonTitle}",
                            null,
                            (AlertBox alertBox, int idx) =>
                            {
                                HidePurchasingScreen();
                                ShowUI();
                            });
            }
        );
    }

    #endregion

    #region Seen Items

    /// <summary>
    /// Stores viewed catalogue identifiers under one PlayerPrefs key. The list is wrapped in a
    /// serialisable class because JsonUtility serialises objects, not bare lists.
    /// </summary>
    private class SeenItems
    {
        const string prefsKey = "CatalogueItemsSeenInProShop";

        [System.Serializable]
        class Ids
        {
            public List<string> ids;
        }
        Ids seen;

        public SeenItems()
        {
            string obj = PlayerPrefs.GetString(prefsKey);
            // A missing or empty preference starts an empty list, so isSeen can read seen.ids
            // without a null check.
            if (string.IsNullOrEmpty(obj))
            {
                seen = new Ids();
                seen.ids = new List<string>();
            }
            else
                seen = JsonUtility.FromJson<Ids>(obj);
        }

        public bool isSeen(string id)
        {
            return seen.ids.Contains(id);
        }

        public void SetSeen(string id)
        {
            // Duplicates are ignored. Each new identifier rewrites the whole JSON list and saves
            // PlayerPrefs at once.
            if (isSeen(id)) return;

            seen.ids.Add(id);
            string obj = JsonUtility.ToJson(seen);
            PlayerPrefs.SetString(prefsKey, obj);
            PlayerPrefs.Save();
        }
    }
    private SeenItems seenItems;

    #endregion

    public TileSkyBox skybox;
    public BackButton backButton;

    /// <summary>
    /// Index n must belong to carouselStages[n]; ShowCarousel, ConfigureFolderButtons and
    /// FolderButtonPushed all rely on that.
    /// </summary>
    public GameObject[] folderButtons;
    public GameObject loadingScreen;
    public GameObject purchasingScreen;
    public GameObject outOfStockBanner;

    /// <summary>
    /// Null when no purchasable item is focused; ShowUI and HideUI then do nothing.
    /// </summary>
    private ProShopCarouselItemPanel currentPanel;
}
