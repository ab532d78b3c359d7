/*
 * Drives a scrolling runner in which obstacle waves, wall sprites, backgrounds and the ground move
 * down past a player who stays between two walls. A state machine in gameState goes from LOGO to
 * MENU, then to TUTORIAL on StartGame, to GAME on the first tap, and to CONTINUE or GAME_OVER when
 * GameOver is called. FixedUpdate acts on that state every physics step. Spawning reads shared
 * fields such as lastObstacle, lastSideLeft, paddingBtwObstaclesY and the obstacle counts, and
 * AddObstacleWave and SetSpeeds keep updating them as ChangeSpeed reacts to the score. UI is sized
 * and placed in screen pixels taken from the camera component, and the ads and leaderboard
 * components are notified at state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject obstaclePrefab;

    public int minObstaclesAtOnceDefault;
    public int maxObstaclesAtOnceDefault;
    /// <summary>
    /// Speed units per extra obstacle: SetSpeeds adds floor((speed - gameMinSpeedDefault) / this)
    /// to both defaults, so with min speed 5 and this at 2, a speed of 7 adds one obstacle per
    /// wave.
    /// </summary>
    public int increaseNumObstAtOnceEverySpeedInc;
    /// <summary>
    /// Live count range used by AddObstacleWave, where the upper bound is inclusive; Start and
    /// StartGame restore the defaults.
    /// </summary>
    private int minObstaclesAtOnce;
    private int maxObstaclesAtOnce;

    /// <summary>
    /// Vertical gap range between waves; the gap starts at the max value and narrows toward the min
    /// value as waves are added.
    /// </summary>
    public float minPaddingBtwObstaclesYDefault;
    public float maxPaddingBtwObstaclesYDefault;
    /// <summary>
    /// Gap that must open between the top of the newest obstacle and the generator before the next
    /// wave spawns.
    /// </summary>
    private float paddingBtwObstaclesY;

    /// <summary>
    /// paddingBtwObstaclesYDuringPTS is the number of waves over which the gap shrinks from max to
    /// min, clamped to at least 1 in Start; paddingBtwObstaclesYStartPTS is the number of opening
    /// waves that keep the max gap, clamped to at least 0.
    /// </summary>
    public int paddingBtwObstaclesYDuringPTS;
    public int paddingBtwObstaclesYStartPTS;
    /// <summary>
    /// Waves spawned since StartGame; on revive it is set to the score, so the gap and the obstacle
    /// graphic carry on from the player's progress.
    /// </summary>
    private int obstacleWaveNum;

    /// <summary>
    /// Waves per graphic variant: the graphic index is obstacleWaveNum / this with integer
    /// division, so the value must be positive.
    /// </summary>
    public int changeGraphicEveryPTS;

    public GameObject ObstacleGenerator;
    public GameObject ObstacleRemover;

    public GameObject wallL;
    public GameObject wallR;

    public GameObject bgPrefab;
    public GameObject wallSpritePrefab;

    public GameObject alwaysVisibleArea;

    /// <summary>
    /// lastObstacle is the most recently spawned obstacle, which is the top one of the newest wave;
    /// firstObstacle is the top obstacle of the first wave since the last reset and serves only to
    /// start score counting.
    /// </summary>
    private GameObject lastObstacle;
    private GameObject firstObstacle;
    /// <summary>
    /// Side of the most recent wave; AddObstacleWave puts the next wave on the opposite side.
    /// </summary>
    private bool lastSideLeft = false;

    /// <summary>
    /// Turns true once the first wave has passed below the player; revives leave it true, and only
    /// StartGame clears it.
    /// </summary>
    private bool scoreCountingStarted = false;

    public GameObject player;
    public GameObject ground;
    public GameObject groundSprite;
    /// <summary>
    /// The ground scrolls only while this is true; it turns false once the ground sprite is wholly
    /// below the view, and StartGame turns it back on.
    /// </summary>
    private bool groundVisible = false;

    public GameObject leaderboard;

    /// <summary>
    /// currMsgContinue records which continue message is on screen; while it is not NONE the
    /// continue countdown is paused.
    /// </summary>
    private GAME_STATE gameState;
    private MSG_CONTINUE_TYPE currMsgContinue;

    public GameObject scoreText;
    public GameObject highScoreText;
    public GameObject menuText;
    public GameObject gameOverText;
    public GameObject replayBtn;
    public GameObject playBtn;
    public GameObject rateBtn;
    public GameObject shareBtn;
    public GameObject addScoreToLeadBtn;
    public GameObject showLeadBtn;
    public GameObject continueScreen;
    public GameObject continueText;
    public GameObject continueMsgScreen;
    public GameObject continueMsgText;
    public GameObject instructions;
    public GameObject canvas;
    public GameObject whiteScreen;

    /// <summary>
    /// Length of the white flash fade in seconds (set to 1 in Start) and the time elapsed in it;
    /// StartGame and revive restart it from zero.
    /// </summary>
    private float whiteScreenShowtime;
    private float whiteScreenTime;

    /// <summary>
    /// Set only by ShowGameOverUI, so the game over screen and its ad call run once per game over.
    /// </summary>
    private bool gameOverScreenShown = false;

    //continue
    public int secondsForContinue;
    /// <summary>
    /// Seconds elapsed in the continue countdown; only Start and StartGame reset it.
    /// </summary>
    private float continueCounter;
    public int percentOfHighscoreToContinue;

    //ads
    public GameObject adsObject;
    /// <summary>
    /// Ads component fetched in Start; it gets hook calls at startup, logo, play, replay, game
    /// over, continue, revive, kill and quit, and on every FixedUpdate.
    /// </summary>
    private adsController ads;

    /// <summary>
    /// Current scroll speed shared by obstacles, wall sprites, the player and the half-speed
    /// backgrounds; after a reset, only SetSpeeds changes it.
    /// </summary>
    private float gameCurrSpeed;
    /// <summary>
    /// Speed schedule: a first-stage step of gameSpeedIncrease every gameSpeedChangesEveryPts
    /// points up to gameMaxSpeedDefault, then, at or above gameSpeedChange2AbovePTS, a step of
    /// gameSpeedIncrease2 every gameSpeedChangesEveryPts2 points with no max cap.
    /// </summary>
    public float gameMinSpeedDefault;
    public float gameMaxSpeedDefault;
    public int gameSpeedChangesEveryPts;
    public float gameSpeedIncrease;
    public int gameSpeedChange2AbovePTS;
    public int gameSpeedChangesEveryPts2;
    public float gameSpeedIncrease2;

    //share screenshot
    private string shareScreenshotName;

    public GameObject logo = null;
    /// <summary>
    /// Logo screen duration in seconds, timed in FixedUpdate with logoTime.
    /// </summary>
    public float logoShowtime;
    private float logoTime;

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public GAME_STATE GetGameState()
    {
        return gameState;
    }

    public bool ScoreIsCounting()
    {
        return scoreCountingStarted;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    // Use this for initialization
    void Start ()
    {
        ads = adsObject.GetComponent<adsController>();
        ads.OnStart();

		    // Sets the time scale to normal so the FixedUpdate timers run at real speed.
		    Time.timeScale = 1.0f;

        groundVisible = true;

        logoTime = 0;

        continueCounter = 0;

        // Stretches the logo image over the full pixel screen.
        logo.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        whiteScreenShowtime = 1.0f;
        whiteScreenTime = 0.0f;
        gameOverScreenShown = false;

        gameCurrSpeed = gameMinSpeedDefault;
        // Raises the max speed to the min speed if it is set lower, so neither the clamps in
        // SetSpeeds nor the loop in ChangeSpeed see an inverted range.
        if(gameMinSpeedDefault > gameMaxSpeedDefault)
        {
          gameMaxSpeedDefault = gameMinSpeedDefault;
        }

        // Clamps the opening-wave count to zero or more and the shrink window to at least one
        // wave, so the denominator of the gap formula in AddObstacleWave is at least 2.
        if(paddingBtwObstaclesYStartPTS < 0)
        {
            paddingBtwObstaclesYStartPTS = 0;
        }
        obstacleWaveNum = 0;
        paddingBtwObstaclesY = maxPaddingBtwObstaclesYDefault;

        if(paddingBtwObstaclesYDuringPTS <= 0)
        {
            paddingBtwObstaclesYDuringPTS = 1;
        }

        minObstaclesAtOnce = minObstaclesAtOnceDefault;
        maxObstaclesAtOnce = maxObstaclesAtOnceDefault;

        // Puts the generator on the top edge of the camera view, since GetRealScreenH is the full
        // view height in world units.
        Vector3 tpos = ObstacleGenerator.transform.position;
        tpos.y = cam.transform.position.y + (GetRealScreenH() / 2.0f);
        ObstacleGenerator.transform.position = tpos;

        // Puts the remover below the bottom edge of the view, lower still by the pixel offset, one
        // obstacle height and the remover's own collider height.
        tpos = ObstacleRemover.transform.position;
        tpos.y = cam.transform.position.y - (GetRealScreenH() / 2.0f) - GetScreenOffsetH() - obstaclePrefab.GetComponent<BoxCollider2D>().size.y - ObstacleRemover.GetComponent<BoxCollider2D>().size.y;
        ObstacleRemover.transform.position = tpos;

        // Starts in LOGO with the canvas off; FixedUpdate switches to MENU once logoShowtime has
        // passed.
        ads.OnLogo();
        gameState = GAME_STATE.LOGO;
        logo.SetActive(true);
        canvas.SetActive(false);

        currMsgContinue = MSG_CONTINUE_TYPE.NONE;

        firstObstacle = null;
        lastObstacle = null;
        lastSideLeft = true;

        scoreCountingStarted = false;

        // Lays out the menu now, while the canvas is inactive; LogoHideUI runs it again once the
        // canvas is shown.
        MenuUI();

        // Centres the player horizontally.
        tpos = player.transform.position;
        tpos.x = 0.0f;
        player.transform.position = tpos;

        // Relative file name for the game over screenshot; ShareScore looks it up under
        // Application.persistentDataPath.
        shareScreenshotName = "/temp.png";

        //login to leaderboard
        leaderboard.GetComponent<LeaderboardScript>().LogIn();

    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    // Update is called once per frame
    void Update ()
    {
        // Input is polled in Update because button-down flags last one rendered frame, and
        // FixedUpdate can miss them. Only TUTORIAL reacts here: the first tap hides the
        // instructions, switches to GAME and makes the player's first jump.
        if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            if(gameState == GAME_STATE.TUTORIAL)
            {
                HideInstructions();
                gameState = GAME_STATE.GAME;
                player.GetComponent<PlayerController>().InitGame();
                player.GetComponent<PlayerController>().Jump();
            }
        }
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so these timers advance in
        // physics-step increments.
        if(gameState == GAME_STATE.LOGO)
        {
            
            logoTime += Time.deltaTime;

            if(logoTime >= logoShowtime)
            {
                LogoHideUI();
                gameState = GAME_STATE.MENU;
            }
            
        }

        //game
        if (gameState == GAME_STATE.GAME)
        {
            // Score counting begins once the bottom edge of the first wave's top obstacle drops
            // below the player's y; after that the check no longer runs.
            if(firstObstacle != null && !scoreCountingStarted)
            {
                if((firstObstacle.transform.position.y - (firstObstacle.GetComponent<BoxCollider2D>().size.y / 2.0f)) < player.transform.position.y)
                {
                    scoreCountingStarted = true;
                }
            }
            
            // A wave spawns when there is no previous obstacle, or when the top edge of the newest
            // obstacle lies more than paddingBtwObstaclesY below the generator. Example: generator
            // at y 10, gap 3, newest top at 6.9; 6.9 < 7, so a wave is added.
            if((lastObstacle == null) || (lastObstacle.transform.position.y + (lastObstacle.GetComponent<BoxCollider2D>().size.y / 2.0f) < (ObstacleGenerator.transform.position.y - paddingBtwObstaclesY)))
            {
                AddObstacleWave();
            }
        }
      
        // The ground scrolls at the current speed during TUTORIAL and GAME until its top edge
        // leaves the bottom of the view.
        if(gameState == GAME_STATE.TUTORIAL || gameState == GAME_STATE.GAME)
        {
            if(groundVisible)
            {
                Vector3 tpos = ground.transform.position;
                tpos.y -= (gameCurrSpeed * Time.deltaTime);
                ground.transform.position = tpos;

                if(ground.transform.position.y + (groundSprite.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f) < (cam.transform.position.y - (GetRealScreenH() / 2.0f)))
                {
                    groundVisible = false;
                }
            }
        }

        // After GameOver the white screen fades over whiteScreenShowtime. Once the fade is done,
        // GAME_OVER shows the game over screen once. CONTINUE shows the continue box while no
        // message is up; that repeats every step but sets the same values.
        if (gameState == GAME_STATE.GAME_OVER || gameState == GAME_STATE.CONTINUE)
        {
            if(whiteScreenTime < whiteScreenShowtime)
            {
                whiteScreenTime += Time.deltaTime;
            }else if(gameOverScreenShown == false)
            {
                if(gameState == GAME_STATE.GAME_OVER)
                {
                    ads.OnGameOver();
                    ShowGameOverUI();
                }else if(gameState == GAME_STATE.CONTINUE && currMsgContinue == MSG_CONTINUE_TYPE.NONE)
                {
                    ShowContinue();
                }
            }
            Color cl = whiteScreen.GetComponent<Image>().color;
            float mod = 1.2f;
            // Alpha drops from 1 to 1 - 1/1.2, about 0.17, and stays there once the timer stops;
            // halfway through a 1 s fade it is 1 - 0.5/1.2, about 0.58.
            cl.a = 1.0f - ((whiteScreenTime / whiteScreenShowtime) / mod);
            whiteScreen.GetComponent<Image>().color = cl;
        }

        if(gameState == GAME_STATE.CONTINUE)
        {
            if(whiteScreenTime >= whiteScreenShowtime)
            {
                if(currMsgContinue == MSG_CONTINUE_TYPE.NONE)
                {
                    // The countdown shows whole seconds left, rounded down: with 5 seconds and
                    // 0.02 s elapsed it shows 5 - 1 = 4. When time runs out the player is killed.
                    if(continueCounter < secondsForContinue)
                    {
                        continueCounter += Time.deltaTime;
                        continueText.GetComponent<Text>().text = (secondsForContinue - Mathf.CeilToInt(continueCounter)).ToString();
                    }else
                    {
                        KillPlayer();
                    }
                }
            }
        }
        // Runs after all the transitions above, every physics step.
        ads.OnGameRunning(gameState);
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void OnApplicationQuit()
    {
        // Notifies ads and logs out of the leaderboard when the app quits.
        ads.OnAppQuit();
        //logout leaderboard
        leaderboard.GetComponent<LeaderboardScript>().OnLogOut();
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void AddObstacleWave()
    {
        // Random.Range with ints excludes the upper bound, hence the + 1: min 1 and max 3 give 1,
        // 2 or 3 obstacles.
        int obstacleNum = Random.Range(minObstaclesAtOnce, maxObstaclesAtOnce + 1);

        //always add start of pair at the opposite side

        bool leftSide = !lastSideLeft;
        //add at the top of ObstacleGenerator
        float posY = ObstacleGenerator.transform.position.y;
        // The wave is a column of touching obstacles on one side. Its bottom edge starts on the
        // generator, and each obstacle stacks one collider height above the last.
        float obstacleSizeY = obstaclePrefab.GetComponent<BoxCollider2D>().size.y;

        posY += obstacleSizeY / 2.0f;

        // The graphic index steps up every changeGraphicEveryPTS waves; with 10, waves 0 to 9 use
        // 0 and waves 10 to 19 use 1.
        int graphicNum = obstacleWaveNum / changeGraphicEveryPTS;

        for(int i = 0; i < obstacleNum; i++)
        {
            AddObstacle(leftSide, posY, graphicNum);
            posY += obstacleSizeY;

            // After the last obstacle of the first wave since a reset, lastObstacle is that wave's
            // top obstacle, and it becomes the score-counting trigger.
            if(i == obstacleNum - 1 && firstObstacle == null)
            {
                firstObstacle = lastObstacle;
            }
        }

        // The counter is bumped before the gap is recalculated, so after the first wave it is 1.
        obstacleWaveNum++;

        //recalc padding
        if (obstacleWaveNum < paddingBtwObstaclesYStartPTS + 1)
        {
            //leave default
            paddingBtwObstaclesY = maxPaddingBtwObstaclesYDefault;
        }else if(obstacleWaveNum > paddingBtwObstaclesYDuringPTS + paddingBtwObstaclesYStartPTS)
        {
            //leave default
            paddingBtwObstaclesY = minPaddingBtwObstaclesYDefault;
        }else
        {
            //calculate
            paddingBtwObstaclesY = (float)(paddingBtwObstaclesYDuringPTS + 1 - obstacleWaveNum + paddingBtwObstaclesYStartPTS) / (paddingBtwObstaclesYDuringPTS + 1);
            // With window D and opening S, waves up to S keep the max gap and waves above S + D
            // get the min. In between, t = (D + 1 - n + S) / (D + 1) runs from D/(D+1) down to
            // 1/(D+1) and is mapped from 0..1 onto min..max. Example: D 4, S 2, min 2, max 7; wave
            // 3 gives t = 0.8 and a gap of 2 * 0.2 + 7 * 0.8 = 6.
            paddingBtwObstaclesY = Rescale(0.0f, 1.0f, minPaddingBtwObstaclesYDefault, maxPaddingBtwObstaclesYDefault, paddingBtwObstaclesY);
        }
    }

    //---

    private void AddObstacle(bool leftSide, float y, int graphicNum)
    {
        //---- initalize obstacle object

        Vector3 tpos;

        // Each obstacle sits flush against the inner face of its wall: the wall centre plus or
        // minus half the wall collider width, then plus or minus half the obstacle width.
        float obstacleSizeX = obstaclePrefab.GetComponent<BoxCollider2D>().size.x;

        if (leftSide)
        {
            tpos.x = wallL.transform.position.x + (wallL.GetComponent<BoxCollider2D>().size.x / 2.0f) + (obstacleSizeX / 2.0f);
        }else
        {
            tpos.x = wallR.transform.position.x - (wallR.GetComponent<BoxCollider2D>().size.x / 2.0f) - (obstacleSizeX / 2.0f);
        }

        tpos.y = y;
        tpos.z = 5.0f;

        // The new instance becomes lastObstacle, which the spawn check in FixedUpdate measures
        // against.
        lastObstacle = Instantiate(obstaclePrefab);
        lastObstacle.transform.position = tpos;
        lastObstacle.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        // Records this side so the next wave goes to the other one.
        if(leftSide)
        {
            lastSideLeft = true;
        }else
        {
            lastSideLeft = false;
        }

        lastObstacle.GetComponent<ObstacleController>().Init();
        lastObstacle.GetComponent<ObstacleController>().SetObstacleGraphic(graphicNum, leftSide, true);
        lastObstacle.GetComponent<ObstacleController>().AnimationRandomTime();

        // Starts the obstacle at the current speed; later changes reach it through the tag search
        // in SetSpeeds.
        lastObstacle.GetComponent<ObstacleController>().SetSpeed(gameCurrSpeed);
    }
 
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void CreateBG()
    {
        // Tiles background sprites one sprite height apart, upward from the bottom edge of
        // alwaysVisibleArea. The loop tests the bottom edge of the tile just placed, so tiling
        // ends only once a tile starts at or above the area's top: an area spanning 0..10 with
        // tile height 4 gives centres 2, 6, 10 and 14. Called once, from LogoHideUI.
        float bgSizeY = bgPrefab.GetComponent<SpriteRenderer>().bounds.size.y;

        float createPosY = alwaysVisibleArea.transform.position.y - (alwaysVisibleArea.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f) + (bgSizeY / 2.0f);

        Vector3 tpos;

        GameObject go;

        do
        {
            tpos.x = 0.0f;
            tpos.z = 10.0f;
            tpos.y = createPosY;

            go = Instantiate(bgPrefab);
            go.transform.position = tpos;
            go.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

            createPosY += bgSizeY;

        } while (createPosY - (bgSizeY / 2.0f) - bgSizeY < alwaysVisibleArea.transform.position.y + (alwaysVisibleArea.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f));//do until end of screen
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void CreateSolidWallSprites()
    {
        // Same tiling as CreateBG, but one pair per row: the left sprite's right edge meets the
        // inner face of wallL, and the right sprite's left edge meets the inner face of wallR.
        // StartGame destroys the old wall sprites and calls this again.
        float spriteSizeX = wallSpritePrefab.GetComponent<SpriteRenderer>().bounds.size.x;
        float spriteSizeY = wallSpritePrefab.GetComponent<SpriteRenderer>().bounds.size.y;

        float createPosY = alwaysVisibleArea.transform.position.y - (alwaysVisibleArea.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f) + (spriteSizeY / 2.0f);

        Quaternion rot;
        Vector3 tposL, tposR;

        GameObject goWallL, goWallR;

        do
        {
            rot = Quaternion.Euler(0.0f, 0.0f, 0.0f);

            tposL.x = wallL.transform.position.x + (wallL.GetComponent<BoxCollider2D>().size.x / 2.0f) - (spriteSizeX / 2.0f);
            tposL.z = 10.0f;

            tposR.x = wallR.transform.position.x - (wallR.GetComponent<BoxCollider2D>().size.x / 2.0f) + (spriteSizeX / 2.0f);
            tposR.z = 10.0f;

            tposL.y = createPosY;
            tposR.y = createPosY;

            goWallL = Instantiate(wallSpritePrefab);
            goWallL.transform.position = tposL;
            goWallL.transform.rotation = rot;

            goWallR = Instantiate(wallSpritePrefab);
            goWallR.transform.position = tposR;
            goWallR.transform.rotation = rot;

            createPosY += spriteSizeY;

        } while (createPosY - (spriteSizeY / 2.0f) - spriteSizeY < alwaysVisibleArea.transform.position.y + (alwaysVisibleArea.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f));//do until end of screen
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void SetSpeeds(bool increase1, bool increase2)
    {
        // Builds the new speed from the current one plus any requested steps, then pushes it to
        // every moving object.
        float newSpeed = gameCurrSpeed;

        if(increase1)
        {
            newSpeed += gameSpeedIncrease;
        }

        if(increase2)
        {
            newSpeed += gameSpeedIncrease2;
        }

        //if gameSpeedIncrease2 will add more than needed
        if(player.GetComponent<PlayerController>().GetScore() < gameSpeedChange2AbovePTS && gameMaxSpeedDefault > 0)
        {
            // The max cap applies only below gameSpeedChange2AbovePTS and only when the max is
            // positive; from that score on, second-stage steps can push the speed past the max.
            if( newSpeed > gameMaxSpeedDefault )
            {
                newSpeed = gameMaxSpeedDefault;
            }
        }

        // The min speed is enforced in every case, which also catches negative step sizes.
        if(newSpeed < gameMinSpeedDefault)
        {
            newSpeed = gameMinSpeedDefault;
        }

        // Updates the prefab as well as every instance found by tag.
        obstaclePrefab.GetComponent<ObstacleController>().SetSpeed(newSpeed);
        GameObject[] objects = GameObject.FindGameObjectsWithTag("obstacle");
        foreach(GameObject go in objects)
        {
            go.GetComponent<ObstacleController>().SetSpeed(newSpeed);
        }

        wallSpritePrefab.GetComponent<BGScript>().speed = newSpeed;
        GameObject[] wallSprites = GameObject.FindGameObjectsWithTag("solidWall");
        foreach(GameObject wallSprite in wallSprites)
        {
            wallSprite.GetComponent<BGScript>().speed = newSpeed;
        }

        // Backgrounds scroll at half the speed of everything else.
        bgPrefab.GetComponent<BGScript>().speed = newSpeed / 2.0f;
        GameObject[] bgs = GameObject.FindGameObjectsWithTag("bg");
        foreach(GameObject bg in bgs)
        {
            bg.GetComponent<BGScript>().speed = newSpeed / 2.0f;
        }

        player.GetComponent<PlayerController>().ChangeSpeed(newSpeed);

        // Obstacle counts are recomputed only when a step was taken. Example: defaults 1 and 2,
        // min speed 5, step divisor 2, new speed 9; floor(4 / 2) = 2, so waves get 3 to 4
        // obstacles.
        if(increase1 || increase2)
        {
            minObstaclesAtOnce = minObstaclesAtOnceDefault + (Mathf.FloorToInt( (newSpeed - gameMinSpeedDefault) / increaseNumObstAtOnceEverySpeedInc));
            maxObstaclesAtOnce = maxObstaclesAtOnceDefault + (Mathf.FloorToInt((newSpeed - gameMinSpeedDefault) / increaseNumObstAtOnceEverySpeedInc));
        }

        // New obstacles read this value in AddObstacle.
        gameCurrSpeed = newSpeed;
    }

    //------------------------------

    public void ChangeSpeed()
    {
        bool increase1 = false;
        bool increase2 = false;

        // Reads the player's current score; at 0 or below nothing changes.
        int pts = player.GetComponent<PlayerController>().GetScore();

        if(pts > 0)
        {
            // First-stage step on each multiple of gameSpeedChangesEveryPts while below the max
            // speed; with 10, that is at 10, 20, 30.
            if(pts % gameSpeedChangesEveryPts == 0 && gameCurrSpeed < gameMaxSpeedDefault)
            {
                increase1 = true;
            }

            // Counts how many first-stage steps lead from the min to the max: min 5, max 8 and
            // step 1 give fullPTS 3. The loop needs a positive gameSpeedIncrease whenever the min
            // is below the max.
            int fullPTS = 0;
            float currSpeedTemp = gameMinSpeedDefault;
            while(currSpeedTemp < gameMaxSpeedDefault)
            {
                currSpeedTemp += gameSpeedIncrease;
                fullPTS++;
            }

            // Second-stage steps count points past fullPTS: with fullPTS 3,
            // gameSpeedChange2AbovePTS 10 and every 5, scores 13, 18 and 23 step, while 10 does
            // not, since 7 % 5 is 2.
            if(pts > fullPTS && pts >= gameSpeedChange2AbovePTS && ((pts - fullPTS) % gameSpeedChangesEveryPts2) == 0)
            {
                increase2 = true;
            }

            // Runs on every positive score, even without a step, re-sending the current speed to
            // all objects.
            SetSpeeds(increase1, increase2);
        }
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public void StartGame()
    {
        // Resets a run to TUTORIAL with default timers, speed, counts and gap. Waves do not spawn
        // until the first tap switches to GAME.
        gameState = GAME_STATE.TUTORIAL;
        scoreCountingStarted = false;

        whiteScreenTime = 0.0f;
        continueCounter = 0.0f;
        gameOverScreenShown = false;

        gameCurrSpeed = gameMinSpeedDefault;
        minObstaclesAtOnce = minObstaclesAtOnceDefault;
        maxObstaclesAtOnce = maxObstaclesAtOnceDefault;

        obstacleWaveNum = 0;
        paddingBtwObstaclesY = maxPaddingBtwObstaclesYDefault;

        player.GetComponent<PlayerController>().Init();

        // Storing the opposite of the player's side makes the first wave spawn on the side the
        // player is on.
        lastSideLeft = !player.GetComponent<PlayerController>().IsCurrSideLeft();

        GameObject[] objects = GameObject.FindGameObjectsWithTag("obstacle");
        foreach (GameObject go in objects)
        {
            Destroy(go.gameObject);
        }

        // Clearing both references makes FixedUpdate spawn a wave on the first GAME step and pick
        // firstObstacle again.
        firstObstacle = null;
        lastObstacle = null;

        GameObject[] solidWalls = GameObject.FindGameObjectsWithTag("solidWall");
        foreach (GameObject go in solidWalls)
        {
            Destroy(go.gameObject);
        }

        groundVisible = true;
        Vector3 tpos = ground.transform.position;
        // Places the ground half the ground sprite's height below the player's y.
        tpos.y = player.transform.position.y - (groundSprite.GetComponent<SpriteRenderer>().bounds.size.y / 2.0f);
        ground.transform.position = tpos;

        CreateSolidWallSprites();

        // No step requested, so this only pushes the reset speed to every object and the player.
        SetSpeeds(false, false);

        InitUI();
        ads.OnPlay();
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public void GameOver(bool askForContinue)
    {
        // Shows the white screen that FixedUpdate fades, and submits the score to the leaderboard
        // with the second argument false.
        whiteScreen.SetActive(true);

        leaderboard.GetComponent<LeaderboardScript>().OnAddScoreToLeaderBoard(player.GetComponent<PlayerController>().GetScore(), false);

        // With a continue offer the countdown starts from secondsForContinue; otherwise a
        // screenshot is saved for ShareScore.
        if (askForContinue)
        {
            ads.OnContinuePopup();

            gameState = GAME_STATE.CONTINUE;

            continueText.GetComponent<Text>().text = secondsForContinue.ToString();
        }else
        {
            gameState = GAME_STATE.GAME_OVER;
            Application.CaptureScreenshot(shareScreenshotName);
        }
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public void RestartGame()
    {
        // Tells ads about the replay before resetting the run.
        ads.OnReplay();
        StartGame();
    }
    
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void LogoHideUI()
    {
        // Ends the logo: shows the canvas, builds the background once and lays out the menu.
        logo.SetActive(false);
        canvas.SetActive(true);

        CreateBG();
        MenuUI();
    }
    
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void MenuUI()
    {
        // Font sizes scale with the camera's pixel height using integer division; at 1920 px the
        // play button gets 160 and the high score 64.
        playBtn.GetComponent<Text>().fontSize = GetScreenH() / 12;
        replayBtn.GetComponent<Text>().fontSize = GetScreenH() / 12;
        menuText.GetComponent<Text>().fontSize = GetScreenH() / 14;
        scoreText.GetComponent<Text>().fontSize = GetScreenH() / 10;
        gameOverText.GetComponent<Text>().fontSize = GetScreenH() / 12;
        highScoreText.GetComponent<Text>().fontSize = GetScreenH() / 30;

        // The rate button is a fifth of the height wide with a 70:27 aspect; at 1920 px it is 384
        // by about 148, with a font size of 77.
        rateBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenH() / 5.0f, GetScreenH() / 5.0f * 27.0f / 70.0f); //original img 70x27
        rateBtn.transform.GetChild(0).GetComponent<Text>().fontSize = Mathf.RoundToInt(rateBtn.GetComponent<RectTransform>().sizeDelta.x / 5);

        // These panels take two thirds of the width and keep the aspect they already have, so
        // running this again keeps the same shape.
        float instructionsRatio = instructions.GetComponent<RectTransform>().sizeDelta.x / instructions.GetComponent<RectTransform>().sizeDelta.y;
        instructions.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW() / 1.5f, (GetScreenW() / 1.5f) / instructionsRatio);
        
        float continueRatio = continueScreen.GetComponent<RectTransform>().sizeDelta.x / continueScreen.GetComponent<RectTransform>().sizeDelta.y;
        continueScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW() / 1.5f, (GetScreenW() / 1.5f) / continueRatio);
        continueText.GetComponent<Text>().fontSize = GetScreenH() / 10;

        float continueMsgRatio = continueMsgScreen.GetComponent<RectTransform>().sizeDelta.x / continueMsgScreen.GetComponent<RectTransform>().sizeDelta.y;
        continueMsgScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW() / 1.5f, (GetScreenW() / 1.5f) / continueMsgRatio);
        continueMsgText.GetComponent<Text>().fontSize = GetScreenH() / 21;
        continueMsgText.GetComponent<Text>().text = string.Empty;
        // Zero offsets make the message text fill its anchors.
        continueMsgText.GetComponent<RectTransform>().offsetMin = new Vector2( 0.0f, 0.0f);
        continueMsgText.GetComponent<RectTransform>().offsetMax = new Vector2( 0.0f, 0.0f);

        float shareBtnRatio = shareBtn.GetComponent<RectTransform>().sizeDelta.x / shareBtn.GetComponent<RectTransform>().sizeDelta.y;
        shareBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW() / 2.0f, (GetScreenW() / 2.0f) / shareBtnRatio);

        float addScoreBtnRatio = addScoreToLeadBtn.GetComponent<RectTransform>().sizeDelta.x / addScoreToLeadBtn.GetComponent<RectTransform>().sizeDelta.y;
        // The leaderboard-add button matches the share button's height and keeps its own aspect.
        addScoreToLeadBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(shareBtn.GetComponent<RectTransform>().sizeDelta.y * addScoreBtnRatio, shareBtn.GetComponent<RectTransform>().sizeDelta.y);

        float showLeadBtnRatio = showLeadBtn.GetComponent<RectTransform>().sizeDelta.x / showLeadBtn.GetComponent<RectTransform>().sizeDelta.y;
        showLeadBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW() / 5.0f, (GetScreenW() / 5.0f) / showLeadBtnRatio);

        // Positions are in screen pixels, shifted by the margin between the full screen and the
        // camera's area: menu text at three quarters of the height, the rate button in the
        // bottom-left corner, the leaderboard button in the bottom-right.
        Vector3 tpos = menuText.transform.position;
        tpos.y = ((GetScreenH() * 3.0f) / 4.0f) + GetScreenOffsetH();
        menuText.transform.position = tpos;

        tpos = playBtn.transform.position;
        tpos.y = (GetScreenH() / 2.0f) + GetScreenOffsetH();
        playBtn.transform.position = tpos;

        tpos = rateBtn.transform.position;
        tpos.y = (rateBtn.GetComponent<RectTransform>().sizeDelta.y / 2.0f) + GetScreenOffsetH();
        tpos.x = (rateBtn.GetComponent<RectTransform>().sizeDelta.x / 2.0f) + GetScreenOffsetW();
        rateBtn.transform.position = tpos;

        tpos = showLeadBtn.transform.position;
        tpos.y = (showLeadBtn.GetComponent<RectTransform>().sizeDelta.y / 2.0f) + GetScreenOffsetH();
        tpos.x = (GetScreenOffsetW() + GetScreenW()) - (showLeadBtn.GetComponent<RectTransform>().sizeDelta.x / 2.0f);
        showLeadBtn.transform.position = tpos;

        tpos = replayBtn.transform.position;
        tpos.y = (GetScreenH() / 2.0f) + GetScreenOffsetH();
        replayBtn.transform.position = tpos;

        // The replay button covers the whole play area.
        replayBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(GetScreenW(), GetScreenH());

        // Menu state: only the title, play, rate and leaderboard buttons are visible.
        menuText.SetActive(true);
        playBtn.SetActive(true);
        rateBtn.SetActive(true);
        showLeadBtn.SetActive(true);

        scoreText.SetActive(false);
        highScoreText.SetActive(false);
        gameOverText.SetActive(false);
        replayBtn.SetActive(false);
        shareBtn.SetActive(false);
        addScoreToLeadBtn.SetActive(false);
        continueScreen.SetActive(false);
        continueText.SetActive(false);
        continueMsgScreen.SetActive(false);
        continueMsgText.SetActive(false);
        instructions.SetActive(false);
        whiteScreen.SetActive(false);
    }
    
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void InitUI()
    {
        // Centres the score text vertically for play; it stays hidden until HideInstructions.
        Vector3 tpos = scoreText.transform.position;
        tpos.y = (GetScreenH() / 2.0f) + GetScreenOffsetH();
        scoreText.transform.position = tpos;

        menuText.SetActive(false);
        playBtn.SetActive(false);
        rateBtn.SetActive(false);
        showLeadBtn.SetActive(false);

        scoreText.SetActive(false);
        highScoreText.SetActive(false);
        gameOverText.SetActive(false);
        replayBtn.SetActive(false);
        shareBtn.SetActive(false);
        addScoreToLeadBtn.SetActive(false);
        continueScreen.SetActive(false);
        continueText.SetActive(false);
        continueMsgScreen.SetActive(false);
        continueMsgText.SetActive(false);
        // Only the instructions are visible during TUTORIAL.
        instructions.SetActive(true);
        whiteScreen.SetActive(false);
    }
    
    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void HideInstructions()
    {
        instructions.SetActive(false);
        scoreText.SetActive(true);
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void ShowContinue()
    {
        continueScreen.SetActive(true);
        continueText.SetActive(true);

        // Places the score text one text height above the top edge of the continue box.
        float scoreTextSizeY = scoreText.GetComponent<Text>().preferredHeight;

        Vector3 tpos = scoreText.transform.position;
        tpos.y = continueScreen.transform.position.y + (continueScreen.GetComponent<RectTransform>().sizeDelta.y / 2.0f) + scoreTextSizeY;
        scoreText.transform.position = tpos;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void ShowContinueMsgNetError()
    {
        // Swaps the countdown box for the message box; setting currMsgContinue pauses the
        // countdown in FixedUpdate until HideContinueMsg.
        continueScreen.SetActive(false);
        continueText.SetActive(false);
        continueMsgScreen.SetActive(true);
        continueMsgText.GetComponent<Text>().text = "\nNot available. No internet connection?";
        continueMsgText.SetActive(true);

        currMsgContinue = MSG_CONTINUE_TYPE.NO_INTERNET;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void ShowContinueMsgUserError()
    {
        // Aborted video: after the message is dismissed, HideContinueMsg kills the player.
        continueScreen.SetActive(false);
        continueText.SetActive(false);
        continueMsgScreen.SetActive(true);
        continueMsgText.GetComponent<Text>().text = "\nVideo aborted";
        continueMsgText.SetActive(true);

        currMsgContinue = MSG_CONTINUE_TYPE.SKIPPED;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    private void ShowContinueMsgOK()
    {
        // Successful video: after the message is dismissed, HideContinueMsg revives the player.
        continueScreen.SetActive(false);
        continueText.SetActive(false);
        continueMsgScreen.SetActive(true);
        continueMsgText.GetComponent<Text>().text = "\nYou are resurrected!";
        continueMsgText.SetActive(true);

        currMsgContinue = MSG_CONTINUE_TYPE.REVIVED_OK;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public void HideContinueMsg()
    {
        // Dismisses the message and acts on it: revive for REVIVED_OK, kill for SKIPPED. For
        // NO_INTERNET the countdown box returns and the countdown resumes where it paused.
        continueScreen.SetActive(true);
        continueText.SetActive(true);

        continueMsgScreen.SetActive(false);
        continueMsgText.SetActive(false);
        continueMsgText.GetComponent<Text>().text = string.Empty;

        if(currMsgContinue == MSG_CONTINUE_TYPE.REVIVED_OK)
        {
            RevivePlayerPlay();
        }else if(currMsgContinue == MSG_CONTINUE_TYPE.SKIPPED)
        {
            KillPlayer();
        }
        
        // Back to NONE, so FixedUpdate resumes the countdown while the state is still CONTINUE.
        currMsgContinue = MSG_CONTINUE_TYPE.NONE;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void HideContinue()
    {
        continueScreen.SetActive(false);
        continueText.SetActive(false);

        // Returns the score text to the vertical centre of the play area.
        Vector3 tpos = scoreText.transform.position;
        tpos.y = (GetScreenH() / 2.0f) + GetScreenOffsetH();
        scoreText.transform.position = tpos;
    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    private void ShowGameOverUI()
    {
        // Marks the screen as shown, so FixedUpdate does not rebuild it or call the game over ad
        // again.
        gameOverScreenShown = true;

        //hide selected ui
        menuText.SetActive(false);
        playBtn.SetActive(false);
        rateBtn.SetActive(false);
        showLeadBtn.SetActive(false);
        continueScreen.SetActive(false);
        continueText.SetActive(false);

        //show selected ui
        scoreText.SetActive(true);
        highScoreText.SetActive(true);
        gameOverText.SetActive(true);
        replayBtn.SetActive(true);
        shareBtn.SetActive(true);
        addScoreToLeadBtn.SetActive(true);


        // The layout hangs off the centred replay button: score text just above it, high score
        // just below, with sizes from the preferred text heights.
        float scoreTextSizeY = scoreText.GetComponent<Text>().preferredHeight;
        float highScoreTextSizeY = highScoreText.GetComponent<Text>().preferredHeight;
        float replayBtnSizeY = replayBtn.GetComponent<Text>().preferredHeight;
        float shareBtnSizeY = shareBtn.GetComponent<RectTransform>().sizeDelta.y;

        Vector3 tpos;

        tpos = scoreText.transform.position;
        tpos.y = replayBtn.transform.position.y + (scoreTextSizeY / 2.0f) + (replayBtnSizeY / 2.0f);
        scoreText.transform.position = tpos;

        tpos = highScoreText.transform.position;
        tpos.y = replayBtn.transform.position.y - (highScoreTextSizeY / 2.0f) - (replayBtnSizeY / 2.0f);
        highScoreText.transform.position = tpos;

        float shareBtnSizeX = shareBtn.GetComponent<RectTransform>().sizeDelta.x;
        float addScoreToLeaderSizeX = addScoreToLeadBtn.GetComponent<RectTransform>().sizeDelta.x;
        float shareBtnSizePart = shareBtn.GetComponent<RectTransform>().sizeDelta.y / 2.0f;
        tpos = shareBtn.transform.position;
        // The share row sits halfway between a point below the high score and the bottom of the
        // play area.
        tpos.y = ((replayBtn.transform.position.y - highScoreTextSizeY - (replayBtnSizeY / 2.0f) - (shareBtnSizeY / 2.0f) - shareBtnSizePart) + GetScreenOffsetH()) / 2.0f;
        // Share is centred at mid-screen minus half the leaderboard-add width, and the other
        // button at mid-screen plus half the share width, so their edges meet and the pair is
        // centred; widths 300 and 100 at mid 540 give 340..640 and 640..740.
        tpos.x = GetScreenOffsetW() + (GetScreenW() / 2.0f) - (addScoreToLeaderSizeX / 2.0f);
        shareBtn.transform.position = tpos;

        shareBtnSizePart = addScoreToLeadBtn.GetComponent<RectTransform>().sizeDelta.y / 2.0f;
        tpos = addScoreToLeadBtn.transform.position;
        tpos.y = ((replayBtn.transform.position.y - highScoreTextSizeY - (replayBtnSizeY / 2.0f) - (shareBtnSizeY / 2.0f) - shareBtnSizePart) + GetScreenOffsetH()) / 2.0f;
        tpos.x = GetScreenOffsetW() + (GetScreenW() / 2.0f) + (shareBtnSizeX / 2.0f);
        addScoreToLeadBtn.transform.position = tpos;

        tpos = gameOverText.transform.position;
        // The game over text sits halfway between the top of the play area and the score text.
        tpos.y = ((GetScreenH() + GetScreenOffsetH()) + scoreText.transform.position.y) / 2.0f;
        gameOverText.transform.position = tpos;

    }

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - -
    //------------------------------
    public void RateGame()
    {
        // Opens the store listing through a market URL.
        Application.OpenURL("market://details?id=com.calnolia.flyingNinja");
    }

    //------------------------------

    public void ShareScore()
    {    
        // The screenshot from GameOver is looked for under persistentDataPath.
        string realGalleryPath = Application.persistentDataPath + shareScreenshotName;
        string shareSubject = "The Flying Ninja";
        string shareMessage = "WOW! My score in Flying Ninja is " + player.GetComponent<PlayerController>().GetScore() + "! Can you beat me?";
        string shareTitle = "New Flying Ninja highscore!!";

        // Builds an Android ACTION_SEND intent through the Java bridge, with title, subject and
        // text extras.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), shareSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

        // attach an image
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", realGalleryPath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        // Attaches the screenshot as an image stream if the file exists; otherwise only text is
        // shared.
        bool fileExists = fileObject.Call<bool>("exists");

        if (fileExists)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/*");

        }else
        {
            intentObject.Call<AndroidJavaObject>("setType", "text/*");
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Wraps the intent in a chooser and starts it from the current Unity activity.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your score via");
        currentActivity.Call("startActivity", chooser);
    }

    //------------------------------

    public void AddScoreToLeaderboard()
    {
        // Same submission as in GameOver, but with the second argument true.
        leaderboard.GetComponent<LeaderboardScript>().OnAddScoreToLeaderBoard(player.GetComponent<PlayerController>().GetScore(), true);
    }

    //------------------------------

    public void ShowLeaderboard()
    {
        leaderboard.GetComponent<LeaderboardScript>().OnShowLeaderBoard();
    }
    
    //------------------------------

    public void RevivePlayerShowAd()
    {
        // Asks ads to start the revive video; a false return shows the no-internet message.
        if (!ads.OnPlayerRevive())
        {
            ShowContinueMsgNetError();
        }
    }

    //------------------------------

    public void RevivePlayerShowOK(bool rewarded)
    {
        // Maps the flag to the success or aborted message; the matching action runs only once the
        // player dismisses it.
        if(rewarded)
        {
            ShowContinueMsgOK();
        }else
        {
            ShowContinueMsgUserError();
        }
    }

    //------------------------------

    private void RevivePlayerPlay()
    {
        // Resumes play: back to GAME, continue UI hidden, white screen reset and hidden, and all
        // obstacles cleared so a fresh wave spawns at once.
        player.GetComponent<PlayerController>().Revive();
        gameState = GAME_STATE.GAME;
        HideContinue();
        whiteScreenTime = 0.0f;
        whiteScreen.SetActive(false);

        GameObject[] objects = GameObject.FindGameObjectsWithTag("obstacle");
        foreach (GameObject go in objects)
        {
            Destroy(go.gameObject);
        }

        firstObstacle = null;
        lastObstacle = null;
        // Setting the wave count to the score keeps the gap and graphic at the score's level;
        // scoreCountingStarted stays true, so firstObstacle is no longer checked.
        obstacleWaveNum = player.GetComponent<PlayerController>().GetScore();

        // Unlike StartGame, this stores the player's own side, so the first wave after a revive
        // spawns on the opposite side.
        lastSideLeft = player.GetComponent<PlayerController>().IsCurrSideLeft();
    }

    //------------------------------

    public void KillPlayer()
    {
        // Notifies ads, kills the player and returns the score text to centre.
        ads.OnPlayerKill();
        player.GetComponent<PlayerController>().Kill();
        HideContinue();
    }

    //------------------------------

    public void PlayClickSound()
    {
        // Indexes 0 and 1 of the canvas audio sources are the play and replay clicks, so the
        // canvas needs at least two.
        canvas.GetComponents<AudioSource>()[0].Play();
    }

    //------------------------------

    public void ReplayClickSound()
    {
        canvas.GetComponents<AudioSource>()[1].Play();
    }

    //---------------------
    // screen - camera

    public GameObject cam;

    private int GetScreenW()
    {
        return cam.GetComponent<CameraScript>().GetScreenW();
    }

    //------------------------------

    private int GetScreenH()
    {
        return cam.GetComponent<CameraScript>().GetScreenH();
    }

    //------------------------------

    private int GetScreenOffsetH()
    {
        // Pixel margin that centres the camera's area in the screen, with integer division: a 2000
        // px screen and a 1920 px area give 40.
        return (Screen.height - GetScreenH()) / 2;
    }

    //------------------------------

    private int GetScreenOffsetW()
    {
        return (Screen.width - GetScreenW()) / 2;
    }

    //------------------------------

    private float GetRealScreenH()
    {
        // Height of the orthographic view in world units.
        return (cam.GetComponent<Camera>().orthographicSize * 2.0f);
    }

    //---------------------

    private float Rescale(float a, float b, float x, float y, float value)
    {
        // Maps value linearly from [a, b] onto [x, y] after clamping it into [a, b]. With a 0 and
        // b 1 the result is x*(1 - value) + y*value, so 0.8 between 2 and 7 gives 6. An inverted
        // input range becomes [a, a + 1], and an inverted output range collapses to x.
        if (a > b)
        {
            b = a + 1;
        }

        if (x > y)
        {
            y = x;
        }

        if (value < a)
        {
            value = a;
        }

        if (value > b)
        {
            value = b;
        }

        return ((x * (value - b)) + (y * (a - value))) / (a - b);
    }

    //---------------------

}
