/*
 * Sets up one persistent root object for the game and fills static Data fields with assets that
 * many parts of the game share. Awake lets only the first instance survive. That instance takes
 * the two prefab roots from the Inspector or instantiates them, stores its own GameObject in
 * Data.GameBase and keeps itself across scene loads. Any later instance disables, hides and
 * destroys itself, so Start runs only on the surviving root. Start adds TouchMark, caps the frame
 * rate and loads the shared assets. Objects it instantiates are parented under Data.GameBase, so
 * they persist along with it.
 */
using System;
using UnitSpace;
using UnityEngine;

public class GameResource: MonoBehaviour
{
    public GameObject gameUI;

    public GameObject prefabs;

    private void Awake()
    {
        // An unset or destroyed Data.GameBase tests false, which marks this object as the first
        // instance.
        if (!Data.GameBase)
        {
            enabled = true;
            if (!Data.prefabs)
            {
                // An object assigned in the Inspector is used as it is; otherwise a copy is loaded
                // from Resources.
                if (!prefabs)
                {
                    Data.prefabs = (GameObject)Instantiate(Resources.Load("screen/游戏动作"));
                    // Parenting under this transform lets the DontDestroyOnLoad call on the root
                    // keep this object alive across scene loads too.
                    Data.prefabs.transform.parent = transform;
                    Data.prefabs.name = "游戏动作";
                }
                else Data.prefabs = prefabs;
            }
            if (!Data.gameUI)
            {
                if (!gameUI)
                {
                    Data.gameUI = (GameObject)Instantiate(Resources.Load("screen/游戏界面"));
                    Data.gameUI.transform.parent = transform;
                    Data.gameUI.name = "游戏界面";
                }
                else Data.gameUI = gameUI;
            }
            Data.GameBase = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Disabling and deactivating this object keeps its Start from running, because Destroy
            // only takes effect at the end of the frame.
            enabled = false;
            Destroy(gameObject);
            gameObject.SetActive(false);
        }
    }
    private void Start()
    {
        // Start relies on Awake having already set Data.GameBase.
        Data.GameBase.AddComponent<TouchMark>();
        Application.targetFrameRate = 30;

        GetBaseResources();
    }
    private void GetBaseResources()
    {
        Data.W3DText = Resources.Load("screen/W3DText");
        // soulStart is the position of the "soul" name among the enum's names, or -1 if there is
        // no such name.
        Data.soulStart = Array.IndexOf(Enum.GetNames(typeof(UnitSpace.PropertyType)), "soul");
        //UI文本
        Data.miss = Data.LoadUIText("tips", "miss");
        Data.knock = Data.LoadUIText("tips", "knock");
        Data.immune = Data.LoadUIText("tips", "immune");
        Data.atkMiss = Data.LoadUIText("tips", "atkMiss");
        //等级前的掉落物位置
        DataCount.dorpPoints = Data.SpawnPoint();
        DataCount.dorpPoints = Data.SpawnPointsSort(DataCount.dorpPoints, Vector2.zero);
        //音效
        Data.atkDefault = (AudioClip)Resources.Load("sound/atkDefault");
        //特效
        Data.moveMark = (GameObject)Instantiate(Resources.Load("effectType/moveMark"));
        // Each marker template is renamed to drop Unity's "(Clone)" suffix, kept under the
        // persistent root and deactivated so it stays hidden until it is used.
        Data.moveMark.name = "moveMark";
        Data.moveMark.transform.parent = Data.GameBase.transform;
        Data.moveMark.SetActive(false);
        //小地图标记
        Data.mark_miniMap = (GameObject)Instantiate(Resources.Load("unit/mark_miniMap"));
        Data.mark_miniMap.name = "mark_miniMap";
        Data.mark_miniMap.transform.parent = Data.GameBase.transform;
        Data.mark_miniMap.SetActive(false);
        Data.mark_global = (GameObject)Instantiate(Resources.Load("unit/mark_global"));
        Data.mark_global.name = "mark_global";
        Data.mark_global.transform.parent = Data.GameBase.transform;
        Data.mark_global.SetActive(false);
        Data.mark_arrow = (GameObject)Instantiate(Resources.Load("unit/mark_arrow"));
        Data.mark_arrow.name = "mark_arrow";
        Data.mark_arrow.transform.parent = Data.GameBase.transform;
        Data.mark_arrow.SetActive(false);
        //文本
        Data.consumeHP = (Sprite)Resources.Load("meshUI/consumeHP", typeof(Sprite));
        // Passing typeof(Sprite) selects the sprite sub-asset rather than the texture at the same
        // path; a missing asset stores null.
        Data.consumeAP = (Sprite)Resources.Load("meshUI/consumeAP", typeof(Sprite));
        Data.consumeMP = (Sprite)Resources.Load("meshUI/consumeMP", typeof(Sprite));
        Data.label = (Sprite)Resources.Load("meshUI/label", typeof(Sprite));
        Data.coolInfo = (Sprite)Resources.Load("meshUI/cool", typeof(Sprite));
        Data.circleInfo = (Sprite)Resources.Load("meshUI/circle", typeof(Sprite));
        Data.passivity = (Sprite)Resources.Load("meshUI/passivity", typeof(Sprite));
        Data.nullInfo = (Sprite)Resources.Load("meshUI/null", typeof(Sprite));
        Data.onspell = (Sprite)Resources.Load("meshUI/onspell", typeof(Sprite));
        Data.levelon = (Sprite)Resources.Load("meshUI/levelon", typeof(Sprite));
        Data.levelno = (Sprite)Resources.Load("meshUI/levelno", typeof(Sprite));
        Data.levelup = (Sprite)Resources.Load("meshUI/levelup", typeof(Sprite));
        Data.buff = (Sprite)Resources.Load("meshUI/buff", typeof(Sprite));
        Data.debuff = (Sprite)Resources.Load("meshUI/debuff", typeof(Sprite));
        Data.skillIcon = (Sprite)Resources.Load("meshUI/skillIcon", typeof(Sprite));
        //组件资源
        Data.skillGray = (Material)Resources.Load("Materials/skillGray", typeof(Material));
    }
}
