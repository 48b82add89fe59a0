/*
 * Spawns one random level section 45 units above this trigger the first time the player enters it.
 */
using UnityEngine;

public class SimpleSpawn : MonoBehaviour
{
    private bool isInstantiate;
    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player"){
            if(!isInstantiate)
            {
                // Range(0,10) picks 0 to 9, so Resources must hold prefabs Simple_0 to Simple_9.
                int num = Random.Range(0,10);
                Vector3 pos = transform.position;
                pos.y += 45;
                Instantiate(Resources.Load<GameObject>("Simple_" + num),pos,Quaternion.identity);
                // Setting the flag stops later entries from spawning more sections.
                isInstantiate = true;
            }   
        }
    }
}
