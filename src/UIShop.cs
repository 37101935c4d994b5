/*
 * A pop-up coin shop. It has six purchase callbacks, each tied to a gold amount, and an ads entry
 * that is shown or hidden from PlayerData.AdsNum and from whether a rewarded video is ready. Each
 * purchase credits coins through PlayerData.SetItem, opens the award form, and broadcasts the
 * award list on the "UI" channel. The ads entry is refreshed on enable and whenever a "UI" message
 * with key "Ads" arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UIShop : BaseUIForm {
	public Transform Ads;
    public Text AdsNum;
    /// <summary>
    /// Coin amounts for purchase indexes 0 to 5, in the order of PurchaseCompleteGold01 to 06.
    /// </summary>
    int[] golds = new int[] { 5000, 15000, 35000, 80000, 250000, 650000 };

    void Awake()
    {
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
		Tools.AllBulitText (this.gameObject, null);

		RigisterButtonObjectEvent ("btn_Closed", p => 
			{	
                UIManager.GetInstanes().CloseUIForms("UIShop");
                Singleton<Game>.Instance.Audio.PlaySound("button");
            });
            // Other code sends key "Ads" on the "UI" channel to make this form recheck the ads
            // entry.
            MessageCenter.AddMsgListener("UI", p =>
            {
                if (p.Key=="Ads")
                {
                    UpdataAds();
                }
            });
    }
    //購買完成
    public void PurchaseCompleteGold01(Product id)
    {
        AwardGold(0);
    }
    public void PurchaseCompleteGold02(Product id)
    {
        AwardGold(1);
    }
    public void PurchaseCompleteGold03(Product id)
    {
        AwardGold(2);
    }
    public void PurchaseCompleteGold04(Product id)
    {
        AwardGold(3);
    }
    public void PurchaseCompleteGold05(Product id)
    {
        AwardGold(4);
    }
    public void PurchaseCompleteGold06(Product id)
    {
        AwardGold(5);
    }
    public void PurchaseFailed(Product id) 
	{
	}
    void OnEnable()
    {
        //判断广告
        UpdataAds();
    }

    /// <summary>
    /// Builds a one-entry award with item_id 1, which SetItem adds to Coins. Example: AwardGold(2)
    /// adds 35000 coins. The same list is sent with key "LevelAward" for the award form to show.
    /// </summary>
    void AwardGold(int id)
    {
        List<Award_item> AwardList = new List<Award_item>();
        Award_item item = new Award_item();
        item.item_id = 1;
        item.num = golds[id];
        AwardList.Add(item);
        //发放金币
        foreach (var _item in AwardList)
        {
            Singleton<Game>.Instance.PlayerData.SetItem(_item.item_id, _item.num);
        }
		UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
		MessageCenter.SendMessage("UI",new KeyValuesUpdate("LevelAward",AwardList));
    }
	void UpdataAds()
	{
		// The label shows the views left out of 3: AdsNum 1 shows "2".
		AdsNum.text = (3-Singleton<Game>.Instance.PlayerData.AdsNum).ToString();
		this.Ads.gameObject.SetActive (false);
		// Stays hidden once 3 views are used, or after the first view while no rewarded video is
		// ready. With AdsNum at 0 the entry is shown whether or not a video is ready.
		if(Singleton<Game>.Instance.PlayerData.AdsNum >= 3)
		{
			return;
		}
		else if(Singleton<Game>.Instance.PlayerData.AdsNum > 0 && !Advertisement.IsReady("rewardedVideo"))
		{
			return;
		}
		this.Ads.gameObject.SetActive (true);
	}

}
