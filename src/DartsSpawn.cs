/*
 * Spawns a dart prefab as a child of this object on the first frame and then every 5 seconds.
 */
using UnityEngine;

public class DartsSpawn : MonoBehaviour
{
    public GameObject m_gameObject;
    /// <summary>
    /// Starting at 5 makes the first check pass at once.
    /// </summary>
    private float timer = 5f;
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer >= 5f)
        {
            timer = 0f;
            GameObject darts = Instantiate(m_gameObject,transform.position,transform.rotation);
            darts.transform.SetParent(transform);
        }
    }
}
