/*
 * Drives the level-select map. It unlocks level buttons up to the player's MaxLevel, marks earned
 * stars and gold boxes, places a marker over each level whose award is unclaimed, and moves a
 * selection frame to the chosen level. Clicking a level stores it as Game.SeletLevel, then either
 * grants its unclaimed award or opens the "UIMainCity_Selet" form. On Start, a fresh score
 * animates the selected level's stars, and a newly reached level makes the frame slide to it; a
 * coroutine then opens the selection form, and the award if any, after a delay. While that
 * automatic move runs, SeletLock makes the click handler return early until a coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class UIMainCity:BaseUIForm
{
    /// <summary>
    /// Each child must be named "Level_&lt;n&gt;", because the number after the underscore is
    /// parsed as the level index.
    /// </summary>
    public Transform levelList;//关卡用的存放点
    /// <summary>
    /// Selection frame placed over the chosen level button.
    /// </summary>
    public Transform SeletLevel;
    /// <summary>
    /// True from Autonextlevel until its coroutine opens the selection form; clicks are ignored
    /// meanwhile.
    /// </summary>
    private bool SeletLock;
    /// <summary>
    /// Seconds Autonextlevel waits before opening the selection form; it starts at 1 and becomes 2
    /// when Start plays the star animation.
    /// </summary>
    private float _playtime=1;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);
        RigisterAllButton("Level", (p) =>
        {
            // Clicks on buttons that levelbtntype made non-interactable are dropped here.
            if(!p.GetComponent<Button>().interactable)
            {
                return;
            }
            if (SeletLock == true)
            {
                return;
            }
            // A button named "Level_12" yields 12; a name without an underscore throws.
            int levelindex = int.Parse(p.name.Split('_')[1]);
            Singleton<Game>.Instance.SeletLevel = levelindex;
            // The award is granted only if the level table gives a nonzero award id and the player
            // has not claimed it; AwardLevel marks it claimed, so later clicks open the selection
            // form instead, and Awardicon removes that level's marker.
            if (Singleton<Game>.Instance.PlayerData.GetLevelAward(levelindex) == false && Singleton<Game>.Instance.StaticData.Data_level[levelindex].level_Award != 0)
            {
                AwardLevel(levelindex);
                Awardicon();
            }
            else
            {
                UIManager.GetInstanes().ShowUIForms("UIMainCity_Selet");
            }
            // The frame moves in both branches.
            SeletAnim(levelindex);
        });
        MessageCenter.AddMsgListener("UI", (p) =>
        {
            if (p.Key == "ShowAwardicon")
            {
                Awardicon();
            }
        });      
    }
    void Start()
    {
        levelbtntype();
        Awardicon();
        //滚动条状态
        Scrollbar bar = gameObject.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        // Maps the selected level into the 0..1 range; SeletLevel 11 with LastLevel 40 gives 10/40
        // = 0.25.
        bar.value = (Singleton<Game>.Instance.SeletLevel-1) * 1f / Singleton<Game>.Instance.LastLevel;
        // Each earned star drops in from 100 units above while scaling down from 20 with a bounce,
        // later stars taking longer (0.3, 0.35, 0.4 s).
        if (Singleton<Game>.Instance.NewScore==true)
        {
            //星星级数
            Transform openlevel = UnityHelps.FindTheChild(levelList.gameObject,"Level_"+Singleton<Game>.Instance.SeletLevel);
            Transform star01 = openlevel.Find("start01");
            Transform star02 = openlevel.Find("start02");
            Transform star03 = openlevel.Find("start03");
            int level = Singleton<Game>.Instance.PlayerData.GetLevelStar(Singleton<Game>.Instance.SeletLevel);
            if (level >= 1)
            {
                Hashtable args1 = new Hashtable();
                args1.Add("x",20f);
                args1.Add("y",20f);
                args1.Add("time",0.3f);
                args1.Add("easeType", iTween.EaseType.easeOutBounce);
                
                iTween.ScaleFrom(star01.gameObject,args1);
                iTween.MoveFrom(star01.gameObject, new Vector3(star01.localPosition.x, star01.localPosition.y + 100, 0), 0.3f);
            }
            if (level >= 2)
            {
                Hashtable args2 = new Hashtable();
                args2.Add("x", 20f);
                args2.Add("y", 20f);
                args2.Add("time", 0.35f);
                args2.Add("easeType", iTween.EaseType.easeOutBounce);

                iTween.ScaleFrom(star02.gameObject, args2);
                iTween.MoveFrom(star02.gameObject, new Vector3(star02.localPosition.x, star02.localPosition.y + 100, 0), 0.35f);
            }
            if (level >= 3)
            {

                Hashtable args3 = new Hashtable();
                args3.Add("x", 20f);
                args3.Add("y", 20f);
                args3.Add("time", 0.4f);
                args3.Add("easeType", iTween.EaseType.easeOutBounce);

                iTween.ScaleFrom(star03.gameObject, args3);
                iTween.MoveFrom(star03.gameObject, new Vector3(star03.localPosition.x, star03.localPosition.y + 100, 0), 0.4f);
            }
            // Cleared so the animation plays once; the longer _playtime delays the automatic move
            // below.
            Singleton<Game>.Instance.NewScore = false;
            _playtime++;
        }
        // Advances only when the selected level sits just below MaxLevel and NewLevel is set:
        // SeletLevel 5 with MaxLevel 6 becomes 6, and the frame slides from Level_5 to Level_6.
        if (Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel - 1 && Singleton<Game>.Instance.NewLevel == true)
        {
            Singleton<Game>.Instance.SeletLevel++;
            Autonextlevel(Singleton<Game>.Instance.SeletLevel);
        }
    }

    /// <summary>
    /// 移动到全新的关卡
    /// </summary>
    void Autonextlevel(int newlevel)
    {
        // Blocks clicks until the coroutine started below finishes.
        SeletLock = true;
        string currentlevel = "Level_" + (newlevel-1);
        Transform currenttransform=levelList.Find(currentlevel);
        // Snapped to the previous level first, so the one-second iTween move starts from there.
        SeletLevel.gameObject.transform.position = currenttransform.position;

        string nextLevel = "Level_" + newlevel;
        Transform nextTransform = levelList.Find(nextLevel);
        iTween.MoveTo(SeletLevel.gameObject,new Vector3(nextTransform.position.x,nextTransform.position.y,0f),1.0f);
        // Award id 0 or an already claimed award only opens the selection form; otherwise the
        // award is granted after the form opens.
        if (Singleton<Game>.Instance.StaticData.Data_level[newlevel].level_Award == 0 || Singleton<Game>.Instance.PlayerData.GetLevelAward(newlevel))
        {
            StartCoroutine(YieldSeletLevel(_playtime));
        }
        else
        {
            StartCoroutine(YieldLevelAward(newlevel, _playtime));
        }

    }

    /// <summary>
    /// 选择关卡后将选择框移动过去
    /// </summary>
    void SeletAnim(int levelIndex)
    {
        string name = "Level_" + levelIndex;
        Transform levelButton = levelList.Find(name);
        // Snaps without animation, unlike Autonextlevel.
        SeletLevel.localPosition = levelButton.localPosition;
    }

    /// <summary>
    /// 根据可开启的关卡显示相应icon
    /// </summary>
    void levelbtntype()
    {
        // Levels up to and including MaxLevel are unlocked; MaxLevel 6 unlocks Level_1 to Level_6
        // and hides the stars on the rest.
        int PlayerLevel=Singleton<Game>.Instance.PlayerData.MaxLevel;
        foreach (Transform child in levelList)
        {
            int ChildLevel = int.Parse(child.name.Split('_')[1]);
            if(ChildLevel<=PlayerLevel)
            {
                //开放的关卡
                //显示星级
                child.GetComponent<Button>().interactable = true;
                // All three star images are shown for an unlocked level; the first StarLevel of
                // them get the item_7 sprite, and the others keep the prefab sprite.
                int StarLevel=Singleton<Game>.Instance.PlayerData.GetLevelStar(ChildLevel);
                UnityHelps.FindTheChild(child.gameObject,"start01").GetComponent<Image>().enabled = true;
                UnityHelps.FindTheChild(child.gameObject, "start02").GetComponent<Image>().enabled = true;
                UnityHelps.FindTheChild(child.gameObject, "start03").GetComponent<Image>().enabled = true;

                if(StarLevel>=1)
                {
                    UnityHelps.FindTheChild(child.gameObject, "start01").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if (StarLevel >= 2)
                {
                    UnityHelps.FindTheChild(child.gameObject,"start02").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if (StarLevel >= 3)
                {
                    UnityHelps.FindTheChild(child.gameObject, "start03").GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                // The gold image is only turned on here, never off.
                if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBox(ChildLevel))
                {
                    UnityHelps.FindTheChild(child.gameObject, "gold").GetComponent<Image>().enabled = true;
                }
            }
            else
            {
                //关卡暂未开放
                child.GetComponent<Button>().interactable = false;
                UnityHelps.FindTheChild(child.gameObject, "start01").GetComponent<Image>().enabled = false;
                UnityHelps.FindTheChild(child.gameObject, "start02").GetComponent<Image>().enabled = false;
                UnityHelps.FindTheChild(child.gameObject, "start03").GetComponent<Image>().enabled = false;
            }
            // The frame is placed on the selected level during the same pass.
            if(Singleton<Game>.Instance.SeletLevel==ChildLevel)
            {
                SeletAnim(Singleton<Game>.Instance.SeletLevel);
            }
        }
    }
    /// <summary>
    /// 显示出各级数对应的奖励
    /// </summary>
    void Awardicon()
    {
        Transform canvas = GameObject.FindGameObjectWithTag("TagCanvas").transform;
        Transform awardList = UnityHelps.FindTheChild(canvas.gameObject, "AwardList");

        // Old markers are removed before rebuilding, because this runs on Start and on every
        // "ShowAwardicon" message.
        foreach (Transform child in awardList)
        {
            if (child == null)
            {
                break;
            }
            Destroy(child.gameObject);
        }

        // One marker per level with a nonzero award id that is not yet claimed.
        foreach (int id in Singleton<Game>.Instance.StaticData.Data_level.Keys)
        {
            if (Singleton<Game>.Instance.StaticData.Data_level[id].level_Award == 0)
            {
                continue;
            }
            if (Singleton<Game>.Instance.PlayerData.GetLevelAward(id))
            {
                continue;
            }
          
            GameObject awardpl = ResourcesMgr.GetInstance().LoadAsset("Animation/ObjAnim/Award", false);
            int awardId = Singleton<Game>.Instance.StaticData.Data_level[id].level_Award;
            string awardIcon = "Atlas/Item/item_" + Singleton<Game>.Instance.StaticData.Data_Award[awardId].icon;
            awardpl.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<GameObject>(awardIcon).GetComponent<SpriteRenderer>().sprite;
            awardpl.transform.SetParent(awardList, false);

            int sLevel=id;
            // Levels above Const.TipLevelNum reuse a lower button; with TipLevelNum 20, level 23's
            // marker sits on Level_3.
            if(id>Const.TipLevelNum)
            {
                sLevel = id - Const.TipLevelNum;
            }
            string levelname = "Level_" + sLevel;
            Transform level = UnityHelps.FindTheChild(gameObject, levelname);
            awardpl.transform.localPosition = level.localPosition;

        }
    }
    /// <summary>
    /// 点击有奖励的关卡
    /// </summary>
    IEnumerator YieldLevelAward(int newlevel,float time)
    {
        // Opens the selection form after the delay, then grants the award on top of it 0.2 s later
        // before releasing the lock.
        yield return new WaitForSeconds(time);
        UIManager.GetInstanes().ShowUIForms("UIMainCity_Selet");
        yield return new WaitForSeconds(0.2f);
        AwardLevel(newlevel);
        SeletLock = false;
        yield return null;
    }
    /// <summary>
    /// 点击无奖励的关卡
    /// </summary>
    IEnumerator YieldSeletLevel(float time)
    {
        // Same delay as the award path, but only the form is opened.
        yield return new WaitForSeconds(time);
        UIManager.GetInstanes().ShowUIForms("UIMainCity_Selet");
        SeletLock = false;
        yield return null;
    }
    /// <summary>
    /// 存储并呈现通关奖励
    /// </summary>
    void AwardLevel(int level)
    {
        // Follows the level's award id into Data_Award and passes that row's id to
        // Tools.GetAward_item for the item list.
        int awardItemId = Singleton<Game>.Instance.StaticData.Data_Award[Singleton<Game>.Instance.StaticData.Data_level[level].level_Award].id;
        List<Award_item> data_award = Tools.GetAward_item(awardItemId);
        // Marked claimed before the items are added, so the click handler and Awardicon skip this
        // level from now on.
        Singleton<Game>.Instance.PlayerData.SetLevelAward(level);
        foreach (Award_item item in data_award)
        {
            Singleton<Game>.Instance.PlayerData.SetItem(item.item_id, item.num);
        }

        // Opened before the message is sent, because the award form's OnEnable clears old items
        // and its "LevelAward" listener then adds these.
        UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", data_award));      
    }
}
