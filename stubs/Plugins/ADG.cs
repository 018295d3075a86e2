// Stand-in for the ADG (Ad Generation) banner SDK: ADGUnitySDK and ADGUnitySDK_Second. Ads are a
// service and are not rebuilt: each call prints itself; canCallADG is true once initADG ran.
using UnityEngine;

public static class ADGUnitySDK
{
    static bool initialized;

    public static string MessageObjName;

    public static bool canCallADG() => initialized;

    public static void initADG()
    {
        initialized = true;
        Debug.Log("ADGUnitySDK.initADG() -> " + MessageObjName);
    }

    public static void showADG() => Debug.Log("ADGUnitySDK.showADG()");

    public static void hideADG() => Debug.Log("ADGUnitySDK.hideADG()");

    public static void pauseADG() => Debug.Log("ADGUnitySDK.pauseADG()");

    public static void resumeADG() => Debug.Log("ADGUnitySDK.resumeADG()");

    public static void finishADG() => Debug.Log("ADGUnitySDK.finishADG()");
}

public static class ADGUnitySDK_Second
{
    static bool initialized;

    public static string MessageObjName;

    public static bool canCallADG() => initialized;

    public static void initADG()
    {
        initialized = true;
        Debug.Log("ADGUnitySDK_Second.initADG() -> " + MessageObjName);
    }

    public static void showADG() => Debug.Log("ADGUnitySDK_Second.showADG()");

    public static void hideADG() => Debug.Log("ADGUnitySDK_Second.hideADG()");

    public static void pauseADG() => Debug.Log("ADGUnitySDK_Second.pauseADG()");

    public static void resumeADG() => Debug.Log("ADGUnitySDK_Second.resumeADG()");

    public static void finishADG() => Debug.Log("ADGUnitySDK_Second.finishADG()");
}
