using UnityEngine;

public class MummyMove : MonoBehaviour
{

    private float timer;
    private float timer_1;
    private Vector3 vector3 = Vector3.right;
    private bool isMove = true;
    private bool isLife = true;
    private int life = 2;

    void Update()
    {

        if (isMove)
        {
            transform.Translate(vector3 * 1.3f * Time.deltaTime);
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= 2f)
            {
                timer = 0;
                isMove = true;
            }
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

        if (other.tag == "Ammo")
        {
            if (isLife)
            {
                isMove = false;
                isLife = false;
                life--;
            }
        }
    }
}
