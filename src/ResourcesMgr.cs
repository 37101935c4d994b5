/*
 * Loads assets from Resources by path and can cache them in a hashtable keyed by path. LoadAsset
 * hands out GameObject clones, so loaded prefabs are not modified. GetInstance creates the manager
 * on a new object on first use, and Awake builds the cache that LoadResource needs.
 */
using System.Collections;
using UnityEngine;

public partial class ResourcesMgr : MonoBehaviour {
    private static ResourcesMgr _Instance;
    /// <summary>
    /// Resources文件夹中已经加载到内存的资源缓存
    /// </summary>
    Hashtable ht;

    /// <summary>
    /// 该方法获取资源管理器类
    /// </summary>
    /// <returns></returns>
    public static ResourcesMgr GetInstance()
    {
        if (null == _Instance)
        {
            ResourcesMgr resourceMgr = new GameObject("_ResourceMgr").AddComponent<ResourcesMgr>();
            _Instance = resourceMgr;
        }

        return _Instance;
    }

    /// <summary>
    /// Awake被调用时,，先于Start
    /// </summary>
    void Awake()
    {
        ht = new Hashtable();
    }


    /// <summary>
    /// 加载资源,用来实例化资源在场景中
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="isCatch">是否缓存进资源池中</param>
    /// <returns></returns>
    public GameObject LoadAsset(string path, bool isCatch)
    {
        GameObject go = this.LoadResource<GameObject>(path, isCatch);

        //示例化克隆资源，因为不希望修改资源内容
        GameObject goClone = GameObject.Instantiate(go);
        if (goClone == null)
        {
            Debug.LogError(this.GetType() + "/LoadAsset()/克隆资源不成功，请检查。 path=" + path);
        }
        return goClone; //返回克隆资源
    }

    /// <summary>
    /// 加载资源,可选缓存
    /// </summary>
    public T LoadResource<T>(string path, bool isCatch) where T : UnityEngine.Object
    {
        // A cached path returns its object even when isCatch is false on this call; the as cast
        // yields null if the cached object is of another type.
        if (ht.Contains(path))
        {
            return ht[path] as T;
        }
        T TResource = Resources.Load<T>(path);
        // A null result is logged and not cached, so each later call for that path tries to load
        // it again.
        if (TResource == null)
        {
            Debug.LogError(GetType() + "/LoadResource()/资源加载失败，请检查。 path=" + path);
        }
        else if (isCatch)
        {
            ht.Add(path, TResource);
        }
        return TResource;
    }
}
