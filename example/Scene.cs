/*
 * Builds the whole playable scene in one constructor call, using small helpers for plain objects,
 * prefabs, sprites, colliders and UI objects, then fills each script's public fields with object
 * references and tuning values. Every object joins the engine's list when it is constructed, and
 * the engine starts scripts in list order, so the order of creation here is the order of Start
 * calls. Prefab roots are flagged so that they and their children stay out of the running scene.
 * Screen.width and Screen.height are read during construction, so the screen size must be set
 * before a Scene is made.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game's scene: every object that the scripts reference, with its
/// components, tags, children and the inspector values of a playable game. Made in this order so
/// that CameraScript and LeaderboardScript start before GameController.
/// </summary>
public class Scene
{
    /// <summary>
    /// Runner reads cam for the camera size in Look, and reads logo's parent and canvas as the
    /// roots it lists in State.
    /// </summary>
    public GameObject cam, player, ads, canvas, logo;
    public GameController game;

    /// <summary>
    /// Engine.Reset must come first, because each new GameObject adds itself to the engine's object
    /// list; Runner calls Reset before constructing the Scene.
    /// </summary>
    public Scene()
    {
        // Fits a 9:16 screen; world units.
        GameObject alwaysVisibleArea = Make("alwaysVisibleArea", 0, 0);
        // 5.4 by 9.6 is 0.5625, which is 9 divided by 16.
        Sprite(alwaysVisibleArea, 5.4f, 9.6f);
        cam = Make("Main Camera", 0, 0);
        // An orthographic size of 5 shows 10 world units of height, from y -5 to y 5.
        cam.AddComponent<Camera>().orthographicSize = 5;
        cam.AddComponent<CameraScript>().alwaysVisible = alwaysVisibleArea;

        GameObject leaderboard = Make("leaderboard", 0, 0);
        // LeaderboardManager's one constant, the leaderboard id.
        leaderboard.AddComponent<LeaderboardScript>().leaderboardID = (string)typeof(LeaderboardManager).GetFields()[0].GetRawConstantValue();

        // The walls are centred at x ±2.45 and are 0.5 wide, so their inner edges sit at ±2.2 and
        // their outer edges at ±2.7, matching the 5.4-wide visible area.
        GameObject wallL = Make("wallL", -2.45f, 0);
        Box(wallL, 0.5f, 20);
        GameObject wallR = Make("wallR", 2.45f, 0);
        Box(wallR, 0.5f, 20);
        GameObject generator = Make("ObstacleGenerator", 0, 5);
        GameObject remover = Make("ObstacleRemover", 0, -7);
        // The remover's box is 5.4 wide, so the engine's overlap test reports any box that reaches
        // y -7 anywhere between the walls.
        remover.tag = "obstacleRemover";
        Box(remover, 5.4f, 1);
        // ground has no renderer of its own; Look still lists it because its child groundSprite
        // draws, and Look takes the sprite from that first child.
        GameObject ground = Make("ground", 0, -3.5f);
        GameObject groundSprite = Make("groundSprite", 0, -3.5f, ground.transform);
        Sprite(groundSprite, 5.4f, 2);

        // At x 0 the player's box does not touch either wall: 2.45 is not less than (0.6 + 0.5) /
        // 2 = 0.55, so no trigger fires on the first frame.
        player = Make("player", 0, -2.5f);
        Box(player, 0.6f, 0.8f);
        // Make takes world coordinates, so the child is given the same position as the player
        // rather than an offset.
        GameObject playerSprite = Make("playerSprite", 0, -2.5f, player.transform);
        Sprite(playerSprite, 0.6f, 0.8f);
        playerSprite.AddComponent<Animator>();
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.wallL = wallL;
        pc.wallR = wallR;
        pc.playerSprite = playerSprite;
        // 0 game over, 1 to 3 jumps, 4 landing.
        for (int i = 0; i < 5; i++)
            player.AddComponent<AudioSource>();

        GameObject obstaclePrefab = Prefab("obstacle", "obstacle");
        Box(obstaclePrefab, 1.2f, 1);
        GameObject obstacleSprite = Make("obstacleSprite", 0, 0, obstaclePrefab.transform);
        Sprite(obstacleSprite, 1.2f, 1);
        obstacleSprite.AddComponent<Animator>();
        ObstacleController oc = obstaclePrefab.AddComponent<ObstacleController>();
        // Blank placeholders for the obstacle art.
        foreach (System.Reflection.FieldInfo field in typeof(ObstacleController).GetFields())
            if (field.FieldType == typeof(Sprite))
                field.SetValue(oc, new Sprite { name = field.Name });
        oc.numOfObstacleGraphics = 10;
        GameObject bgPrefab = Prefab("bg", "bg");
        Sprite(bgPrefab, 5.4f, 4);
        bgPrefab.AddComponent<BGScript>().speed = 2;
        GameObject wallSpritePrefab = Prefab("wallSprite", "solidWall");
        Sprite(wallSpritePrefab, 0.5f, 2);
        wallSpritePrefab.AddComponent<BGScript>().speed = 4;

        ads = Make("ads", 0, 0);
        adsController ac = ads.AddComponent<adsController>();
        ac.interstitials = true;
        ac.howManyGamesPerInterstitial = 2;
        ac.adCooldown1 = 1;
        ac.showAdsEveryGame = true;
        ac.adCooldown2 = 3;

        // This uses the screen size that Main sets before it constructs the Runner.
        GameObject logoCanvas = Ui("logoCanvas", null, null, Screen.width, Screen.height);
        logo = Ui("logo", logoCanvas, null, 0, 0);
        canvas = Ui("canvas", null, null, Screen.width, Screen.height);
        // While canvas is inactive, none of its children are active in the hierarchy, so
        // GameObject.Find misses them and Runner reports the buttons as not on screen.
        canvas.SetActive(false);
        // 0 play click, 1 replay click.
        canvas.AddComponent<AudioSource>();
        canvas.AddComponent<AudioSource>();

        // This object is created last so that GameController starts after every other script; its
        // tag lets FindGameObjectWithTag return it.
        GameObject scripts = Make("scripts", 0, 0);
        scripts.tag = "scripts";
        game = scripts.AddComponent<GameController>();
        game.obstaclePrefab = obstaclePrefab;
        game.minObstaclesAtOnceDefault = 1;
        game.maxObstaclesAtOnceDefault = 2;
        game.increaseNumObstAtOnceEverySpeedInc = 1;
        game.minPaddingBtwObstaclesYDefault = 2.5f;
        game.maxPaddingBtwObstaclesYDefault = 5;
        game.paddingBtwObstaclesYDuringPTS = 20;
        game.paddingBtwObstaclesYStartPTS = 3;
        game.changeGraphicEveryPTS = 5;
        game.ObstacleGenerator = generator;
        game.ObstacleRemover = remover;
        game.wallL = wallL;
        game.wallR = wallR;
        game.bgPrefab = bgPrefab;
        game.wallSpritePrefab = wallSpritePrefab;
        game.alwaysVisibleArea = alwaysVisibleArea;
        game.player = player;
        game.ground = ground;
        game.groundSprite = groundSprite;
        game.leaderboard = leaderboard;
        game.menuText = Ui("menuText", canvas, "NINJA", 600, 150);
        game.playBtn = Ui("playBtn", canvas, "PLAY", 400, 150);
        game.rateBtn = Ui("rateBtn", canvas, null, 140, 54);
        // rateBtn itself is an Image, so State lists rateBtn followed by its child rateText
        // "RATE".
        Ui("rateText", game.rateBtn, "RATE", 140, 54);
        game.showLeadBtn = Ui("showLeadBtn", canvas, null, 100, 100);
        // GameController and PlayerController both hold this same object, so a change made by
        // either is visible to the other.
        game.scoreText = pc.scoreText = Ui("scoreText", canvas, "0", 400, 150);
        game.highScoreText = pc.highScoreText = Ui("highScoreText", canvas, "", 600, 80);
        game.gameOverText = Ui("gameOverText", canvas, "GAME OVER", 600, 150);
        game.replayBtn = Ui("replayBtn", canvas, "TAP TO REPLAY", 600, 150);
        game.shareBtn = Ui("shareBtn", canvas, null, 400, 100);
        game.addScoreToLeadBtn = Ui("addScoreToLeadBtn", canvas, null, 100, 100);
        game.continueScreen = Ui("continueScreen", canvas, null, 600, 300);
        // continueText is a sibling of continueScreen, so hiding that screen does not hide it,
        // whereas continueMsgText is a child and is hidden along with continueMsgScreen.
        game.continueText = Ui("continueText", canvas, "", 200, 150);
        game.continueMsgScreen = Ui("continueMsgScreen", canvas, null, 600, 300);
        game.continueMsgText = Ui("continueMsgText", game.continueMsgScreen, "", 600, 300);
        game.instructions = Ui("instructions", canvas, null, 600, 400);
        game.whiteScreen = Ui("whiteScreen", canvas, null, Screen.width, Screen.height);
        game.canvas = canvas;
        game.secondsForContinue = 5;
        game.percentOfHighscoreToContinue = 50;
        game.adsObject = ads;
        game.gameMinSpeedDefault = 4;
        game.gameMaxSpeedDefault = 7;
        game.gameSpeedChangesEveryPts = 5;
        game.gameSpeedIncrease = 1;
        game.gameSpeedChange2AbovePTS = 30;
        game.gameSpeedChangesEveryPts2 = 10;
        game.gameSpeedIncrease2 = 0.5f;
        game.logo = logo;
        game.logoShowtime = 2;
        game.cam = cam;
        // No script runs before the first Engine.Step, so fields set after AddComponent are in
        // place by the time Start is called.
        pc.gameController = scripts;
        ac.gameController = scripts;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        // SetParent does not move the object, so the given coordinates stay world coordinates.
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject Prefab(string name, string tag)
    {
        GameObject go = Make(name, 0, 0);
        go.tag = tag;
        // Only the root carries the flag; Clone copies the tag but not this flag, so instances
        // made by Instantiate do run in the scene.
        go.isPrefab = true;
        return go;
    }

    static void Sprite(GameObject go, float width, float height)
    {
        go.AddComponent<SpriteRenderer>().bounds.size = new Vector3(width, height, 0);
    }

    static void Box(GameObject go, float width, float height)
    {
        // The engine tests overlap with these sizes as axis-aligned boxes centred on the transform
        // position.
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// A UI object: a Text when it has a text, else an Image.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, string text, float width, float height)
    {
        GameObject go = new GameObject(name);
        // Adding the RectTransform replaces the Transform at index 0 and starts with no parent, so
        // it has to come before SetParent.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        // A null parent makes a top-level object.
        go.transform.SetParent(parent?.transform);
        if (text != null)
            go.AddComponent<Text>().text = text;
        else
            go.AddComponent<Image>();
        return go;
    }
}
