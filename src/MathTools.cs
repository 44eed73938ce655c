/*
 * Static helpers for clamping angles, comparing transforms, vectors and rotations within a
 * tolerance, measuring the screen in inches, and mirroring a camera's projection.
 */
using UnityEngine;


/// <summary>
/// 计算操纵类
/// </summary>
public class MathTools
{
    /// <summary>
    /// Wraps a into [min, max] by whole turns. If no turn lands inside, it returns the bound nearer
    /// around the circle. With min -30 and max 30: 370 gives 10; 200 gives -30; 100 gives 30.
    /// </summary>
    public static float ClampAngle(float a, float min, float max)
    {
        // A max below min is raised by whole turns, so min 350 and max 10 become the range 350 to
        // 370.
        while (max < min)
        {
            max += 360;
        }
        while (a > max)
        {
            a -= 360;
        }
        while (a < min)
        {
            a += 360;
        }
        if (a > max)
        {
            if (a - (max + min) * 0.5f < 180)
            {
                return max;
            }
            return min;
        }
        return a;
    }

    /// <summary>
    /// 对物体的位置和旋转进行比较，只要有一个不同，则表示不同
    /// </summary>
    public static bool EqualValues(Transform trans1, Transform trans2, float value)
    {
        bool isEqual = false;
        // A negative tolerance acts as its absolute value, and the comparisons are strict, so a
        // tolerance of 0 never matches.
        value = Mathf.Abs(value);

        if (Mathf.Abs(trans1.position.x - trans2.position.x) < value)
        {
            if (Mathf.Abs(trans1.position.y - trans2.position.y) < value)
            {
                if (Mathf.Abs(trans1.position.z - trans2.position.z) < value)
                {
                    // Euler angles are subtracted without wrapping, so 359 and 1 degrees count as
                    // 358 apart.
                    if (Mathf.Abs(trans1.eulerAngles.x - trans2.eulerAngles.x) < value)
                    {
                        if (Mathf.Abs(trans1.eulerAngles.y - trans2.eulerAngles.y) < value)
                        {
                            if (Mathf.Abs(trans1.eulerAngles.z - trans2.eulerAngles.z) < value)
                            {
                                isEqual = true;
                            }
                        }
                    }
                }
            }
        }

        return isEqual;
    }

    /// <summary>
    /// 向量之间的比较，如果整体相似度大于一个值，那么久返回true
    /// </summary>
    public static bool EqualValues(Vector3 vec1, Vector3 vec2, float v)
    {
        bool result = false;
        v = Mathf.Abs(v);

        if (Mathf.Abs(vec1.x - vec2.x) < v
            && Mathf.Abs(vec1.y - vec2.y) < v
            && Mathf.Abs(vec1.z - vec2.z) < v)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// 旋转之间的比较
    /// </summary>
    public static bool EqualValues(Quaternion qua1, Quaternion qua2, float v)
    {
        bool result = false;
        v = Mathf.Abs(v);

        if (Mathf.Abs(qua1.eulerAngles.x - qua2.eulerAngles.x) < v)
        {
            if (Mathf.Abs(qua1.eulerAngles.y - qua2.eulerAngles.y) < v)
            {
                if (Mathf.Abs(qua1.eulerAngles.z - qua2.eulerAngles.z) < v)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 判断是否为大屏幕
    /// </summary>
    /// <returns></returns>
    public static bool IsBigScreen()
    {
        if (Screen.height / dpi > 4.0f)
            return true;
        else return false;
    }

    /// <summary>
    /// Falls back to 96 when Unity reports 0. IsBigScreen and ScreenWithCun divide pixels by this
    /// value; for example, 1080 pixels at 96 dpi is 11.25 inches, which counts as a big screen.
    /// </summary>
    public static float dpi
    {
        get
        {
            if (Screen.dpi == 0)
                return 96;
            else return Screen.dpi;
        }
    }

    public static float ScreenWithCun
    {
        get
        {
            return Screen.width / dpi;
        }
    }

    public static void MirrorFlipCamera(Camera camera)
    {
        var mat = camera.projectionMatrix;
        // Scaling x by -1 mirrors the image horizontally, and applying it twice restores the
        // original.
        mat *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
        camera.projectionMatrix = mat;
    }
}
