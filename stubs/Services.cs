// Stand-ins of Unity Ads, AppMetrica and Voxel Play's WorldDefinition.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            System.Console.WriteLine("Ads: initialize " + gameId);
        }

        /// <summary>
        /// Only writes a console line in this stub, where Unity Ads would display the ad.
        /// </summary>
        public static void Show(string placementId)
        {
            System.Console.WriteLine(initialized ? "Ads: show " + placementId : "Ads: not initialized");
        }
    }
}

namespace VoxelPlay
{
    public class WorldDefinition
    {
        public int seed;
    }
}

public class AppMetrica
{
    public static AppMetrica Instance = new();

    public void ReportEvent(string message)
    {
        System.Console.WriteLine("AppMetrica: " + message);
    }
}
