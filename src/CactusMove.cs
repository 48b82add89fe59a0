/*
 * Patrols an enemy sideways at 1.3 units per second and reverses on entering Right or Left
 * triggers. Each Ammo hit costs one of two lives, stops it for 2 seconds and makes it ignore hits
 * for 0.7 seconds. At zero lives it increments API.count and destroys itself.
 */
using UnityEngine;

public class CactusMove : MonoBehaviour {

    private float timer;
    private float hitTimer;
    private Vector3 direction = Vector3.right;
    private bool isMove = true;
    private bool canBeHit = true;
    private int life = 2;

    void Update () {

        if (isMove)
        {
            transform.Translate(direction * 1.3f * Time.deltaTime);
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

        // Checked every frame, so the hit that drops life to 0 in OnTriggerEnter is acted on in
        // the next Update.
        if (life <= 0)
        {
            API.count++;
            Destroy(this.gameObject);
        }

        if (!canBeHit)
        {
            hitTimer += Time.deltaTime;
            if(hitTimer >= 0.7f)
            {
                canBeHit = true;
                hitTimer = 0;
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Right")
        {
            direction = Vector3.left;
        }

        if (other.tag == "Left")
        {
            direction = Vector3.right;
        }

        if(other.tag == "Ammo")
        {
            if (canBeHit)
            {
                isMove = false;
                canBeHit = false;
                life--;
            }
        }
    }
}
