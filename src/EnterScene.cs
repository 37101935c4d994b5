/*
 * Subscribes to the "Scene" message channel and, on each "EnterScene" message, opens the UI forms
 * and background music for the build index the message carries. For indices 1 to 3 it then
 * measures the canvas scale into Game.UIRectPos.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
public class EnterScene : Singleton<EnterScene>
{
    void Start()
    {
        iniEnterScene();
    }
    //初始化监听接收消息场景
    public void iniEnterScene()
    {
        // Game.OnSceneLoaded sends the loaded scene's build index as Values, so case 1 is build
        // index 1 (logon), 2 the main city and 3 a level. "ExitScene" messages on the same channel
        // fail the key check and are ignored.
        MessageCenter.AddMsgListener("Scene", delegate (KeyValuesUpdate p) {
            if (p.Key.Equals("EnterScene")) {
                switch ((int)p.Values)
                {
                    case 1:
                        //打开主视图
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILogon);
                        iniuipos();
                        Singleton<Game>.Instance.Audio.PlayMusic("back_01");
                        break;
                    case 2:
                        //打开主菜单
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity);
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UIMainCity_UI);
                        iniuipos();
                        Singleton<Game>.Instance.Audio.PlayMusic("back_01");
                        break;
                    case 3:
                        //进入游戏
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Map);
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel);
                        UIManager.GetInstanes().ShowUIForms(Const.UI_UILevel_Tile);
                        Singleton<Game>.Instance.Audio.PlayMusic("back_02");
                        iniuipos();
                        break;
                    case 4:
                        //进入结算
                        break;
                    default:
                        break;
                }
            }
        });
    }
    void iniuipos()
    {
        Transform canvas = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS).transform;
        Transform scriptNode = UnityHelps.FindTheChild(canvas.gameObject, Const.SYS_NODE_Sciript);
        float localX = scriptNode.gameObject.GetComponent<RectTransform>().localPosition.x;
        float worldX=scriptNode.transform.position.x;
        // Stores the world-per-local x scale, for example world x 1.2 at local x 1080 gives about
        // 0.00111. A local x of 0 makes the float division give infinity or NaN rather than throw.
        Singleton<Game>.Instance.UIRectPos=worldX/localX;
    }
}
