/*
 * A pooled road segment. Init stores its start position and puts it in the pool under P_SCENE plus
 * idx; Dispose hides it and returns it to the pool.
 */
using System;
using IceEngine.Utils;
using UnityEngine;

public class SceneObject : MonoBehaviour, IDisposable
{
    public int idx;
    public float sceneLength;

    void Awake()
    {
        enabled = false;
    }

    public void Init()
    {
        enabled = false;
        gameObject.SetActive(false);
        SafeObjPool<SceneObject>.Add(GameScene.P_SCENE + idx, this);
        initPos = transform.position;
    }

    private Vector3 initPos;

    public void Reset()
    {
        transform.position = initPos;
    }

    public void Dispose()
    {
        gameObject.SetActive(false);
        SafeObjPool<SceneObject>.Add(GameScene.P_SCENE + idx, this);
    }

}
