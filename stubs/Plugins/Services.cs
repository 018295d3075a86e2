// Stand-ins for the sharing SDK (SocialConnector) and Google Analytics (GoogleAnalyticsV4).
// Sharing and analytics are services and are not rebuilt: each call prints itself.
using UnityEngine;

public static class SocialConnector
{
    public enum ServiceType
    {
        Facebook,
        Twitter,
        Line,
    }

    public static void Share(string text, string url, string imagePath) =>
        Debug.Log($"SocialConnector.Share({text}, {url}, {imagePath ?? "null"})");

    public static void PostMessage(ServiceType type, string text, string url, string imagePath) =>
        Debug.Log($"SocialConnector.PostMessage({type}, {text}, {url}, {imagePath})");
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log($"GoogleAnalyticsV4.LogEvent({category}, {action}, {label}, {value})");

    public void LogScreen(string title) => Debug.Log($"GoogleAnalyticsV4.LogScreen({title})");

    public void DispatchHits() => Debug.Log("GoogleAnalyticsV4.DispatchHits()");
}
