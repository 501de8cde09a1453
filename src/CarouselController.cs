/*
 * Runs the main menu scene, where carousel stages are kept on a navigation stack, the top stage's
 * selected item drives the title, background and item panel, and UI button handlers act on that
 * selected item. Awake stores the first-run date and listens for news stories. Start hides every
 * panel and stage, applies the carousel configurator, wires the stack's focus callbacks, and
 * builds the starting stack from the scene the player came from. It then queries billing inventory
 * and offers login options when not logged in. Billing callbacks record purchases, turn adverts
 * off and reconfigure items, while newItemIDs feeds the count on the "new" badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static Bullsi;
using CorruptedSmileStudio.Feeds;
using QUAVITO;
using QUAVITO.DataIO;
using QUAVITO.Monetisation;
using Prime31;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// MonoBehaviour controller for the menu scene; handlers marked public are the targets of UI
/// buttons and input-field events.
/// </summary>
public class CarouselController : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the first-run timestamp, stored in the round-trip "o" format by the
    /// FirstRunDate setter.
    /// </summary>
    private const String CarouselFirstRunDateKey = "CarouselFirstRunDate";
    /// <summary>
    /// Seconds (one hour) that must pass after the first run before a news story is flagged as new.
    /// </summary>
    private const float MinIntervalBeforeFirstNewsFlash = 3600.0f;

    // --------------------
    // Properties
    // --------------------
    public TileSkyBox skybox;
    public CarouselTitle title;
    public Button backButton;
    public NewIcon newButton;
    public GameObject carouselUI;
    /// <summary>
    /// Panel of the item most recently passed to ConfigureUIWithItem, or null if that item has
    /// none; ShowUI and HideUI act on it.
    /// </summary>
    private CarouselItemPanel currentPanel;

    /// <summary>
    /// Indexed by casting an eCarouselStageID to int, so the array order must follow the enum
    /// order.
    /// </summary>
    public CarouselStage[] carouselStages;
    /// <summary>
    /// Created in Awake; its top carousel is the one the player is browsing and the one every
    /// button handler reads from.
    /// </summary>
    private CarouselStack navStack;

    /// <summary>
    /// Last SKU list received from the inventory query; it is replaced on each successful query.
    /// </summary>
    private List<GoogleSkuInfo> productSkuInfos;

    /// <summary>
    /// Menu items flagged as new and not yet viewed; its count is shown on newButton, and its first
    /// entry is the target of NewButtonPushed.
    /// </summary>
    private List<MenuItem> newItemIDs = new List<MenuItem>();

    /// <summary>
    /// Reads the stored first-run date; if the key is missing or unparseable it returns the current
    /// local time, and on a parse failure it also deletes the key.
    /// </summary>
    private DateTime FirstRunDate
    {
        get
        {
            if (PlayerPrefs.HasKey(CarouselFirstRunDateKey))
            {
                String date_string = PlayerPrefs.GetString(CarouselFirstRunDateKey);
                DateTime first_run_date;
                // TryParse reads back the "o" string written by the setter; a failed parse falls
                // through so the bad value is removed.
                if (DateTime.TryParse(date_string, out first_run_date))
                {
                    return first_run_date;
                }
                Debug.Log("Failed to parse first run date string, resetting");
                PlayerPrefs.DeleteKey(CarouselFirstRunDateKey);
            }

            // There's no stored date, so it must be the first time, return today
            return DateTime.Now;
        }

        set
        {
            // "o" is the ISO 8601 round-trip format, so the value can be parsed back by the
            // getter.
            String iso_date = value.ToString("o");
            PlayerPrefs.SetString(CarouselFirstRunDateKey, iso_date);
        }
    }

    /// <summary>
    /// True once a first-run date has been stored, even if it later fails to parse.
    /// </summary>
    private bool IsFirstRunDateSet()
    {
        return PlayerPrefs.HasKey(CarouselFirstRunDateKey);
    }


    // --------------------
    // Lifecycle
    // --------------------
    private void Awake()
    {
        // Requests 60 frames per second while the menu is running.
        Application.targetFrameRate = 60;

        // The date is written only once, so later launches keep the original install time that
        // Feed_NewStoryAvailable measures from.
        if (!IsFirstRunDateSet())
        {
            FirstRunDate = DateTime.UtcNow;
        }

        // Built in Awake so that it exists before Start wires its callbacks and builds its
        // contents.
        navStack = new CarouselStack();

        var feed_checker = GetComponentInChildren<FeedChecker>();
        // The feed checker must be a child of this object; each new story goes to
        // Feed_NewStoryAvailable.
        feed_checker.NewStoryAvailable += Feed_NewStoryAvailable;
    }

    private void Start()
    {
        // Hide all items to start with
        var itemPanels = FindObjectsOfType<CarouselItemPanel>();
        // Every item panel in the scene starts inactive; ShowUI reactivates only the panel of the
        // focused item.
        foreach (var itemPanel in itemPanels)
        {
            itemPanel.gameObject.SetActive(false);
        }

        // Stages start inactive; presumably the navigation stack reactivates the ones it holds.
        foreach (var stage in carouselStages)
        {
            stage.gameObject.SetActive(false);
        }

        // Configure the items
        ConfigureItemsVisibility();

        // Set up nav stack
        navStack.carouselWillGainFocus = CarouselWillGainFocus;
        // These are assigned before InitSelectionStack calls SetStack, so any focus callbacks
        // raised while the stack is set already have handlers.
        navStack.carouselGainedFocus = CarouselGainedFocus;
        navStack.carouselLostFocus = CarouselLostFocus;

        // Using a custom initial stack or the default
        InitSelectionStack();

        // Initialize the UI
        newButton.Configure(newItemIDs.Count);
        // The badge appears only for logged-in players; its count is set even when it is hidden.
        newButton.gameObject.SetActive(PlayFabLoginManager.IsLoggedIn);

        // Billing
        string[] skus = new string[] { "com.veltelio.darts.remove_adverts" };
        // Results arrive through queryInventorySucceededEvent or queryInventoryFailedEvent, which
        // were subscribed in OnEnable; Unity runs OnEnable before Start.
        GoogleIAB.queryInventory(skus);

        // If we're not logged in, present the options!
        if (!PlayFabLoginManager.IsLoggedIn)
        {
            // Players who are not logged in get the login dialog straight away, before the scene
            // fades in.
            PresentLoginOptions();
        }

        // Ready to go
        SceneFader.FadeIn();

    }

    private void OnEnable()
    {
        // These are static events, so each subscription here has a matching removal in OnDisable;
        // otherwise they would keep calling a disabled or destroyed controller.
        ProfileManager.profileUpdatedEvent += ProfileUpdated;

        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    private void OnDisable()
    {
        // Mirrors OnEnable exactly; every handler added there is removed here.
        ProfileManager.profileUpdatedEvent -= ProfileUpdated;

        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    private void OnDestroy()
    {
        // Clears the stack's references back to this controller's methods when the object is
        // destroyed.
        navStack.carouselWillGainFocus = null;
        navStack.carouselGainedFocus = null;
        navStack.carouselLostFocus = null;
    }

    // --------------------
    // Setup
    // --------------------
    void InitSelectionStack()
    {
        // Stays Unknown unless the previous scene was the darts editor or the pro shop.
        var targetMenuItem = MenuItem.Unknown;

        // See if we came from dart scene
        if (SceneFader.PreviousSceneName() == Scene.DartsEditor.GetStringValue())
        {
            targetMenuItem = MenuItem.DartsEditor;
        }

        // See if we came from pro shop
        if (SceneFader.PreviousSceneName() == Scene.ProShop.GetStringValue())
        {
            targetMenuItem = MenuItem.ProShop;
        }

        List<CarouselStage> newStackOrder = new List<CarouselStage>();

        // When returning from the editor or the shop, the stack becomes Main (with the pro or
        // guest player item selected) and then the Player stage with the item that was left
        // selected, so Back returns to the main menu.
        if (targetMenuItem == MenuItem.DartsEditor || targetMenuItem == MenuItem.ProShop)
        {
            var profilesStage = carouselStages[(int)eCarouselStageID.Main];
            // The predicate gets each child and its index; here it selects the first child whose
            // menu item is either player menu.
            profilesStage.SelectChildByFunction((gameObject, childIndex) =>
            {
                var menuItem = gameObject.GetComponent<CarouselItem>().menuItem;
                return (menuItem == MenuItem.ProPlayerMenu || menuItem == MenuItem.GuestPlayerMenu);
            }, false);
            // Stages are added bottom first, so the last one added becomes the top carousel.
            newStackOrder.Add(profilesStage);

            var targetStage = carouselStages[(int)eCarouselStageID.Player];
            targetStage.SelectChildByFunction((gameObject, childIndex) =>
            {
                return gameObject.GetComponent<CarouselItem>().menuItem == targetMenuItem;
            }, false);
            newStackOrder.Add(targetStage);
        }
        else if (SceneFader.PreviousSceneName() == Scene.HowToPlay.GetStringValue())
        {
            var mainStage = carouselStages[(int)eCarouselStageID.Main];
            mainStage.SelectChildByFunction((gameObject, childIndex) =>
                {
                    return gameObject.GetComponent<CarouselItem>().menuItem == MenuItem.Games;
                }, false);

            var gameMatchStage = carouselStages[(int)eCarouselStageID.Games];
            gameMatchStage.SelectChildByFunction((gameObject, childIndex) =>
            {
                return gameObject.GetComponent<CarouselItem>().menuItem == MenuItem.HowToPlay;
            }, false);

            newStackOrder.Add(mainStage);
            newStackOrder.Add(gameMatchStage);
        }
        else
        {
            // Just add the main screen
            newStackOrder.Add(carouselStages[(int)eCarouselStageID.Main]);
        }

        // The array order is the stack order, with index 0 at the bottom.
        navStack.SetStack(newStackOrder.ToArray());
    }


    /// <summary>
    /// Brings a stage to the top and selects one of its items. If it is already on top, only the
    /// selection changes. If it is lower in the stack, the stages above it are popped. Otherwise it
    /// is pushed.
    /// </summary>
    public void NavigateToCarousel(CarouselStage newCarousel, int itemIndex)
    {
        // This is the only branch that passes true to SelectChild; the other two pass false after
        // the stack has changed.
        if (navStack.TopCarousel == newCarousel)
        {
            // The carousel is already the active one
            navStack.TopCarousel.SelectChild(itemIndex, true);
            return;
        }

        if (navStack.ContainsCarousel(newCarousel))
        {
            // The carousel is already in the stack, pop back to it
            navStack.PopToCarousel(newCarousel);
        }
        else
        {
            // The carousel isn't in the stack - push it on the top
            navStack.Push(newCarousel);
        }

        // Move the carousel to the item
        navStack.TopCarousel.SelectChild(itemIndex, false);
    }

    #region Carousel delegate methods

    /// <summary>
    /// A stage that loses focus stops reporting scrolls and selections to this controller, so only
    /// the top stage drives the UI.
    /// </summary>
    private void CarouselLostFocus(CarouselStack stack, CarouselStage carousel)
    {
        carousel.begunScrollingDelegate = null;
        carousel.childSelectedDelegate = null;

        // Clear down the UI
        HideUI();
    }

    /// <summary>
    /// Runs before focus is gained, so the background changes before the stage's UI is shown.
    /// </summary>
    private void CarouselWillGainFocus(CarouselStack stack, CarouselStage carousel)
    {
        ConfigureBackgroundForCarousel(carousel);
    }

    /// <summary>
    /// Hooks the stage's callbacks and shows the UI for whichever child is already selected;
    /// SelectedChild must not be null at this point.
    /// </summary>
    private void CarouselGainedFocus(CarouselStack stack, CarouselStage carousel)
    {
        carousel.begunScrollingDelegate = CarouselBegunScrolling;
        carousel.childSelectedDelegate = CarouselChildSelected;

        ConfigureUIWithItem(carousel.SelectedChild.GetComponent<CarouselItem>());
        ShowUI();
    }

    /// <summary>
    /// The title and panel are hidden while a stage scrolls and return in CarouselChildSelected
    /// when it settles.
    /// </summary>
    private void CarouselBegunScrolling(CarouselStage stage)
    {
        HideUI();
    }

    /// <summary>
    /// Called when the top stage settles on a child: it refreshes the title and panel, lets the
    /// item react, and clears the item's "new" flag.
    /// </summary>
    private void CarouselChildSelected(CarouselStage stage, GameObject child, int itemIndex)
    {
        var item = child.GetComponent<CarouselItem>();
        ConfigureUIWithItem(item);
        ShowUI();
        item.OnSelect();

        // Viewing an item clears its flag; for example, with News and one other entry flagged,
        // selecting News leaves one entry and sets the badge to 1.
        if (newItemIDs.Contains(item.menuItem))
        {
            // Tell it that it's been viewed
            newItemIDs.Remove(item.menuItem);
            newButton.Configure(newItemIDs.Count);
        }
    }
    #endregion

    // --------------------
    // Updating UI
    // --------------------
    void ConfigureItemsVisibility()
    {
        // The configurator adjusts the carousel items through this controller; it runs in Start,
        // after profile updates and after new purchases are recorded.
        var configurator = GetComponent<CarouselConfigurator>();
        configurator.ConfigureCarousel(this);

        // Must now call with the current item to show any relevant UI
        if ((navStack.TopCarousel != null) && (navStack.TopCarousel.SelectedChild != null))
        {
            var carouselItem = navStack.TopCarousel.SelectedChild.GetComponent<CarouselItem>();
            if (carouselItem != null)
            {
                ConfigureUIWithItem(carouselItem);
                ShowUI();
            }
        }
    }

    /// <summary>
    /// Scans the stages in array order and their children in order. The returned stageID is Main
    /// advanced once per stage before the match. For example, a match at the fifth child of the
    /// third stage gives Main+2 and index 4, which callers cast back into a carouselStages index.
    /// </summary>
    CarouselItem FindItemWithItemID(MenuItem itemID, out eCarouselStageID stageID, out int itemIndex)
    {
        stageID = eCarouselStageID.Main;

        foreach (var carousel in carouselStages)
        {
            itemIndex = 0;
            foreach (GameObject child in carousel.Children)
            {
                var carouselItem = child.GetComponent<CarouselItem>();

                // Every child is expected to carry a CarouselItem; the first match wins.
                if (carouselItem.menuItem == itemID)
                {
                    return carouselItem;
                }

                ++itemIndex;
            }
            ++stageID;
        }

        // With no match, the outputs are Unknown and -1 and the return value is null, so callers
        // test the return value before using the outputs.
        stageID = eCarouselStageID.Unknown;
        itemIndex = -1;
        return null;
    }

    /// <summary>
    /// Overload for callers that only need the item.
    /// </summary>
    CarouselItem FindItemWithItemID(MenuItem itemID)
    {
        int itemIndex;
        eCarouselStageID stageID;

        return FindItemWithItemID(itemID, out stageID, out itemIndex);
    }

    /// <summary>
    /// Works like FindItemWithItemID, but matches the productID on a child's ProductDetails;
    /// children without ProductDetails are counted but skipped.
    /// </summary>
    CarouselItem FindItemWithProductID(string productID, out eCarouselStageID stageID, out int itemIndex)
    {
        stageID = eCarouselStageID.Main;

        foreach (var carousel in carouselStages)
        {
            itemIndex = 0;
            foreach (GameObject child in carousel.Children)
            {
                var productDetails = child.GetComponent<ProductDetails>();
                if (productDetails != null && productDetails.productID == productID)
                {
                    // Returns the child's CarouselItem, which can be null if the product child has
                    // none.
                    return child.GetComponent<CarouselItem>();
                }

                ++itemIndex;
            }
            ++stageID;
        }

        stageID = eCarouselStageID.Unknown;
        itemIndex = -1;
        return null;
    }

    CarouselItem FindItemWithProductID(string productID)
    {
        int itemIndex;
        eCarouselStageID stageID;

        return FindItemWithProductID(productID, out stageID, out itemIndex);
    }


    /// <summary>
    /// Stages without a TileSkyBoxConfig leave the skybox as it was.
    /// </summary>
    void ConfigureBackgroundForCarousel(CarouselStage carousel)
    {
        var config = carousel.GetComponent<TileSkyBoxConfig>();
        if (config != null)
        {
            skybox.Configure(config);
        }
    }

    
    /// <summary>
    /// Sets the title and chooses currentPanel. An open item supplies its own panel. Otherwise the
    /// panel comes from ProductDetails and then from PackDetails, so a pack panel overrides a
    /// product panel when a child has both.
    /// </summary>
    void ConfigureUIWithItem(CarouselItem item)
    {
        title.ConfigureWithItem(item);

        if (item.IsOpen)
        {
            currentPanel = item.Panel();
        }
        else
        {
            currentPanel = null;

            // The panel might be set in the individual item, look for it
            // First look for an item panel
            var productDetails = item.GetComponent<ProductDetails>();
            if (productDetails != null)
            {
                currentPanel = productDetails.panel;
            }

            // Then for pack details
            var packDetails = item.GetComponent<PackDetails>();
            if (packDetails != null)
            {
                currentPanel = packDetails.panel;
            }
        }


        // Items with no panel leave currentPanel null, so ShowUI shows only the title and the
        // shared UI.
        if (currentPanel != null)
        {
            currentPanel.ConfigureWithItem(item);
        }
    }


    /// <summary>
    /// Shows the title, the shared carousel UI, and the current panel if there is one.
    /// </summary>
    void ShowUI()
    {
        title.Show();
        carouselUI.SetActive(true);

        if (currentPanel != null)
        {
            // We have to hide it, then make the panel's GameObject active.  This is
            // to avoid the flash of completed UI
            CanvasGroup panelGroup = currentPanel.GetComponent<CanvasGroup>();
            if (panelGroup != null)
            {
                panelGroup.alpha = 0;
            }
            
            currentPanel.gameObject.SetActive(true);
            currentPanel.Show();
        }
    }

    /// <summary>
    /// Hides the current panel through its Hide method and does not deactivate its GameObject.
    /// </summary>
    void HideUI()
    {
        title.Hide();
        carouselUI.SetActive(false);

        if (currentPanel != null)
        {
            currentPanel.Hide();
        }

    }


    /// <summary>
    /// Opens the login dialog. The pressed button chooses device ID, Facebook or Google login after
    /// the screen has faded out. On success the carousel scene reloads; on failure the screen fades
    /// back in.
    /// </summary>
    void PresentLoginOptions()
    {
        AlertBox.ShowCustomScene(Scene.UIObject_Login, (alertBox, pressedButton) =>
        {
            SceneFader.FadeOutWithCompletion(() =>
            {
                if (alertBox != null)
                {
                    alertBox.Dismiss();
                }

                // Shared by all three login paths, so each one ends in either a reload or a
                // fade-in.
                Action<bool> handleResult = (success) =>
                {
                    if (success)
                    {
                        SceneFader.LoadScene(Scene.Carousel);
                    }
                    else
                    {
                        SceneFader.FadeIn();
                    }
                };

                switch (pressedButton)
                {
                    case 0:
                        // Device ID
                        PlayFabLoginManager.LoginWithDeviceID(handleResult);
                        break;

                    case 1:
                        // Facebook
                        PlayFabLoginManager.LoginWithFacebook(handleResult);
                        break;

                    case 2:
                        // Google
                        PlayFabLoginManager.LoginWithGoogle(handleResult);
                        break;

                    // Any other button index starts no login and calls neither branch of
                    // handleResult.
                    default:
                        break;

                }
            });
        });
    }

    /// <summary>
    /// Adds News to the "new" list once per session, at most. For example, with a first run at
    /// 10:00 UTC, a story at 10:30 gives 1800 seconds, which is under 3600, so it is ignored; a
    /// story at 11:05 gives 3900 seconds and News is flagged.
    /// </summary>
    private void Feed_NewStoryAvailable(object sender, EventArgs e)
    {
        // No news flash until the game has been installed a while
        if ((DateTime.UtcNow - FirstRunDate.ToUniversalTime()).TotalSeconds < MinIntervalBeforeFirstNewsFlash)
        {
            return;
        }

        // Repeated stories do not add duplicate entries, so the badge counts News only once.
        if (!newItemIDs.Contains(MenuItem.News))
        {
            newItemIDs.Add(MenuItem.News);
            newButton.Configure(newItemIDs.Count);
        }
    }

    #region UI Event responses

    /// <summary>
    /// Pops stages until one is left; Back from the bottom stage leaves the menu for the title
    /// scene.
    /// </summary>
    public void BackButtonPushed()
    {
        if (navStack.Count > 1)
        {
            navStack.Pop();
        }
        else
        {
            // Return to title
            SceneFader.FadeOutAndLoadScene(Scene.Title);
        }
    }

    /// <summary>
    /// Jumps to the first flagged item; the entry is removed in CarouselChildSelected once that
    /// item reports being selected.
    /// </summary>
    public void NewButtonPushed()
    {
        if (newItemIDs.Count == 0)
        {
            return;
        }

        var item = newItemIDs[0];
        int itemIndex;
        eCarouselStageID stageID;

        if (FindItemWithItemID(item, out stageID, out itemIndex) == null)
        {
            Debug.LogError("Can't find item id '" + item + "' to focus on");
            return;
        }

        // The stage index comes from the stageID that FindItemWithItemID returns.
        NavigateToCarousel(carouselStages[(int)stageID], itemIndex);
    }


    public void OfflineButtonPushed()
    {
        PresentLoginOptions();
    }

    /// <summary>
    /// Both arrow buttons act only on the top stage.
    /// </summary>
    public void PrevItemButtonPushed()
    {
        navStack.TopCarousel.SelectPrevChildAnimated();
    }

    public void NextItemButtonPushed()
    {
        navStack.TopCarousel.SelectNextChildAnimated();
    }

    /// <summary>
    /// Resumes the selected game's tournament if the profile has saved data for it under its
    /// persistence identifier; otherwise it starts a new one. A profile whose progress is not
    /// OnlineProgression always starts a new tournament.
    /// </summary>
    public void PlayResumeTournamentButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var gameItem = child.GetComponent<GameCarouselItem>();
            if (gameItem != null)
            {
                var config = gameItem.tournamentConfig;

                var progress = ProfileManager.currentProfile.progress as OnlineProgression;

                if (progress != null && progress.hasSaveDataForTournament(config.persistenceIdentifier))
                {
                    // Has save data for that tournament, resume it
                    var tournament = TournamentController.CreateInstance(config);
                    var xml = progress.GetSaveStateForTournament(config.persistenceIdentifier);
                    tournament.LaunchSavedTournament(xml);
                }
                else
                {
                    // Do not have save data for that tournament, launch new!
                    var newtournament = TournamentController.CreateInstance(config);
                    newtournament.LaunchNewTournament();
                }
            }
        }
    }

    /// <summary>
    /// Always starts a fresh tournament after confirmation and never reads the saved data; nothing
    /// happens if the selected child is not a game item.
    /// </summary>
    public void RestartTournamentButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child == null)
        {
            return;
        }

        var gameItem = child.GetComponent<GameCarouselItem>();
        if (gameItem == null)
        {
            return;
        }

        // We're restarting - confirm we want to do this
        AlertBox.ShowWarning("${ConfirmStartNewTournamentTitle}", "${ConfirmStartNewTournamentDescription}", "${CancelButton}", "${StartNewButton}", (alertBox, buttonIndex) =>
            {
                // Only button index 1 launches the tournament; any other index leaves things
                // unchanged.
                if (buttonIndex == 1)
                {
                    var config = gameItem.tournamentConfig;
                    var tournament = TournamentController.CreateInstance(config);
                    tournament.LaunchNewTournament();    
                }
            });
    }

    /// <summary>
    /// Pushes the stage that the selected folder item names; the stack's focus callbacks then
    /// refresh the UI for it.
    /// </summary>
    public void OpenFolderButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var folderItem = child.GetComponent<FolderCarouselItem>();
            if (folderItem != null)
            {
                navStack.Push(carouselStages[(int)folderItem.NextStageID()]);
            }
        }
    }

    /// <summary>
    /// Leaves the menu only when the selected item is the darts editor entry; InitSelectionStack
    /// restores the position on return.
    /// </summary>
    public void EditButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var item = child.GetComponent<CarouselItem>();
            if (item != null && item.menuItem == MenuItem.DartsEditor)
            {
                SceneFader.FadeOutAndLoadScene(Scene.DartsEditor);
            }
        }
    }

    /// <summary>
    /// The nickname field is kept non-interactable until this button unlocks it and puts focus on
    /// it.
    /// </summary>
    public void EditNicknameButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var item = child.GetComponent<CarouselItem>();
            if (item != null)
            {
                var input_field = item.GetComponentInChildren<InputField>();
                if (input_field != null)
                {
                    input_field.interactable = true;
                    input_field.ActivateInputField();
                }
            }
        }
    }
    /// <summary>
    /// Locks the field again, then saves the text to the current profile if it is a PlayFabProfile.
    /// The save happens even when no input field is found, and an empty string is saved as it is.
    /// </summary>
    public void EditNicknameOnEndEdit(string name)
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var item = child.GetComponent<CarouselItem>();
            if (item != null)
            {
                var input_field = item.GetComponentInChildren<InputField>();
                if (input_field != null)
                {
                    input_field.interactable = false;
                }
            }
        }

        // save nickname for profile

        var profile = ProfileManager.currentProfile as PlayFabProfile;
        if (profile != null)
        {
            profile.nickname = name;
            profile.Save();
        }
    }

    /// <summary>
    /// InitSelectionStack reselects the pro shop item when the player comes back from this scene.
    /// </summary>
    public void ProShopButtonPushed()
    {
        SceneFader.FadeOutAndLoadScene(Scene.ProShop);
    }

    /// <summary>
    /// Opens the linked app if it is installed; otherwise it opens the item's app link.
    /// </summary>
    public void LaunchAppButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var appLinkItem = child.GetComponent<AppLinkCarouselItem>();
            if (appLinkItem != null)
            {
                if (AppLauncher.IsAppInstalled(appLinkItem.BundleID()))
                {
                    // Each external launch waits 0.3 seconds in a coroutine, which Unity stops if
                    // this object is disabled or destroyed first.
                    StartCoroutine(LaunchAppAfterDelay(appLinkItem.BundleID()));
                }
                else
                {
                    StartCoroutine(LaunchURLAfterDelay(appLinkItem.AppLink()));
                }
                
            }
        }
    }

    public void WebLinkButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var webLinkItem = child.GetComponent<WebLinkCarouselItem>();
            if (webLinkItem != null)
            {
                StartCoroutine(LaunchURLAfterDelay(webLinkItem.WebLink()));
            }
        }
    }

    public void ContactUsButtonPushed()
    {
        var child = navStack.TopCarousel.SelectedChild;
        if (child != null)
        {
            var emailLinkItem = child.GetComponent<EmailCarouselItem>();
            if (emailLinkItem != null)
            {
                StartCoroutine(LaunchEmailAfterDelay(emailLinkItem.emailAddress));
            }
        }
    }

    /// <summary>
    /// Takes a pack to the carousel item that sells it: the pack's productID is looked up among the
    /// ProductDetails children and the stack moves there.
    /// </summary>
    public void GetButtonPushed()
    {
        if (navStack.TopCarousel.SelectedChild == null)
        {
            return;
        }

        var packDetails = navStack.TopCarousel.SelectedChild.GetComponent<PackDetails>();
        if (packDetails == null)
        {
            Debug.LogError("Expect pack details on selected child '" + navStack.TopCarousel.SelectedChild + "'");
            return;
        }

        int itemIndex;
        eCarouselStageID stageID;

        if (FindItemWithProductID(packDetails.productID, out stageID, out itemIndex) == null)
        {
            Debug.LogError("Can't find product '" + packDetails.productID + "' to focus on");
            return;
        }

        NavigateToCarousel(carouselStages[(int)stageID], itemIndex);
    }

    /// <summary>
    /// The screen stays faded out until a purchase callback either fades it in or reloads the
    /// scene.
    /// </summary>
    public void PurchaseButtonPushed()
    {
        SceneFader.FadeOut();
        GoogleIAB.purchaseProduct("com.veltelio.darts.remove_adverts");
    }

    public void RestorePurchasesButtonPushed()
    {
    }

    /// <summary>
    /// Moves to the social sharing item wherever it sits among the stages.
    /// </summary>
    public void ShowShareOptionsButtonPushed()
    {
        int itemIndex;
        eCarouselStageID stageID;

        if (FindItemWithItemID(MenuItem.SocialSharing, out stageID, out itemIndex) == null)
        {
            Debug.LogError("Can't find item '" + MenuItem.SocialSharing + "' to focus on");
            return;
        }

        NavigateToCarousel(carouselStages[(int)stageID], itemIndex);
    }

    /// <summary>
    /// Loads the get-coins object and fetches its controller without using it further.
    /// </summary>
    public void BuyCoinsButtonPushed()
    {
        AuxObjectLoader.LoadObject(Scene.UIObject_GetCoins.GetStringValue(), (GameObject loadedObject) =>
            {
                var getCoinsController = loadedObject.GetComponent<GetCoinsController>();
            });
    }

    public void EarnCoinsButtonPushed()
    {
        AuxObjectLoader.LoadObject(Scene.UIObject_GetCoins.GetStringValue(), (GameObject loadedObject) =>
            {
                var getCoinsController = loadedObject.GetComponent<GetCoinsController>();
            });
    }

    /// <summary>
    /// Logs out after the fade completes, then reloads the carousel, which will then show the login
    /// options.
    /// </summary>
    public void LogoutButtonPushed()
    {
        SceneFader.FadeOutWithCompletion(() =>
        {
            PlayFabLoginManager.Logout();
            // Launch a new carousel with a guest player
            SceneFader.LoadScene(Scene.Carousel);
        });
    }

    /// <summary>
    /// The carousel reloads whatever the login result is.
    /// </summary>
    public void LoginFacebookButtonPushed()
    {
        SceneFader.FadeOutWithCompletion(() =>
            {
                PlayFabLoginManager.LoginWithFacebook((success) =>
                    {
                        SceneFader.LoadScene(Scene.Carousel);
                    });
            });
    }

    public void LoginGoogleButtonPushed()
    {
    }

    /// <summary>
    /// Offers the same login dialog as the one shown at startup.
    /// </summary>
    public void LoginForOnlineRequiredGameButtonPushed()
    {
        PresentLoginOptions();
    }



    /// <summary>
    /// Loads the credits object; the completion callback is empty.
    /// </summary>
    public void All4CreditsButtonPushed()
    {
        AuxObjectLoader.LoadObject(Scene.UIObject_All4Credits.GetStringValue(), (GameObject loadedObject) =>
            {
            });
    }

    public void All4GamesWebsiteButtonPushed()
    {
        StartCoroutine(LaunchURLAfterDelay("http://www.games-portal.example"));
    }

    public void All4TermsAndConditionsButtonPushed()
    {
        StartCoroutine(LaunchURLAfterDelay("http://www.broadcaster.example/game-terms-and-conditions"));
    }

    public void HowToPlayButtonPushed()
    {
        SceneFader.FadeOutAndLoadScene(Scene.HowToPlay);
    }

    /// <summary>
    /// Opens the page at once, without the 0.3 second delay used by the other links.
    /// </summary>
    public void LikeOnFacebookButtonPushed()
    {
        Application.OpenURL("https://www.facebook.com/examplepage");
    }

    #endregion

    #region Coroutines
    /// <summary>
    /// Waits 0.3 seconds before handing off to the other app.
    /// </summary>
    IEnumerator LaunchAppAfterDelay(string bundleID)
    {
        yield return new WaitForSeconds(0.3f);
        AppLauncher.LaunchApp(bundleID);
    }

    IEnumerator LaunchURLAfterDelay(string url)
    {
        yield return new WaitForSeconds(0.3f);
        Application.OpenURL(url);
    }

    /// <summary>
    /// Opens the help email composer with the address and an empty second argument.
    /// </summary>
    IEnumerator LaunchEmailAfterDelay(string emailAddress)
    {
        yield return new WaitForSeconds(0.3f);
        EmailComposer.ComposeHelpEmail(emailAddress, string.Empty);
    }

    #endregion

    /// <summary>
    /// Any profile change re-runs the configurator, since item visibility depends on the profile.
    /// </summary>
    void ProfileUpdated(object sender, EventArgs e)
    {
        ConfigureItemsVisibility();
    }

    #region Billing Methods
    void billingSupportedEvent()
    {
        Debug.Log("Billing supported");
    }

    void billingNotSupportedEvent(string errorMsg)
    {
        Debug.Log("Billing not supported: " + errorMsg);
    }

    // This event is sent when the initial inventory is queried and also for queryInventoryAsync calls not sent with a specific
    //  SKU but with a list of SKU's
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
		// The SKU list is expected to be non-null here.
		Debug.Log("queryInventorySucceededEvent. total products received: " + skus.Count);

		productSkuInfos = skus;
		foreach (var sku in productSkuInfos)
		{
			Debug.Log(sku.ToString() + "\n");
		}

		// Reset first, so the static SKU is null when the remove-adverts product is missing from
		// this result.
		PurchaseCarouselItemPanel.removeAdsSku = null;
		foreach (var sku in productSkuInfos) {
			if (sku.productId == "com.veltelio.darts.remove_adverts")
			{
				PurchaseCarouselItemPanel.removeAdsSku = sku;
				break;
			}
		}
		
		bool configureItemsNeeded = false;
		// Records purchases not yet known locally. For example, an unrecorded remove-adverts
		// purchase is recorded, adverts are disabled and items are reconfigured once after the
		// loop. If it was already recorded, adverts are still disabled but items are not
		// reconfigured. An empty purchase list changes neither.
		foreach (var purchase in purchases)
		{
			if (!InAppPurchaseManager.IsProductPurchased(purchase.productId))
			{
				InAppPurchaseManager.SetProductPurchased(purchase.productId);
				configureItemsNeeded = true;
			}

			if(InAppPurchaseManager.IsProductPurchased("com.veltelio.darts.remove_adverts")) {
				AdmobController.IsBannerAdsEnabled = false;
				AdmobController.IsInterstitialAdsEnabled = false;
			}
		}

        // The configurator runs at most once per inventory result, however many new purchases were
        // recorded.
        if (configureItemsNeeded)
        {
            ConfigureItemsVisibility();
        }
    }

    void queryInventoryFailedEvent(string errorMsg)
    {
        Debug.Log("queryInventoryFailedEvent: " + errorMsg);
    }

    void purchaseCompleteAwaitingVerificationEvent(string msg1, string msg2)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent");
    }

    /// <summary>
    /// Records the product, turns adverts off if remove-adverts is now owned, and reloads the
    /// carousel so every item reflects the purchase.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent");
		InAppPurchaseManager.SetProductPurchased(purchase.productId);
		if (InAppPurchaseManager.IsProductPurchased("com.veltelio.darts.remove_adverts")) {
			AdmobController.IsBannerAdsEnabled = false;
			AdmobController.IsInterstitialAdsEnabled = false;
		}

        SceneFader.FadeOutAndLoadScene(Scene.Carousel);
    }

    /// <summary>
    /// Undoes the fade-out started in PurchaseButtonPushed.
    /// </summary>
    void purchaseFailedEvent(string errorMsg, int errorCode)
    {
        Debug.Log("purchaseFailedEvent: " + errorMsg + " code: " + errorCode);
        SceneFader.FadeIn();
    }

    /// <summary>
    /// Both consume results only fade the screen back in.
    /// </summary>
    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        SceneFader.FadeIn();
    }

    void consumePurchaseFailedEvent(string errorMsg)
    {
        SceneFader.FadeIn();
    }
    #endregion
}
