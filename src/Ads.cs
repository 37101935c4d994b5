/*
 * Shows Unity Ads videos: a plain video through OnShowAdvertisements, and a rewarded video through
 * ShowRewardeAd, whose result comes back to HandleShowResult. Only a Finished result grants a
 * reward: one item with id 1 and count 500 goes into the player data, the award form is shown with
 * that list, and the ad counter is raised and announced on the UI channel.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Ads : MonoBehaviour {

    public void OnShowAdvertisements()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
    }
  public void ShowRewardeAd()
   {
   if (Advertisement.IsReady("rewardedVideo"))
   {
         // The ads library calls HandleShowResult when the video ends; without this callback no
         // reward path runs.
         var options = new ShowOptions { resultCallback = HandleShowResult };
         Advertisement.Show("rewardedVideo", options);
     }
  }


  private void HandleShowResult(ShowResult result)
  {
      switch (result)
      {
          case ShowResult.Failed:
              Debug.Log("AD Failed");
              break;
          case ShowResult.Skipped:
              Debug.Log("AD Skipped");
              break;
          case ShowResult.Finished:
              Debug.Log("AD Finished");
              List<Award_item> awardList = new List<Award_item>();

              Award_item coins = new Award_item();
              coins.item_id = 1;
              coins.num = 500;
              awardList.Add(coins);

              foreach (var item in awardList)
              {
                  Singleton<Game>.Instance.PlayerData.SetItem(item.item_id, item.num);
             }


             UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
              MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", awardList));

              Singleton<Game>.Instance.PlayerData.AdsNum++;
              MessageCenter.SendMessage("UI", new KeyValuesUpdate("Ads", 0));
               
              break;
      }
  }
}
