/*
 * Drives the player's movement, double jump, lives, life icons and death state. OnMove, OnMoveEnd
 * and OnJump are called from outside; OnMove stores input that FixedUpdate applies as force while
 * the game state is Game. Stab collisions and Darts triggers each take one life and start a short
 * invulnerable window, and reaching zero lives sets the state to Fail, which stops gravity and
 * plays Death. Other scripts read and change life and canBeHit directly, and jumpCount is static so
 * ground triggers can reset it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    private Rigidbody rb;
    [HideInInspector]
    public Animator anim;
    //移动的速度
    private float moveSpeed = 500;
    //弹跳的速度
    private float JumpSpeed = 650;
    private float gravity = -9.81f;
    /// <summary>
    /// Last horizontal input; MoveHandle reads only its x.
    /// </summary>
    private Vector2 moveInput;
    [HideInInspector]
    public static int jumpCount = 0;
    [HideInInspector]
    public float invincibleTime = 2f;
    [HideInInspector]
    public bool canBeHit = true;
    [HideInInspector]
    public int life = 3;
    private float timer = 0f;
    public Sprite[] sprites;
    public Image sprite1;
    public Image sprite2;
    public Image sprite3;
    private AudioSource soundEffect;
    public GameObject effect_WuDi;

    //胜利跳跃
    public AudioClip clip;
    // Start is called before the first frame update
    void Start()
    {
        soundEffect = GameObject.Find("GameManager").GetComponent<AudioManager>().soundEffect;
        rb = GetComponent<Rigidbody>();
        anim = GameObject.Find("Player/Idle").GetComponent<Animator>();
        effect_WuDi.SetActive(false);
    }

    void FixedUpdate()
    {
        if (API.game == Game.Game)
        {
            //这一句是改变游戏世界的重力
            Physics.gravity = new Vector3(0, gravity, 0);
            MoveHandle();
            // Gravity is switched off on Fail, so it is switched back on here when play resumes.
            if(!rb.useGravity)
                rb.useGravity = true;
            // Lives reaching zero changes the state here, so the Fail block below runs in the same
            // step.
            if(life == 0)
                API.game = Game.Fail;
        }
        // sprites[0] marks a remaining life and sprites[1] a lost one; with life 2 the first two
        // icons use sprites[0] and the third uses sprites[1].
        switch(life)
        {
            case 0:
                sprite1.sprite = sprites[1];
                sprite2.sprite = sprites[1];
                sprite3.sprite = sprites[1];
                break;
            case 1:
                sprite1.sprite = sprites[0];
                sprite2.sprite = sprites[1];
                sprite3.sprite = sprites[1];
                break;
            case 2:
                sprite1.sprite = sprites[0];
                sprite2.sprite = sprites[0];
                sprite3.sprite = sprites[1];
                break;
            case 3:
                sprite1.sprite = sprites[0];
                sprite2.sprite = sprites[0];
                sprite3.sprite = sprites[0];
                break;
            default:
                break;
        }
        if (API.game == Game.Fail)
        {
            if(rb.useGravity)
                rb.useGravity = false;
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Death"))
            {
                anim.SetBool("Death", true);
            }
        }
        if(!canBeHit)
        {
            // Inside FixedUpdate deltaTime equals the fixed step, so the window lasts invincibleTime
            // seconds of game time.
            timer += Time.deltaTime;
            effect_WuDi.SetActive(true);
            if(timer >= invincibleTime)
            {
                effect_WuDi.SetActive(false);
                canBeHit = true;
                timer = 0f;
            }
        }
    }

    private void MoveHandle()
    {
        //右移
        if(moveInput.x > 0.1f)
        {
            rb.AddForce(Vector2.right * moveInput.x * moveSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0,0,0);
        }else
        //左移
        if(moveInput.x < 0f && moveInput.x != 0f)
        {
            rb.AddForce(Vector2.left * -moveInput.x * moveSpeed * Time.deltaTime);
            // Turning 180 degrees around y makes the player face left.
            transform.rotation = Quaternion.Euler(0,180,0);

        }
        if(Mathf.Abs(moveInput.x) > 0.1f)
        {
            anim.SetBool("IsRun",true);
        }
    }

    public void OnMove(Vector2 vector2)
    {
        if(vector2.x > 0.1f)
        {
            moveInput = vector2;
        }
        else if(vector2.x < 0.1f)
        {
            moveInput = vector2;
        }else
        {
            moveInput = Vector2.zero;
        }
    }

    public void OnMoveEnd()
    {
        // Clearing the input stops the force in MoveHandle, and the run animation is turned off
        // here because MoveHandle only ever turns it on.
        moveInput = Vector2.zero;
        anim.SetBool("IsRun",false);
    }
    public void OnJump()
    {   
        if(API.game == Game.Game)
        {
            if(jumpCount < 2)
            {
                if(jumpCount == 0)
                {
                    rb.AddForce(Vector2.up * JumpSpeed);
                }else
                if(jumpCount == 1)
                {
                    // The second jump gets half the force, 325 against 650.
                    rb.AddForce(Vector2.up * JumpSpeed / 2);
                }
                anim.SetTrigger("Jump");
                soundEffect.PlayOneShot(clip);
                jumpCount += 1;
            }
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if(collision.collider.tag == "Stab")
        {
            if(canBeHit)
            {
                // Reached only when canBeHit is set, so one hit per window costs one life.
                life -=1;
                canBeHit = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Darts")
        {
            if(canBeHit)
            {
                life -= 1;
                canBeHit = false;
            }
            
        }
    }
}
