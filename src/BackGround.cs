/*
 * Scrolls this layer downward and moves it back up by a fixed distance once it falls 30 units
 * below the camera, so the layer loops.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    [HideInInspector]
    public float speed = 1f;
    
    // Update is called once per frame
    void Update()
    {
         transform.Translate(Vector3.down * speed * Time.deltaTime);
         if(transform.position.y <= Camera.main.transform.position.y - 30){
             Vector3 pos = transform.position;
             // The 133.5 jump is fixed here, so layer spacing in the scene must match it.
             pos.y += 133.5f;
             transform.position = pos;
         }
    }
}
