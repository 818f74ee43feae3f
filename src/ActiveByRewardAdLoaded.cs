/*
 * On each enable, the button becomes clickable only if a reward ad is ready or NoAds holds.
 */
using UnityEngine;
using UnityEngine.UI;
using Polymer;
public class ActiveByRewardAdLoaded : MonoBehaviour
{
    public AdsManager adsManager;
    public Button button;

    private void OnEnable()
    {
        button.interactable = PolyBaseApi.isRewardReady() || GM.Instance.NoAds();
    }
}
