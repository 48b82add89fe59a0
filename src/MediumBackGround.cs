/*
 * Moves this layer up by 178.5 once it is 30 units below the camera, without scrolling it.
 */
using UnityEngine;

public class MediumBackGround : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
         if(transform.position.y <= Camera.main.transform.position.y - 30){
             Vector3 pos = transform.position;
             pos.y += 178.5f;
             transform.position = pos;
         }
    }
}
