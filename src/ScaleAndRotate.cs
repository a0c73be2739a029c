/*
 * Turns touch input into transform changes each frame. One finger rotates the object in world
 * space by its drag, and two fingers scale it by the change in distance between them. The scaling
 * compares against the touches kept in oldTouch1 and oldTouch2 from the previous two-finger frame.
 */
using UnityEngine;
public class ScaleAndRotate : MonoBehaviour
{
    private Touch oldTouch1;  //第一根触碰手指
    private Touch oldTouch2;  //第二根触碰手指
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }
        if (Input.touchCount == 1) //单指控制
        {
            Touch newTouch1 = Input.GetTouch(0);
            Vector2 deltaPos1 = newTouch1.deltaPosition;
            // Degrees equal pixels dragged: a drag of (10, 0) turns the object 10 degrees about
            // world down.
            transform.Rotate(Vector3.down * deltaPos1.x, Space.World);
            transform.Rotate(Vector3.right * deltaPos1.y, Space.World);
            return;
        }


        //多点触摸, 放大缩小模型

        Touch newTouch1_1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        //第2点刚开始接触屏幕, 只记录，不做处理
        if (newTouch2.phase == TouchPhase.Began)
        {
            // On the frame the second finger lands, the stored touches are stale, so they are
            // refreshed and no scaling happens.
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1_1;
            return;
        }


        //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1_1.position, newTouch2.position);

        //两个距离之差，为正表示放大手势， 为负表示缩小手势
        float offset = newDistance - oldDistance;

        //放大因子， 一个像素按 0.01倍来算(100可调整)
        float scaleFactor = offset / 100;
        Vector3 localScale = transform.localScale;
        // Scale grows additively: fingers moving from 200 to 250 pixels apart add 0.5, so (1,1,1)
        // becomes (1.5,1.5,1.5).
        Vector3 scale = new Vector3(localScale.x + scaleFactor,
                                    localScale.y + scaleFactor,
                                    localScale.z + scaleFactor);
        // A result at or below 0.3 on any axis discards the whole step rather than clamping it.
        if (scale.x > 0.3f && scale.y > 0.3f && scale.z > 0.3f) //最小缩放到 0.3 倍 
        {
            transform.localScale = scale;
        }

        //memorize touch1
        oldTouch1 =  newTouch1_1;
        oldTouch2 = newTouch2;
    }
}
