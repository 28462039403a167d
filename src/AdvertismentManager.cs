/*
 * Keeps one ad manager alive across scene loads. The first instance to wake initializes Unity Ads
 * with the current platform's key and persists, while later copies destroy themselves. Each show
 * call reports an analytics event and then requests a placement, and both steps are gated by
 * needAds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertismentManager : MonoBehaviour
{
    public int countAdsCurrent;
    [SerializeField] string IOSApiKey;
    [SerializeField] string AndroidApiKey;

    private AndroidJavaObject activity;

    public bool needAds = true;

    public int countAds = 10;

    /// <summary>
    /// Static, so the flag outlives scene reloads and marks that a persistent instance already
    /// exists.
    /// </summary>
    private static bool _isInitialized = false;

    private string APIKey
    {
        get
        {
            // On any platform other than Android or iOS, such as the editor, the key is empty.
            if (Application.platform == RuntimePlatform.Android)
            {
                return AndroidApiKey;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IOSApiKey;
            }
            else return string.Empty;
        }
    }

    void Awake()
    {
        // A reloaded scene brings a second copy, which is destroyed so the SDK is initialized only
        // once.
        if (!_isInitialized)
        {
            _isInitialized = true;
            InitAdvertisment();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void InitAdvertisment()
    {
        // Clearing needAds before Awake skips initialization; the show methods then also do
        // nothing.
        if (needAds) Advertisement.Initialize(APIKey);
    }

    public void ShowNonSkippableVideo()
    {
        if (needAds)
        {
            AddEvent("Advertisment: Show Rewarded Video");
            Advertisement.Show("rewardedVideo");
        }
    }

    public void ShowSkippableVideo()
    {
        if (needAds)
        {
            AddEvent("Advertisment: Show Skippable Video");
            Advertisement.Show("video");
        }
    }

    /// <summary>
    /// Menu reports its own events through this method, so AppMetrica.Instance must exist first.
    /// </summary>
    public void AddEvent(string eventName)
    {
        AppMetrica.Instance.ReportEvent(eventName);
    }
}
