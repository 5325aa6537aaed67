using UnityEngine;
using IceEngine.Core;
using IceEngine.Utils;

/// <summary>
///场景切换的缓冲界面
/// </summary>
public class Loading : BasePopupUI
{
    const string MAX_PROGRESS = "100";
    UISlider loadingSlider;

    /// <summary>
    /// Update reads loadingSlider, which is assigned only in Load, so the component must stay off
    /// until then.
    /// </summary>
    void Awake()
    {
        //initially MUST disable the component - or it will update on FIRST FRAME!
        enabled = false;
    }
    public void Load(string level)
    {
        Show();

        IceEngine.Core.IceEngineCore.InitBehaviour(this);

        loadingSlider = transform.Find(
            "LoadingSlider").GetComponent<UISlider>();

        enabled = true;
        AsyncUtil.AsyncLoadLevel(level);

    }


    // Update is called once per frame
    void Update()
    {
        // grab the progress
        loadingSlider.value = AsyncUtil.async.progress;
    }
}
