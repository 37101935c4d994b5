/*
 * Spawns an effect prefab under the canvas's "Effect" node, tweens it from start toward end over
 * time seconds, and destroys it after the same time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectsAE
{
    public void Play(string Path, Vector3 start, float time, Vector3 end,float power =1)
    {
        Transform canvas = GameObject.FindGameObjectWithTag("TagCanvas").transform;

        Transform effect = UnityHelps.FindTheChild(canvas.gameObject, "Effect");
        

        GameObject go = ResourcesMgr.GetInstance().LoadAsset(Path, false);
        go.transform.SetParent(effect, false);
        go.transform.localPosition = start;
        iTween.MoveTo(go, end*Singleton<Game>.Instance.UIRectPos, time);

        // Clearing the trail drops any segment recorded before the object was moved to start.
        TrailRenderer trail = go.GetComponent<TrailRenderer>();
        if (trail != null)
        {
            trail.Clear();
        }
        Object.Destroy(go, time);
    }
}
