using UnityEngine;

/// <summary>
/// The host's scenes: each builder makes the objects a scene file holds and sets their inspector
/// fields. Art, sounds and skins are blank placeholders; templates are kept out of the scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("Splash", Splash);
        Engine.Register("StartMenu", StartMenu);
        Engine.Register("LevelSelect", LevelSelect);
        Engine.Register("ShowAchievements", ShowAchievements);
        // This Game is made with new only to read its level list. It sits on no game object.
        Game.Level[] levels = new Game().levels;
        for (int i = 0; i < levels.Length; i++)
        {
            // Each pass takes a fresh copy. Otherwise every lambda would share the loop variable
            // and see its final value.
            int levelNumber = i;
            Engine.Register(levels[i].sceneName, () => Level(levelNumber, false));
        }
        // Range excludes its upper bound, so this picks a campaign level from 0 to 7, chosen again
        // on each load.
        Engine.Register("RandomLevel", () => Level(Random.Range(0, 8), true));
    }

    static Texture2D Art(string name) { return new Texture2D(1, 1) { name = name }; }

    static GUISkin Skin() { return new GUISkin { name = "skin" }; }

    public static T Add<T>(GameObject gameObject) where T : Component { return (T)gameObject.AddComponent(typeof(T)); }

    public static T Make<T>(string name) where T : Component { return Add<T>(new GameObject(name)); }

    static void Splash()
    {
        SplashGUI splash = Make<SplashGUI>("Splash");
        splash.skin = Skin();
        splash.logo = Art("logo");
        splash.splashTime = 3f;
        SceneTransition fade = Add<SceneTransition>(splash.gameObject);
        fade.transitionType = TransitionType.FadeIn;
        fade.triggered = true;
        Make<KongregateInitializer>("KongregateInitializer");
    }

    static void Manager()
    {
        Add<SceneTransition>(Make<SceneManager>("SceneManager").gameObject);
    }

    static void StartMenu()
    {
        StartMenuGUI menu = Make<StartMenuGUI>("StartMenu");
        menu.skin = Skin();
        menu.backdrop = Art("backdrop");
        menu.logo = Art("logo");
        Manager();
        LoadingStatusGUI status = Make<LoadingStatusGUI>("LoadingStatus");
        status.skin = Skin();
        status.barTexture = Art("bar");
        AudioSource music = Make<AudioSource>("MenuMusic");
        music.clip = new AudioClip { name = "menu" };
        music.loop = true;
        music.Play();
        Add<MenuMusic>(music.gameObject);
    }

    static GameObject ProfileTemplate() { return Engine.Template("Profile", typeof(Profile)); }

    static void LevelSelect()
    {
        Make<Game>("Game");
        LevelSelectGUI select = Make<LevelSelectGUI>("LevelSelect");
        select.skin = Skin();
        select.backdrop = Art("backdrop");
        select.profileTemplate = ProfileTemplate();
        select.mysteryLevelThumbnail = Art("mystery");
        select.unlockIcon = Art("unlock");
        select.cupIcons = new Texture2D[6];
        // Icon i is named after CupRank value i, so the six slots follow CupRank's order.
        for (int i = 0; i < 6; i++) select.cupIcons[i] = Art((CupRank)i + "Cup");
        Manager();
    }

    static void ShowAchievements()
    {
        Make<Game>("Game");
        ShowAchievementsGUI show = Make<ShowAchievementsGUI>("ShowAchievements");
        show.skin = Skin();
        show.backdrop = Art("backdrop");
        show.profileTemplate = ProfileTemplate();
    }

    static T Balloon<T>(string name, Vector3 position) where T : BalloonController
    {
        GameObject balloon = new GameObject(name);
        balloon.transform.position = position;
        // The balloon floats instead of falling. The mellow template below turns gravity off the
        // same way.
        Add<Rigidbody>(balloon).useGravity = false;
        Add<AudioSource>(balloon);
        T controller = Add<T>(balloon);
        Equip(controller);
        return controller;
    }

    static void Equip(BalloonController balloon)
    {
        balloon.followShadowTemplate = Engine.Template("Shadow", typeof(ShadowFollow));
        balloon.pointsFloaterPrefab = Engine.Template("PointsFloater", typeof(TextMesh));
        balloon.bonusFloaterPrefab = Engine.Template("BonusFloater", typeof(TextMesh));
    }

    /// <summary>
    /// A level: clearing it unlocks the next campaign level, and all its rings and its mate's
    /// unlock the bonus level of the pair.
    /// </summary>
    public static void Level(int levelNumber, bool isArcade)
    {
        Make<Game>("Game");
        LevelStatus status = Make<LevelStatus>("LevelStatus");
        status.levelNum = levelNumber;
        status.isArcade = isArcade;
        Make<AchievementWatcher>("AchievementWatcher").skin = Skin();
        LevelObjectives objectives = Make<LevelObjectives>("LevelObjectives");
        objectives.levelNumber = levelNumber;
        // Unlocks the next campaign level: 6 unlocks 7, while 7 and the bonus levels unlock none
        // (-1).
        objectives.levelUnlockedForCompletion = levelNumber < 7 ? levelNumber + 1 : -1;
        // Each pair of campaign levels shares one bonus level: 4 and 5 both give 8 + 2 = 10. Bonus
        // levels give -1.
        objectives.bonusLevelUnlocked = levelNumber < 8 ? 8 + levelNumber / 2 : -1;
        // Flipping the low bit pairs 0 with 1, 2 with 3 and so on, so 5 ^ 1 = 4.
        objectives.bonusLevelMate = levelNumber < 8 ? levelNumber ^ 1 : -1;

        PlayerController player = Balloon<PlayerController>("Player", Vector3.zero);
        player.tag = "Player";
        player.levelObjectives = objectives;

        BalloonController enemy = Balloon<BalloonController>("AggressiveBalloon", new Vector3(12f, 4f, 0f));
        enemy.points = 100;
        enemy.poppedIsDeath = true;
        Add<AggressiveBalloonAI>(enemy.gameObject);

        // This is the template for the generator's spawns and is kept out of the scene. Whatever
        // is set on it here is what every spawned balloon starts with.
        GameObject mellow = Engine.Template("MellowBalloon", typeof(Rigidbody), typeof(AudioSource), typeof(Renderer),
                                            typeof(BalloonController), typeof(MellowBalloonAI));
        mellow.rigidbody.useGravity = false;
        // Equipped like the placed balloons, so spawned copies carry the shadow and floater
        // templates too.
        Equip((BalloonController)mellow.GetComponent(typeof(BalloonController)));
        BalloonGenerator generator = Make<BalloonGenerator>("BalloonGenerator");
        generator.transform.position = new Vector3(-12f, 0f, 0f);
        generator.spawnTemplate = mellow;
        generator.spawnFrequency = 5f;
        generator.balloonMaterials = new Material[] { new Material { name = "red" }, new Material { name = "green" } };

        SnowmanAI snowman = Make<SnowmanAI>("Snowman");
        snowman.transform.position = new Vector3(0f, 0f, 12f);
        snowman.projectilePrefab = Engine.Template("Snowball", typeof(Rigidbody));
        snowman.renderObject = Make<Animation>("SnowmanModel").gameObject;
        snowman.renderObject.transform.parent = snowman.transform;

        GameObject icicle = Engine.Template("Icicle", typeof(Rigidbody), typeof(FallingIcicleAI));
        ((FallingIcicleAI)icicle.GetComponent(typeof(FallingIcicleAI))).shardPrefab = Engine.Template("Shard", typeof(Rigidbody));
        FallingIcicleSpawn spawn = Make<FallingIcicleSpawn>("IcicleSpawn");
        spawn.transform.position = new Vector3(0f, 8f, -12f);
        spawn.template = icicle;
        spawn.attackDistance = 3f;
    }
}
