/*
 * Debug overlay that measures frames per second and counts the vertices and triangles of the
 * shared meshes on every MeshFilter in the loaded scene. Update counts frames. Once more than
 * f_UpdateInterval seconds of real time have passed, it turns the count into an average rate,
 * restarts the window and recounts the meshes. OnGUI draws the latest values on each GUI pass.
 */
using UnityEngine;

public class GlobalTool : MonoBehaviour
{

    private float f_LastInterval;
    private int i_Frames = 0;
    private float f_FPS;

    public float f_UpdateInterval = 0.5f;

    public static int verts = 0;
    public static int tris = 0;


    /////////////////////////////////////////
    private static GlobalTool _Instance;
    /// <summary>
    /// 全局静态通用属性
    /// </summary>
    public static GlobalTool Instance {
        get {
            if (_Instance == null) {
                _Instance = new GameObject("GlobalTool").AddComponent<GlobalTool>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    void Awake() {
        // Requests 45 frames per second from the engine.
        Application.targetFrameRate = 45;
    }

    void Start() {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
    }

    //总的顶点，总的三角形计数方法
    void GetObjectStats() {
        // Totals are reset first because the per-object overload only adds to them.
        verts = 0;
        tris = 0;
        GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in obj) {
            GetObjectStats(go);
        }
    }
    //单个物体的顶点，三角形计数方法
    void GetObjectStats(GameObject obj) {
        Component[] filters = obj.GetComponents(typeof(MeshFilter));
        foreach (MeshFilter f in filters) {
            // A triangle index list holds three indices per triangle, so 36 indices count as 12
            // triangles.
            tris += f.sharedMesh.triangles.Length / 3;
            verts += f.sharedMesh.vertexCount;
        }
    }

    /// <summary>
    /// 测试调试信息
    /// </summary>
    private void OnGUI() {
        GUI.skin.label.normal.textColor = new Color(255, 255, 255, 1.0f);
        GUI.Label(new Rect(0, 0 + 13, 200, 200), "FPS:" + f_FPS.ToString("f2"));
        GUILayout.Label(verts.ToString("Verts: #,##0"));
        GUILayout.Label(tris.ToString("Tris: #,##0"));
    }

    // Update is called once per frame
    private void Update() {
        i_Frames++;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval) {
            // Example: 25 frames over 0.52 seconds gives about 48.08 FPS.
            f_FPS = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
            GetObjectStats();
        }
    }
}
