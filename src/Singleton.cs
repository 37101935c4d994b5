using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component {
    /// <summary>
    /// 单例对象
    /// </summary>
    /// <typeparam name="T">管理者类</typeparam>
    private static T _Instance;

    /// <summary>
    /// 调用外部类方法
    /// 返回静态单例类成员
    /// </summary>
    public static T Instance {
        get {
            //判断是否为空 如为空 搜索场景中需要用到为 静态单例类的对象 让单例类指向他 
            if (_Instance == null) {
                // An existing instance in the scene is preferred. A new GameObject is created only
                // when none is found.
                _Instance = FindObjectOfType(typeof(T)) as T;
                //假如 场景中没有需要用到 单例类的对象
                if (_Instance == null) {
                    GameObject obj = new GameObject();
                    _Instance = obj.AddComponent(typeof(T)) as T;
                }
            }
            //否则返回 静态单例类_Instance 的对象
            return _Instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Awake() {
        // The first instance survives scene loads. A duplicate's whole GameObject is destroyed at
        // the end of the frame, so code in an override after base.Awake still runs on it.
        DontDestroyOnLoad(this.gameObject);
        if (_Instance == null)
            _Instance = this as T;
        else
            Destroy(gameObject);//假如_Instance 存在为2了 把第二个删除掉
    }
}
