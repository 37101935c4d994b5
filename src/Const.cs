/*
 * Compile-time settings shared across the game: hand and card layout sizes, box-award ids with
 * their draw chances, UI form names passed to UIManager.ShowUIForms, the canvas tag and node
 * names, and resource path prefixes. Every member is a const, so its value is baked into the
 * calling code at compile time and changing one needs a rebuild of its users.
 */
using UnityEngine;

public class Const  {

    public const int int_Handpos_x = -70;
    public const int int_Handpos_y = -350;
    public const int int_HandWight = 40;
    public const int int_CardWight = 120;
    public const int int_CardHight = 180;
    public const int int_SunLockArea = 250;
    public const int int_LastHandpos_x = 70;
    public const int int_LastHandpos_y = -350;
    public const int int_LightPower_x = -350;
    public const int int_HandScore = 200;
    public const int int_LightPowerMax = 7;
    /// <summary>
    /// The three box-award ids are consecutive, and the matching float_BoxRand values below add up
    /// to 0.4 + 0.5 + 0.1 = 1.0.
    /// </summary>
    public const int int_BoxAward_S = 90000;
    public const int int_BoxAward_M = 90001;
    public const int int_BoxAward_L = 90002;
    public const float float_BoxRand_S = 0.4f;
    public const float float_BoxRand_M = 0.5f;
    public const float float_BoxRand_L = 0.1f;
    //UIFormPath
    public const string UI_UILogon = "UILogon";
    public const string UI_UIMainCity = "UIMainCity";
    public const string UI_UIMainCity_UI = "UIMainCity_UI";
    public const string UI_UIMainCity_Selet = "UIMainCity_Selet";
    public const string UI_UIMainCity_Award = "UIMainCity_Award";
    public const string UI_UIMainCity_Achieve = "UIMainCity_Achieve";
    public const string UI_UISetting = "UISetting";
    public const string UI_UIShop = "UIShop";
    public const string UI_UIShopTime = "UIShopTime";
    public const string UI_UILevel = "UILevel";
    public const string UI_UILevel_Map = "UILevel_Map";
    public const string UI_UILevel_Buy = "UILevel_Buy";
    public const string UI_UILevel_End = "UILevel_End";
    public const string UI_UILevel_Lose = "UILevel_Lose";
    public const string UI_UILevel_Item = "UILevel_Item";
    public const string UI_UILevel_Item_Buy = "UILevel_Item_Buy";
    public const string UI_UILevel_Undo_Buy = "UILevel_Undo_Buy";
    public const string UI_UILevel_Box_Award = "UILevel_Box_Award";
    public const string UI_UILevel_Tile = "UILevel_Tile";
    //系统参数
    public const string SYS_TAG_CANVAS = "TagCanvas";
    public const string SYS_TAG_CameraUI = "TagUICamera";
    //存储路径
    public const string PATH_CANVAS = "Canvas";
    public const string PATH_Card = "Card";
    public const string PATH_FORM = "Config/UIForm/UIFormsConfigInfo";
    public const string PATH_LoadPlayData = "Config/Player/PlayData";
    public const string PATH_SavePlayData = "/Resources/Config/Player/PlayData.json";
    public const string PATH_Data = "Config/Data/";
    public const string PATH_LevelPath = "LevelPrefab/Card_";
    //系统节点名称
    public const string SYS_NODE_Normal = "Normal";
    public const string SYS_NODE_Fixed = "Fixed";
    public const string SYS_NODE_PopUP = "PopUP";
    /// <summary>
    /// EnterScene.iniuipos measures this child of the canvas, so the spelling must match the scene
    /// hierarchy exactly.
    /// </summary>
    public const string SYS_NODE_Sciript = "Sciript_Mgr";
    public const string SYS_NODE_MarkUI = "UIMark";
    public const string SYS_NODE_Level = "Level";
    public const string SYS_NODE_Effect = "Effect";
    //资源
    public const string Card_right = "Atlas/Card/30";
    /// <summary>
    /// Card_left ends in a slash, so a name must be appended to it, while Card_right is already a
    /// complete path.
    /// </summary>
    public const string Card_left = "Atlas/Card/";
    public const string LEVEL_BG = "Art/Map/";
    public const string Effects_AE = "Art/AE/";

	//提示级数
	public const int TipLevelNum = 9000;

}
