/*
 * Moves along its local right at 1.3 units per second only while the animator is in Run, and turns
 * 180 degrees at Right and Left triggers. Entering an Attack-tagged trigger fires the Attack
 * animation. Each Ammo hit takes one of ten lives, with 0.7 seconds of immunity between hits. At
 * zero lives it increments API.count and is destroyed.
 */
using UnityEngine;

public class ScorpionMove : MonoBehaviour {

    public Animator anim;

    private float timer;
    private float hitTimer;
    private Vector3 direction = Vector3.right;
    private bool isMove = true;
    private bool canBeHit = true;
    private int life = 10;

    void Update()
    {
        // Movement follows the animation state alone, so playing Attack halts it without a flag.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            transform.Translate(direction * 1.3f * Time.deltaTime);
        }
     

        if (life <= 0)
        {
            API.count++;
            Destroy(this.gameObject);
        }

        if (!canBeHit)
        {
            hitTimer += Time.deltaTime;
            if (hitTimer >= 0.7f)
            {
                canBeHit = true;
                hitTimer = 0;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Right")
        {
            transform.Rotate(transform.rotation.x, 180, transform.rotation.z);
        }

        if (other.tag == "Left")
        {
            transform.Rotate(transform.rotation.x, -180, transform.rotation.z);
        }

        if(other.tag == "Attack")
        {
            anim.SetTrigger("Attack");
        }

        if (other.tag == "Ammo")
        {
            if (canBeHit)
            {
                canBeHit = false;
                life--;
            }
        }
    }
}
