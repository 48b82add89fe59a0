/*
 * Destroys the stone when it enters a Generate-tagged trigger.
 */
using UnityEngine;

public class StoneMove : MonoBehaviour {

	void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Generate")
        {
            Destroy(gameObject);
        }
    }
}
