/*
 * Moves a projectile along its local right at 10 units per second; it removes itself past 5 units
 * in x from its start, or on hitting a Cactus trigger after spawning the effect.
 */
using UnityEngine;

public class AmmoMove : MonoBehaviour {

    public GameObject effect;


    private float pos;
    private float speed = 10f;

    void Start()
    {
        pos = transform.position.x;
    }

    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);

        if(transform.position.x > pos + 5)
        {
            Destroy(gameObject);
        }

        if (transform.position.x < pos - 5)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Cactus")
        {
            Instantiate(effect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
