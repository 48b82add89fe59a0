/*
 * Spawns a stone as its own child every 5 seconds; the timer starts at 5, so the first one spawns
 * at once.
 */
using UnityEngine;

public class StoneSpawn : MonoBehaviour {

    public GameObject stone;

    private float timer = 5;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 5f)
        {
            timer = 0;
            GameObject temp = Instantiate(stone, transform.position, transform.rotation);
            temp.transform.SetParent(transform);
        }
    }
}
