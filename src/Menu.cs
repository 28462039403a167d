/*
 * Drives the main menu. Awake finds the ad manager, scene loader, promo component, panels and
 * loading bar. Start then hides the secondary panels, counts the session, may open the rating
 * prompt, and runs a connection check. Panels are switched only through TogglePanel, which changes
 * alpha, interactivity and raycast blocking, so they stay active. Button handlers report analytics
 * events through the ad manager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    private CanvasGroup mainPanel,
                        settingsPanel,
                        ratePanel,
                        connectionPanel;

    private Image loadingBar;

    private Animator loadingBarAnimator;

    private AdvertismentManager adManager;

    private LoadingScene loadingScene;

    private PromoSDK promoManager;
    void Awake()
    {
        // FindObjectOfType returns null when no such object exists, and later calls on these
        // fields would then throw.
        loadingScene = FindObjectOfType(typeof(LoadingScene)) as LoadingScene;
        adManager = FindObjectOfType(typeof(AdvertismentManager)) as AdvertismentManager;
        promoManager = FindObjectOfType(typeof(PromoSDK)) as PromoSDK;

        // Every panel must exist under exactly these names when Awake runs.
        mainPanel = GameObject.Find("MainPanel").GetComponent<CanvasGroup>();
        settingsPanel = GameObject.Find("SettingsPanel").GetComponent<CanvasGroup>();
        ratePanel = GameObject.Find("RatePanel").GetComponent<CanvasGroup>();
        connectionPanel = GameObject.Find("ConnectionPanel").GetComponent<CanvasGroup>();
        loadingBar = GameObject.Find("LoadingBar").GetComponent<Image>();
        loadingBarAnimator = GameObject.Find("LoadingBar").GetComponent<Animator>();
    }

    private void Start()
    {
        TogglePanel(settingsPanel, false);
        TogglePanel(ratePanel, false);
        TogglePanel(connectionPanel, false);
        // Incremented once per Start, so the first launch stores 1.
        PlayerPrefs.SetInt("SessionNumber", PlayerPrefs.GetInt("SessionNumber", 0) + 1);

        bool isAppRated = PlayerPrefs.GetInt("isAppRated", 0) == 1;
        // The prompt appears from session 2 onward unless the app is rated, and not before the
        // stored remindRating session. For example, remindRating 5 waits until session 5.
        if (!isAppRated && PlayerPrefs.GetInt("remindRating", 0) <= PlayerPrefs.GetInt("SessionNumber") && PlayerPrefs.GetInt("SessionNumber") >= 2)
        {
            OpenRate();
        }
        CheckConnect();
        adManager.AddEvent("Gameplay: Open Menu");
    }

    public void NewGame()
    {
        TogglePanel(mainPanel, false);
        adManager.AddEvent("Menu: New Game");
        StartCoroutine(loadingScene.LoadScene("World_Scene", true));
    }

    public void OpenSettings()
    {
        adManager.AddEvent("Menu: Open Settings");
        // Requests the rewarded placement every time settings opens.
        adManager.ShowNonSkippableVideo();
        TogglePanel(mainPanel, false);
        TogglePanel(settingsPanel, true);
    }

    public void CloseSettings()
    {
        TogglePanel(mainPanel, true);
        TogglePanel(settingsPanel, false);
    }

    public void OpenRate()
    {
        adManager.AddEvent("Menu: Open Rate");
        TogglePanel(mainPanel, false);
        TogglePanel(ratePanel, true);
    }

    public void CloseRate()
    {
        TogglePanel(ratePanel, false);
        TogglePanel(mainPanel, true);
    }

    public void OpenConnection()
    {
        TogglePanel(mainPanel, false);
        TogglePanel(connectionPanel, true);
    }

    public void CloseConnection()
    {
        TogglePanel(connectionPanel, false);
        // The main panel returns only while the rating panel's alpha is 0, so an open prompt stays
        // in front.
        TogglePanel(mainPanel, ratePanel.alpha == 0);
    }

    public void OpenPromo()
    {
        promoManager.OpenBrowser("Menu");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void TogglePanel(CanvasGroup panel, bool enable)
    {
        panel.alpha = enable ? 1 : 0;
        panel.interactable = enable;
        panel.blocksRaycasts = enable;
    }

    public void CheckConnect()
    {
        // The callback runs after the request finishes. Success starts the promo data fetch and
        // hides the connection panel.
        StartCoroutine(CheckInternetConnection((isConnected) =>
        {
            if (!isConnected)
            {
                OpenConnection();
            }
            else
            {
                StartCoroutine(promoManager.GetJsonData());
                CloseConnection();
            }
        }));
    }

    private IEnumerator CheckInternetConnection(Action<bool> action)
    {
        // The loading bar and its animation show only while the request is pending.
        loadingBar.enabled = true;
        loadingBarAnimator.enabled = true;
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error counts as no connection.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
        loadingBar.enabled = false;
        loadingBarAnimator.enabled = false;
    }
}
