/*
 * Spawns the version notice panel. VersionRequest calls it when the server rejects the client
 * version.
 */
using UnityEngine;

public class Version : MonoBehaviour
{
    public GameObject versionPanel;
    public void SpawnVersionPanel()
    {
        Instantiate(versionPanel);
    }
}
