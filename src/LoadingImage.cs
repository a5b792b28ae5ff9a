/*
 * Fades a GUITexture overlay around scene changes. Start begins the fade-in, which raises alpha
 * from 0 to 0.5 over 1.5 s, records Data.loadTime and then loads the "load" scene. FadeOut lowers
 * alpha from 0.5 to 0 over 1 s, then clears the loading flags and destroys the object. Both flags
 * stay true for the whole span.
 */
using UnityEngine;

public class LoadingImage : MonoBehaviour
{
    private Color color;
    private bool fadeIn;
    private bool fade;
    
    private float runTime;
    // Use this for initialization
    void Start()
    {
        FadeIn();
    }
    // Update is called once per frame
    void Update()
    {
        if(!fade)return;
        float alpha = 0;
        //上一关结束，淡入而来
        if (fadeIn)
        {
            // For example, 0.75 s after runTime the progress is 0.5 and alpha is 0.25. Lerp clamps
            // the progress, so alpha never goes past 0.5.
            float progress = (Time.time - runTime) / 1.5f;
            alpha = Mathf.Lerp(0f, 0.5f, progress);
            if (progress >= 1)
            {
                //加载目标关卡
                Data.loadTime = Time.realtimeSinceStartup;
                Application.LoadLevel("load");
                // Clearing fade stops any further per-frame work once the scene load has been
                // requested.
                fade = false;
            }
        }
        else
        {
            float progress = (Time.time - runTime) / 1f;
            alpha = Mathf.Lerp(0.5f, 0f, progress);
            if (progress >= 1)
            {
                Data.ON_MAIN_GUI = false;
                Data.isOnLoading = false;
                Destroy(this.gameObject);
            }
        }
        if (alpha > 1) alpha = 1;
        color.a = alpha;
        guiTexture.color = color;
    }
    public void FadeOut()
    {
        // The current tint is kept, so only its alpha changes.
        color = this.guiTexture.color;
        color.a = 0.5f;
        runTime = Time.time;
        guiTexture.color = color;
        fadeIn = false;
        fade = true;
    }
    public void FadeIn()
    {
        color = this.guiTexture.color;
        color.a = 0;
        runTime = Time.time;
        guiTexture.color = color;
        fadeIn = true;
        fade = true;
        Data.ON_MAIN_GUI = true;//让玩家停下脚步
        Data.isOnLoading = true;
        Debug.Log("isOnLoading" + Data.isOnLoading);
    }
}
