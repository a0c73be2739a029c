/*
 * Captures a tracked page into a render texture and uses it as a model's material. Tracking
 * callbacks show or hide a target outline and arm a capture. While projection is on, LateUpdate
 * checks whether the page's projected corners lie inside a centered on-screen frame and colors the
 * outline green or red. Once the page is inside, a coroutine focuses the camera, enables the child
 * camera, waits, then hands its texture to ModelManager and notifies the scan UI. Leaving the
 * frame cancels the wait and re-arms the capture.
 */
using UnityEngine;
using System.Collections;
using IxsaLin;

public class GetTexture : MonoSingleton<GetTexture>
{
    /// <summary>
    /// Pixels per reference unit: screen width divided by X, so S_X and S_Y scale with the device.
    /// For example, a 1080 px screen with X = 720 gives 1.5.
    /// </summary>
    private float X_Sc;
    private Vector3 CanvaV3;

    private Vector3 targetAnglePoint1;
    private Vector3 targetAnglePoint2;
    private Vector3 targetAnglePoint3;
    private Vector3 targetAnglePoint4;

    private Vector2 halfSize;

    private Vector2 P_Point1;
    private Vector2 P_Point2;
    private Vector2 P_Point3;
    private Vector2 P_Point4;

    /// <summary>
    /// Corners of the centered capture frame in screen pixels. The P_Point values are the page
    /// corners projected to the screen and compared against these.
    /// </summary>
    private Vector2 U_Point1;
    private Vector2 U_Point2;
    private Vector2 U_Point3;
    private Vector2 U_Point4;


    public float X;
    public float Y;

    public float S_X;
    public float S_Y;

    public GameObject _targetObj;

    public Material Sp_Green;
    public Material Sp_Red;

    // True while a capture waits, so LateUpdate can still cancel it when the page leaves the frame.
    private bool captureWaiting;
    public bool isProjection;

    public string Name;

    /// <summary>
    /// While true, LateUpdate reapplies the camera's target texture to myMat every frame.
    /// </summary>
    public bool motion = true;

    private Camera RenderTextureCamera;

    public Material myMat;


    public bool isTrackingFound = false;


    void Start()
    {
        _targetObj.SetActive(false);
        X_Sc = Screen.width / X;

        RenderTextureCamera = GetComponentInChildren<Camera>();
    }

    void LateUpdate()
    {
        if (motion && RenderTextureCamera.targetTexture)
        {
            myMat.SetTexture("_MainTex", RenderTextureCamera.targetTexture);
        }

        if (isProjection)
        {
            // captureWaiting keeps this check running after GetScreenTexture clears
            // isTrackingFound.
            if (isTrackingFound || captureWaiting)
            {
                if (CheckInsideScreen())
                {
                    // GetScreenTexture clears isTrackingFound at once, so each arming starts only
                    // one coroutine.
                    if (isTrackingFound) StartCoroutine(GetScreenTexture());
                }
                else
                {
                    // Leaving the frame cancels a capture that is still waiting; a new capture
                    // starts once the tracked page is back inside.
                    StopAllCoroutines();
                    // Setting the flag back to true re-arms the capture for when the page
                    // re-enters the frame.
                    isTrackingFound = true;
                    captureWaiting = false;
                }
            }
        }
    }

