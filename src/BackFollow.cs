/*
 * Eases this object's height toward half of its starting offset plus the target's height each
 * frame after Update runs, while x and z stay fixed.
 */
using UnityEngine;

public class BackFollow : MonoBehaviour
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
        offset = transform.position - target.position;
    }

    
    // 在所有Update执行结束后执行，相机的更新通常使用LateUpdate
    //更新通常用来处理Transforms的更改
    //使用Lerp,实现平滑插入摄像运动
    void LateUpdate()
    {
        // With offset.y 4 and target y 20 the goal height is (4+20)/2 = 12, so this object climbs
        // more slowly than the target.
        Vector3 v = Vector3.Lerp(transform.position, (offset + target.position) / 2, Time.deltaTime * speed);
        v.x = transform.position.x;
        v.z = transform.position.z;
        //更新控制摄像机的位置
        transform.position = v;

    } 
}
