/*
 * Shakes the attached object for timeLeft seconds each time isShake is set to true. Start records
 * the rest pose (local and world position, and rotation) that the modes move around and return to.
 * Update picks the routine from type. LeftAndRight, Rotate and LeftAndRightAndRotate each have
 * one, and the other enum values match no case. Each routine ends by zeroing time and clearing
 * isShake, and DoPhysics holds a separate pendulum swing about m_anchor.
 */
using UnityEngine;

public class EkWordShakeAnimation : MonoBehaviour
{

    float time;
    float time1;
    public float timeLeft = 0.5f;
    public float shakeOffset = 15;
    public enum shakeType { LeftAndRight, TopAndBottom, Rotate, LeftAndRightAndRotate, TopAndBottomAndRotate }
    public shakeType type;
    int count;
    Vector3 startPos;
    public bool isShake;

    public float volectiy = 2f;
    public float shake_decay = 0.02f;
    public float shake_intensity = 0.3f;
     Vector3 originPos;
     Quaternion originRotation;
     float temp_shake_intensity = 0;

    SpringJoint2D sj2d;
    Quaternion originalRotation, inverseParentRotation;

    public Vector3 m_anchor;
    public float g = 9.8f;
    Vector3 m_rotateAxis;
    float w = 0f;
    void Start()
    {
         startPos = transform.localPosition;
        originPos = transform.position;
        originRotation = transform.rotation;
        temp_shake_intensity = shake_intensity;

       

        // The pendulum pivot sits at (0, 0.5) in the object's starting z plane. The swing axis is
        // fixed from the starting offset, so it is zero if the object starts straight above or
        // below the pivot.
        m_anchor = new Vector3(0,0.5f, transform.position.z);
        m_rotateAxis =  Vector3.Cross(transform.position - m_anchor, Vector3.down);
    }