    IEnumerator GetScreenTexture()
    {
        isTrackingFound = false;
        captureWaiting = true;
        // Falls back to trigger autofocus when continuous autofocus is rejected.
        if (!Vuforia.CameraDevice.Instance.SetFocusMode(
            Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
            Vuforia.CameraDevice.Instance.SetFocusMode(
            Vuforia.CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);

        StartRenderTexture();
        // Gives focus and the render camera time to settle before the texture is handed on.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        captureWaiting = false;
        _targetObj.SetActive(false);

        ModelManager.instance.ResShowModelMat(Name, "Prefab/ColARPrefab/", GetRenderTexture(), null);
        // isTrackingFound is false here unless OnTrackingFound ran during the wait.
        dbUI.db.UI_Scan_Component.TrackableEventHandler(isTrackingFound);
        _targetObj.SetActive(false);
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
    }

    public void OnTrackingFound(string _Name)
    {
        isTrackingFound = true;
        Name = _Name;
        _targetObj.SetActive(true);
    }

    public void OnTrackingLost(string _Name)
    {
        isTrackingFound = false;
        captureWaiting = false;
        Name = _Name;
        _targetObj.SetActive(false);
    }

    private bool CheckInsideScreen()
    {
        // Half the mesh's local bounds on X and Z. The corners are offset from the world position
        // without rotation or scale, so the page is treated as flat and axis-aligned.
        halfSize = new Vector2(
        gameObject.GetComponent<MeshFilter>().mesh.bounds.size.x,
        gameObject.GetComponent<MeshFilter>().mesh.bounds.size.z) * .5f;

        targetAnglePoint1 = transform.position + new Vector3(-halfSize.x, 0, halfSize.y);
        targetAnglePoint2 = transform.position + new Vector3(-halfSize.x, 0, -halfSize.y);
        targetAnglePoint3 = transform.position + new Vector3(halfSize.x, 0, halfSize.y);
        targetAnglePoint4 = transform.position + new Vector3(halfSize.x, 0, -halfSize.y);

        // Example: with a 1080×1920 screen, X_Sc 1.5, S_X 400 and S_Y 500, the frame spans x from
        // 240 to 840 and y from 585 to 1335.
        U_Point1 = new Vector2(Screen.width - S_X * X_Sc, Screen.height + S_Y * X_Sc) * 0.5f;
        U_Point2 = new Vector2(Screen.width - S_X * X_Sc, Screen.height - S_Y * X_Sc) * 0.5f;
        U_Point3 = new Vector2(Screen.width + S_X * X_Sc, Screen.height + S_Y * X_Sc) * 0.5f;
        U_Point4 = new Vector2(Screen.width + S_X * X_Sc, Screen.height - S_Y * X_Sc) * 0.5f;

        P_Point1 = Camera.main.WorldToScreenPoint(targetAnglePoint1);
        P_Point2 = Camera.main.WorldToScreenPoint(targetAnglePoint2);
        P_Point3 = Camera.main.WorldToScreenPoint(targetAnglePoint3);
        P_Point4 = Camera.main.WorldToScreenPoint(targetAnglePoint4);

        // Each corner is tested only against the two frame edges nearest it. For example, corner 1
        // (-x, +z) must lie right of the left edge and below the top edge, which assumes the page
        // projects upright.
        if (P_Point1.x > U_Point1.x
            && P_Point1.y < U_Point1.y
            && P_Point2.x > U_Point2.x
            && P_Point2.y > U_Point2.y
            && P_Point3.x < U_Point3.x
            && P_Point3.y < U_Point3.y
            && P_Point4.x < U_Point4.x
            && P_Point4.y > U_Point4.y
            )
        {
            _targetObj.GetComponent<Renderer>().material = Sp_Green;
            return true;
        }
        _targetObj.GetComponent<Renderer>().material = Sp_Red;
        return false;
    }

    public void StartRenderTexture()
    {
        RenderTextureCamera.enabled = true;
    }

    public RenderTexture GetRenderTexture()
    {
        if (RenderTextureCamera.targetTexture)
        {
            // ReadPixels copies from RenderTexture.active, so the target texture is made active
            // first.
            RenderTexture.active = RenderTextureCamera.targetTexture;
            Rect _rect = new Rect(0, 0, RenderTextureCamera.targetTexture.width, RenderTextureCamera.targetTexture.height);
            //rt有可能和这个贴图的格式不兼容，也有可能不被这个贴图支持
            Texture2D png = new Texture2D((int)_rect.width, (int)_rect.height, TextureFormat.RGB24, false);
            png.ReadPixels(_rect, 0, 0);
            png.Apply();

            //此处的_MainTex指Shader里的Property
            myMat.SetTexture("_MainTex", RenderTextureCamera.targetTexture);
        }
        // Disabling the camera freezes the texture until StartRenderTexture runs again. The return
        // value is null when the camera has no target texture.
        RenderTextureCamera.enabled = false;
        return RenderTextureCamera.targetTexture;
    }
}
