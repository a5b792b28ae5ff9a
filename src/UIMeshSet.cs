/*
 * Runs a settings panel. It finds its child labels, toggles and sliders by hierarchy path and
 * fills the labels from the "setUI" text node. Each on/off choice and volume is kept in
 * PlayerPrefs and also pushed into shared Data fields, the audio listener, the background
 * AudioSource or the FPS display. AssignSource must run before the other public methods, because
 * most of them read the fields it fills. StartGameSet then calls LoadToggle for each stored key,
 * which writes defaults on the first run; SaveToggle and SaveSlider store a change, LoadSlider
 * reads a volume back and ResetData restores the defaults.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class UIMeshSet : MonoBehaviour {

    /// <summary>
    /// Label Text components that AssignSource looks up and SetUIXmlInfo captions; showfps and
    /// leveltime are not looked up there, so they keep whatever the Inspector assigned.
    /// </summary>
    public Text ctrl;
    public Text autoatk;
    public Text spellatk;
    public Text checkunit;
    public Text showfps;
    public Text leveltime;

    /// <summary>
    /// Toggles whose isOn SaveToggle reads and LoadToggle and ResetData write; each is stored in
    /// PlayerPrefs as 1 or 0 under its key name.
    /// </summary>
    public Toggle autoatkT;
    public Toggle spellatkT;
    public Toggle checkunitT;
    public Toggle showfpsT;
    public Toggle leveltimeT;

    public Text sound;
    public Text main;
    public Text back;
    public Text atk;
    public Text skill;

    public Toggle mainT;
    public Toggle backT;
    public Toggle atkT;
    public Toggle skillT;

    /// <summary>
    /// Volume sliders for background, attack and skill sound; each value is stored under its key
    /// plus "s", so "back" becomes "backs", and is set to 0.5 on the first run or a reset.
    /// </summary>
    public Slider backS;
    public Slider atkS;
    public Slider skillS;

    public Text quitText;
    public GameObject quit;
    /// <summary>
    /// PlayerPrefs key names; they must equal the case labels in SaveToggle and LoadToggle, since
    /// StartGameSet passes them into LoadToggle and ResetData writes with them directly.
    /// </summary>
    private string autoatkKey = "autoatk";
    private string spellatkKey = "spellatk";
    private string checkunitKey = "checkunit";
    private string mainKey = "main";
    private string backKey = "back";
    private string atkKey = "atk";
    private string skillKey = "skill";

    private XmlNodeList nodeList;
    /// <summary>
    /// Shows or hides the panel by setting every direct child and the quit object active or
    /// inactive; only on open does it record this class name as the last opened panel.
    /// </summary>
    public void SetUIOpen(bool info) {
        MeshChildEnable(info);
        if (info) {
            Data.meshManage.meshSeco.LastOrder = this.GetType().Name;
        }
    }
    //第一次启动游戏时，调用此方法。
    public void StartGameSet() {
        // Only these seven keys are loaded; showfps and leveltime are not, so their toggles and
        // displays stay as they were. A key never stored before gets its default written here, so
        // after the first run all seven keys exist.
        LoadToggle(autoatkKey);
        LoadToggle(spellatkKey);
        LoadToggle(checkunitKey);
        LoadToggle(mainKey);
        LoadToggle(backKey);
        LoadToggle(atkKey);
        LoadToggle(skillKey);
    }
    /// <summary>
    /// Iterating a Transform visits direct children only; quit sits below ctrl, so its own active
    /// state is set as well.
    /// </summary>
    private void MeshChildEnable(bool info) {
        foreach (Transform tr in this.transform) {
            tr.gameObject.SetActive(info);
        }
        quit.SetActive(info);
    }
    //给对应的组件赋值
    public void AssignSource() {
        // Transform.Find walks a slash-separated child path; if a child is renamed or moved, Find
        // returns null and the GetComponent call on it throws.
        ctrl = transform.Find("ctrl").GetComponent<Text>();
        autoatk = transform.Find("ctrl/autoatk/Label").GetComponent<Text>();
        spellatk = transform.Find("ctrl/spellatk/Label").GetComponent<Text>();
        checkunit = transform.Find("ctrl/checkunit/Label").GetComponent<Text>();

        quit = transform.Find("ctrl/quit").gameObject;
        quitText = transform.Find("ctrl/quit/text").GetComponent<Text>();

        sound = transform.Find("sound").GetComponent<Text>();
        main = transform.Find("sound/main/Label").GetComponent<Text>();
        back = transform.Find("sound/back/Label").GetComponent<Text>();
        atk = transform.Find("sound/atk/Label").GetComponent<Text>();
        skill = transform.Find("sound/skill/Label").GetComponent<Text>();

        autoatkT = transform.Find("ctrl/autoatk").GetComponent<Toggle>();
        checkunitT = transform.Find("ctrl/checkunit").GetComponent<Toggle>();
        spellatkT = transform.Find("ctrl/spellatk").GetComponent<Toggle>();

        mainT = transform.Find("sound/main").GetComponent<Toggle>();
        backT = transform.Find("sound/back").GetComponent<Toggle>();
        atkT = transform.Find("sound/atk").GetComponent<Toggle>();
        skillT = transform.Find("sound/skill").GetComponent<Toggle>();

        backS = transform.Find("sound/back/Slider").GetComponent<Slider>();
        atkS = transform.Find("sound/atk/Slider").GetComponent<Slider>();
        skillS = transform.Find("sound/skill/Slider").GetComponent<Slider>();
    }
    /// <summary>
    /// 找到设置界面的记录文本，并给界面相对应的文字赋值
    /// </summary>
    public void SetUIXmlInfo() {
        // Each caption is looked up in the "setUI" node list by the same key the matching control
        // uses, and quitText takes the "quit" entry.
        XmlNodeList nodeList = Data.LoadUITextNode("setUI");

        ctrl.text = Data.LoadNodeInfo(nodeList, "ctrl");
        autoatk.text = Data.LoadNodeInfo(nodeList, "autoatk");
        spellatk.text = Data.LoadNodeInfo(nodeList, "spellatk");
        checkunit.text = Data.LoadNodeInfo(nodeList, "checkunit");

        sound.text = Data.LoadNodeInfo(nodeList, "sound");
        main.text = Data.LoadNodeInfo(nodeList, "main");
        back.text = Data.LoadNodeInfo(nodeList, "back");
        atk.text = Data.LoadNodeInfo(nodeList, "atk");
        skill.text = Data.LoadNodeInfo(nodeList, "skill");

        quitText.text = Data.LoadNodeInfo(nodeList, "quit");
    }
    /// <summary>
    /// PlayerPrefs stores only ints, floats and strings, so flags are kept as 1 or 0.
    /// </summary>
    private int BoolToInt(bool info) {
        if (info)   return 1;
        else   return 0;
    }
    /// <summary>
    /// Only exactly 1 reads as true; 0, the default 0 that GetInt returns for a missing key, or any
    /// other value such as 2 reads as false.
    /// </summary>
    private bool IntToBool(int info) {
        if (info == 1)  return true;
        else return false;
    }

    //存储Toggle开关的数值
    public void SaveToggle(string info) {
        // Each case writes PlayerPrefs and applies the choice together, so it takes effect at once
        // and survives restarts.
        switch (info) {
            // quit ends the application and stores nothing; Application.Quit does nothing inside
            // the Editor.
            case "quit":
                Application.Quit();
                break;
            case "autoatk":
                PlayerPrefs.SetInt(info, BoolToInt(autoatkT.isOn));
                // Auto attack is applied by switching IsActive on the State component of the
                // friendly target object.
                Data.meshManage.firendTarget.GetComponent<State>().IsActive = autoatkT.isOn;
                break;
            case "spellatk":
                PlayerPrefs.SetInt(info, BoolToInt(spellatkT.isOn));
                Data.isSpellAtk = spellatkT.isOn;
                break;
            case "checkunit":
                PlayerPrefs.SetInt(info, BoolToInt(checkunitT.isOn));
                Data.isChectUnit = checkunitT.isOn;
                break;
            case "showfps":
                PlayerPrefs.SetInt(info, BoolToInt(showfpsT.isOn));
                Data.meshManage.GetComponentInChildren<UIMeshFPS>().frameT.gameObject.SetActive(showfpsT.isOn);
                break;
            case "leveltime":
                PlayerPrefs.SetInt(info, BoolToInt(leveltimeT.isOn));
                Data.meshManage.GetComponentInChildren<UIMeshFPS>().timeT.gameObject.SetActive(leveltimeT.isOn);
                break;
            case "main":
                Data.isMainSound = mainT.isOn;
                PlayerPrefs.SetInt(info, BoolToInt(mainT.isOn));
                // With main off, the whole listener is paused, which silences every sound at once
                // whatever the back, atk and skill flags say.
                AudioListener.pause = !Data.isMainSound;//取反
                break;
            case "back":
                Data.isBackSound = backT.isOn;
                PlayerPrefs.SetInt(info, BoolToInt(backT.isOn));
                BackAudio(backT.isOn);
                break;
            // atk and skill only store the flag in Data and PlayerPrefs; no audio object is
            // touched here.
            case "atk":
                Data.isAtkSound = atkT.isOn;
                PlayerPrefs.SetInt(info, BoolToInt(atkT.isOn));
                break;
            case "skill":
                Data.isSkillSound = skillT.isOn;
                PlayerPrefs.SetInt(info, BoolToInt(skillT.isOn));
                break;
        }
    }
    //载入Toggle开关
    public void LoadToggle(string info) {
        // For each key a stored value wins; otherwise the default is set on the toggle and written
        // back, so HasKey is true on the next launch. The defaults are on for autoatk, main, back,
        // atk and skill and off for spellatk and checkunit. For example, a first launch with no
        // "back" key turns backT on, sets isBackSound true, stores back=1 and backs=0.5, then
        // starts the background AudioSource.
        switch (info) {
            case "autoatk":
                if (PlayerPrefs.HasKey(info)) {
                    autoatkT.isOn = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    autoatkT.isOn = true;
                    PlayerPrefs.SetInt(info, BoolToInt(autoatkT.isOn));
                }
                Data.meshManage.firendTarget.GetComponent<State>().IsActive = autoatkT.isOn;
                break;
            case "spellatk":
                if (PlayerPrefs.HasKey(info)) {
                    spellatkT.isOn = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    spellatkT.isOn = false;
                    PlayerPrefs.SetInt(info, BoolToInt(spellatkT.isOn));
                }
                Data.isSpellAtk = spellatkT.isOn;
                break;
            case "checkunit":
                if (PlayerPrefs.HasKey(info)) {
                    checkunitT.isOn = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    checkunitT.isOn = false;
                    PlayerPrefs.SetInt(info, BoolToInt(checkunitT.isOn));
                }
                Data.isChectUnit = checkunitT.isOn;
                break;
            case "showfps":
                // showfps and leveltime have no HasKey branch: GetInt gives 0 for a missing key,
                // so they start off and nothing is written.
                showfpsT.isOn = IntToBool(PlayerPrefs.GetInt(info));
                Data.meshManage.GetComponentInChildren<UIMeshFPS>().frameT.gameObject.SetActive(showfpsT.isOn);
                break;
            case "leveltime":
                leveltimeT.isOn = IntToBool(PlayerPrefs.GetInt(info));
                Data.meshManage.GetComponentInChildren<UIMeshFPS>().timeT.gameObject.SetActive(leveltimeT.isOn);
                break;
            case "main":
                if (PlayerPrefs.HasKey(info)) {
                    // The chained assignment sets Data.isMainSound and gives the toggle the same
                    // value.
                    mainT.isOn = Data.isMainSound = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    mainT.isOn = Data.isMainSound = true;
                    PlayerPrefs.SetInt(info, BoolToInt(mainT.isOn));
                }
                AudioListener.pause = !Data.isMainSound;//取反
                break;
            case "back":
                if (PlayerPrefs.HasKey(info)) {
                    backT.isOn = Data.isBackSound = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    backT.isOn = Data.isBackSound = true;
                    PlayerPrefs.SetInt(info, BoolToInt(backT.isOn));
                    // Only the first-run branch sets the slider; when the key already exists, the
                    // stored volume is not read here, because LoadSlider does that.
                    backS.value = 0.5f;
                    PlayerPrefs.SetFloat(info + "s", backS.value);
                }
                BackAudio(backT.isOn);
                break;
            case "atk":
                if (PlayerPrefs.HasKey(info)) {
                    atkT.isOn = Data.isAtkSound = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    atkT.isOn = Data.isAtkSound = true;
                    PlayerPrefs.SetInt(info, BoolToInt(atkT.isOn));
                    atkS.value = 0.5f;
                    PlayerPrefs.SetFloat(info + "s", atkS.value);
                }
                break;
            case "skill":
                if (PlayerPrefs.HasKey(info)) {
                    skillT.isOn = Data.isSkillSound = IntToBool(PlayerPrefs.GetInt(info));
                }
                else {//初始化
                    skillT.isOn = Data.isSkillSound = true;
                    PlayerPrefs.SetInt(info, BoolToInt(skillT.isOn));
                    skillS.value = 0.5f;
                    PlayerPrefs.SetFloat(info + "s", skillS.value);
                }
                break;
        }
    }
    //重置数据
    public void ResetData() {
        //打开
        autoatkT.isOn = true;
        // Writes the same defaults as LoadToggle's first-run branches and overwrites any stored
        // values. It also reapplies the listener pause and restarts background playback.
        PlayerPrefs.SetInt(autoatkKey, BoolToInt(autoatkT.isOn));
        //关闭
        spellatkT.isOn = false;
        PlayerPrefs.SetInt(spellatkKey, BoolToInt(spellatkT.isOn));
        Data.isSpellAtk = spellatkT.isOn;
        //关闭
        checkunitT.isOn = false;
        PlayerPrefs.SetInt(checkunitKey, BoolToInt(checkunitT.isOn));
        Data.isChectUnit = checkunitT.isOn;

        //打开
        mainT.isOn = Data.isMainSound = true;
        PlayerPrefs.SetInt(mainKey, BoolToInt(mainT.isOn));
        AudioListener.pause = !Data.isMainSound;//取反
        //打开
        backT.isOn = Data.isBackSound = true;
        PlayerPrefs.SetInt(backKey, BoolToInt(backT.isOn));
        backS.value = 0.5f;
        PlayerPrefs.SetFloat(backKey + "s", backS.value);
        BackAudio(backT.isOn);
        //打开
        atkT.isOn = Data.isAtkSound = true;
        PlayerPrefs.SetInt(atkKey, BoolToInt(atkT.isOn));
        atkS.value = 0.5f;
        PlayerPrefs.SetFloat(atkKey + "s", atkS.value);
        //打开
        skillT.isOn = Data.isSkillSound = true;
        PlayerPrefs.SetInt(skillKey, BoolToInt(skillT.isOn));
        skillS.value = 0.5f;
        PlayerPrefs.SetFloat(skillKey + "s", skillS.value);
    }
    //存储滑动条信息
    public void SaveSlider(string info) {
        // Stores the slider under its key plus "s". The background volume goes straight to the
        // AudioSource on Data.ScreenBase, while the atk and skill volumes are kept in Data fields.
        switch (info) {
            case "back":
                PlayerPrefs.SetFloat(info + "s", backS.value);
                AudioSource as1 = Data.ScreenBase.GetComponent<AudioSource>();
                as1.volume = backS.value;
                break;
            case "atk":
                PlayerPrefs.SetFloat(info + "s", atkS.value);
                Data.atkSoundSize = atkS.value;
                break;
            case "skill":
                PlayerPrefs.SetFloat(info + "s", skillS.value);
                Data.skillSoundSize = skillS.value;
                break;
        }
    }
    //载入滑动条信息
    public void LoadSlider(string info) {
        // Reads back what SaveSlider wrote. GetFloat returns 0 for a missing key, so a volume that
        // was never stored loads as 0 and not 0.5. LoadToggle's first-run branch stores 0.5 for
        // these keys, so running it first avoids this.
        switch (info) {
            case "back":
                backS.value = PlayerPrefs.GetFloat(info + "s");
                AudioSource as1 = Data.ScreenBase.GetComponent<AudioSource>();
                as1.volume = backS.value;
                break;
            case "atk":
                atkS.value = PlayerPrefs.GetFloat(info + "s");
                Data.atkSoundSize = atkS.value;
                break;
            case "skill":
                skillS.value = PlayerPrefs.GetFloat(info + "s");
                Data.skillSoundSize = skillS.value;
                break;
        }
    }
    //BackAudio
    private void BackAudio(bool info) {
        AudioSource as1 = Data.ScreenBase.GetComponent<AudioSource>();
        if (info) as1.Play();
        else as1.Pause();
    }

}
