/*
 * Controls a player that clings to one of two walls and jumps across on input, scoring one point
 * per landing. Update turns a fresh press into a jump. FixedUpdate then moves the player sideways
 * at jumpSpeed until it passes the opposite wall's limit, snaps it there, plays a landing sound,
 * adds score and asks the GameController to change speed. Input, movement, scoring and collisions
 * are ignored unless the player is alive and the state is GAME. Hitting an obstacle calls
 * GameOver, which saves a new highscore and then either offers a continue through the
 * GameController or ends the run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PlayerController : MonoBehaviour
{
    //NinjaWalls references
    public GameObject wallL;
    public GameObject wallR;
    /// <summary>
    /// True while the player rests on, or jumps away from, the left wall; it flips on each landing
    /// and on Revive.
    /// </summary>
    bool currSideLeft;

    public GameObject playerSprite;
    enum NINJA_ANIM
    {
        IDLE = 0,
        RUN_LEFT = 1,
        RUN_RIGHT = 2,
        JUMP_TO_RIGHT = 3,
        JUMP_TO_LEFT = 4
    }

    bool isJumpingNow;
    public float jumpSpeed;

    //Game data
    bool playerAlive;
    int score;
    /// <summary>
    /// Set once a continue has been used, so a second death in the same run cannot offer another.
    /// </summary>
    bool playerRevived;

    //Score text UI
    public GameObject scoreText;
    public GameObject highScoreText;

    public GameObject gameController;

    /// <summary>
    /// The order of this object's AudioSources matters: index 0 plays on death, 1 is stopped on
    /// death, 1 to 3 are jump sounds and 4 plays on landing. This field holds the last jump sound,
    /// with 0 meaning none yet.
    /// </summary>
    int lastJumpAudioID;
    /// <summary>
    /// Set by a new mouse press and cleared by a jump, so holding the button gives one jump per
    /// press. Space alone cannot set it.
    /// </summary>
    bool firstPress;

    void Start()
    {
        playerAlive = false;
        currSideLeft = true;
        isJumpingNow = false;
        lastJumpAudioID = 0;
        firstPress = false;
        playerRevived = false;

        playerSprite.GetComponent<Animator>().Play("idle", 0, 0.0f);
    }

    void Update()
    {
        if (!playerAlive || gameController.GetComponent<GameController>().GetGameState() != GAME_STATE.GAME)
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            firstPress = true;
        }
        if (Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Space))
        {
            // A press made during a jump stays pending in firstPress. It triggers the next jump
            // after landing, if the button is still held or space is pressed.
            if (!isJumpingNow && firstPress)
            {
                Jump();

                firstPress = false;
            }
        }
    }

    void FixedUpdate()
    {
        if (!playerAlive || gameController.GetComponent<GameController>().GetGameState() != GAME_STATE.GAME)
        {
            return;
        }

        if (isJumpingNow)
        {
            // Moves right (+1) from the left wall and left (-1) from the right wall.
            int dir = currSideLeft ? 1 : -1;

            Vector3 pos = transform.position;

            pos.x += jumpSpeed * Time.deltaTime * dir;

            transform.position = pos;

            // Both branches land the same way: moving left ends when x drops below the left limit,
            // and moving right ends when x exceeds the right limit. SetPosition then removes the
            // overshoot.
            if (transform.position.x < GetMaxPosition(true))
            {
                GetComponents<AudioSource>()[4].Play();

                isJumpingNow = false;

                currSideLeft = !currSideLeft;

                SetPosition(currSideLeft);

                AddScore();

                gameController.GetComponent<GameController>().ChangeSpeed();
            }
            else if (transform.position.x > GetMaxPosition(false))
            {
                GetComponents<AudioSource>()[4].Play();

                isJumpingNow = false;

                currSideLeft = !currSideLeft;

                SetPosition(currSideLeft);

                AddScore();

                gameController.GetComponent<GameController>().ChangeSpeed();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!playerAlive || gameController.GetComponent<GameController>().GetGameState() != GAME_STATE.GAME)
        {
            return;
        }

        if (collision.gameObject.CompareTag("obstacle"))
        {
            GameOver();
        }
    }

    public void Init()
    {
        playerAlive = false;

        playerSprite.GetComponent<Animator>().enabled = true;

        score = 0;

        // Random.Range with ints excludes the upper bound, so this picks 0 or 1 and starts on
        // either wall with even odds.
        currSideLeft = Random.Range(0, 2) == 0 ? false : true;

        isJumpingNow = false;

        SetPosition(currSideLeft);

        UpdateScore();

        playerRevived = false;
}

    /// <summary>
    /// Init places the player but leaves it inactive; only this call lets input, movement and
    /// collisions take effect.
    /// </summary>
    public void InitGame()
    {
        playerAlive = true;
        firstPress = false;
    }

    void GameOver()
    {
        playerAlive = false;

        playerSprite.GetComponent<Animator>().enabled = false;

        int highscore = GetHighscore();

        // A new best is saved before the continue check, so the ratio below is exactly 1 for a
        // record run.
        if (score > highscore)
        {
            SetHighscore(score);
            highscore = score;
            highScoreText.GetComponent<Text>().color = Color.red;
        }

        GetComponents<AudioSource>()[0].Play();
        GetComponents<AudioSource>()[1].Stop();

        // A continue is offered only once per run, for a positive score that reaches the set
        // percentage of the highscore. Example: highscore 40 and percentOfHighscoreToContinue 50
        // give 20/40 = 0.5 >= 0.5, so a score of 20 qualifies and 19 does not. Because score > 0,
        // highscore is above zero here too, since a record score has just replaced it.
        if (!playerRevived && score > 0 && (float)score / highscore >= gameController.GetComponent<GameController>().percentOfHighscoreToContinue / 100.0f)
        {
            playerSprite.GetComponent<Animator>().enabled = false;

            gameController.GetComponent<GameController>().GameOver(true);
        }
        else
        {
            Kill();
        }
    }

    public void Revive()
    {
        playerAlive = true;

        playerRevived = true;

        playerSprite.GetComponent<Animator>().enabled = true;

        isJumpingNow = false;

        // The player resumes on the wall opposite currSideLeft, which during a jump is the wall it
        // was heading for.
        currSideLeft = !currSideLeft;

        SetPosition(currSideLeft);
    }

    public void Kill()
    {
        scoreText.GetComponent<Text>().text = score.ToString();

        // Reads the stored value, which GameOver has already updated for a record score.
        int highscore = PlayerPrefs.GetInt("highscore", 0);

        highScoreText.GetComponent<Text>().text = "HIGHSCORE: " + highscore.ToString();

        gameController.GetComponent<GameController>().GameOver(false);
    }

    public void Jump()
    {
        isJumpingNow = true;

        if (currSideLeft)
        {
            playerSprite.GetComponent<Animator>().Play("jumpToRight", 0, 0.0f);
            playerSprite.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            playerSprite.GetComponent<Animator>().Play("jumpToLeft", 0, 0.0f);
            playerSprite.GetComponent<SpriteRenderer>().flipX = true;
        }

        int num;
        do
        {
            // The int range excludes 4, so this picks source 1, 2 or 3, retrying until it differs
            // from the last one.
            num = Random.Range(1, 4);
        }
        while (num == lastJumpAudioID);

        GetComponents<AudioSource>()[num].Play();

        lastJumpAudioID = num;
    }

    //leftSide is true if player is on the left side
    void SetPosition(bool leftSide)
    {
        Vector3 pos;

        // Only x changes; y and z are kept.
        pos.x = GetMaxPosition(leftSide);
        pos.y = transform.position.y;
        pos.z = transform.position.z;

        transform.position = pos;

        // The run animation follows currSideLeft, and every caller passes that same value as
        // leftSide.
        if (currSideLeft)
        {
            playerSprite.GetComponent<Animator>().Play("runLeft", 0, 0.0f);
            playerSprite.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            playerSprite.GetComponent<Animator>().Play("runRight", 0, 0.0f);
            playerSprite.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    /// <summary>
    /// Returns the x where the player's collider touches a wall's inner face: the wall centre plus
    /// or minus half the wall width and half the player width. Example: a left wall at -3 with
    /// width 1 and a player width of 0.5 give -3 + 0.5 + 0.25 = -2.25.
    /// </summary>
    float GetMaxPosition(bool left)
    {
        float playerWidth = GetComponent<BoxCollider2D>().size.x;

        if (left)
        {
            return wallL.transform.position.x + wallL.GetComponent<BoxCollider2D>().size.x / 2.0f + playerWidth / 2.0f;
        }
        else
        {
            return wallR.transform.position.x - wallR.GetComponent<BoxCollider2D>().size.x / 2.0f - playerWidth / 2.0f;
        }
    }

    public bool IsCurrSideLeft()
    {
        return currSideLeft;
    }

    public void ChangeSpeed(float obstacleSpeed)
    {
        // Keeps jump speed at 11/7 of obstacle speed and the sprite animator at jumpSpeed / 11,
        // which equals obstacleSpeed / 7. Example: obstacle speed 7 gives jumpSpeed 11 and
        // animator speed 1.
        jumpSpeed = (obstacleSpeed / 7.0f) * 11.0f;

        playerSprite.GetComponent<Animator>().speed = jumpSpeed / 11.0f;
    }

    void AddScore()
    {
        if (!playerAlive || gameController.GetComponent<GameController>().GetGameState() != GAME_STATE.GAME)
        {
            return;
        }

        // Landings add nothing while the GameController reports that scoring is off.
        if (!gameController.GetComponent<GameController>().ScoreIsCounting())
        {
            return;
        }

        score++;

        UpdateScore();
    }

    void UpdateScore()
    {
        scoreText.GetComponent<Text>().text = score.ToString();
    }

    public int GetScore()
    {
        return score;
    }

    int GetHighscore()
    {
        // Stored under the "highscore" key, with 0 when nothing has been saved yet.
        return PlayerPrefs.GetInt("highscore", 0);
    }

    void SetHighscore(int score)
    {
        PlayerPrefs.SetInt("highscore", score);
    }
}
