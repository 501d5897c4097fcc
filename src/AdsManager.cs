using AppodealAds.Unity.Api;

using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener
{

    OnlineShop onlineShop;
    ControlComponent controlComponent;
    ContractManager contractManager;
    DataMining dataMining;

    /// <summary>
    /// -1 means no reward is pending. showRewardedAD sets the target.
    /// </summary>
    public int type = -1;

    // Use this for initialization
    void Start()
    {
        // Networks are disabled before initialize so that they are excluded from the session.
        Appodeal.disableNetwork("flurry");
        Appodeal.disableNetwork("inmobi");
        Appodeal.disableNetwork("mmedia");
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        // Only interstitial and rewarded video are initialised, matching the two show methods.
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
        Appodeal.setRewardedVideoCallbacks(this);

        onlineShop = FindObjectOfType<OnlineShop>();
        controlComponent = FindObjectOfType<ControlComponent>();
        contractManager = FindObjectOfType<ContractManager>();
        dataMining = FindObjectOfType<DataMining>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showRewardedAD(int t)
    {
        // The type is stored even when no video is loaded. Then nothing shows and no reward fires.
        type = t;
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    public void showAD()
    {
        // If no interstitial is loaded, the call does nothing.
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    //Called when rewarded video is loaded
    public void onRewardedVideoLoaded()
    {
    }

    //Called when rewarded video failed to load
    public void onRewardedVideoFailedToLoad()
    {
    }

    //Called when rewarded video is shown
    public void onRewardedVideoShown()
    {
    }

    //Called when rewarded video is closed
    public void onRewardedVideoClosed(bool finished)
    {
    }

    //Called when rewarded video is finished. Use to reward user
    public void onRewardedVideoFinished(int count, string name)
    {
        if (type >= 0)
        {
            // 0 to 4 choose which component grants the reward. Other values are ignored.
            switch (type)
            {
                case 0://Balans
                    Balans.Instance.getRewarderBonus();
                    break;
                case 1://Onlineshop
                    onlineShop.getRewarderBonus();
                    break;
                case 2://ControlComponent
                    controlComponent.getRewarderBonus();
                    break;
                case 3://Контракты
                    contractManager.getRewarderBonus();
                    break;
                case 4://DataMining
                    dataMining.getRewarderBonus();
                    break;
            }
        }
    }
}
