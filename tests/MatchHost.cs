/*
 * Builds, in code, the objects the match scene expects and the prefabs and UI-object scenes it
 * loads, each holding only components and their field wiring. The dart and player builders make
 * prefabs through Host, UIScenes hands Host one builder lambda per UI scene, Tournament makes a
 * one-match config and state, and MatchScene creates the scene objects, sets gravity and wires the
 * GameController. The private helpers Child, Label, Labels and Objects make fresh named children
 * at the parent's origin, and Details and Stats fill the label components shared by the intro,
 * results and pause scenes. Controllers are created inactive, wired, and activated last so they
 * start with every field set.
 */
using System;
using QUAVITO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Bullsi;

/// <summary>What the match scene holds, built as its inspector would, and the placeholder prefabs and
/// UI-object scenes it loads: blank objects holding only the components the code looks up.</summary>
public static class MatchHost
{
    /// <summary>Where the touch player stands (its hand, where the dart is held, is at its origin).</summary>
    public static readonly Vector3 TouchPlayerPosition = new Vector3(0f, -5f, -180f);

    /// <summary>The project's gravity: a swing at the ideal speed (393, pitched up 12° by the hand, the
    /// dart turning nose-down on its way) from the touch player's place arcs down onto the aimed point.</summary>
    public static readonly Vector3 Gravity = new Vector3(0f, -330f, 0f);

    /// <summary>"Prefabs/Dart" and a part prefab for every barrel, shaft and flight: a z-aligned
    /// capsule each, the barrel holding a "Tip" whose capsule ends at the tip point.</summary>
    public static void DartPrefabs()
    {
        // Part reuses a barrel prefab that Resources.Load already finds and creates only a missing
        // one, so a barrel may already carry its Tip.
        foreach (DartBarrel barrel in Enum.GetValues(typeof(DartBarrel)))
        {
            GameObject part = Part(barrel.AssetPath(), "Barrel", 4f);
            // A barrel with any child is left alone, so a repeat call, or a loaded prefab that
            // already has its Tip, gets no second Tip.
            if (part.transform.childCount > 0)
                continue;
            GameObject tip = new GameObject("Tip");
            tip.tag = "Tip";
            tip.transform.SetParent(part.transform, false);
            // The barrel's capsule, length 4 centred on its origin, spans z -2 to 2, so the Tip
            // sits at its front end; the tip capsule, height 2 centred 1 ahead, spans the Tip's z
            // 0 to 2, reaching z 4 in the barrel's space, with a thin radius of 0.05.
            tip.transform.localPosition = new Vector3(0f, 0f, 2f);
            Capsule(tip, 2f, 1f, 0.05f);
        }
        foreach (DartShaft shaft in Enum.GetValues(typeof(DartShaft)))
            Part(shaft.AssetPath(), "Untagged", 3f);
        foreach (DartFlight flight in Enum.GetValues(typeof(DartFlight)))
            Part(flight.AssetPath(), "Flight", 3f);

        GameObject dart = Host.CreatePrefab("Prefabs/Dart");
        dart.AddComponent<Rigidbody>();
        dart.AddComponent<BullsiActionReplayObject>();
        // One AudioSource per named clip; each clip is 100 samples at 100 Hz, so one second long,
        // on a single channel.
        foreach (string clip in new[] { "board_hit", "wire_hit", "barrel_clash", "flight_clash" })
            dart.AddComponent<AudioSource>().clip = AudioClip.Create(clip, 100, 1, 100, false);
        // Dart goes on last, so the Rigidbody, the replay object and the audio sources are already
        // on the object when it is added.
        dart.AddComponent<Dart>();
    }

    static GameObject Part(string path, string tag, float length)
    {
        // The ?? picks the loaded prefab if there is one and otherwise asks Host to create a
        // prefab under the same path.
        GameObject part = Resources.Load<GameObject>(path) ?? Host.CreatePrefab(path);
        part.tag = tag;
        // Only a part without a CapsuleCollider gets one, so repeated calls never stack colliders.
        if (part.GetComponent<CapsuleCollider>() == null)
            Capsule(part, length, 0f, 0.1f);
        return part;
    }

    static void Capsule(GameObject part, float length, float centre, float radius)
    {
        CapsuleCollider capsule = part.AddComponent<CapsuleCollider>();
        // Direction 2 aligns the capsule's height with the local z axis (0 is x, 1 is y), the axis
        // all dart parts line up along.
        capsule.direction = 2;
        capsule.height = length;
        capsule.radius = radius;
        capsule.center = new Vector3(0f, 0f, centre);
    }

