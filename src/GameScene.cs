/*
 * Keeps a road of pooled SceneObject segments ahead of the camera. InitScene registers the
 * segments with the pool on the first call and places two of them. After that, UpdateGround adds
 * one more segment whenever the camera passes the older live one, and GetScene disposes that older
 * one. sceneIdx and sceneLoop decide how many times in a row one segment type repeats.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    private int sceneIdx;
    /// <summary>
    /// Counts how many more new segments reuse sceneIdx before a fresh random pick.
    /// </summary>
    private int sceneLoop;
    public const int P_SCENE = 400;

    static GameScene _instance;

    public float roadHalfSize;
    public float warnningLine;

    public int minSceneLoop;
    public int maxSceneLoop;
    public int maxSceneNum;
    public float cameraWithSceneDis;

    public SceneObject[] scenes;

    private SceneObject activeScene;

    private Transform mainCameraTrans;

    private SceneObject lastScene;

    private bool isFirstLoad = true;

    public static GameScene Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameScene)) as GameScene;
            }

            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void InitScene()
    {
        if (isFirstLoad)
        {
            isFirstLoad = false;
            // Init is what puts each segment into the pool, so this has to run before the first
            // GetScene.
            foreach (var scene in scenes)
            {
                if (scene == null)
                {
                    Debug.LogError("secens away hadn't intialized");
                    continue;
                }

                scene.Init();
            }

            // Npc cars are built only once; later restarts only reset them.
            NpcCarManager.Instance.CreateNpcCar();
        }
        NpcCarManager.Instance.ResetNpcCar();
        foreach (var scene in scenes)
        {
            if (scene != null)
                scene.Reset();
        }
        mainCameraTrans = Camera.main.transform;
        // The first segment keeps its pooled position and the second is placed right after it.
        // From here on lastScene is non-null, which UpdateGround relies on.
        GetScene();

        // 创建第二个
        GetScene();
    }

    /// <summary>
    /// 加载游戏物体
    /// </summary>
    /// <param name="name">物体名字（包含路径）</param>
    public static GameObject LoadGameObject(string name)
    {
        // A wrong path loads nothing; it is reported by the error below.
        Object res = Resources.Load(name);
        GameObject go = res == null ? null : Instantiate(res) as GameObject;
        if (go == null)
            Debug.LogError("The gameObject " + name + " doesn't exist in the Resource fold, please check the resource.");
        return go;
    }

    private void GetScene()
    {
        // Example: minSceneLoop 2 and maxSceneLoop 4 give a count of 2 or 3, since the int
        // Random.Range excludes its maximum. Each later call counts down and reuses sceneIdx until
        // the count reaches zero.
        if (this.sceneLoop > 0 && this.sceneIdx >= 0 && this.sceneIdx < maxSceneNum)
        {
            --this.sceneLoop;
        }
        else
        {
            this.sceneLoop = UnityEngine.Random.Range(minSceneLoop, maxSceneLoop);
            this.sceneIdx = UnityEngine.Random.Range(0, maxSceneNum);
        }

        if (lastScene != null)
        {
            lastScene.Dispose();
        }

        SceneObject sceneObj = IceEngine.Utils.SafeObjPool<SceneObject>.Get(P_SCENE + sceneIdx);
        var sceneGameObject = sceneObj.gameObject;
        var goTrans = sceneGameObject.transform;
        var pos = goTrans.position;

        if (activeScene != null)
        {
            // Starts the new segment one unit before the end of the current one, so the two
            // overlap slightly.
            goTrans.position = new Vector3(pos.x, pos.y, activeScene.transform.position.z + activeScene.sceneLength - 1);
        }
        sceneGameObject.SetActive(true);

        lastScene = activeScene;

        activeScene = sceneObj;
    }

    /// <summary>
    /// 更新场景
    /// </summary>
    public void UpdateGround()
    {
        // Example: lastScene at z 0 with length 100 and cameraWithSceneDis 10 adds a segment once
        // the camera reaches z 110.
        if (mainCameraTrans.position.z >= (lastScene.transform.position.z + lastScene.sceneLength + cameraWithSceneDis))
        {
            GetScene();
        }
    }

    private void ClearGround()
    {
        // Without includeInactive this finds only active segments, so ones already back in the
        // pool are skipped.
        var scenes = GetComponentsInChildren<SceneObject>();

        foreach (var scene in scenes)
        {
            scene.Dispose();
        }

        activeScene = null;
    }

    public void DestroyGameScene()
    {
        ClearGround();
    }
}
