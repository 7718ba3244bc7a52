// Stand-ins for the analytics plug-in (GoogleAnalyticsV3) and the cross-promotion banners (IAS_Manager):
// nothing is sent anywhere; they print what they are asked.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        print("GoogleAnalyticsV3: screen " + title);
    }
}

public class IAS_Manager : MonoBehaviour
{
    public static IAS_Manager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ResetMainBanners()
    {
        print("IAS_Manager: main banners reset");
    }
}
