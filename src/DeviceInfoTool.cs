/*
 * Static device queries: the model string, whether the device matches a fixed model list or a
 * 1125x2436 screen, and the screen's height-to-width ratio as a truncated percentage.
 */
using UnityEngine;

public class DeviceInfoTool
{
    /* 获取设备型号 */
    public static string CurrentDeviceModel()
    {
        return SystemInfo.deviceModel;
    }
    public static bool Flag_ExternScreen()
    {
        if(CurrentDeviceModel().CompareTo("iPhone10,3")==0
            ||
            CurrentDeviceModel().CompareTo("iPhone10,6") == 0
            ||
            CurrentDeviceModel().CompareTo("vivo vivo Y85A") == 0
            ||
            Screen.width == 1125 && Screen.height == 2436
          )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int CurrentScreenRatio()
    {
        float f = Screen.height * 1f / Screen.width;

        // For example, 2436 by 1125 gives 216.53, which is returned as 216.
        return (int)(f * 100);
    }
}
