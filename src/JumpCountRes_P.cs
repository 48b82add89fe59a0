/*
 * A child trigger that sets PlayerControl_P's static jumpCount back to 0 when touching anything
 * but Generate, Left or Right tags.
 */
using UnityEngine;

public class JumpCountRes_P : MonoBehaviour
{

    private PlayerControl_P player;

    void Start()
    {
        player = transform.parent.GetComponent<PlayerControl_P>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Generate" && other.tag != "Left" && other.tag != "Right")
        {
            PlayerControl_P.jumpCount = 0;
        }
    }
}
