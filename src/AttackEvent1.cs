/*
 * Attack spawns one copy of the ammo prefab at ammoSpawn's position and rotation.
 */
using UnityEngine;

public class AttackEvent1 : MonoBehaviour {

    public Transform ammoSpawn;
    public GameObject ammo;

    public void Attack()
    {
        Instantiate(ammo, ammoSpawn.position, ammoSpawn.rotation);
    }

}
