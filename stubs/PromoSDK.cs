// Stand-in of the promotion SDK: reads the promotion feed and opens the promoted game's link.
using System.Collections;
using System.Text.Json;
using UnityEngine;

public class PromoSDK : MonoBehaviour
{
    public string feedUrl;
    private string link;

    public IEnumerator GetJsonData()
    {
        WWW www = new WWW(feedUrl);
        yield return www;
        if (www.error == null)
        {
            link = JsonDocument.Parse(www.text).RootElement.GetProperty("link").GetString();
        }
    }

    public void OpenBrowser(string placement)
    {
        if (link != null)
        {
            Application.OpenURL(link + "?utm_source=" + placement);
        }
    }
}