    /// <summary>
    /// The parity of count picks the direction. At 500 units per second, a sweep between startPos.x
    /// - shakeOffset and + shakeOffset (30 units with the default 15) takes 0.06 s, so the default
    /// 0.5 s gives about eight sweeps. The edge check comes before the move, so the direction flips
    /// on the frame after the edge is reached.
    /// </summary>
    void processLeftAndRight()
    {
        if (isShake)
        {
            time += Time.deltaTime;
            if (time < timeLeft)
            {
                if (count % 2 == 0)
                {
                    if (transform.localPosition.x >= startPos.x + shakeOffset)
                    {
                        count = 1;
                    }
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(startPos.x + shakeOffset, startPos.y, startPos.z), 500f * Time.deltaTime);
                }
                else
                {
                    if (transform.localPosition.x <= startPos.x - shakeOffset)
                    {
                        count = 0;
                    }
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(startPos.x - shakeOffset, startPos.y, startPos.z), 500f * Time.deltaTime);
                }
            }
            else
            {
                this.time = 0;
                transform.localPosition = startPos;
                this.isShake = false;
                return;
            }
        }
    }

    /// <summary>
    /// Moves the raw z component of the rotation quaternion toward +0.1 or -0.1 at 0.3 per second,
    /// turning back at ±0.09, while x, y and w stay as in originRotation. Going from 0 to 0.09
    /// takes 0.3 s, so the default 0.5 s allows about one swing. At the end only the position is
    /// reset; the rotation returns through the else branch on the next frame.
    /// </summary>
    void processLeftAndRightAndRotate()
    {
        if (isShake)
        {
            time += Time.deltaTime;
            if (time < timeLeft)
            {
                if (count % 2 == 0)
                {
                    if (transform.rotation.z >= 0.09f)
                    {
                        count = 1;
                    }
                    transform.rotation = new Quaternion(originRotation.x, originRotation.y, Mathf.MoveTowards(transform.rotation.z, 0.1f, 0.3f * Time.deltaTime), originRotation.w);
                }
                else
                {
                    if (transform.rotation.z <= -0.09f)
                    {
                        count = 0;
                    }
                    transform.rotation = new Quaternion(originRotation.x, originRotation.y, Mathf.MoveTowards(transform.rotation.z, -0.1f, 0.3f * Time.deltaTime), originRotation.w);
                }
            }
            else
            {
                this.time = 0;
                transform.localPosition = startPos;
                this.isShake = false;
                return;
            }
        }
        else
        {
            transform.rotation = originRotation;
        }
    }
    /// <summary>
    /// Every shake_decay * 4 seconds (0.08 s by default), the object jumps to a random point within
    /// temp_shake_intensity of originPos, keeping z, and its quaternion z is nudged by up to half
    /// that intensity. The intensity falls by shake_decay per jump and restarts at -shake_intensity
    /// once it reaches zero. With 0.3 and 0.02 that takes 15 jumps, or 1.2 s, so a 0.5 s shake ends
    /// near 0.18, and the next shake continues from there.
    /// </summary>
    void processRotate()
    {
        
        if (isShake)
        {
            time += Time.deltaTime;
            if (time < timeLeft)
            {
                if (count % 2 == 0)
                {
                    if (temp_shake_intensity <= 0)
                    {
                        temp_shake_intensity = -shake_intensity;
                        time1 = 0;
                        count = 1;
                    }
                    time1 += Time.deltaTime;
                    if (time1 >= shake_decay * 4)
                    {
                        time1 = 0;
                        Debug.Log("here1");
                        Vector3 temp = originPos + UnityEngine.Random.insideUnitSphere * temp_shake_intensity;
                        temp.z = originPos.z;
                        transform.position = temp;
                        transform.rotation = new Quaternion(
                            originRotation.x,
                            originRotation.y,
                            originRotation.z + 
                            UnityEngine.Random.Range(-temp_shake_intensity, temp_shake_intensity) * .5f,
                            originRotation.w);
                        temp_shake_intensity -= shake_decay;
                    }
                }
                else
                {
                    if (temp_shake_intensity >= 0)
                    {
                        temp_shake_intensity = shake_intensity;
                        time1 = 0;
                        count = 0;
                    }
                    time1 += Time.deltaTime;
                    if (time1 >= shake_decay * 4)
                    {
                        Debug.Log("here2");
                        time1 = 0;
                        Vector3 temp = originPos + UnityEngine.Random.insideUnitSphere * temp_shake_intensity;
                        temp.z = originPos.z;
                        transform.position = temp;
                        transform.rotation = new Quaternion(
                            originRotation.x,
                            originRotation.y,
                            originRotation.z +
                            UnityEngine.Random.Range(-temp_shake_intensity, temp_shake_intensity) * .5f,
                            originRotation.w);
                        temp_shake_intensity += shake_decay;
                    }
                }
        }
        }
        else
        {
            // While not shaking, the rest pose is reapplied every frame.
            transform.rotation = originRotation;
            transform.position = originPos;
        }

    }

    /// <summary>
    /// Swings the object like a pendulum around m_anchor. The horizontal offset from the pivot's
    /// vertical line, divided by the distance to the pivot, gives the sine of the tilt. It is
    /// negated when the current swing axis points against m_rotateAxis. Angular speed w gains angle
    /// * g / distance per second, and the object turns by w times the frame time, converted to
    /// degrees.
    /// </summary>
    void DoPhysics()
    {
        float distance = Vector3.Distance(m_anchor, transform.position);
        float heightDistance = Vector3.Distance(new Vector3(m_anchor.x, transform.position.y, m_anchor.z), transform.position);
        if (Vector3.Dot(Vector3.Cross(transform.position - m_anchor, Vector3.down), m_rotateAxis) < 0)
        {
            heightDistance = -heightDistance;
        }
        //计算板与垂直方向的夹角
        float angle = heightDistance / distance;
        //根据角度求出加速度
        float aa = angle * g / distance;
        //求出角速度,积分
        w += aa * Time.deltaTime;
        //利用角速度和加速度求出位移
        float offsetAngle = w * Time.deltaTime * 180 / Mathf.PI;
        transform.RotateAround(m_anchor, m_rotateAxis, offsetAngle);
    }
    // Update is called once per frame
    void Update()
    {
        switch (type)
        {
            case EkWordShakeAnimation.shakeType.LeftAndRight:
                processLeftAndRight();
                break;
            case EkWordShakeAnimation.shakeType.Rotate: 
                processRotate();
                break;
            case EkWordShakeAnimation.shakeType.LeftAndRightAndRotate:
                processLeftAndRightAndRotate();
                break;
        }
    }


}
