/*
 * Cycles a spike down and back up along its y. After a 3-second wait it turns its collider off and
 * sinks at 0.2 units per second until it is 0.667 below where it started; after another 3 seconds
 * it turns the collider on and rises at 0.3 units per second back to the start. isUp chooses which
 * phase runs, and timer restarts only when a phase reaches its end, so the wait comes before each
 * movement.
 */
using UnityEngine;

public class StabMove : MonoBehaviour
{
    private CapsuleCollider capsuleCollider;
    private bool isUp = false;
    private float timer;
    private float speed = 0.2f;
    private float speed_Up = 0.3f;
    private float pos;
    // Start is called before the first frame update
    void Start()
    {
         capsuleCollider = GetComponent<CapsuleCollider>();
         // The starting height is the top of the cycle; later positions are measured against it.
         pos = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if(!isUp)
        {
            timer += Time.deltaTime;
            if(timer >= 3f)
            {
                // The spike stops hurting as soon as it starts to sink.
                capsuleCollider.enabled = false;
                 transform.Translate(Vector3.down * speed * Time.deltaTime);
                // At 0.2 units per second the 0.667 drop takes about 3.3 seconds after the wait.
                if(transform.position.y <= pos - 0.667f)
                {
                    timer = 0f;
                    isUp = true;
                }
            }
            
        }else
        {
            timer += Time.deltaTime;
            if(timer >= 3f)
            {
               // The collider is back on for the whole rise, so the spike can hit the player
               // before it is fully up.
               capsuleCollider.enabled = true;
                transform.Translate(Vector3.up * speed_Up * Time.deltaTime);
                // At 0.3 units per second the rise takes about 2.2 seconds, and the spike may end
                // slightly above pos.
                if(transform.position.y >= pos)
                {
                    timer = 0f;
                    isUp = false;
                }
            }
        }
    }
}
