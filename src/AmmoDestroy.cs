/*
 * Destroys its own object once about 0.6 seconds of frame time have passed.
 */
using UnityEngine;

public class AmmoDestroy : MonoBehaviour {

    private float timer;

    void Start () {
        timer = 0;
    }
	
	void Update () {

        timer += Time.deltaTime;
        if(timer > 0.6f)
        {
            Destroy(gameObject);
        }
		
	}
}
