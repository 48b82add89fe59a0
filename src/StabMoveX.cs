/*
 * Runs the same wait, retract and return cycle as StabMove, but it measures progress on world x
 * while it moves along local down and up. Each phase waits 3 seconds, then moves at 0.2 or 0.3
 * units per second and switches the collider. The object's local down must point toward world +x,
 * or the check never passes and the spike keeps moving.
 */
using UnityEngine;

public class StabMoveX : MonoBehaviour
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
         // The starting x is the extended end of the cycle; the retracted end is 0.667 beyond it
         // on +x.
         pos = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        if(!isUp)
        {
            timer += Time.deltaTime;
            if(timer >= 3f)
            {
                // The spike stops hurting as soon as it starts to retract.
                capsuleCollider.enabled = false;
                 transform.Translate(Vector3.down * speed * Time.deltaTime);
                // Local down is assumed to move the spike toward +x; the phase ends 0.667 past the
                // starting x.
                if(transform.position.x >= pos + 0.667f)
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
               // The collider is on during the return, so the spike can hit before it reaches pos.
               capsuleCollider.enabled = true;
                transform.Translate(Vector3.up * speed_Up * Time.deltaTime);
                // The return ends once world x is back at or below the starting x.
                if(transform.position.x <= pos)
                {
                    timer = 0f;
                    isUp = false;
                }
            }
        }
    }
}
