/*
 * Coroutine that, when asked, shows a skippable video through the scene's AdvertismentManager,
 * then starts an asynchronous scene load and yields each frame until it is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public IEnumerator LoadScene(string sceneName, bool showAds)
    {
        if (showAds)
        {
            (FindObjectOfType(typeof(AdvertismentManager)) as AdvertismentManager).ShowSkippableVideo();
        }
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
    }
}