    /// <summary>"Prefabs/CPU Player" (controller, AI, the swing Animator) and "Prefabs/Touch Player"
    /// (controller, and a collider on the hand to touch), each with an upper arm, forearm and hand.</summary>
    public static void PlayerPrefabs()
    {
        GameObject cpu = Host.CreatePrefab("Prefabs/CPU Player");
        // The swing clips send their events this long after their triggers.
        Animator animator = cpu.AddComponent<Animator>();
        Host.AddAnimationEvent(animator, "BackSwing", 0.3f, "BackSwingAnimFinished");
        Host.AddAnimationEvent(animator, "ForwardSwing", 0.2f, "ForwardSwingAnimFinished");
        cpu.AddComponent<CPUPlayerAI>();
        // Arm gives the CPU controller its Upperarm, Forearm and Hand chain.
        Arm(cpu.AddComponent<CPUPlayerController>());
        // The CPU player stands at (10, -10, -200): 10 across, 5 lower and 20 further back than
        // the touch player.
        cpu.transform.position = new Vector3(10f, -10f, -200f);

        GameObject touch = Host.CreatePrefab("Prefabs/Touch Player");
        TouchPlayerController player = touch.AddComponent<TouchPlayerController>();
        Arm(player);
        // Only a target for touches: a trigger, so a dart leaving the hand passes through it.
        SphereCollider hand = player.hand.AddComponent<SphereCollider>();
        hand.radius = 2f;
        hand.isTrigger = true;
        touch.transform.position = TouchPlayerPosition;
    }

