/*
 * Holds a dart still for 0.9 seconds, then moves it along vector at 2.5 units per second; any
 * trigger but Cactus, Enemy, Left or Right destroys it.
 */
using UnityEngine;

public class DartsMove_P : MonoBehaviour {

    public Vector3 vector;

    private float timer;
    private float speed = 2.5f;
    private Vector3 pos = new Vector3(0, 0, 0);

    void Update()
    {
        timer += Time.deltaTime;
        if(timer >= 0.9f)
        {
            transform.Translate(vector * speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Cactus" && other.tag != "Enemy" && other.tag != "Left" && other.tag != "Right")
        {
            Destroy(gameObject);
        }
    }
}
