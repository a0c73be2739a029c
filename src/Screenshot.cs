/*
 * Singleton that starts ScreenshotManager's save coroutine on request and records a finished save
 * in a flag.
 */
using FairyGUI;
using UnityEngine;

public class Screenshot : MonoSingleton<Screenshot>
{
    bool saved;

    private void Start()
    {
    }

    public void Picture()
    {
        StartCoroutine(ScreenshotManager.Save("AR", "AR", true));
    }
    public void ScreenshotSaved()
    {
        saved = true;
    }

}
