// Stand-in for the Unity editor's scenes and prefabs, which live in the project's assets and are not
// written here: the Splash and Game scenes and a prefab for every StoryType, built in code with the
// fields and the button calls that the Inspector would set, and placeholder art.
using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the Splash and Game scenes and one prefab per story, with the same fields and button
/// calls as the editor. Register must run after Engine.Reset, since Reset clears the scene table
/// and Resources.assets that Register fills.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The scene builders are only stored here, and Engine.LoadScene runs them later. Each prefab
    /// and the Spine data asset are built at once by Resources.Register, while Engine.buildingAsset
    /// is set, so their objects stay out of Engine.objects.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Splash"] = Splash;
        Engine.scenes["Game"] = Game;
        // Resources.Load returns this asset only for this path and only when the requested type is
        // SkeletonDataAsset or a base of it.
        Resources.Register("RW_HCR_JR_SkeletonData", () => new SkeletonDataAsset { name = "RW_HCR_JR_SkeletonData" });
        Prefabs();
    }

    static void Splash()
    {
        SDKManager sdk = Node<SDKManager>("SDKManager", null);
        sdk.m_SDKType = SDKType.AD;
        // Set writes these fields by name through reflection, whether they are public or not.
        Set(sdk, "UpdateToQuit", true);
        Set(sdk, "IsUpdateShowBanner", true);
        Set(sdk, "UpdateShowBannerTime", 30f);

        SoundManager sound = Node<SoundManager>("SoundManager", null);
        sound.gameObject.AddComponent<AudioSource>();
        // One clip per AudioClipType name, in declaration order, so the clip at an enum value's
        // index carries that value's name. For example, Fail has value 2, so audioClips[2] is
        // named "Fail".
        sound.audioClips = Enum.GetNames(typeof(AudioClipType)).Select(n => new AudioClip { name = n }).ToArray();

        ScenceLoad load = Node<ScenceLoad>("ScenceLoad", null);
        load.nextScence = "Game";
        load.invokeTime = 2;
        load.onStartToLoad = true;
    }

    /// <summary>
    /// This runs inside Engine.LoadScene while deferred is raised, so no Awake, OnEnable or Refresh
    /// fires until every object below exists and its fields are set. LoadScene then refreshes each
    /// new root.
    /// </summary>
    static void Game()
    {
        Canvas canvas = Node<Canvas>("Canvas", null);
        Transform root = canvas.transform;
        GameManager gm = Node<GameManager>("GameManager", root);
        gm.canvas = canvas;
        gm.startButton = Button(root, "Start");
        gm.storyButtonMain = Button(root, "Story");
        // SoundManager.Instance is read when the scene is built. The persistent call stores that
        // object as its target, along with the method name.
        Button(root, "Sound", SoundManager.Instance.ChangeStatus);
        gm.gamesPanel = Node("Games", root).transform;

        gm.storyPanel = Node("StoryPanel", root, false);
        Transform list = gm.storyPanel.transform;
        // The third argument is stored as each button's fullProgress string. Only the last button
        // gets an explicit name, "Test", which also sets IsTest.
        gm.storyButtons = new[]
        {
            Story(list, StoryType.STORY_1_1, "2"), Story(list, StoryType.STORY_1_2, "2"), Story(list, StoryType.STORY_1_3, "2"),
            Story(list, StoryType.STORY_2_1, "3"), Story(list, StoryType.STORY_2_2, "2"), Story(list, StoryType.STORY_2_3, "2"),
            Story(list, StoryType.STORY_3_1, "0"), Story(list, StoryType.STORY_3_2, "2"), Story(list, StoryType.STORY_3_3, "2"),
            Story(list, StoryType.STORY_Main, "0", "Test"),
        };
        // The stored argument false reaches OpenStoryAD on each click. The Story button on the win
        // panel passes true instead.
        Button(list, "Close", gm.OpenStoryAD, false);

        gm.pausePanel = Node("PausePanel", root, false);
        gm.homeButton = Button(gm.pausePanel.transform, "Home");
        gm.storyButton = Button(gm.pausePanel.transform, "Story");
        gm.continueButton = Button(gm.pausePanel.transform, "Continue");

        gm.gameWin = Node("GameWin", root, false);
        Button(gm.gameWin.transform, "Replay", gm.Replay);
        Button(gm.gameWin.transform, "Story", gm.OpenStoryAD, true);
        Button(gm.gameWin.transform, "Home", gm.Home);

        gm.gameLose = Node("GameLose", root, false);
        Transform lose = gm.gameLose.transform;
        Button(lose, "Yes", gm.ReplayByAds);
        Button no = Button(lose, "No");
        // NoPanel must exist before the No button is wired, because the persistent call keeps the
        // panel's GameObject as its target.
        GameObject noPanel = Node("NoPanel", lose, false);
        // No starts hidden. Session.Click only finds buttons active in the hierarchy, so it cannot
        // be tapped until something activates it.
        no.gameObject.SetActive(false);
        // A click calls SetActive(true) on NoPanel, which brings its Replay and Home buttons into
        // view.
        no.onClick.AddPersistentListener(noPanel.SetActive, true);
        Button(noPanel.transform, "Replay", gm.Replay);
        Button(noPanel.transform, "Home", gm.Home);

        Image fade = Node<Image>("Fade", root, false);
        // The Fade animator has one 2-second clip with no events and no defaultClip, so it plays
        // only when something calls Play("Fade").
        fade.gameObject.AddComponent<Animator>().clips = new[] { Clip("Fade", 2f) };
        gm.Fade = fade.gameObject;

        TIP tip = Node<TIP>("TIP", root);
        // The text starts inactive. TIP.ShowMessage activates it and hides it again after showTime
        // seconds.
        tip.text = Node<Text>("Text", tip.transform, false);

        UsersPermission consent = Node<UsersPermission>("UsersPermission", root);
        Node("bgMask", consent.transform, false);
        // Both backgrounds get the same four buttons and start inactive. A name tap reaches only
        // the buttons under whichever background is active.
        foreach (string name in new[] { "BgPortrait", "BgLandscape" })
        {
            Transform bg = Node(name, consent.transform, false).transform;
            Button(bg, "Agree", consent.OnClickAgree);
            Button(bg, "DisAgree", consent.OnClickDisAgree);
            Button(bg, "PrivacyPolicy", consent.OnClickPrivacyPolicy);
            Button(bg, "UserAgreement", consent.OnClickUserAgreement);
        }
        // Every Button that exists in Engine.objects at this point gets a SoundButton, except
        // those carrying a StoryButton. Prefab buttons are assets and not in Engine.objects, so
        // they get none. ToList takes the set before any component is added.
        foreach (Button button in Engine.objects.Select(go => go.GetComponent<Button>()).Where(b => b != null && b.GetComponent<StoryButton>() == null).ToList())
            button.gameObject.AddComponent<SoundButton>();
    }

    static StoryButton Story(Transform list, StoryType story, string fullProgress, string name = null)
    {
        // The object is named after the story unless a name is given. For example,
        // StoryType.STORY_1_2 gives "STORY_1_2".
        StoryButton button = Button(list, name ?? story.ToString()).gameObject.AddComponent<StoryButton>();
        button.select = story;
        button.fullProgress = fullProgress;
        button.IsTest = name != null;
        // An active child Text under each story button.
        Node<Text>("Text", button.transform);
        return button;
    }

    /// <summary>
    /// Each builder runs once, at Register time, on an asset root. Running stories are clones made
    /// by Instantiate, which copies the prefab's public and [SerializeField] fields.
    /// </summary>
    static void Prefabs()
    {
        Prefab<Game_Main>(StoryType.STORY_Main, (root, s) =>
        {
            s.boxSprites = new[] { new Sprite { name = "box_closed" }, new Sprite { name = "box_opened" } };
            s.doorSprites = new[] { new Sprite { name = "door_closed" }, new Sprite { name = "door_opened" } };
            s.door = Node<Image>("door", root).gameObject;
            s.poster = Node<Animator>("poster", root).gameObject;
            s.posterArrow = Node<Animator>("posterArrow", root, false).gameObject;
            // Persistent listeners are used because they are serialized in UnityEvent and copied
            // with the prefab. Engine.CopyFields points each call's target at the clone's script,
            // while calls added with AddListener would not be copied.
            Button(s.posterArrow.transform, "Hole", s.OnClickPosterHole);
            s.box = Button(root, "Box", s.OpenBox).gameObject;
            s.box.AddComponent<Image>();
            s.boxArrow = Node<Animator>("boxArrow", root).gameObject;
            s.fire = Node("fire", root, false);
            s.fireMove = Node("fireMove", root, false);
            s.propsPanel = Node("propsPanel", root, false).transform;
            s.firebtn = Button(s.propsPanel, "Fire", s.OnClickFire);
            s.keybtn = Button(s.propsPanel, "Key", s.OnClickKey);
            s.posterbtn = Button(s.propsPanel, "Poster", s.OnClickPoster);
            // The Animator that Actor adds beside the skeleton is the one the script receives.
            s.animator = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.animatorEmermy = Actor(root, "Enermy", "IDLE", false).GetComponent<Animator>();
        });
        Prefab<Game_1_1>(StoryType.STORY_1_1, (root, s) =>
        {
            s.animator = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.animator_Left = Node<Animator>("arrowLeft", root);
            s.animator_Right = Node<Animator>("arrowRight", root);
            Button(root, "Left", s.OnClickLeft);
            Button(root, "Right", s.OnClickRight);
        });
        Prefab<Game_1_2>(StoryType.STORY_1_2, (root, s) =>
        {
            s.animator = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.animator_Left = Node<Animator>("arrowLeft", root);
            s.animator_Right = Node<Animator>("arrowRight", root);
            Button(root, "Left", s.OnClickLeft);
            Button(root, "Right", s.OnClickRight);
        });
        Prefab<Game_1_3>(StoryType.STORY_1_3, (root, s) =>
        {
            s.Player = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.arrowAnimators = new[] { Node<Animator>("arrowLeft", root), Node<Animator>("arrowRight", root) };
            Button(root, "Left", s.OnClickLeft);
            Button(root, "Right", s.OnClickRight);
        });
        Prefab<Game_2_1>(StoryType.STORY_2_1, (root, s) =>
        {
            s.Player = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.arrow_left = Node<Animator>("arrow_left", root);
            s.arrow_middle = Node<Animator>("arrow_middle", root);
            s.arrow_right = Node<Animator>("arrow_right", root);
            // Each prop button stores its own int argument, so OnClickProps gets 1, 2 or 3
            // depending on which button was tapped.
            s.props_left = Button(root, "Prop1", s.OnClickProps, 1);
            s.props_middle = Button(root, "Prop2", s.OnClickProps, 2);
            s.props_right = Button(root, "Prop3", s.OnClickProps, 3);
        });
        Prefab<Game_2_2>(StoryType.STORY_2_2, (root, s) =>
        {
            s.PlayerAnimation = Actor(root, "Player", "IDLE").GetComponent<Animator>();
            s.arrowHat = Node<Animator>("arrowHat", root);
            s.arrow_Win = Node<Animator>("arrow_Win", root);
            s.hatButton = Button(root, "Hat", s.OnClickHat);
            s.winButton = Button(root, "Win", s.OnClickWin);
        });
        Prefab<Game_2_3>(StoryType.STORY_2_3, (root, s) =>
        {
            s.skeletonGraphic = Actor(root, "Player", "IDLE");
            s.skeletonGraphicEnermy = Actor(root, "Enermy", "IDLE");
            s.arrowLeft = Node<Animator>("arrowLeft", root);
            s.arrowRight = Node<Animator>("arrowRight", root);
            s.trashButton = Button(root, "Trash");
            s.leftButton = Button(root, "Left");
            s.TrashHide = Node("TrashHide", root, false);
        },
            Clip("STORY_2_3_Win", 4.5f, E(1f, "PlayerIDLE"), E(1.5f, "PlayerJump"), E(2f, "HidePlayer"), E(2.5f, "HideTrash"), E(4f, "GameWin")),
            Clip("STORY_2_3_Lose", 4f, E(1f, "PlayerIDLE"), E(1.5f, "EnermyAttack"), E(2f, "PlayerLose"), E(2.5f, "EnermyIDLE"), E(3.5f, "GameLose")));
        Prefab<Game_3_1>(StoryType.STORY_3_1, (root, s) =>
        {
            // Prefab adds the root Animator before build runs, so it can be fetched here. With
            // defaultClip set, Animator.OnEnable plays "STORY_3_1" each time a clone becomes
            // active.
            root.GetComponent<Animator>().defaultClip = "STORY_3_1";
            s.door = Node("door", root);
            s.skeletonGraphicPlayer = Actor(root, "Player", "WALK_L");
            s.skeletonGraphicEnermys = new[] { Actor(root, "Enermy1", "IDLE"), Actor(root, "Enermy2", "IDLE") };
            s.EnermyFly = Node<Animator>("EnermyFly", root, false);
            s.hitButton = Button(root, "Hit", s.OnClickHit);
            // While interactable is false, Session.Click skips Hit. The script has to turn it on.
            s.hitButton.interactable = false;
        },
            Clip("STORY_3_1", 7.5f, E(0.5f, "OpenDoor"), E(1f, "ResetToWalk"), E(2f, "SetCurAttact", 0), E(3.5f, "IsAttack"),
                E(4.5f, "SetCurAttact", 1), E(6f, "IsAttack"), E(6.5f, "ResetToIDLE"), E(7f, "EndGame")));
        Prefab<Game_3_1_Win>(StoryType.WIN_3_1, (root, s) =>
        {
            s.skeletonGraphicPlayer = Actor(root, "Player", "IDLE_L");
        },
            Clip("Win_3_1", 2.5f, E(1f, "PlayerIdle"), E(2f, "EndGame")));
        Prefab<Game_3_2>(StoryType.STORY_3_2, (root, s) =>
        {
            root.GetComponent<Animator>().defaultClip = "STORY_3_2";
            s.skeletonGraphicPlayer = Actor(root, "Player", "WALK");
            s.skeletonGraphicEnermy = Actor(root, "Enermy", "IDLE");
            s.SelectPanel = Node("SelectPanel", root, false);
            // Win and Lose both call OnClick, with the stored argument true or false.
            Button(s.SelectPanel.transform, "Win", s.OnClick, true);
            Button(s.SelectPanel.transform, "Lose", s.OnClick, false);
        },
            Clip("STORY_3_2", 2f, E(1.5f, "ShowPanel")),
            Clip("STORY_3_2_Win", 2.5f, E(2f, "Win")),
            Clip("STORY_3_2_Lose", 3f, E(1f, "OnEnermyAttack"), E(1.5f, "OnPlayerFall"), E(2.5f, "Lost")));
        Prefab<Game_3_3>(StoryType.STORY_3_3, (root, s) =>
        {
            s.skeletonGraphicPlayer = Actor(root, "Player", "IDLE");
            s.arrow = Node<Animator>("arrow", root, false);
            s.button = Button(root, "Escape", s.OnClickEscape);
            // Disabling the Behaviour also keeps Session.Click from choosing Escape, since Click
            // requires enabled and interactable.
            s.button.enabled = false;
        });
        Prefab<Game_1_1_E>(StoryType.END_1_1, (root, s) =>
        {
            s.skeletonGraphic = Actor(root, "Player", "IDLE");
            s.skeletonGraphicEnermy = Actor(root, "Enermy", "IDLE");
        },
            Clip("LOSE_1_1", 2.5f, E(0.5f, "EnermyShoot"), E(1f, "EnermyIdle"), E(1.2f, "PlayerFall"), E(2f, "EndGame")));
        // An empty builder still yields the script, the Animator with the clip, and PauseBtn.
        Prefab<Game_1_3_E>(StoryType.END_1_3, (root, s) => { }, Clip("LOSE_1_3", 2.5f, E(2f, "EndGame")));
        Prefab<Game_2_1_1_E>(StoryType.END_2_1_1, (root, s) => { }, Clip("LOSE_2_1_1", 2.5f, E(2f, "EndGame")));
        Prefab<Game_2_1_2_E>(StoryType.END_2_1_2, (root, s) =>
        {
            s.skeletonGraphic = Actor(root, "Player", "FLY_01");
        },
            Clip("LOSE_2_1_2", 3f, E(0.5f, "FireOff"), E(1.5f, "Fall"), E(2.5f, "EndGame")));
        Prefab<Game_2_2_E>(StoryType.END_2_2, (root, s) => { }, Clip("LOSE_2_2", 2.5f, E(2f, "EndGame")));
    }

    /// <summary>
    /// A story prefab: its script, an Animator with the clips, a PauseBtn, and what build adds.
    /// </summary>
    static void Prefab<T>(StoryType story, Action<Transform, T> build, params AnimationClip[] clips) where T : MonoBehaviour
    {
        // The path is the StoryType name, which is what Resources.Load must be asked for. The
        // builder runs now rather than on Load, so every Load returns this one root.
        Resources.Register(story.ToString(), () =>
        {
            GameObject root = new GameObject(story.ToString());
            T script = root.AddComponent<T>();
            // The Animator is added before build so that builders can read
            // root.GetComponent<Animator>().
            root.AddComponent<Animator>().clips = clips;
            Button(root.transform, "PauseBtn");
            build(root.transform, script);
            return root;
        });
    }

    /// <summary>
    /// The object is parented before SetActive, so any Refresh already sees its place in the
    /// hierarchy. Nodes are active unless told otherwise.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Node<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// A character: a SkeletonGraphic starting on the animation, with an Animator beside it.
    /// </summary>
    static SkeletonGraphic Actor(Transform parent, string name, string animation, bool active = true)
    {
        // startingLoop makes the AnimationState loop the starting animation when it is first read
        // or initialized.
        SkeletonGraphic skeleton = Node<SkeletonGraphic>(name, parent, active);
        skeleton.startingAnimation = animation;
        skeleton.startingLoop = true;
        skeleton.gameObject.AddComponent<Animator>();
        return skeleton;
    }

    static Button Button(Transform parent, string name, UnityAction call = null)
    {
        Button button = Node<Button>(name, parent);
        // Without a call the button does nothing on a tap until code adds a listener.
        if (call != null)
            button.onClick.AddPersistentListener(call);
        return button;
    }

    static Button Button<T>(Transform parent, string name, UnityAction<T> call, T argument)
    {
        Button button = Node<Button>(name, parent);
        // The argument is stored with the call and passed on every click.
        button.onClick.AddPersistentListener(call, argument);
        return button;
    }

    static AnimationClip Clip(string name, float length, params AnimationEvent[] events)
    {
        return new AnimationClip { name = name, length = length, events = events };
    }

    static AnimationEvent E(float time, string functionName, object parameter = null)
    {
        // With no parameter given, null is sent, and SendMessage then calls a parameterless
        // handler without it.
        return new AnimationEvent { time = time, functionName = functionName, parameter = parameter };
    }

    static void Set(object target, string field, object value)
    {
        // The field is looked up by name on target's runtime type, public or not.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
