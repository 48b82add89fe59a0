/*
 * Sits under the player and resets the shared jump count on any trigger contact except tag
 * "Generate", which allows jumping again.
 */
using UnityEngine;

public class JumpCountRes : MonoBehaviour
{
    private PlayerControl player;
    // Start is called before the first frame update
    void Start()
    {
        player = transform.parent.GetComponent<PlayerControl>();
    }
   private void OnTriggerEnter(Collider other) {
       if(other.tag != "Generate")
            PlayerControl.jumpCount = 0;
   }
}
