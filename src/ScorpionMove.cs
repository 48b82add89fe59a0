using UnityEngine;

public class ScorpionMove : MonoBehaviour {

    public Animator anim;

    private float timer;
    private float timer_1;
    private Vector3 vector3 = Vector3.right;
    private bool isMove = true;
    private bool isLife = true;
    private int life = 10;

    void Update()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            transform.Translate(vector3 * 1.3f * Time.deltaTime);
        }
     

        if (life <= 0)
        {
            API.count++;
            Destroy(this.gameObject);
        }

        if (!isLife)
        {
            timer_1 += Time.deltaTime;
            if (timer_1 >= 0.7f)
            {
                isLife = true;
                timer_1 = 0;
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
            if (isLife)
            {
                isLife = false;
                life--;
            }
        }
    }
}
