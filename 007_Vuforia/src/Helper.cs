/*
 * Offers stateless helpers for camera and screen coordinates, resource-loaded sprites,
 * screenshots, vector and plane math, child-object searches, UI hit tests and string parsing. It
 * also runs float fades and one-shot delayed callbacks on UniRx. Each fade or timer is stored in a
 * static dictionary under an integer index taken from a per-type static counter. The caller's
 * completion action is extended so the entry removes itself when it finishes, and the same index
 * can be passed to StopFloatLerp or StopTimer to cancel it early. Child searches walk the
 * Transform hierarchy depth-first and return results in visiting order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System;
using UniRx;

//功能：辅助类（包含静态方法）
public class Helper
{
    /// <summary>
    /// 将世界坐标转换为屏幕坐标
    /// </summary>
    /// <param name="cam"></param>
    /// <param name="worldPosition"></param>
    /// <returns></returns>
    public static Vector3 WorldToScreenPoint(Camera cam, Vector3 worldPosition)
    {
        // The returned z is the point's depth in front of the camera in world units, not a pixel
        // value.
        return cam.WorldToScreenPoint(worldPosition);
    }

    /// <summary>
    /// 屏幕坐标转世界坐标
    /// </summary>
    public static Vector3 ScreenToWorldPosition(Camera cam, Vector2 screenPoint, float canvasPlaneDistance)
    {
        // The z passed to the camera is the distance from the camera, so the result lies on a
        // plane canvasPlaneDistance units in front of it along the ray through that screen pixel.
        return cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, canvasPlaneDistance));
    }

    /// <summary>
    /// 获取世界坐标在overlay模式下对应的坐标
    /// </summary>
    /// <param name="cam"></param>
    /// <param name="worldPosition"></param>
    /// <returns></returns>
    public static Vector3 WorldToScreenPointOverlay(Camera cam, Vector3 worldPosition)
    {
        // The viewport point keeps the depth as its z, so ViewportToWorldPoint maps it back to the
        // point at that depth on the same camera ray.
        return cam.ViewportToWorldPoint(cam.WorldToViewportPoint(worldPosition));
    }

    /// <summary>
    /// 加载Texture
    /// </summary>
    public static Texture2D TextureLoader(string name)
    {
        // The path is resolved by Resources.Load, and the as cast yields null both when nothing is
        // found and when the asset is not a Texture2D.
        return Resources.Load(name, typeof(Texture2D)) as Texture2D;
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Sprite SpriteLoader(string name)
    {
        // A missing texture comes back as null and the next line then throws on texture.width, so
        // the name must exist under Resources.
        Texture2D texture = TextureLoader(name);
        // The sprite covers the whole texture with a centred pivot, and the sprite name is copied
        // from the texture asset.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = texture.name;
        return sprite;
    }

    /// <summary>
    /// 加载精灵（带默认的参数）
    /// </summary>
    public static Sprite SpriteLoader(string name, string defaultName)
    {
        // The fallback is tried only when the first load returns null; if defaultName is also
        // missing, Sprite.Create gets a null texture.
        Texture2D texture = TextureLoader(name);
        if (texture == null)
        {
            texture = Resources.Load(defaultName, typeof(Texture2D)) as Texture2D;
        }
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = texture.name;
        return sprite;
    }

    /// <summary>
    /// 让Texture2D
    /// </summary>
    public static Sprite CreateSprite(Texture2D texture, string name)
    {
        // Same full-texture, centre-pivot sprite as SpriteLoader, but the caller supplies the name
        // instead of taking the texture's name.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// 没有名称的创建精灵
    /// </summary>
    public static Sprite CreateSprite(Texture2D texture)
    {
        // The sprite keeps Unity's default name because none is assigned here.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sprite;
    }

    /// <summary>
    /// 重置Vector3的X轴赋值
    /// </summary>
    public static Vector3 ResetVector3X(Vector3 original, float xValue)
    {
        return new Vector3(xValue, original.y, original.z);
    }

    /// <summary>
    /// 重置y轴赋值
    /// </summary>
    public static Vector3 ResetVector3Y(Vector3 original, float yValue)
    {
        return new Vector3(original.x, yValue, original.z);
    }

    /// <summary>
    /// 重置Z轴赋值
    /// </summary>
    public static Vector3 ResetVector3Z(Vector3 original, float zValue)
    {
        return new Vector3(original.x, original.y, zValue);
    }

    /// <summary>
    /// Hidden helper object reused by every call to GetVectorRotateAngle, so the method is not
    /// reentrant across threads and leaves one GameObject in the scene.
    /// </summary>
    private static GameObject getVectorRotateAngleTempObj;
    /// <summary>
    /// 计算某一向量绕某个轴旋转一定角度后的值
    /// </summary>
    public static Vector3 GetVectorRotateAngle(Vector3 originalDirection, float rotateAngle, Vector3 axis)
    {
        // Unity's overloaded null check also treats a destroyed object as null, so the helper is
        // recreated after a scene unload destroys it.
        if (getVectorRotateAngleTempObj == null)
        {
            getVectorRotateAngleTempObj = new GameObject("Helper.GetVectorRotateAngle Need Obj");
        }
        // The helper is first aimed so that its forward axis points along originalDirection.
        getVectorRotateAngleTempObj.transform.rotation = Quaternion.LookRotation(originalDirection);
        // The axis is a world direction. Example: direction (0,0,1) with axis (0,1,0) and 90 degrees
        // gives a forward of (1,0,0).
        getVectorRotateAngleTempObj.transform.Rotate(axis, rotateAngle, Space.World);
        // Only the direction is returned, as a unit vector; the length of originalDirection is
        // discarded.
        return getVectorRotateAngleTempObj.transform.forward.normalized;
    }

    /// <summary>
    /// 利用圆的参数方程求圆周上某一点
    /// </summary>
    /// <param name="original">圆心</param>
    /// <param name="radius">半径</param>
    /// <param name="angle1">角度1（输入角度）</param>
    /// <param name="angle2">角度2（输入角度）</param>
    /// <returns></returns>
    public static Vector3 GetCircleFun(Vector3 original, float radius, float angle1, float angle2)
    {
        Vector3 circleFun = Vector3.zero;
        // This is a spherical parametrisation: angle1 is elevation from the XZ plane and angle2 is
        // azimuth within it, both in degrees. Example: radius 2 with angle1 0 and angle2 90 gives
        // the centre plus (0,0,2), and angle1 90 gives the centre plus (0,2,0).
        circleFun.x = original.x + radius * Mathf.Cos(angle2 * Mathf.PI / 180) * Mathf.Cos(angle1 * Mathf.PI / 180);
        circleFun.y = original.y + radius * Mathf.Sin(angle1 * Mathf.PI / 180);
        circleFun.z = original.z + radius * Mathf.Sin(angle2 * Mathf.PI / 180) * Mathf.Cos(angle1 * Mathf.PI / 180);
        return circleFun;
    }
    /// <summary>
    /// 利用圆的参数方程求圆周上某一点
    /// </summary>
    /// <param name="originalPosition">圆心位置</param>
    /// <param name="originalDirecton">初始朝向</param>
    /// <param name="radius">圆的半径（到）</param>
    /// <param name="angel1">角度1（输入角度）</param>
    /// <param name="angel2">角度2（输入角度</param>
    /// <param name="axis">角度1的旋转轴</param>
    /// <returns></returns>
    public static Vector3 GetCircleFun(Vector3 original, Vector3 originalDirection, float radius, float angel1, float angel2, Vector3 axis)
    {
        // Both rotations go through GetVectorRotateAngle, each about a world axis.
        Vector3 firstDirection = GetVectorRotateAngle(originalDirection, angel1, axis);                             //将初始化方向绕轴旋转angel1度得到方向
        firstDirection = GetVectorRotateAngle(firstDirection, angel2, originalDirection);                           //将得到的方向绕垂直于初始方向的轴心转动angel2度得到一个新方向
        // GetVectorPosition moves radius units along the unit direction, so the result is always
        // exactly radius away from original.
        Vector3 result = GetVectorPosition(original, firstDirection, radius);                                       //在计算的方向上行进一定的距离后的坐标
        return result;
    }

    /// <summary>
    /// Scratch list shared by DrawSphere; it is cleared for each latitude ring and then holds that
    /// ring's points in index order.
    /// </summary>
    private static List<Vector3> testCircleList = new List<Vector3>();
    /// <summary>
    /// 球体绘制(协程)
    /// </summary>
    /// <param name="original">中心位置</param>
    /// <param name="radius">球体半径</param>
    /// <returns></returns>
    IEnumerator DrawSphere(Vector3 original, float radius)
    {
        // Draws 19 latitude rings 10 degrees apart with one point per degree of longitude, pausing
        // 0.02 s per point, so a full run is 19 × 361 × 0.02 ≈ 137 s. The debug lines never
        // expire.
        for (int i = -90; i <= 90; i += 10)
        {
            // Clearing per ring keeps index j equal to the longitude in degrees, which the j - 1
            // lookup below depends on.
            testCircleList.Clear();
            for (int j = 0; j <= 360; j++)
            {
                testCircleList.Add(GetCircleFun(original, radius, i, j));
                if (j != 0)
                {
                    Debug.DrawLine(testCircleList[j - 1], testCircleList[j], Color.red, float.PositiveInfinity);
                }
                else if (j == 360)
                {
                    Debug.DrawLine(testCircleList[j], testCircleList[0], Color.red, float.PositiveInfinity);
                }
                // Yields after every point, so the sphere appears one segment at a time. As an
                // instance coroutine, it must be started by a caller that can run coroutines.
                yield return new WaitForSeconds(0.02f);
            }
        }
    }

    /// <summary>
    /// 获得目标下面的所有子物体
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="containTarget">If set to <c>true</c> contain target.</param>
    /// <param name="level">物体的层级</param>
    public static List<ChildInfo> GetAllChild(Transform target, bool containTarget, int level = 0)
    {
        // Pre-order depth-first walk: each child is added before its own subtree. Example: A > B >
        // C with containTarget true and level 0 gives A(0), B(1), C(2).
        List<ChildInfo> childList = new List<ChildInfo>();
        if (containTarget)
        {
            childList.Add(new ChildInfo(target, level));
        }
        // Enumerating a Transform yields only its direct children, so the recursion below is what
        // reaches deeper levels.
        foreach (Transform tf in target.transform)
        {
            childList.Add(new ChildInfo(tf, level + 1));
            if (tf.childCount != 0)
            {
                // The recursive call passes containTarget false because tf has already been added
                // at level + 1; its children therefore get level + 2.
                childList.AddRange(GetAllChild(tf, false, level + 1));
            }
        }
        return childList;
    }
    /// <summary>
    /// 获得目标下面的所有子物体
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="containChild">的物体的名字中包括这个字符就不记这个个数</param>
    /// <param name="containTarget">If set to <c>true</c> contain target.</param>
    /// <param name="level">物体的层级</param>
    public static List<ChildInfo> GetAllChild(Transform target, bool containTarget, string exceptName, int level = 0)
    {
        // An object whose name contains exceptName is dropped together with its whole subtree,
        // because the recursion below is skipped for it as well.
        List<ChildInfo> childList = new List<ChildInfo>();
        if (containTarget && (!target.name.Contains(exceptName)))
        {
            childList.Add(new ChildInfo(target, level));
        }
        foreach (Transform tf in target.transform)
        {
            if (!tf.name.Contains(exceptName))
            {
                childList.Add(new ChildInfo(tf, level + 1));
            }
            // This repeats the name test, so excluded branches are never descended into, even if
            // deeper objects would not match exceptName.
            if (tf.childCount != 0 && (!tf.name.Contains(exceptName)))
            {
                childList.AddRange(GetAllChild(tf, false, exceptName, level + 1));
            }
        }
        return childList;
    }

    /// <summary>
    /// 获取指定目标下的所有子物体上的某个组件
    /// </summary>
    public static List<T> GetAllChildComponent<T>(Transform target, bool containSelf)
    {
        // Results follow GetAllChild's pre-order, and at most one T is taken per object, namely
        // the first one GetComponent finds.
        List<T> childComponentList = new List<T>();
        List<ChildInfo> childList = GetAllChild(target, containSelf);
        for (int i = 0; i < childList.Count; i++)
        {
            // The non-generic GetComponent returns a UnityEngine.Component, whose implicit bool
            // conversion filters out objects without T before the typed lookup.
            if (childList[i].tra.GetComponent(typeof(T)))
            {
                childComponentList.Add(childList[i].tra.GetComponent<T>());
            }
        }
        return childComponentList;
    }

    /// <summary>
    /// 获取指定目标下的所有子物体上的某个组件
    /// </summary>
    public static List<T> GetAllChildComponent<T>(Transform target, bool containSelf, string exceptName)
    {
        List<T> childComponentList = new List<T>();
        List<ChildInfo> childList = GetAllChild(target, containSelf, exceptName);
        for (int i = 0; i < childList.Count; i++)
        {
            // Same filter as the overload above, applied to the list that already leaves out
            // exceptName branches.
            if (childList[i].tra.GetComponent(typeof(T)))
            {
                childComponentList.Add(childList[i].tra.GetComponent<T>());
            }
        }
        return childComponentList;
    }

    /// <summary>
    /// 从target中查找有childNameContain的名字的物体
    /// </summary>
    public static List<Transform> FindChild(Transform target, string childNameContain)
    {
        // Searches by substring of the name. A matching object is returned, but its own
        // descendants are not searched, so nested matches under a match are not found.
        List<Transform> childList = new List<Transform>();
        foreach (Transform tf in target)
        {
            if (tf.name.Contains(childNameContain))
            {
                childList.Add(tf);
            }
            // Only non-matching objects are descended into. Example: for "Btn", a child "Btn1"
            // holding "Btn2" returns just Btn1.
            if (tf.childCount != 0 && (!tf.name.Contains(childNameContain)))
            {
                childList.AddRange(FindChild(tf, childNameContain));
            }
        }
        return childList;
    }

    /// <summary>
    /// 从target中查找有childNameContain的名字的物体
    /// </summary>
    public static List<Transform> FindChild(Transform target, string childNameContain, string childNameExcept)
    {
        // As in the two-argument overload, the search continues only below children that are not
        // returned themselves, so matches under a non-matching parent are found.
        List<Transform> childList = new List<Transform>();
        foreach (Transform tf in target)
        {
            if (tf.name.Contains(childNameContain) && (!tf.name.Contains(childNameExcept)))
            {
                childList.Add(tf);
            }
            // Descent requires the child to fail the test used to add it above.
            if (tf.childCount != 0 && !(tf.name.Contains(childNameContain) && (!tf.name.Contains(childNameExcept))))
            {
                childList.AddRange(FindChild(tf, childNameContain, childNameExcept));
            }
        }
        return childList;
    }
    /// <summary>
    /// 获取某方向上往前distance的一个向量
    /// </summary>
    /// <param name="originalPosition"></param>
    /// <param name="vector"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public static Vector3 GetVectorPosition(Vector3 originalPosition, Vector3 vector, float distance)
    {
        // For each axis, the sine of the angle between the direction and its projection with that
        // axis zeroed equals |component| / |direction|. Signed, this makes the offset the
        // normalised direction times distance.
        Vector3 direction = vector;
        Vector3 xVectorY0 = new Vector3(0, direction.y, direction.z);
        Vector3 xVectorZ0 = new Vector3(direction.x, 0, direction.z);
        Vector3 xVectorX0 = new Vector3(direction.x, direction.y, 0);
        // Example: direction (3,4,0) and distance 10 give sines 0.6, 0.8 and 0, so the result is
        // originalPosition + (6,8,0). A zero component has a sine of 0, so Mathf.Sign returning 1
        // for zero has no effect.
        return new Vector3
        {
            x = originalPosition.x + Mathf.Sign(direction.x) * Mathf.Sin(Vector3.Angle(direction, xVectorY0) * Mathf.PI / 180) * distance,
            y = originalPosition.y + Mathf.Sign(direction.y) * Mathf.Sin(Vector3.Angle(direction, xVectorZ0) * Mathf.PI / 180) * distance,
            z = originalPosition.z + Mathf.Sign(direction.z) * Mathf.Sin(Vector3.Angle(direction, xVectorX0) * Mathf.PI / 180) * distance
        };
    }
    /// <summary>
    /// 屏幕截图
    /// </summary>
    /// <param name="mCam"></param>
    /// <param name="shotRect"> 左上角为原点</param>
    /// <returns></returns>
    public static Sprite ScreenShot(Camera mCam, Rect shotRect, string name = "ScreenShot")
    {
        // Renders the camera once into a temporary render target sized to the rect. The pixels are
        // then copied into a CPU-side RGB24 texture, and camera and global render state are
        // restored before returning.
        RenderTexture rt = new RenderTexture((int)shotRect.width, (int)shotRect.height, 2);
        // The camera's viewport is kept and restored afterwards, so later frames render into it as
        // before.
        Rect viewport = mCam.rect;
        mCam.pixelRect = shotRect;
        mCam.targetTexture = rt;
        mCam.Render();
        // ReadPixels reads from whatever RenderTexture is active, so this assignment must come
        // before it.
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)shotRect.width, (int)shotRect.height, TextureFormat.RGB24, false);//选择RGB24图像格式，是24位的格式，一般图片大小24位较好
        screenShot.ReadPixels(new Rect(0, 0, shotRect.width, shotRect.height), 0, 0);
        screenShot.Apply();
        // Detaching the target and clearing the active texture before Destroy returns rendering to
        // the screen and avoids leaving a destroyed texture bound.
        mCam.targetTexture = null;
        mCam.rect = viewport;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        // The new Texture2D is owned by the returned sprite and is not destroyed here; the caller
        // is responsible for releasing it.
        Sprite sprite = Sprite.Create(screenShot, new Rect(0, 0, shotRect.width, shotRect.height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
    /// <summary>
    /// 屏幕截图
    /// </summary>
    /// <param name="mCam"></param>
    /// <param name="shotRect"> 左上角为原点</param>
    /// <returns></returns>
    public static Sprite ScreenShot(Camera mCam, Rect shotRect, Rect textureRect, string name = "ScreenShot")
    {
        // Captures the same way as the overload above, but the sprite is cut from a centred
        // textureRect instead of the whole capture.
        RenderTexture rt = new RenderTexture((int)shotRect.width, (int)shotRect.height, 2);
        Rect viewport = mCam.rect;
        mCam.pixelRect = shotRect;
        mCam.targetTexture = rt;
        mCam.Render();
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)shotRect.width, (int)shotRect.height, TextureFormat.RGB24, false);//选择RGB24图像格式，是24位的格式，一般图片大小24位较好
        screenShot.ReadPixels(new Rect(0, 0, shotRect.width, shotRect.height), 0, 0);
        screenShot.Apply();
        mCam.targetTexture = null;
        mCam.rect = viewport;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        // The crop is centred in the capture. Example: an 800×600 shot with a 400×300 textureRect
        // takes the region starting at (200,150) with size 400×300.
        Sprite sprite = Sprite.Create(screenShot, new Rect(
            (shotRect.width - textureRect.width) / 2, (shotRect.height - textureRect.height) / 2,
            textureRect.width, textureRect.height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
    /// <summary>
    /// 在扩展范围内生成随机数，返回随机数数组
    /// </summary>
    public static int[] GetRandoms(int sum, int min, int max)
    {
        // System.Random.Next(min, max) excludes max, so there are max - min candidates. Example:
        // min 0 and max 5 allow up to 5 distinct values, and a sum of 6 returns null.
        if (max - min < sum)
        {
            return null;
        }
        // Values are stored in draw order, so the array is unsorted and holds no duplicates.
        int[] array = new int[sum];
        int j = 0;
        //定义Hashtable实例
        Hashtable ht = new Hashtable();
        //实例化随机数对象rd
        System.Random rd = new System.Random();
        //定义int变量
        int result = 0;
        //while循环
        while (ht.Count < sum)
        {
            //获取随机数
            result = rd.Next(min, max);
            // ContainsValue is a linear scan, and the loop keeps redrawing until sum distinct
            // values are found, so it slows as sum approaches the range size.
            if (!ht.ContainsValue(result))
            {
                //添加键值对
                ht.Add(result, result);
                //添加数组元素
                array[j] = result;
                //自增
                j++;
            }
            result++;
        }
        //返回数组
        return array;
    }
    /// <summary>
    /// 在扩展范围内生成随机数，返回随机数数组
    /// </summary>
    public static int[] GetRandoms(int sum, int min, int max, int[] except)
    {
        // The capacity check subtracts except.Length assuming every excluded value lies inside
        // [min, max) and appears once.
        if (max - min - except.Length < sum)
        {
            return null;
        }
        int[] array = new int[sum];
        int j = 0;
        //定义Hashtable实例
        Hashtable ht = new Hashtable();
        //实例化随机数对象rd
        System.Random rd = new System.Random();
        //定义int变量
        int result = 0;
        //while循环
        while (ht.Count < sum)
        {
            //获取随机数
            result = rd.Next(min, max);
            // A drawn value is kept only if it is both new and absent from except; otherwise the
            // loop draws again.
            if (!ht.ContainsValue(result) && !except.Contains(result))
            {
                //添加键值对
                ht.Add(result, result);
                //添加数组元素
                array[j] = result;
                //自增
                j++;
            }
            result++;
        }
        //返回数组
        return array;
    }

    /// <summary>
    /// 将string(数字)转为int数组
    /// </summary>
    /// <param name="input">输入（纯数字）</param>
    /// <param name="separator">分割符</param>
    /// <returns></returns>
    public static int[] StringToIntArray(string input, char separator)
    {
        // Every piece must parse, so an empty piece such as in "1,,2", or any non-numeric text,
        // makes int.Parse throw a FormatException.
        string[] parts = input.Split(separator);
        int[] intArray = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            intArray[i] = int.Parse(parts[i]);
        }
        return intArray;
    }

    /// <summary>
    /// 将纯数字的string转为Float数组
    /// </summary>
    public static float[] StringToFloatArray(string input, char separator)
    {
        // float.Parse uses the current culture, so the expected decimal separator depends on the
        // device locale.
        string[] parts = input.Split(separator);
        float[] floatArray = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            floatArray[i] = float.Parse(parts[i]);
        }
        return floatArray;
    }

    /// <summary>  
    /// Float参数的过渡器  
    /// </summary> 
    private class FloatLerper
    {
        /// <summary>
        /// A FloatLerper starts running as soon as it is constructed, and its fields hold one
        /// fade's settings and progress.
        /// </summary>
        private float startValue;                    //开始值  
        private float endValue;                      //结束值  
        private float needTime;                      //需要时间  
        private Action<float> process;              //过程函数  
        private Action complete;                     //完成后回调  
        /// <summary>
        /// Elapsed seconds accumulated from Time.deltaTime; it starts at 0 and is never reset, so
        /// an instance runs only once.
        /// </summary>
        private float progress;                      //进度  
        private float currentValue;                  //当前值  
        private IDisposable lerpDisposable;          //过渡过程  

        /// <summary>
        /// Shared counter that hands out indices; Helper.FloatLerp reads it before construction and
        /// then uses that value as the dictionary key.
        /// </summary>
        public static int floatLerpIndex = 0;       //生命周期索引
        private int lerperIndex;                    //生命周期索引

        /// <summary>  
        /// 构造函数（没有过程函数，用完成后回调）  
        /// </summary>  
        public FloatLerper(float startValue, float endValue, float needTime, Action complete)
        {
            // The post-increment makes lerperIndex equal the value FloatLerp read beforehand and
            // advances the counter for the next fade.
            lerperIndex = floatLerpIndex++;                 //生命周期+1

            this.startValue = startValue;
            this.endValue = endValue;
            this.needTime = needTime;
            this.process = null;
            // The micro-coroutine subscription below starts the fade immediately, and the
            // disposable is kept so that Stop can cancel it.
            this.complete = complete;

            //过渡过程  
            lerpDisposable = Observable
                .FromMicroCoroutine(IFloatLerp)
                .Subscribe();
        }

        /// <summary>  
        /// 构造函数（有过程函数，用完成后回调）  
        /// </summary>  
        public FloatLerper(float startValue, float endValue, float needTime, Action<float> process, Action complete)
        {
            lerperIndex = floatLerpIndex++;                 //生命周期+1

            this.startValue = startValue;
            this.endValue = endValue;
            this.needTime = needTime;
            this.process = process;
            this.complete = complete;

            //过渡过程  
            lerpDisposable = Observable
                .FromMicroCoroutine(IFloatLerp)
                .Subscribe();
        }

        /// <summary>
        /// Disposing the subscription ends the coroutine early, so neither process nor complete
        /// runs again after Stop.
        /// </summary>
        public void Stop()
        {
            lerpDisposable.Dispose();
            lerpDisposable = null;
        }

        private IEnumerator IFloatLerp()
        {
            // Runs until progress reaches needTime. With needTime 0, 0/0 is NaN and the test is
            // false, so process is skipped and complete runs immediately.
            while (progress / needTime < 1f)
            {
                progress += Time.deltaTime;
                // Mathf.Lerp clamps t to 1, so the last value is exactly endValue. Example: 0 to
                // 10 over 2 s at 0.5 s frames passes 2.5, 5, 7.5 and 10.
                currentValue = Mathf.Lerp(startValue, endValue, progress / needTime);

                if (process != null) process(currentValue);
                yield return null;
            }

            // complete is the caller's action with the self-removal appended, so the caller's code
            // runs first and then the dictionary entry is removed.
            if (complete != null) complete();
        }
    }

    /// <summary>
    /// Maps each fade index to its running lerper; entries are created lazily and removed either on
    /// completion or by StopFloatLerp.
    /// </summary>
    private static Dictionary<int, FloatLerper> floatLerpDictionary;

    /// <summary>  
    /// float类型LERP过渡  
    /// </summary>  
    public static int FloatLerp(float startValue, float endValue, float needTime, Action complete)
    {
        // The index is read before the constructor increments the counter, so it equals the new
        // lerper's own index.
        int index = FloatLerper.floatLerpIndex;
        // Adding to a null delegate yields just the new lambda, so a null complete still gets the
        // self-removal.
        complete += () =>
        {
            StopFloatLerp(index);
        };
        if (floatLerpDictionary == null) floatLerpDictionary = new Dictionary<int, FloatLerper>();
        // Add throws if the key already exists, which relies on the counter only ever increasing.
        floatLerpDictionary.Add(index, new FloatLerper(startValue, endValue, needTime, complete));

        return index;
    }

    /// <summary>  
    /// float类型LERP过渡  
    /// </summary> 
    public static int FloatLerp(float startValue, float endValue, float needTime, Action<float> process, Action complete = null)
    {
        // Same index and self-removal scheme as the overload above, with process called every
        // frame with the current value.
        int index = FloatLerper.floatLerpIndex;
        complete += () =>
        {
            StopFloatLerp(index);
        };
        if (floatLerpDictionary == null) floatLerpDictionary = new Dictionary<int, FloatLerper>();
        floatLerpDictionary.Add(index, new FloatLerper(startValue, endValue, needTime, process, complete));

        return index;
    }

    /// <summary>
    /// 停止lerp
    /// </summary>
    public static void StopFloatLerp(int index)
    {
        // Unknown or already finished indices are ignored, so calling this twice or after
        // completion does nothing.
        if (floatLerpDictionary.ContainsKey(index))
        {
            floatLerpDictionary[index].Stop();
            floatLerpDictionary[index] = null;
            floatLerpDictionary.Remove(index);
        }
    }

    /// <summary>
    /// 获取随机单位向量
    /// </summary>
    public static Vector2 RandomOnUnitCicle()
    {
        Vector2 originPoint = Vector2.zero;
        // The int overload of Random.Range is chosen here, so the angle is a whole degree from 0
        // to 359 and only 360 directions are possible.
        float angle = UnityEngine.Random.Range(0, 360);
        originPoint.x = Mathf.Cos(angle * Mathf.PI / 180);
        originPoint.y = Mathf.Sin(angle * Mathf.PI / 180);
        return originPoint;
    }

    /// <summary>
    /// 求出该方向向量，起点p0的垂直向量
    /// </summary>
    /// <param name="normalizeDirection"></param>
    /// <param name="normalizeStartPosition"></param>
    /// <returns></returns>
    public static Vector3 GetVerticalVector(Vector3 normalizeDirection, Vector3 normalizeStartPosition)
    {
        Vector3 verticalVector = Vector3.zero;

        // d makes the plane n·p + d = 0 pass through normalizeStartPosition with
        // normalizeDirection as its normal.
        float d = -(normalizeDirection.x * normalizeStartPosition.x + normalizeDirection.y * normalizeStartPosition.y + normalizeDirection.z * normalizeStartPosition.z);

        Vector3 randomPoint = Vector3.zero;
        Vector2 pointInCircle = UnityEngine.Random.insideUnitCircle;
        randomPoint.x = pointInCircle.x + normalizeStartPosition.x;
        randomPoint.y = pointInCircle.y + normalizeStartPosition.y;
        // Solving the plane equation for z requires normalizeDirection.z to be non-zero. Example:
        // normal (0,0,1) at the origin with offset (0.3,0.4) gives the point (0.3,0.4,0). A
        // direction in the XY plane takes the point one above the start point instead.
        randomPoint.z = normalizeDirection.z == 0 ? normalizeStartPosition.z + 1 : -(d + normalizeDirection.x * randomPoint.x + normalizeDirection.y * randomPoint.y) / normalizeDirection.z;
        // Projected onto the plane, the offset from the start point gives a random unit vector
        // perpendicular to the direction; the example above yields (0.6,0.8,0).
        verticalVector = Vector3.ProjectOnPlane(randomPoint - normalizeStartPosition, normalizeDirection).normalized;
        return verticalVector;
    }

    /// <summary>
    /// 求两点的中点
    /// </summary>
    public static Vector3 PointCenter(Vector3 position1, Vector3 position2)
    {
        return new Vector3((position1.x + position2.x) / 2, (position1.y + position2.y) / 2, (position1.z + position2.z) / 2);
    }

    /// <summary>
    /// 求空间两个向量夹角(新增加的)
    /// 方法为求平移后起始点同样在这个轴上面的两个向量的夹角
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to, Vector3 axis)
    {
        // Cross(from, axis) marks one side of from around the axis, and to is tested for being
        // nearer that side or its opposite.
        Vector3 direction = Vector3.Cross(from, axis);
        Vector3 oppositeDirection = -direction;
        bool goodDirection = Vector3.Angle(direction, to) < Vector3.Angle(oppositeDirection, to);
        var result = Vector3.Angle(from, to);
        // Maps the unsigned 0 to 180 angle onto 0 to 360. Example: from (1,0,0) and axis (0,1,0)
        // give a side of (0,0,1), so to (0,0,1) returns 90 and to (0,0,-1) returns 270.
        if (!goodDirection)
            result = 360.0f - result;
        return result;
    }

    /// <summary>
    /// 判断to向量位于from向量绕轴的哪一侧
    /// </summary>
    public static bool VectorSide(Vector3 from, Vector3 to, Vector3 axis)
    {
        Vector3 direction = Vector3.Cross(from, axis);
        Vector3 oppositeDirection = -direction;

        // Same side test as Angle: true when to lies closer to Cross(from, axis) than to its
        // opposite.
        return Vector3.Angle(direction, to) < Vector3.Angle(oppositeDirection, to);
    }

    /// <summary>
    /// 相机视野范围内的世界坐标
    /// </summary>
    public static Vector3[] GetCorners(float distance)
    {
        // Always uses Camera.main and returns the frustum cross-section at distance, in the order
        // top-left, top-right, bottom-left, bottom-right.
        Transform camtransform = Camera.main.transform;
        Vector3[] corners = new Vector3[4];//设置四个角的坐标

        // fieldOfView is the vertical angle, so half of it in radians gives the half-height
        // through the tangent below.
        float halfFieldOfView = Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float aspectRatio = Camera.main.aspect;

        float halfHeight = distance * Mathf.Tan(halfFieldOfView);
        // Example: a 90 degree field of view, distance 1 and aspect 2 give halfHeight 1 and
        // halfWidth 2.
        float halfWidth = halfHeight * aspectRatio;

        //左上角坐标
        corners[0] = camtransform.position - (camtransform.right * halfWidth);
        corners[0] += camtransform.up * halfHeight;
        corners[0] += camtransform.forward * distance;

        //右上坐标
        corners[1] = camtransform.position + camtransform.right * halfWidth;
        corners[1] += camtransform.up * halfHeight;
        corners[1] += camtransform.forward * distance;

        //左下坐标
        corners[2] = camtransform.position - (camtransform.right * halfWidth);
        corners[2] -= (camtransform.up * halfHeight);
        corners[2] += camtransform.forward * distance;

        //右下坐标
        corners[3] = camtransform.position + camtransform.right * halfWidth;
        corners[3] -= (camtransform.up * halfHeight);
        corners[3] += camtransform.forward * distance;

        return corners;
    }

    /// <summary>
    /// 分割string到类
    /// </summary>
    public static System.Object SplitString<T>(string str, char splitChar)
    {
        // Only Vector2 and Vector4 are supported, and the result is boxed, so callers must cast
        // it. Missing pieces throw IndexOutOfRangeException, while extra pieces are ignored.
        string[] stringArray = str.Split(splitChar);
        var culture = System.Globalization.CultureInfo.InvariantCulture;
        if (typeof(T) == typeof(Vector2))
        {
            return new Vector2(float.Parse(stringArray[0], culture), float.Parse(stringArray[1], culture));
        }
        if (typeof(T) == typeof(Vector4))
        {
            return new Vector4(float.Parse(stringArray[0], culture), float.Parse(stringArray[1], culture), float.Parse(stringArray[2], culture), float.Parse(stringArray[3], culture));
        }
        // Any other T logs an error and returns null, so callers should check the result before
        // unboxing.
        Debug.LogError("类型错误");
        return null;
    }

    /// <summary>
    /// 让正交投影的相机能覆盖整个屏幕
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="canvas"></param>
    /// <returns></returns>
    public static float CalculateOrthographicSize(Camera camera, Canvas canvas)
    {
        float orthographicSize = 0f;
        float halfScreenHeight = Screen.height / 2f;
        float pixelsPerUnit = 100f;
        // Assumes 100 pixels per unit. Example: at 1920×1080 with aspect ≈ 1.778, 540 / 100 ×
        // 1.778 ≈ 9.6.
        orthographicSize = (halfScreenHeight / pixelsPerUnit) * camera.aspect;
        RectTransform rt = canvas.GetComponent<RectTransform>();
        // Besides computing the size, the method resizes the canvas to screen pixels and scales it
        // by aspect/100, so it changes both the canvas and the camera.
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.localScale = new Vector3(camera.aspect / pixelsPerUnit, camera.aspect / pixelsPerUnit, 1);
        // Moves the canvas one unit forward along its parent's z so it sits in front of the camera
        // origin.
        rt.anchoredPosition3D = Vector3.forward * 1;

        camera.orthographicSize = orthographicSize;
        return orthographicSize;
    }

    /// <summary>
    /// 点是否落在了UI上
    /// </summary>
    static bool PointerOnUI()
    {
        // Returns false rather than throwing when the scene has no EventSystem.
        if (EventSystem.current == null)
            return false;
        PointerEventData dummyData = new PointerEventData(EventSystem.current);
        dummyData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> list = new List<RaycastResult>();
        // RaycastAll queries every registered raycaster, physics ones included, so any hit at the
        // mouse position counts.
        EventSystem.current.RaycastAll(dummyData, list);
        return list.Count > 0;
    }


    /// <summary>
    /// 点击是否落在了某个屏幕位置的UI上
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public static bool PointerOnUI(Canvas canvas, Vector2 screenPosition)
    {
        // Only the given canvas is tested, and it must have a GraphicRaycaster component for the
        // call below to work.
        PointerEventData dummyData = new PointerEventData(EventSystem.current);
        dummyData.position = screenPosition;
        // Hits on other canvases or on 3D objects are not seen here.
        GraphicRaycaster gr = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> list = new List<RaycastResult>();
        gr.Raycast(dummyData, list);
        return list.Count > 0;
    }

    /// <summary>
    /// 点击是否落在了某个屏幕位置的UI上
    /// </summary>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public static bool PointerOnUI(Vector2 screenPosition)
    {
        PointerEventData dummyData = new PointerEventData(EventSystem.current);
        dummyData.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(dummyData, list);
        // Layer 5 is Unity's built-in UI layer, so hits from physics raycasters on other layers
        // are discarded.
        list = list.Where(__ => __.gameObject.layer == 5).ToList();//只记录UI
        return list.Count > 0;
    }



    #region 射线检测到场景内物品3D碰撞器
    /// <summary>
    /// 射线检测
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        // The ray is drawn in the Scene view for 0.1 s, and both the drawing and the hit range use
        // Camera.main's far clip plane.
        Debug.DrawRay(ray.origin, ray.direction * Camera.main.farClipPlane, Color.red, 0.1f);
        return Physics.Raycast(ray, out hit, Camera.main.farClipPlane);
    }
    #endregion
    #region 检测手指点击的是哪个图片
    /// <summary>
    /// 手指点击事件
    /// </summary>
    /// <param name="i"></param>
    public delegate void FingerID(int i);
    #endregion

    #region struct SpacePlane
    /// <summary>
    /// 计算出平面的参数ABCD
    /// </summary>
    public class SpacePlane
    {
        /// <summary>
        /// Holds the coefficients of a·x + b·y + c·z + d = 0; they are not normalised, so (a,b,c)
        /// can have any length.
        /// </summary>
        public SpacePlane()
        {
        }

        public SpacePlane(float a, float b, float c, float d)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        public float a, b, c, d;
    }

    /// <summary>
    /// 计算平面的参数
    /// </summary>
    /// <param name="v1">手机的向下的方向</param>
    /// <param name="v2">手指当前的点</param>
    /// <returns></returns>
    public static SpacePlane GetPlane(Vector3 v1, Vector3 v2)
    {
        // v1 and 3·v1 lie on the line from the origin through v1, so the plane contains that line
        // and v2, and its D is always 0.
        Vector3 p1 = v1;
        Vector3 p2 = v1 * 3;
        Vector3 p3 = v2;

        SpacePlane plane = GetPlane(p1, p2, p3);
        return plane;
    }

    /// <summary>
    /// 计算平面方程
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    public static SpacePlane GetPlane(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // 平面公式: At+Bt+Ct+D = 0
        float A = (p2.y - p1.y) * (p3.z - p1.z) - (p2.z - p1.z) * (p3.y - p1.y);
        float B = (p2.z - p1.z) * (p3.x - p1.x) - (p2.x - p1.x) * (p3.z - p1.z);
        float C = (p2.x - p1.x) * (p3.y - p1.y) - (p2.y - p1.y) * (p3.x - p1.x);
        // A, B and C are the components of (p2-p1)×(p3-p1), and D puts p1 on the plane. Example:
        // (0,0,0), (1,0,0) and (0,1,0) give (0,0,1,0), the plane z = 0.
        float D = 0 - (A * p1.x + B * p1.y + C * p1.z);
        return new SpacePlane(A, B, C, D);
    }

    /// <summary>
    /// 计算点到平面的距离
    /// </summary>
    /// <param name="pt">要计算的点</param>
    /// <param name="plane">平面方程的参数</param>
    public static float GetPlaneDistance(Vector3 pt, SpacePlane plane)
    {
        // Dividing by the normal's length makes unnormalised coefficients work. Example: the plane
        // z = 0 and the point (3,4,5) give 5.
        return Mathf.Abs(
            plane.a * pt.x + plane.b * pt.y + plane.c * pt.z + plane.d)
            / Mathf.Sqrt(plane.a * plane.a + plane.b * plane.b + plane.c * plane.c);
    }

    /// <summary>
    /// 计算出平面的法向量
    /// </summary>
    /// <param name="v1">手机的向下的方向</param>
    /// <param name="v2">手指当前的点</param>
    /// <returns></returns>
    public static Vector3 GetPlaneNormalize(Vector3 v1, Vector3 v2)
    {
        // Uses the same point triple as GetPlane(v1, v2), so the normal is perpendicular to both
        // v1 and v2.
        Vector3 p1 = v1;
        Vector3 p2 = v1 * 3;
        Vector3 p3 = v2;

        Vector3 normalize = GetPlaneNormalize(p1, p2, p3);
        return normalize;
    }

    /// <summary>
    /// 获得由3个点确定的平面法向量
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    public static Vector3 GetPlaneNormalize(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // 平面公式: At+Bt+Ct+D = 0
        float A = (p2.y - p1.y) * (p3.z - p1.z) - (p2.z - p1.z) * (p3.y - p1.y);
        float B = (p2.z - p1.z) * (p3.x - p1.x) - (p2.x - p1.x) * (p3.z - p1.z);
        float C = (p2.x - p1.x) * (p3.y - p1.y) - (p2.y - p1.y) * (p3.x - p1.x);


        // Returns the raw cross product, so its length depends on the points; collinear points
        // give (0,0,0).
        return new Vector3(A, B, C);
    }
    #endregion
    #region 自定义一个定时器
    /// <summary>
    /// One-shot delayed callback whose index follows the same scheme as FloatLerper.
    /// </summary>
    private class HelperTimer
    {
        public static int helperTimerIndex = 0;      //定时器下标

        private float timer;
        private Action complete;
        private int timerIndex;                       //定时器生命周期索引
        private IDisposable timerDisposable;

        public HelperTimer(float timer, Action complete)
        {
            timerIndex = helperTimerIndex++;

            this.timer = timer;
            this.complete = complete;

            // Observable.Timer emits once after the delay, and complete then runs the caller's
            // action followed by the self-removal added in Timer.
            timerDisposable = Observable.Timer(TimeSpan.FromSeconds(timer)).Subscribe(__ =>
            {
                if (complete != null) complete();
            });
        }

        /// <summary>
        /// Disposing before the delay elapses prevents complete from ever running.
        /// </summary>
        public void Stop()
        {
            timerDisposable.Dispose();
        }
    }

    /// <summary>
    /// Maps each timer index to its pending timer; entries are removed when the timer fires or by
    /// StopTimer.
    /// </summary>
    private static Dictionary<int, HelperTimer> timerDictionary;

    public static int Timer(float timer, Action complete)
    {
        // Read before construction so that it matches the index the new HelperTimer takes from the
        // post-increment.
        int index = HelperTimer.helperTimerIndex;
        // Appending StopTimer makes the entry remove itself after the caller's action; a null
        // complete still works because adding to a null delegate yields the lambda.
        complete += () =>
        {
            StopTimer(index);
        };
        if (timerDictionary == null) timerDictionary = new Dictionary<int, HelperTimer>();
        timerDictionary.Add(index, new HelperTimer(timer, complete));

        return index;
    }

    /// <summary>
    /// 停止Timer
    /// </summary>
    /// <param name="index"></param>
    public static void StopTimer(int index)
    {
        // Unknown or already fired indices are ignored, so repeated stops do nothing.
        if (timerDictionary.ContainsKey(index))
        {
            timerDictionary[index].Stop();
            timerDictionary[index] = null;
            timerDictionary.Remove(index);
        }
    }

    #endregion

    /// <summary>
    /// Pairs a Transform with its depth relative to the level passed to GetAllChild.
    /// </summary>
    [Serializable]
    public class ChildInfo
    {
        public Transform tra;
        public int level;
        public ChildInfo(Transform tra, int level)
        {
            this.tra = tra;
            this.level = level;
        }
    }
}
