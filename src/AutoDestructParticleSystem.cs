/*
 * Destroys this game object once its particle system is no longer alive.
 */
using UnityEngine;

public class AutoDestructParticleSystem : MonoBehaviour
{

    void LateUpdate()
    {
        if (!GetComponent<ParticleSystem>().IsAlive())
            Destroy(gameObject);
    }
}
