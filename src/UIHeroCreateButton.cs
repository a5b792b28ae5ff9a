/*
 * Shows whether the local player can create another hero: when enabled, it compares the player's
 * devote value with the threshold for the current hero count. It then shows either the create
 * child or the progress label. Awake hides the object, and AssignSource finds the children by
 * path.
 */
using UnityEngine.UI;

public class UIHeroCreateButton : UnityEngine.MonoBehaviour
{
    public Image devote;
    public Text  text;
    public Text  info;
    
    public UnityEngine.GameObject create;
    public UnityEngine.GameObject label;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (!Data.localPlayer)
        {
            return;
        }

        var state = Data.localPlayer.GetComponent<State>();
        var num   = SaveGame.HeroListUseCount();
        var ratio = 1f;

        // If the threshold is zero or less, ratio stays 1, so create shows and the label text is
        // left as it was.
        if (Data.heroDevote.heroDevote[num] > 0)
        {
            // Lerp clamps to 0..1, so devote 30 against 60 gives 0.5, and any devote at or above
            // the threshold gives exactly 1.
            ratio      = UnityEngine.Mathf.Lerp(0, 1, Unit.playerTeam.playerSet[state.playerId].devote*1f / Data.heroDevote.heroDevote[num]);
            info.text  = Unit.playerTeam.playerSet[state.playerId].devote + "/" + Data.heroDevote.heroDevote[num];
            devote.fillAmount = ratio;
        }

        // Exact equality works because of that clamp.
        if (ratio == 1f)
        {
            OpenCreate(true);
            OpenLabel(false);
        }
        else
        {
            OpenCreate(false);
            OpenLabel(true);
        }
    }

    public void AssignSource()
    {
        label  = transform.Find("label").gameObject;
        devote = transform.Find("label/devote").GetComponent<Image>();
        info   = transform.Find("label/info").GetComponent<Text>();
        create = transform.Find("create").gameObject;
        text   = transform.Find("create/text").GetComponent<Text>();
    }

    void OpenCreate(bool info)
    {
        create.SetActive(info);
    }
    
    void OpenLabel(bool info)
    {
        label.SetActive(info);
    }
}