    /// <summary>
    /// Each arm part is parented to the one before, so moving or turning the upper arm carries the
    /// forearm and hand with it.
    /// </summary>
    static void Arm(PlayerController player)
    {
        player.upperarm = Child(player.transform, "Upperarm").gameObject;
        player.forearm = Child(player.upperarm.transform, "Forearm").gameObject;
        player.hand = Child(player.forearm.transform, "Hand").gameObject;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the zero local position and rotation, so each
    /// child sits at its parent's origin wherever the parent is placed.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }

    /// <summary>
    /// Every label is named "Label", so names are not unique; controllers reach labels only through
    /// the fields they are stored in.
    /// </summary>
    static Text Label(Transform parent)
    {
        return Child(parent, "Label").gameObject.AddComponent<Text>();
    }

    /// <summary>
    /// Each array slot gets its own new child; a count of 0 gives an empty array.
    /// </summary>
    static Text[] Labels(Transform parent, int count)
    {
        Text[] labels = new Text[count];
        for (int i = 0; i < count; i++)
            labels[i] = Label(parent);
        return labels;
    }

    static GameObject[] Objects(Transform parent, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
            objects[i] = Child(parent, "Object").gameObject;
        return objects;
    }

    /// <summary>
    /// Shared by the intro, the results and the pause main screen. ProfilesUI gets two name labels
    /// indexed like the match's players, as the results check reads firstNameLabels at the winner's
    /// index.
    /// </summary>
    static void Details(GameObject screen)
    {
        MatchDetailsUI details = screen.AddComponent<MatchDetailsUI>();
        details.tournamentNameLabel = Label(screen.transform);
        details.matchNameLabel = Label(screen.transform);
        details.setsLabel = Label(screen.transform);
        details.legsLabel = Label(screen.transform);
        screen.AddComponent<ProfilesUI>().firstNameLabels = Labels(screen.transform, 2);
    }

    static void Stats(GameObject screen)
    {
        MatchStatsUI stats = screen.AddComponent<MatchStatsUI>();
        // GetFields returns every public field of MatchStatsUI, and each gets its own two-label
        // array, one per player; every public field must therefore be a Text[], since SetValue
        // throws on a field of another type.
        foreach (var field in typeof(MatchStatsUI).GetFields())
            field.SetValue(stats, Labels(screen.transform, 2));
    }

    /// <summary>The UI-object scenes "Mobile_UIObject_Intro/GameUI/Results/Pause" AuxObjectLoader loads,
    /// and the scene fader's prefab.</summary>
    public static void UIScenes()
    {
        GameObject fader = Host.CreatePrefab("Prefabs/Scene Fader");
        // The fader's Animator sits on the same object as its SceneFader.
        fader.AddComponent<SceneFader>().animator = fader.AddComponent<Animator>();
        // Nothing is built here; Host is handed the lambda under the scene's string name.
        Host.RegisterScene(Scene.UIObject_Intro.GetStringValue(), () => {
            GameObject intro = new GameObject("Intro UI");
            Details(intro);
            intro.AddComponent<IntroUIController>();
        });
        Host.RegisterScene(Scene.UIObject_GameUI.GetStringValue(), () => {
            GameObject root = new GameObject("Game UI");
            // The root stays inactive while GameUIController's fields are filled and is activated
            // at the end, so the controller starts fully wired.
            root.SetActive(false);
            GameUIController ui = root.AddComponent<GameUIController>();
            ui.profileBoxes = new ProfileBox[2];
            ui.dartsThrownBoxes = new DartsThrownBox[2];
            // Index i is one player's slot in both arrays.
            for (int i = 0; i < 2; i++)
            {
                GameObject box = Child(root.transform, "Profile Box").gameObject;
                ui.profileBoxes[i] = box.AddComponent<ProfileBox>();
                ui.profileBoxes[i].runningScoreLabel = Label(box.transform);
                ui.profileBoxes[i].profilePicture = Child(box.transform, "Picture").gameObject.AddComponent<Image>();
                ui.profileBoxes[i].disabledMask = Child(box.transform, "Mask").gameObject.AddComponent<Image>();
                // The darts-thrown box is a child of the root, not of the profile box.
                GameObject darts = Child(root.transform, "Darts Thrown").gameObject;
                // Adding a RectTransform replaces the plain Transform, and it is done before any
                // children are attached to the object.
                darts.AddComponent<RectTransform>();
                ui.dartsThrownBoxes[i] = darts.AddComponent<DartsThrownBox>();
                // Three icons and three score labels, one per dart of a turn.
                ui.dartsThrownBoxes[i].icons = Objects(darts.transform, 3);
                ui.dartsThrownBoxes[i].scoreLabels = Labels(darts.transform, 3);
            }
            Scoreboard board = Child(root.transform, "Scoreboard").gameObject.AddComponent<Scoreboard>();
            board.bestOfLabel = Label(board.transform);
            board.nameLabels = Labels(board.transform, 2);
            board.setsLabels = Labels(board.transform, 2);
            board.legsLabels = Labels(board.transform, 2);
            // Two active dots, one per player.
            board.activeDots = Objects(board.transform, 2);
            board.dartsThrownLabels = Labels(board.transform, 2);
            board.scoreLabels = Labels(board.transform, 2);
            board.outshotLabels = Labels(board.transform, 2);
            ui.scoreboard = board;
            ui.exitButton = Child(root.transform, "Exit").gameObject;
            ui.closeupCamImage = Child(root.transform, "Close-up").gameObject.AddComponent<RawImage>();
            root.SetActive(true);
        });
        Host.RegisterScene(Scene.UIObject_Results.GetStringValue(), () => {
            GameObject results = new GameObject("Results UI");
            // Details and Stats share the root with ResultsUIController, so their components are
            // found on the controller's own object.
            Details(results);
            Stats(results);
            ResultsUIController ui = results.AddComponent<ResultsUIController>();
            ui.nextButton = Child(results.transform, "Next").gameObject;
            ui.saveExitButton = Child(results.transform, "Save & Exit").gameObject;
            ui.finishButton = Child(results.transform, "Finish").gameObject;
        });
        Host.RegisterScene(Scene.UIObject_Pause.GetStringValue(), () => {
            GameObject pause = new GameObject("Pause UI");
            pause.SetActive(false);
            PauseUIController ui = pause.AddComponent<PauseUIController>();
            ui.mainScreen = Child(pause.transform, "Main").gameObject;
            // The details go on the main screen itself and the stats one child deeper, where
            // GetComponentInChildren from the pause controller finds them.
            Details(ui.mainScreen);
            Stats(Child(ui.mainScreen.transform, "Stats").gameObject);
            ui.exitButton = Child(pause.transform, "Exit").gameObject;
            ui.saveExitButton = Child(pause.transform, "Save & Exit").gameObject;
        });
    }

    /// <summary>A TournamentController (tagged, as GameController finds it) holding one match of the config.</summary>
    public static TournamentController Tournament(MatchConfig match)
    {
        // The config holds only this one match, under a fixed tournament name.
        TournamentConfig config = ScriptableObject.CreateInstance<TournamentConfig>();
        config.tournamentName = "Test Tournament";
        config.matchConfigs = new[] { match };
        TournamentController tc = TournamentController.CreateInstance(config);
        // The state built from the config is given one MatchState for the match by hand, built
        // with the config's tournament name.
        tc.state = new TournamentState(config);
        tc.state.matchesStates.Add(new MatchState(match, config.tournamentName));
        return tc;
    }

    /// <summary>The dartboard (tagged, facing the thrower) and the floor below it.</summary>
    public static DartboardController Board()
    {
        GameObject board = new GameObject("Dartboard");
        board.tag = "Dartboard";
        // Turning 180° about y points the board's forward axis to -z, towards the players at z
        // -180 and -200.
        board.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        // The box is centred on the board's origin, 45.1 square, so its faces lie 1.9 in front of
        // and behind that origin.
        board.AddComponent<BoxCollider>().size = new Vector3(45.1f, 45.1f, 3.8f);
        GameObject floor = new GameObject("Floor");
        floor.tag = "Floor";
        // The floor box, 2 thick and centred at y -120, has its top at y -119 and covers x -200 to
        // 200 and z -270 to 30, under the players and the board.
        floor.transform.position = new Vector3(0f, -120f, -120f);
        floor.AddComponent<BoxCollider>().size = new Vector3(400f, 2f, 300f);
        return board.AddComponent<DartboardController>();
    }

    /// <summary>The MC with its three labels, inactive (the GameController wakes it).</summary>
    public static MC Mc()
    {
        GameObject mcObj = new GameObject("MC");
        mcObj.SetActive(false);
        MC mc = mcObj.AddComponent<MC>();
        // Indexes 0, 1 and 2 become the general, big and score labels; each label object carries
        // an Animator, an MCLabel and the Text it shows.
        MCLabel[] labels = new MCLabel[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject label = Child(mcObj.transform, "MC Label").gameObject;
            label.AddComponent<Animator>();
            labels[i] = label.AddComponent<MCLabel>();
            labels[i].text = label.AddComponent<Text>();
        }
        mc.generalLabel = labels[0];
        mc.bigLabel = labels[1];
        mc.scoreLabel = labels[2];
        return mc;
    }

    /// <summary>The match scene: dartboard, floor, cameras, MC, action replay, input, umpire and the
    /// GameController with its views. The prefabs, UI scenes and tournament must be there first.</summary>
    public static GameController MatchScene()
    {
        Host.SetScreen(1080, 1920, 400f);
        // Gravity is global physics state, so it is set again with every match scene built.
        Physics.gravity = Gravity;
        new GameObject("EventSystem").AddComponent<EventSystem>();

        DartboardController dartboard = Board();

        GameObject fp = new GameObject("First Person Camera");
        fp.tag = "FirstPersonCamera";
        fp.AddComponent<Camera>();
        FirstPersonCameraController firstPerson = fp.AddComponent<FirstPersonCameraController>();
        GameObject introObj = new GameObject("Intro Camera");
        introObj.AddComponent<Camera>();
        Animator introAnim = introObj.AddComponent<Animator>();
        IntroCamera intro = introObj.AddComponent<IntroCamera>();
        // The intro clip plays on its own and ends with its event.
        Host.AddAnimationEvent(introAnim, "Intro", 2f, "OnAnimationFinished");
        // Play starts the clip at once, so its event fires two seconds after the scene is built.
        introAnim.Play("Intro");
        GameObject closeObj = new GameObject("Close-up Camera");
        closeObj.AddComponent<Camera>();
        CloseUpCamera closeUp = closeObj.AddComponent<CloseUpCamera>();

        MC mc = Mc();

        BullsiActionReplayController ar = new GameObject("Action Replay").AddComponent<BullsiActionReplayController>();
        GameObject inputObj = new GameObject("Input Controller");
        inputObj.tag = "InputController";
        // Input, GameController and Umpire start inactive and are only activated after every
        // cross-reference is set.
        inputObj.SetActive(false);
        InputController input = inputObj.AddComponent<InputController>();

        GameObject gameObj = new GameObject("Game Controller");
        gameObj.tag = "GameController";
        gameObj.SetActive(false);
        GameController game = gameObj.AddComponent<GameController>();
        game.firstPersonCamera = firstPerson;
        game.introCamera = intro;
        game.closeUpCamera = closeUp;
        game.dartboard = dartboard;
        game.mc = mc;
        game.arController = ar;
        // The four views are empty children of the GameController's object.
        game.introView = Child(gameObj.transform, "Intro View").gameObject;
        game.firstPersonView = Child(gameObj.transform, "First Person View").gameObject;
        game.actionReplayView = Child(gameObj.transform, "Action Replay View").gameObject;
        game.resultsView = Child(gameObj.transform, "Results View").gameObject;
        GameObject umpireObj = new GameObject("Umpire");
        umpireObj.SetActive(false);
        game.umpire = umpireObj.AddComponent<Umpire>();
        // The umpire goes into the ordered observer list before the GameController.
        input.orderedInputObservers.Add(game.umpire);
        input.orderedInputObservers.Add(game);

        // Activation runs input, then GameController, then umpire, so Unity calls their Awake and
        // OnEnable in that order, with all fields already wired.
        inputObj.SetActive(true);
        gameObj.SetActive(true);
        umpireObj.SetActive(true);
        return game;
    }
}
