// Stand-ins for the i-mobile (IMobileSdkAdsUnityPlugin), AMoAd (AMoAdNativeUnityPlugin) and Adtech
// Studio (AdtechStudioPlugin) SDKs. Ads are a service and are not rebuilt: each call prints itself.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nothing here loads, shows or tracks anything; each method only writes one Debug.Log line with
/// its arguments, and the Adtech Studio send overloads format their values: send("x", new[] {"a",
/// "b"}) logs "AdtechStudioPlugin.send(x, [a, b])", and a dictionary holding k → v logs
/// "AdtechStudioPlugin.send(x, {[k, v]})".
/// </summary>
public static class IMobileSdkAdsUnityPlugin
{
    public static void registerFullScreen(string publisherId, string mediaId, string spotId) =>
        Debug.Log($"IMobileSdkAdsUnityPlugin.registerFullScreen({publisherId}, {mediaId}, {spotId})");

    public static void addObserver(string gameObjectName) => Debug.Log($"IMobileSdkAdsUnityPlugin.addObserver({gameObjectName})");

    public static void start() => Debug.Log("IMobileSdkAdsUnityPlugin.start()");

    public static void stop() => Debug.Log("IMobileSdkAdsUnityPlugin.stop()");

    public static void show(string spotId) => Debug.Log($"IMobileSdkAdsUnityPlugin.show({spotId})");
}

public static class AMoAdNativeUnityPlugin
{
    public static void Load(string sid, string tag, int x, int y, int width, int height) =>
        Debug.Log($"AMoAdNativeUnityPlugin.Load({sid}, {tag}, {x}, {y}, {width}, {height})");

    public static void Show(string sid, string tag) => Debug.Log($"AMoAdNativeUnityPlugin.Show({sid}, {tag})");

    public static void Hide(string sid, string tag) => Debug.Log($"AMoAdNativeUnityPlugin.Hide({sid}, {tag})");

    public static void StartRotation(string sid, string tag, int seconds) =>
        Debug.Log($"AMoAdNativeUnityPlugin.StartRotation({sid}, {tag}, {seconds})");

    public static void StopRotation(string sid, string tag) => Debug.Log($"AMoAdNativeUnityPlugin.StopRotation({sid}, {tag})");
}

public static class AdtechStudioPlugin
{
    public static void launchIfNeeded() => Debug.Log("AdtechStudioPlugin.launchIfNeeded()");

    public static void setObject(string key, string value) => Debug.Log($"AdtechStudioPlugin.setObject({key}, {value})");

    public static void send(string name) => Debug.Log($"AdtechStudioPlugin.send({name})");

    public static void send(string name, string value) => Debug.Log($"AdtechStudioPlugin.send({name}, {value})");

    public static void send(string name, bool value) => Debug.Log($"AdtechStudioPlugin.send({name}, {value})");

    public static void send(string name, int value) => Debug.Log($"AdtechStudioPlugin.send({name}, {value})");

    public static void send(string name, string[] values) => Debug.Log($"AdtechStudioPlugin.send({name}, [{string.Join(", ", values)}])");

    public static void send(string name, Dictionary<string, string> values) =>
        Debug.Log($"AdtechStudioPlugin.send({name}, {{{string.Join(", ", values)}}})");
}
