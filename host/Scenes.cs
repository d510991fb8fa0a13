/*
 * Registers each scene under its name with the player loop and builds its objects in code, through
 * small helpers that name, tag and parent each object, then wires the fields the scripts read.
 * Loading holds the managers and the music, Menu the character previews, Shop one animated
 * character, and Settings nothing. Game is the largest: six inactive player characters, the HUD,
 * and the death, revive, pause and tutorial menus, which all share one score container, coins
 * container, top bar and pause button, plus a short track of colliders. Tags set here are how
 * scripts reach objects they hold no field for.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, as Unity's scene files would hold them: only the objects and links that the
/// scripts read. Sprites are blank placeholders known by name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Loading is the scene Program starts with, so the objects it builds come first.
        PlayerLoop.RegisterScene("Loading", Loading);
        PlayerLoop.RegisterScene("Menu", Menu);
        PlayerLoop.RegisterScene("Settings", () => { });
        PlayerLoop.RegisterScene("Shop", Shop);
        PlayerLoop.RegisterScene("Game", Game);
    }

    /// <summary>
    /// Every object is a root unless a parent is given, and its tag is set at creation, so a lookup
    /// by tag finds it at once while it is active.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.SetParent(parent);
        return obj;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, string tag = "Untagged")
    {
        return Make(name, parent, tag).AddComponent<Image>();
    }

    static AudioSource Sound(string name, Transform parent, float volume)
    {
        AudioSource sound = Make(name, parent).AddComponent<AudioSource>();
        sound.volume = volume;
        return sound;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Colliders are roots placed in world space; a trigger one lets things pass through it, while
    /// a solid one does not.
    /// </summary>
    static BoxCollider Box(string name, string tag, Vector3 position, Vector3 size, bool isTrigger)
    {
        GameObject obj = Make(name, null, tag);
        obj.transform.position = position;
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static void Loading()
    {
        Make("GameManager").AddComponent<GameManager>();
        Music music = Make("Music").AddComponent<Music>();
        // Both music tracks play at a fifth of full volume, while button clicks play at full
        // volume.
        music.MainMenuSound = Sound("MainMenuSound", music.transform, 0.2f);
        music.GameSound = Sound("GameSound", music.transform, 0.2f);
        music.ButtonClickSound = Sound("ButtonClickSound", music.transform, 1f);
        Make("BackButton").AddComponent<BackButton>().nowPage = "Main";
        Make("AdLoad").AddComponent<AdLoad>();
        GameObject debugPanel = Make("Debugger");
        debugPanel.AddComponent<Debugger>().text = debugPanel.AddComponent<Text>();
        Make("GPSEnable").AddComponent<GPSEnable>();
    }

    static void Menu()
    {
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.highScoreText = Label("Record", menu.transform);
        menu.coinsText = Label("Coins", menu.transform);
        menu.controllers = new GameObject[6];
        for (int i = 0; i < menu.controllers.Length; i++)
        {
            GameObject character = Make("Character" + (i + 1));
            // In the menu the animator and controller start disabled, unlike in Game, where they
            // are enabled but their objects are inactive.
            character.AddComponent<Animator>().enabled = false;
            character.AddComponent<CharacterController>().enabled = false;
            menu.controllers[i] = character;
        }
        menu.playerBehaviour = Make("PlayerBehaviour").AddComponent<PlayerBehaviour>();
        Make("GPSAchievementsBoard").AddComponent<GPSAchievementsBoard>();
        Make("GPSLeaderBoard").AddComponent<GPSLeaderBoard>();
    }

    static void Shop()
    {
        GameObject character = Make("ShopCharacter");
        character.AddComponent<Animator>();
        character.AddComponent<PlayerBehaviourShop>();
    }

    static void Game()
    {
        GameCharacterManager characters = Make("GameCharacterManager").AddComponent<GameCharacterManager>();
        characters.controllers = new GameObject[6];
        Score[] scores = new Score[6];
        for (int i = 0; i < characters.controllers.Length; i++)
        {
            GameObject character = Make("Character" + (i + 1));
            // Every game character starts inactive with its Score disabled, so none of them counts
            // distance until a script turns it on; index i holds Character(i+1).
            character.SetActive(false);
            character.AddComponent<Animator>();
            character.AddComponent<CharacterController>();
            scores[i] = character.AddComponent<Score>();
            scores[i].enabled = false;
            character.AddComponent<PlayerColider>();
            characters.controllers[i] = character;
        }
        // Tagged so that scripts can reach the motor through FindGameObjectWithTag; the same holds
        // for the SoundManager, AdDisplay and TutorialManager tags below.
        PlayerMotorTouch motor = Make("PlayerMotor", null, "PlayerMotor").AddComponent<PlayerMotorTouch>();
        Sounds sounds = Make("SoundManager", null, "SoundManager").AddComponent<Sounds>();
        sounds.HitSound = Sound("HitSound", sounds.transform, 1f);
        sounds.CoinCollectSound = Sound("CoinCollectSound", sounds.transform, 1f);
        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 6, -6);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMotor>();
        Make("FPSDisplay").AddComponent<FPSDisplay>();

        // The HUD.
        GameObject scoreContainer = Make("ScoreContainer");
        // The label starts at 0, which is the value Score writes before the character has moved.
        Text scoreText = Label("Score", scoreContainer.transform, "0");
        CoinsDisplayer coins = Make("CoinsContainer").AddComponent<CoinsDisplayer>();
        coins.coinsText = Label("Coins", coins.transform);
        GameObject topBG = Make("TopBG");
        GameObject pauseButton = Make("PauseButton");

        DeathMenu death = Make("DeathMenu").AddComponent<DeathMenu>();
        death.backgroundImage = Picture("DeathBackground", death.transform);
        death.scoreText = Label("DeathScore", death.transform);
        death.coinsText = Label("DeathCoins", death.transform);
        // The death menu's coin label also carries the CoinsDisplay tag, so it can be reached by
        // tag as well as through the field.
        death.coinsText.gameObject.tag = "CoinsDisplay";
        death.newRecordText = Label("NewRecord", death.transform);
        // The coin multiplier label has no field, so only its tag reaches it.
        Label("CoinsMult", death.transform).gameObject.tag = "CoinsMult";
        Image videoButton = Picture("VideoButton", death.transform, "VideoButton");
        // Hidden at start: FindGameObjectWithTag skips inactive objects, so its VideoButton tag
        // finds nothing until the button is shown.
        videoButton.gameObject.SetActive(false);
        death.videoAd = videoButton.gameObject;
        // The death, revive and pause menus are all given these same four objects, so showing or
        // hiding them from any one menu affects the others.
        death.gameScoreContainer = scoreContainer;
        death.coinsContainer = coins.gameObject;
        death.TopBG = topBG;
        death.pauseButton = pauseButton;
        coins.deathMenu = death;
        // All six scores share one HUD label and one death menu, so whichever character runs
        // writes to the same text.
        foreach (Score score in scores)
        {
            score.scoreText = scoreText;
            score.deathMenu = death;
        }

        // Score.OnDeath finds this object by its AdDisplay tag, so the object must stay active and
        // keep that tag for a death to reach it.
        AdDisplay ads = Make("AdDisplay", null, "AdDisplay").AddComponent<AdDisplay>();
        ads.videoGreen = Art("videoGreen");
        ads.videoRed = Art("videoRed");
        ads.videoGray = Art("videoGray");
        // The ad display and the death menu drive the same video button.
        ads.videoBTN = videoButton;

        ReviveMenu revive = Make("ReviveMenu").AddComponent<ReviveMenu>();
        revive.backgroundImage = Picture("ReviveBackground", revive.transform);
        revive.timerText = Label("Timer", revive.transform);
        revive.RevivePriceText = Label("RevivePrice", revive.transform);
        revive.CoinsText = Label("ReviveCoins", revive.transform);
        revive.ToNewRecordMenu = Make("ToNewRecordMenu", revive.transform);
        revive.currentScore = Label("CurrentScore", revive.ToNewRecordMenu.transform);
        revive.toNewRecord = Label("ToNewRecord", revive.ToNewRecordMenu.transform);
        revive.ProgressBar = Picture("ProgressBar", revive.transform);
        revive.ProgressBarLight = Picture("ProgressBarLight", revive.transform);
        revive.BeatRecordMenu = Make("BeatRecordMenu", revive.transform);
        revive.scoreBeaten = Label("ScoreBeaten", revive.BeatRecordMenu.transform);
        // The pay button starts with the gray sprite; the green one is the other sprite the menu
        // holds.
        revive.greenButton = Art("greenButton");
        revive.grayButton = Art("grayButton");
        revive.PayButton = Picture("PayButton", revive.transform);
        revive.PayButton.sprite = revive.grayButton;
        revive.WatchButton = Picture("WatchButton", revive.transform);
        // The revive menu's coin text is the HUD's own coin label, not a separate one.
        revive.GameCoins = coins.coinsText;
        revive.gameScoreContainer = scoreContainer;
        revive.coinsContainer = coins.gameObject;
        revive.TopBG = topBG;
        revive.pauseButton = pauseButton;
        revive.PlayerMotor = motor;
        ads.reviveMenu = revive;

        TutorialManager tutorial = Make("TutorialManager", null, "TutorialManager").AddComponent<TutorialManager>();
        tutorial.Tutorial = Make("Tutorial", tutorial.transform);
        // Three steps, shown one at a time by index; TutorialManager ends the tutorial for good on
        // the third FinalStepCheck, when its step count reaches three.
        tutorial.steps = new[]
        {
            Label("Step1", tutorial.Tutorial.transform, "Swipe left or right to change lane").gameObject,
            Label("Step2", tutorial.Tutorial.transform, "Jump pads throw you over what lies ahead").gameObject,
            Label("Step3", tutorial.Tutorial.transform, "Pick up coins and dodge the walls").gameObject,
        };

        PauseMenu pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.backgroundImage = Picture("PauseBackground", pause.transform);
        pause.gameScoreContainer = scoreContainer;
        pause.coinsContainer = coins.gameObject;
        pause.TopBG = topBG;
        pause.pauseButton = pauseButton;
        pause.Tutorial = tutorial.Tutorial;
        pause.tutorialManager = tutorial;
        Make("MPause").AddComponent<MPause>().pauseMenu = pause;

        motor.coinsManager = coins;
        motor.reviveMenu = revive;
        // The motor gets the pause menu's object, not its PauseMenu component.
        motor.pauseMenu = pause.gameObject;

        // The track, in the middle lane ahead: running straight takes the coins, rides the jump
        // pad, passes the low obstacle and hits the wall.
        for (int i = 0; i < 3; i++)
        {
            // Triggers at z 10, 30 and 50, each ten units wide, one per tutorial step.
            Box("TutorialStep" + (i + 1), "Untagged", new Vector3(0, 1.5f, 10 + 20 * i), new Vector3(10, 3, 1), true)
                .gameObject.AddComponent<FinalStepTutorial>();
        }
        for (int i = 0; i < 3; i++)
        {
            // Coins at z 14, 16 and 18, between the first trigger and the jump pad.
            Box("Coin" + (i + 1), "Coin", new Vector3(0, 0.5f, 14 + 2 * i), new Vector3(1, 1, 1), true);
        }
        // Along z the track runs: trigger at 10, coins from 14 to 18, jump pad at 25, trigger at
        // 30, low obstacle at 45, trigger at 50 and wall at 60; the jump pad is a trigger, while
        // the low obstacle and the wall are solid.
        Box("JumpPad", "ObstacleJ", new Vector3(0, 0, 25), new Vector3(2, 0.2f, 1), true).gameObject.AddComponent<Animator>();
        Box("LowObstacle", "ObstacleR", new Vector3(0, 0.2f, 45), new Vector3(2, 0.4f, 1), false);
        Box("Wall", "Obstacle", new Vector3(0, 1.5f, 60), new Vector3(2, 3, 1), false);
    }
}
