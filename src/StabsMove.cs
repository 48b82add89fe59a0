/*
 * Raises a spike hazard after 10 seconds of play and removes the player's remaining lives on
 * contact. It also destroys every other object it touches unless the object is tagged "Generate".
 * While the game state is Game it never stays below its starting height, and on Fail it takes its
 * current position as the new floor and stops.
 */
using UnityEngine;

public class StabsMove : MonoBehaviour
{
    private float speed = 1f;
    private float timer = 0;
    private Rigidbody rb;
    private Vector3 floor;
    private PlayerControl player;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged Player that has PlayerControl when it starts.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        rb = GetComponent<Rigidbody>();
        floor = transform.position;
    }

    private void Update() {
        if(API.game == Game.Game)
        {
            timer += Time.deltaTime;
            if(timer >= 10f)
            {
                transform.Translate(Vector3.up * speed * Time.deltaTime);
            }
            // If physics pushes it below the starting height, its velocity is cleared and it is
            // moved back up.
            if(transform.position.y - floor.y < 0)
            {
                rb.velocity = Vector3.zero;
                transform.Translate(Vector3.up * speed * Time.deltaTime);
            }
        }
        if(API.game == Game.Fail)
        {
            // The floor follows its position while the game is failed, so that height is kept once
            // play resumes.
            floor = transform.position;
            rb.velocity = Vector3.zero;
        }
    }
    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player")
        {
            if(player.canBeHit)
                player.life = 0;
        }else
        if(other.tag != "Generate")
        {
            // Anything else it reaches, such as level pieces, is removed.
            Destroy(other.gameObject); 
        }
    }
}
