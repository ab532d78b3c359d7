/*
 * Moves one obstacle down the screen and picks its sprite, animation and rotation. Init must be
 * called after spawning: it finds the object tagged "scripts", whose GameController state
 * FixedUpdate polls, and until then the obstacle stays still. The obstacle falls only in TUTORIAL
 * and GAME, freezes its child animator in CONTINUE and GAME_OVER, and destroys itself on touching
 * an object tagged obstacleRemover. SetObstacleGraphic and the pause logic act on the first child,
 * which must carry a SpriteRenderer and an Animator.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    GameObject gameController;
    /// <summary>
    /// Fall speed in world units per second; Init resets it to 1 until SetSpeed overrides it.
    /// </summary>
    float speed;
    /// <summary>
    /// True only while a pause has switched off a child animator that was running before.
    /// </summary>
    bool animationStopped;
    public Sprite obstGraphic1;
    public Sprite obstGraphic2L;
    public Sprite obstGraphic2R;
    public Sprite obstGraphic3;
    public Sprite obstGraphic4L;
    public Sprite obstGraphic4R;
    public Sprite obstGraphic5;
    public Sprite obstGraphic6;
    public Sprite obstGraphic7;
    public Sprite obstGraphic8;
    public Sprite obstGraphic9;
    public Sprite obstGraphic10;
    /// <summary>
    /// Number of graphic variants in use. A value of 1 or less leaves the current graphic
    /// untouched; larger values wrap the requested index.
    /// </summary>
    public int numOfObstacleGraphics;

    /// <summary>
    /// Current z rotation as a sign: -1 for -90 degrees, 1 for 90 and 0 for none, so
    /// SetObstacleGraphic knows whether to reset it.
    /// </summary>
    int rotation;

    void Start()
    {
        
    }

    public void Init()
    {
        speed = 1.0f;
        
        gameController = GameObject.FindGameObjectWithTag("scripts");

        animationStopped = false;

        rotation = 0;
    }

    public void SetSpeed(float s)
    {
        speed = s;
    }

    void FixedUpdate()
    {
        // Nothing moves or animates until Init has found the controller.
        if (gameController != null)
        {
            switch (gameController.GetComponent<GameController>().GetGameState())
            {
                case GAME_STATE.LOGO:
                case GAME_STATE.MENU:
                    break;

                case GAME_STATE.TUTORIAL:
                case GAME_STATE.GAME:
                    // The animationStopped flag makes the child animator switch only when the state
                    // changes. Returning to GAME after a continue turns back on only an animation
                    // that ran; a static graphic's animator stays off.
                    if (animationStopped)
                    {
                        transform.GetChild(0).GetComponent<Animator>().enabled = true;
                        animationStopped = false;
                    }
                    Move();
                    break;

                case GAME_STATE.CONTINUE:
                case GAME_STATE.GAME_OVER:
                    if (!animationStopped)
                    {
                        animationStopped = transform.GetChild(0).GetComponent<Animator>().enabled;
                        transform.GetChild(0).GetComponent<Animator>().enabled = false;
                    }
                    break;

                default:
                    break;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Destroying the whole object also removes its graphic child.
        if (collision.gameObject.CompareTag("obstacleRemover"))
        {
            Destroy(gameObject);
        }
    }

    void Move()
    {
        Vector3 pos = transform.position;

        // FixedUpdate sees the fixed step as deltaTime. Example: at speed 2 with a 0.02 s step,
        // the obstacle drops 0.04 units per physics tick.
        pos.y -= Time.deltaTime * speed;

        transform.position = pos;
    }

    public void SetObstacleGraphic(int num, bool leftSide, bool randomStartFrame)
    {
        if (numOfObstacleGraphics <= 1)
            return;

        // Example: with 10 graphics, num 13 becomes 3. A negative num is left as it is and reaches
        // the default case.
        if (num >= numOfObstacleGraphics)
        {
            num = num % numOfObstacleGraphics;
        }

        // Clears a side rotation set by an earlier call, so a graphic that must not rotate is
        // shown upright.
        if (rotation != 0)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // Normalized start time for the clip: a random point in its cycle when requested,
        // otherwise its beginning.
        float randomFrame = randomStartFrame ? Random.Range(0.0f, 1.0f) : 0.0f;
        bool rotate = true;
        Sprite sprite;
        string animName = string.Empty;
        bool animationEnabled = true;

        // Cases 1, 3, 8 and 9 leave the obstacle unrotated. Cases 3 to 8 switch the animator off
        // and show a static sprite, and the other cases animate. Case 7 maps to obstGraphic10 and
        // case 9 to obstGraphic9. Any other value, such as a negative one, falls back to case 0.
        switch (num)
        {
            case 0:
                sprite = obstGraphic1;
                animName = "anim1";
                break;
            case 1:
                if (leftSide)
                {
                    sprite = obstGraphic2L;
                    animName = "anim2L";
                }
                else
                {
                    sprite = obstGraphic2R;
                    animName = "anim2R";
                }
                rotate = false;
                break;
            case 2:
                sprite = obstGraphic3;
                animName = "anim3";
                break;
            case 3:
                if (leftSide)
                {
                    sprite = obstGraphic4L;
                    animName = "anim4L";
                }
                else
                {
                    sprite = obstGraphic4R;
                    animName = "anim4R";
                }

                animationEnabled = false;
                rotate = false;
                break;
            case 4:
                sprite = obstGraphic5;
                animationEnabled = false;
                break;
            case 5:
                sprite = obstGraphic6;
                animationEnabled = false;
                break;
            case 6:
                sprite = obstGraphic7;
                animationEnabled = false;
                break;
            case 8:
                sprite = obstGraphic8;
                rotate = false;
                animationEnabled = false;
                break;
            case 9:
                sprite = obstGraphic9;
                rotate = false;
                animName = "anim9";
                break;
            case 7:
                sprite = obstGraphic10;
                animationEnabled = false;
                break;

            default:
                sprite = obstGraphic1;
                animName = "anim1";
                break;
        }

        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sprite;

        // A static graphic's animator is switched off here, and FixedUpdate's pause and resume
        // logic then keeps it off.
        transform.GetChild(0).GetComponent<Animator>().enabled = animationEnabled;

        if (animationEnabled)
        {
            transform.GetChild(0).GetComponent<Animator>().Play(animName, 0, randomFrame);
        }

        if (rotate)
        {
            // A rotatable graphic turns -90 degrees around z on the left side and 90 degrees on
            // the right; rotation records which.
            transform.rotation = Quaternion.Euler(0, 0, leftSide ? -90 : 90);
            rotation = leftSide ? -1 : 1;
        }
        else
        {
            rotation = 0;
        }
    }

    public void AnimationRandomTime()
    {

    }
}
