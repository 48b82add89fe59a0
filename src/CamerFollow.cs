/*
 * Eases the camera's height toward the target plus its starting offset each frame after Update
 * runs, while x and z stay fixed.
 */
using UnityEngine;

public class CamerFollow : MonoBehaviour
{
    //摄像跟随的目标
    public Transform target;
    //摄像机和目标角色的距离
    Vector3 offset;

    //跟随速度
    public float speed = 2.0f;
    // Start is called before the first frame update
    void Start()
    {
        // The offset is read once, so the gap set in the scene becomes the height the camera keeps
        // above or below the target.
        offset = transform.position - target.position;
    }

    
    // 在所有Update执行结束后执行，相机的更新通常使用LateUpdate
    //更新通常用来处理Transforms的更改
    //使用Lerp,实现平滑插入摄像运动
    void LateUpdate()
    {
        // Lerp moves deltaTime times speed of the way each frame, so with speed 2 at 60 fps about
        // 3% of the gap closes per frame.
        Vector3 v = Vector3.Lerp(transform.position, offset + target.position, Time.deltaTime * speed);
        v.x = transform.position.x;
        v.z = transform.position.z;
        //更新控制摄像机的位置
        transform.position = v;

    }
}
