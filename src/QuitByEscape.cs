/*
 * On Android, passes the Escape key, which the system back button produces, to the current
 * activity's onBackPressed through JNI.
 */
using UnityEngine;

public class QuitByEscape : MonoBehaviour
{
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject javaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            javaObject.Call("onBackPressed");
        }
    }
}
