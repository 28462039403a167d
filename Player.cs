/*
 * Runs a console loop over the game's menu: registers builders that create each scene's objects,
 * loads the menu scene, then each turn prints the panels whose CanvasGroup alpha is 1 and any
 * RandomWorld's seed, reads a line and invokes the Menu's public method of that name by
 * reflection.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelPlay;

string[] panels = { "MainPanel", "SettingsPanel", "RatePanel", "ConnectionPanel" };
SceneManager.builders["Menu_Scene"] = () =>
{
    foreach (string panel in panels)
    {
        new GameObject(panel).AddComponent<CanvasGroup>();
    }
    GameObject loadingBar = new("LoadingBar");
    loadingBar.AddComponent<Image>();
    loadingBar.AddComponent<Animator>();
    new GameObject("AdvertismentManager").AddComponent<AdvertismentManager>();
    new GameObject("LoadingScene").AddComponent<LoadingScene>();
    new GameObject("PromoSDK").AddComponent<PromoSDK>().feedUrl = "file://" + AppContext.BaseDirectory + "stubs/promo.json";
    new GameObject("Menu").AddComponent<Menu>();
};
SceneManager.builders["World_Scene"] = () => new GameObject("World").AddComponent<RandomWorld>().world = new WorldDefinition();
bool quit = false;
Application.quitting += () => quit = true;
SceneManager.LoadScene("Menu_Scene");
string line = "";
// Stops when input ends, where ReadLine gives null, or once Application.quitting has set quit.
while (line != null && !quit)
{
    foreach (string panel in panels)
    {
        if (GameObject.Find(panel)?.GetComponent<CanvasGroup>().alpha == 1)
        {
            Console.WriteLine("[" + panel + "]");
        }
    }
    if (GameObject.FindObjectOfType(typeof(RandomWorld)) is RandomWorld randomWorld)
    {
        Console.WriteLine("World seed " + randomWorld.world.seed);
    }
    line = Console.ReadLine();
    if (GameObject.FindObjectOfType(typeof(Menu)) is Menu menu)
    {
        // A name that matches no public Menu method gives null and is ignored; a null line is
        // looked up as an empty name.
        typeof(Menu).GetMethod(line ?? "")?.Invoke(menu, null);
    }
}
