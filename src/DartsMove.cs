/*
 * Holds a dart still for 0.9 seconds, then moves it along vector in local space and destroys it on
 * any trigger contact.
 */
using UnityEngine;

public class DartsMove : MonoBehaviour
{
    private float timer = 0f;
    private float speed = 2.5f;
    private Vector3 pos = new Vector3(0f,0f,0f);
    public Vector3 vector;
    private void Update() {
        timer += Time.deltaTime;
        if(timer >= 0.9f)
             transform.Translate(vector * speed * Time.deltaTime);
        // pos stays at the origin, so this compares world x against 15.
        if(transform.position.x - pos.x > 15)
             Destroy(gameObject);
    }
    private void OnTriggerEnter(Collider other) {
        Destroy(gameObject);
    }
}
