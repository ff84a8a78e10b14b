using UnityEngine;

public class ExtensionOP
{
    /// <summary>
    /// 使用射线检测
    /// </summary>    
    /// <param name="camera">Camera.</param>
    /// <param name="point">Point.</param>
    /// <param name="layerMask">Layer mask.</param>
    /// <param name="distance">Distance.</param>
    public static GameObject Raycast(Camera camera,Vector3 point,LayerMask layerMask,float distance = float.MaxValue){
        Ray ray = camera.ScreenPointToRay(point);
        RaycastHit hit;
        bool isHit = Physics.Raycast(ray, out hit, distance, layerMask);
        // Returns the object hit first within distance on layerMask, or null if nothing is hit.
        return isHit ? hit.transform.gameObject : null;
    }
	/// <summary>
    /// 使用射线检测
    /// </summary>
    /// <param name="camera">Camera.</param>
    /// <param name="point">Point.</param>
    /// <param name="layerMask">Layer mask.</param>
    /// <param name="distance">Distance.</param>
    public static bool RaycastHit(Camera camera,Vector3 point,out RaycastHit hit,LayerMask layerMask,float distance = float.MaxValue){
        Ray ray = camera.ScreenPointToRay(point);
        return Physics.Raycast(ray, out hit, distance, layerMask);
    }
    
    /// <summary>
    /// 创建操作域
    /// </summary>
    /// <returns>The OP.</returns>
    public static OpEventListen CreateOPEventListen(){
        return new GameObject("OPEventListen").AddComponent<OpEventListen>();
    }
    /// <summary>
    /// 获取Position By3DWorld position.
    /// </summary>
    /// <returns>The By3 d world position.</returns>
    /// <param name="mainCamera">Main camera.</param>
    /// <param name="camera2D">Camera2d.</param>
    /// <param name="position">Position.</param>
    public static Vector3 PositionBy3DWorldPosition(Camera mainCamera, Camera camera2D, Vector3 position){
        // Maps a world point through screen space into the second camera's world, with z flattened
        // to 0.
        Vector3 pos2D = mainCamera.WorldToScreenPoint(position);
        Vector3 posNGUI = camera2D.ScreenToWorldPoint(pos2D);
        return new Vector3(posNGUI.x, posNGUI.y, 0);
    }
    /// <summary>
    /// 获取Position By screen point.
    /// </summary>
    /// <returns>The by screen point.</returns>
    /// <param name="camera">Camera.</param>
    /// <param name="referencePos">Reference position.</param>
    /// <param name="point">Point.</param>
    public static Vector3 PositionByScreenPoint(Camera camera,Vector3 referencePos,Vector3 point){
        // The depth is the reference point's camera depth plus 200, so the result lies on the
        // screen ray 200 units beyond the reference point's depth.
        float z = camera.WorldToScreenPoint(referencePos).z;
        z+=200;
        return camera.ScreenToWorldPoint(new Vector3(point.x,point.y,z));
    }
    /// <summary>
    /// 限制区域
    /// </summary>
    public static Vector3 LimitCamera(Vector3 cameraPos, Vector3 topLeftPos, Vector3 bottomRightPos){
        // Only x and z are clamped. The z bounds are the reverse of x: bottomRight gives the
        // minimum and topLeft the maximum.
        return new Vector3(Mathf.Clamp(cameraPos.x, topLeftPos.x, bottomRightPos.x), cameraPos.y, Mathf.Clamp(cameraPos.z, bottomRightPos.z, topLeftPos.z));
    }

    static Quaternion MathQuaternion(Vector3 target, Vector3 center)
    {
        Vector3 v3 = target - center;
        return Quaternion.LookRotation(v3);
    }
    /// <summary>
    /// 计算出点屏幕位置在游戏场景中的世界坐标
    /// </summary>
    /// <returns>The position by point.</returns>
    /// <param name="camera">Camera.</param>
    /// <param name="referencePos">Reference position.</param>
    /// <param name="point">Point.</param>
    public static Vector3 MathPositionByPoint(Camera camera, Vector3 referencePos, Vector3 point){
        Vector3 v3 = PositionByScreenPoint(camera, referencePos, point);
        return MathPoint(camera.transform.position, MathQuaternion(v3, camera.transform.position),referencePos);
    }

    /// <summary>
    /// 通过位置角度，求出某个点的坐标
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="pos">Position.</param>
    /// <param name="angle">Angle.</param>
    /// <param name="referencePos">Reference position.</param>
    static Vector3 MathPoint(Vector3 pos, Quaternion angle,Vector3 referencePos)
    {
        // This gets the ray's tilt from the horizontal, and the vertical gap divided by its sine
        // gives the length along the ray. For example, a camera 10 units above the reference
        // height with a 30° tilt gives 10 / 0.5 = 20 units.
        float nearRotated = Quaternion.Angle(Quaternion.Euler(0, angle.eulerAngles.y, angle.eulerAngles.z), angle);
        Vector3 posInV = new Vector3(pos.x, referencePos.y, pos.z);
        float verticalGap = Vector3.Distance(pos, posInV);
        float x = verticalGap / Mathf.Sin(Mathf.PI * nearRotated / 180);
       return angle * new Vector3(0,0, x) + pos;
    }
}
