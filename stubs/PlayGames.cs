// Stand-in for Google Play Games: Activate only prints.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() { UnityEngine.Debug.Log("[PlayGames] activated"); }
    }
}
