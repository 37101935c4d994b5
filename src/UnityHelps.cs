using UnityEngine;

/// <summary>
/// 通用工具类
/// </summary>
public class UnityHelps : MonoBehaviour {
    /// <summary>
    /// 寻找子物体
    /// </summary>
    /// <param name="goParent"></param>
    /// <param name="chiildName"></param>
    /// <returns></returns>
    public static Transform FindTheChild(GameObject goParent, string chiildName) {
        // Checks direct children first, then searches each child's subtree depth-first in order.
        // Returns the first match, or null.
        Transform searchTrans = goParent.transform.Find(chiildName);
        if (null == searchTrans) {
            foreach (Transform trans in goParent.transform) {
                searchTrans = FindTheChild(trans.gameObject, chiildName);
                if (null != searchTrans) {
                    return searchTrans;
                }
            }
        }
        return searchTrans;
    }

    /// <summary>
    /// 查找子对象组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="goParent"></param>
    /// <param name="ChildName"></param>
    /// <returns></returns>
    public static T GetTheChildScripts<T>(GameObject goParent, string ChildName) {
        Transform searchTrans = FindTheChild(goParent, ChildName);
        if (null != searchTrans) {
            // If the child exists but has no T, the result is whatever GetComponent returns.
            return searchTrans.gameObject.GetComponent<T>();
        }
        // No child with that name gives default(T).
        return default(T);
    }

    /// <summary>
    /// 添加子对象组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="goParent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static T AddChildComponent<T>(GameObject goParent, string childName) where T : Component {
        Transform trans = FindTheChild(goParent, childName);
        if (null != trans) {
            // Every existing T on the child is removed so that the returned component is a fresh
            // one. They are destroyed at once, so a T that allows only one instance can be added
            // again.
            T[] ts = trans.GetComponents<T>();
            for (int i = 0; i < ts.Length; i++) {
                if (null != ts[i]) {
                    GameObject.DestroyImmediate(ts[i]);
                }
            }

            return trans.gameObject.AddComponent<T>();
        }
        // Returns null when no child has that name.
        return null;
    }


    /// <summary>
    /// 为子对象添加父对象
    /// </summary>
    /// <param name="Parent"></param>
    /// <param name="child"></param>
    public static void AddChildToParent(Transform Parent, Transform child) {
        // Passing false keeps local values. The reset that follows puts the child at the parent's
        // origin with unit scale and no rotation.
        child.SetParent(Parent, false);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
        child.localEulerAngles = Vector3.zero;
    }
}
