/*
 * Switches Vuforia's camera by stopping and deinitialising it, then initialising it in the chosen
 * direction and starting it again.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 前后摄像头切换
/// </summary>
public class CameraMode : MonoSingleton<CameraMode>
{
    public void ChangeCamera(bool back)
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        CameraDevice.Instance.Init(back ? CameraDevice.CameraDirection.CAMERA_BACK : CameraDevice.CameraDirection.CAMERA_FRONT);
        CameraDevice.Instance.Start();
    }
}
