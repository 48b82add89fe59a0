/*
 * Applies the player's stored input in FixedUpdate and runs its state, while OnMove, OnMoveEnd,
 * OnJump and OnAttack only record intent or fire animations. Movement and attacks act only while
 * API.game is Game.Game. Life reaching zero sets Game.Fail, which plays Death, and a Win trigger
 * sets Game.Win, which shows panelWin. Enemy, Darts and Stab contacts each cost one life and start
 * a 2 second immunity shown by effect_WuDi, while Stabs sets life to 0. The life value is mirrored
 * every step into three icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl_P : MonoBehaviour
{
    [HideInInspector]
    public static int jumpCount = 0;

    public GameObject ammoEffect;
    /// <summary>
    /// Index 0 marks a life still held and index 1 a lost one, as the life switch in FixedUpdate
    /// uses them.
    /// </summary>
    public Sprite[] sprites;
    public Image sprite1;
    public Image sprite2;
    public Image sprite3;
    public GameObject effect_WuDi;

    public GameObject panelWin;

    [HideInInspector]
    public Animator anim;
    public AudioClip clip;
    private Rigidbody rb;
    private Vector2 moveInput;
    private float timer;
    private float attackTimer;
    private AudioSource soundEffect;

    [HideInInspector]
    public int life = 3;

    /// <summary>
    /// Scaled by Time.deltaTime in MoveHandle, so with a 0.02 s fixed step each call at full input
    /// adds about 24 units of force.
    /// </summary>
    private float moveSpeed = 1200f;
    private float JumpSpeed = 1300f;
    private bool isMove = true;
    private bool isAttack = true;
    private bool canBeHit = true;
    /// <summary>
    /// Written into the global Physics.gravity each step while moving, which affects every
    /// rigidbody in the scene.
    /// </summary>
    private float gravity = -35f;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        soundEffect = GameObject.Find("GameManager").GetComponent<AudioManager>().soundEffect;
        anim = GameObject.Find("Player_P/Idle").GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if(API.game == Game.Game)
        {
            if (isMove)
            {
                Physics.gravity = new Vector3(0, gravity, 0);
                MoveHandle();
            }

            // Turns gravity back on after the Fail branch below has switched it off.
            if (!rb.useGravity)
            {
                rb.useGravity = true;
            }

            // While the Attack animation state plays, movement stops and ammoEffect is shown;
            // leaving that state hides it.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                isMove = false;
                if (!ammoEffect.activeSelf)
                {
                    ammoEffect.SetActive(true);
                }

            }
            else
            {
                isMove = true;
                ammoEffect.SetActive(false);
            }

            if (!isAttack)
            {
                attackTimer += Time.deltaTime;
                if (attackTimer > 0.2f)
                {
                    attackTimer = 0;
                    isAttack = true;
                }
            }

            if (life <= 0)
            {
                API.game = Game.Fail;
            }

        }

        // These are separate ifs, so Fail set above is acted on within the same step.
        if(API.game == Game.Fail)
        {
            rb.useGravity = false;
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Death"))
            {
                anim.SetBool("Death", true);

            }
        }

        if (API.game == Game.Win)
        {
            panelWin.SetActive(true);
        }

        // Runs in every game state, so the 2 second immunity also counts down while paused or
        // failed.
        if (!canBeHit)
        {
            timer += Time.deltaTime;
            effect_WuDi.SetActive(true);
            if (timer >= 2)
            {
                effect_WuDi.SetActive(false);
                canBeHit = true;
                timer = 0;
            }
        }

        switch (life)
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
    }
        private void MoveHandle()
    {
        // Positive input must exceed 0.1 to push right, but any negative input pushes left; the
        // rotation turns the model to face the push.
        if (moveInput.x > 0.1f)
        {
            rb.AddForce(Vector2.right * moveInput.x * moveSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (moveInput.x < 0f && moveInput.x != 0)
        {
            rb.AddForce(Vector2.left * -moveInput.x * moveSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        if (Mathf.Abs(moveInput.x) > 0.1f)
        {
            anim.SetBool("IsRun", true);
        }
        
    }

    public void OnMove(Vector2 vector2)
    {
        // Every input is stored as given except an x of exactly 0.1, which stores zero.
        if (vector2.x > 0.1f)
        {
            moveInput = vector2;
        }
        else if (vector2.x < 0.1f)
        {
            moveInput = vector2;

        }
        else
        {
            moveInput = Vector2.zero;
        }
    }

    public void OnMoveEnd()
    {
        moveInput = Vector2.zero;
        anim.SetBool("IsRun", false);
    }

    public void OnJump()
    {
        // Two jumps at most between resets; the first adds 1300 force and the second half of that,
        // 650.
        if (jumpCount < 2 && API.game == Game.Game)
        {

            if (jumpCount == 0)
            {
                rb.AddForce(Vector2.up * JumpSpeed);

            }
            else if (jumpCount == 1)
            {
                rb.AddForce(Vector2.up * (JumpSpeed / 2));

            }

            anim.SetTrigger("Jump");
            soundEffect.PlayOneShot(clip);

            jumpCount++;

        }
    }

    public void OnAttack()
    {
        if (isAttack && API.game == Game.Game)
        {
            isAttack = false;
            anim.SetTrigger("Attack");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
           if(canBeHit)
            {
                life--;
                canBeHit = false;
            }
        }

        if(other.tag == "Stabs")
        {
            life = 0;
        }

        if(other.tag == "Darts")
        {
            if (canBeHit)
            {
                life--;
                canBeHit = false;
            }
        }

        if(other.tag == "Win")
        {
            API.game = Game.Win;
        }

    }

    void OnCollisionEnter(Collision collision)
    {
   
        if(collision.collider.tag == "Stab")
        {
            if (canBeHit)
            {
                life--;
                canBeHit = false;
            }
        }
        
    }


}
