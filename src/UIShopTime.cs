/*
 * A fixed form offering one of three timed bundles, chosen by PlayerData.Libao. A value of 1 to 3
 * selects both the texts and the single button shown, and 0 shows no offer. Update shows a
 * countdown to five hours after PlayerData.LibaoTime. A completed purchase broadcasts on the
 * "Libao" channel, credits the bundle from Tools.GetAward_item, and sets Libao back to 0, so the
 * offer stays hidden the next time the form is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIShopTime : BaseUIForm {
	/// <summary>
	/// The arrays are indexed by Libao-1 and hold display values only. The items actually granted
	/// come from Tools.GetAward_item.
	/// </summary>
	int[] golds = new int[] { 15000, 35000, 80000};
	int[] itemcards=new int[]{10,20,30};
	int[] undos=new int[]{2,2,3};
	int[] wildcards=new int[]{2,2,3};
	public Text Textgolds, Textitemcards,Textundos,Textwildcards,time;
	public Transform btn1,btn2,btn3;
	void Awake()
    {
		CurrentUIType.UIForms_Type = UIFormType.Fixed;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
		Tools.AllBulitText (this.gameObject, null);
		RigisterButtonObjectEvent ("btn_Closed", p => 
			{	
                UIManager.GetInstanes().CloseUIForms("UIShopTime");
                Singleton<Game>.Instance.Audio.PlaySound("button");
            });
    }

	void OnEnable()
	{
		int libao=Singleton<Game>.Instance.PlayerData.Libao;
		
		btn1.gameObject.SetActive (false);
		btn2.gameObject.SetActive (false);
		btn3.gameObject.SetActive (false);
		
		// Libao 0 means no current offer: every button stays hidden and the texts are left
		// unchanged.
		if (libao==0)
			return;
		Textgolds.text = golds[libao-1].ToString();
		Textitemcards.text = itemcards[libao-1].ToString();
		Textundos.text = undos[libao-1].ToString();
		Textwildcards.text = wildcards[libao-1].ToString();
		
		if (libao==1)
			btn1.gameObject.SetActive (true);
		if (libao==2)
			btn2.gameObject.SetActive (true);
		if (libao==3)
			btn3.gameObject.SetActive (true);
	}
	
	void Update()
	{
		 // The offer ends five hours after the stored LibaoTime. The text is refreshed each frame
		 // as unpadded hours, minutes and seconds, such as "4:5:9". The check reads only the
		 // seconds component of the span.
		 DateTime endtime  = Convert.ToDateTime (Singleton<Game> .Instance.PlayerData.LibaoTime);// 获取一个时间
		DateTime now = DateTime.Now;//获取另外一个时间
		endtime = endtime.AddHours (5);
		TimeSpan left = (endtime.Subtract(now));
		if(left.Seconds>=0)
			time.text = left.Hours+":"+left.Minutes+":"+left.Seconds;
	}
	
	//購買完成
	public void PurchaseCompleteGold01(Product id)
	{
		Debug.Log (1);
		// Sends the bundle index on the "Libao" channel before the reward is granted and before
		// Libao is cleared.
		MessageCenter.SendMessage("Libao",new KeyValuesUpdate("PurchaseComplete",0));
		AwardGold(0);
		Singleton<Game>.Instance.PlayerData.Libao=0;
	}
	public void PurchaseCompleteGold02(Product id)
	{
		Debug.Log (2);
		MessageCenter.SendMessage("Libao",new KeyValuesUpdate("PurchaseComplete",1));
		AwardGold(1);
		Singleton<Game>.Instance.PlayerData.Libao=0;
	}
	public void PurchaseCompleteGold03(Product id)
	{
		Debug.Log (3);
		MessageCenter.SendMessage("Libao",new KeyValuesUpdate("PurchaseComplete",2));
		AwardGold(2);
		Singleton<Game>.Instance.PlayerData.Libao=0;
	}
	public void PurchaseFailed(Product id) 
	{
	}
	
	void AwardGold(int id)
	{
		
		// Bundle index 0 to 2 selects award table entry 50000 to 50002. Each entry is credited
		// through SetItem, then the list is shown by the award form.
		List<Award_item> AwardList = Tools.GetAward_item(50000+id);
		//发放奖励
		foreach (var _item in AwardList)
		{
			Singleton<Game>.Instance.PlayerData.SetItem(_item.item_id, _item.num);
		}
		UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
		MessageCenter.SendMessage("UI",new KeyValuesUpdate("LevelAward",AwardList));
		
	}
}
