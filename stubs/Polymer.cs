// Stand-in for the Polymer ad SDK: a rewarded ad is ready (a test may say not) and pays its reward when shown.
namespace Polymer
{
    public static class PolyBaseApi
    {
        public static bool rewardReady = true;
        public static int interstitialShown;

        public static bool isRewardReady() { return rewardReady; }

        public static void showRewardAd(System.Action onReward)
        {
            if (!rewardReady) { UnityEngine.Debug.Log("[Polymer] rewarded ad not ready"); return; }
            UnityEngine.Debug.Log("[Polymer] rewarded ad shown");
            onReward?.Invoke();
        }

        public static void showInterstitialAd(string id)
        {
            interstitialShown++;
            UnityEngine.Debug.Log("[Polymer] interstitial ad shown: " + id);
        }
    }
}
