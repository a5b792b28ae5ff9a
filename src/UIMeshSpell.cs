/*
 * Runs the targeting mode for an active skill. Open hides the other mesh children, shows this
 * panel, places distance, line, range and point indicators by the skill's spellType, and adds an
 * overlay camera that draws only the search layer. While open, SearchElement raycasts the pointer
 * onto the Path layer and moves the markers, choosing a unit target or recording a ground point.
 * PointerUp either cancels or hands the target or point to the skill and the caster's controller,
 * and Close restores the UI, resets the indicators and destroys the overlay camera. Open must run
 * first, since the other methods read skillInfo and state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnitSpace;

/// <summary>
/// 技能施法脚本，所有主动的施法流程都在这里结束
/// </summary>
public class UIMeshSpell : MonoBehaviour {
    /// <summary>
    /// 施法者指示器
    /// </summary>
    public Transform spell;
    /// <summary>
    /// 施法区域指示器（扇形，矩形）
    /// </summary>
    public Transform range;
    /// <summary>
    /// 施法距离指示器（圆形）
    /// </summary>
    public Transform distance;
    /// <summary>
    /// 施法中心指示器
    /// </summary>
    public Transform point;
    /// <summary>
    /// 施法区域关联施法者的指示器
    /// </summary>
    public Transform line;
    /// <summary>
    /// 施法提示文本
    /// </summary>
    public Text tips;
    /// <summary>
    /// 施法取消按钮
    /// </summary>
    public Image cancel;
    /// <summary>
    /// 施法技能图标
    /// </summary>
    public Image icon;
    /// <summary>
    /// 施法技能数据
    /// </summary>
    private SkillInfo skillInfo;
    /// <summary>
    /// 施法目标
    /// </summary>
    private GameObject target;
    /// <summary>
    /// 施法目标点
    /// </summary>
    private Vector3 targetPoint;
    /// <summary>
    /// 施法者数据
    /// </summary>
    private State state;
    /// <summary>
    /// 是否处于施法状态
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// Read-only view of isOpen; only SpellUIEnable changes it, so it is true from Open until
    /// Close.
    /// </summary>
    public bool IsOpen {
        get {
            return isOpen;
        }
    }

    /// <summary>
    /// Overlay camera that exists only between SearchCamera in Open and CloseSearch in Close.
    /// </summary>
    private GameObject spellCam;
    /// <summary>
    /// 开始施法方法
    /// </summary>
    /// <param name="skill">施法的技能数据</param>
    public void Open(SkillInfo skill) {
        //显示施法的内容
        Data.meshManage.MeshChildEnable(false);
        //检测类型并显示
        SpellUIEnable(true);
        // The caster is whatever Data.ctrlTarget is at this moment; its State gives the indicators
        // their origin and supplies the controller that casts.
        state = Data.ctrlTarget.GetComponent<State>();
        skillInfo = skill;
        // A new camera is made on each Open and Close destroys it, so each Open should be paired
        // with a Close.
        SearchCamera();
        switch (skillInfo.spellType) {
            case SpellType.unit:
                TipsText(Data.LoadUIText("spellUI", "unit"));
                // Shows the distance circle sized to the skill's distance and places the point
                // marker that far from the caster.
                SearchPoint(SearchDistance());
                break;
            case SpellType.unit_line:
                TipsText(Data.LoadUIText("spellUI", "unit"));
                // SearchLine returns the distance, not the width, so the marker starts one
                // distance away and the line turns toward it.
                SearchPoint(SearchLine());
                break;
            case SpellType.unit_range:
                TipsText(Data.LoadUIText("spellUI", "unit"));
                // The range marker starts one cast distance out, then follows the hovered unit or
                // ground hit.
                SearchRange(SearchDistance());
                break;
            case SpellType.point:
                TipsText(Data.LoadUIText("spellUI", "point"));
                SearchPoint(SearchDistance());
                // Seeds targetPoint from the marker after SearchPoint(float) has moved it, so a
                // release without touching the ground still has a point.
                SearchPoint(point.position);
                break;
            case SpellType.point_line:
                TipsText(Data.LoadUIText("spellUI", "point"));
                SearchPoint(SearchLine());
                SearchPoint(point.position);
                break;
            case SpellType.point_range:
                TipsText(Data.LoadUIText("spellUI", "point"));
                SearchRange(SearchDistance());
                // For areas the range marker's centre is the initial cast point.
                SearchPoint(range.position);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 结束施法方法
    /// </summary>
    public void Close() {
        Data.meshManage.MeshChildEnable(true);
        // Tells the skill that targeting ended; this runs after a completed cast and after a
        // cancel.
        skillInfo.EnterClose();
        // Sets isOpen to false, so a later Cancel does nothing.
        SpellUIEnable(false);
        CloseSearch();
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void Cancel() {
        // A no-op unless targeting is open, so repeated cancels never run Close twice.
        if (!isOpen) {
            return;
        }
        Close();
    }
    /// <summary>
    /// 搜索所选目标
    /// </summary>
    /// <param name="result"></param>
    public void SearchElement(RaycastResult result) {
        RaycastHit hit;
        // Bit mask for the Path layer alone, so the pointer ray hits only colliders on that layer.
        LayerMask mask = 1 << LayerMask.NameToLayer("Path");
        Ray ray = Camera.main.ScreenPointToRay(result.screenPosition);
        // If the ray misses, the markers, target and targetPoint keep their previous values.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, mask)) {
            switch (skillInfo.spellType) {
                case SpellType.unit:
                    // The marker snaps to a valid unit found at the hit, otherwise it follows the
                    // ground point; unit types never update targetPoint here.
                    SearchTarget(hit.point);
                    if (!target) {
                        point.position = hit.point;
                    } else {
                        point.position = target.transform.position;
                    }
                    break;
                case SpellType.unit_line:
                    SearchTarget(hit.point);
                    if (!target) {
                        point.position = hit.point;
                    } else {
                        point.position = target.transform.position;
                    }
                    break;
                case SpellType.unit_range:
                    SearchTarget(hit.point);
                    if (!target) {
                        range.position = hit.point;
                    } else {
                        range.position = target.transform.position;
                    }
                    break;
                case SpellType.point:
                    // Point types move the marker and record the hit as the cast point.
                    point.position = hit.point;
                    SearchPoint(hit.point);
                    break;
                case SpellType.point_line:
                    point.position = hit.point;
                    SearchPoint(hit.point);
                    break;
                case SpellType.point_range:
                    range.position = hit.point;
                    SearchPoint(hit.point);
                    break;
                default:
                    break;
            }

        }

    }
    /// <summary>
    /// 搜索施法距离
    /// </summary>
    /// <returns></returns>
    private float SearchDistance() {
        distance.gameObject.SetActive(true);
        // UIMeshSpellPoint snaps the circle onto the caster now and keeps it there every frame.
        UIMeshSpellPoint point = distance.GetComponent<UIMeshSpellPoint>();
        point.Target = state.transform;
        // The skill distance converted by Data.YardToRange is the circle's uniform scale and is
        // also returned as the marker's offset.
        float range = Data.YardToRange(skillInfo.currParms.distance);
        distance.localScale = new Vector3(range, range, range);
        return range;
    }
    /// <summary>
    /// 搜索施法直线
    /// </summary>
    /// <returns></returns>
    private float SearchLine() {
        line.gameObject.SetActive(true);
        // The line's trigger collects the units inside it and needs the caster and skill.
        UIMeshSpellFit fit = line.GetComponent<UIMeshSpellFit>();
        fit.state = state;
        fit.skillInfo = skillInfo;
        UIMeshSpllLine spell = line.GetComponent<UIMeshSpllLine>();
        // UIMeshSpllLine turns the line horizontally toward the point marker each frame, while
        // UIMeshSpellPoint keeps its origin on the caster.
        spell.target = point;
        UIMeshSpellPoint target = line.GetComponent<UIMeshSpellPoint>();
        target.Target = state.transform;
        float width = Data.YardToRange(skillInfo.currParms.range);
        float range = Data.YardToRange(skillInfo.currParms.distance);
        // Half sizes on x and z: with converted width 4 and distance 10 the scale is (2, 1, 5).
        line.localScale = new Vector3(width / 2, 1, range / 2);
        return range;
    }
    /// <summary>
    /// 搜索施法点
    /// </summary>
    /// <param name="distance"></param>
    private void SearchPoint(float distance) {
        point.gameObject.SetActive(true);
        // Starts at the caster, then moves along the marker's own local (1, 0, 1) diagonal.
        point.position = Data.ctrlTarget.transform.position;
        // TransformDirection uses the marker's current rotation, which CloseSearch resets; with
        // distance 6 the normalized offset is about 4.24 along each of the marker's local x and z
        // axes.
        Vector3 direction = point.TransformDirection(new Vector3(1, 0, 1));
        direction.Normalize();
        point.position += direction * distance;
    }
    /// <summary>
    /// 搜索施法范围
    /// </summary>
    /// <param name="distance"></param>
    private void SearchRange(float distance) {
        range.gameObject.SetActive(true);
        // The area's trigger volume gets the caster and skill so it can collect units.
        UIMeshSpellFit fit = range.GetComponent<UIMeshSpellFit>();
        fit.state = state;
        fit.skillInfo = skillInfo;
        range.position = Data.ctrlTarget.transform.position;

        // Same diagonal offset as SearchPoint(float), taken in the range marker's own rotation.
        Vector3 direction = range.TransformDirection(new Vector3(1, 0, 1));
        direction.Normalize();
        range.position += direction * distance;
        // The scale comes from the skill's range, separate from the cast distance used for the
        // offset.
        float rangeScale = Data.YardToRange(skillInfo.currParms.range);
        range.transform.localScale = new Vector3(rangeScale, rangeScale, rangeScale);
    }
    /// <summary>
    /// 关闭搜索对象
    /// </summary>
    private void CloseSearch() {
        // Each indicator returns to its parent's origin with identity rotation, so the next Open's
        // diagonal offsets start from the same rotation and the line's LookAt turn does not carry
        // over.
        range.localPosition = Vector3.zero;
        range.localRotation = Quaternion.identity;
        range.gameObject.SetActive(false);
        distance.localPosition = Vector3.zero;
        distance.localRotation = Quaternion.identity;
        distance.gameObject.SetActive(false);
        point.localPosition = Vector3.zero;
        point.localRotation = Quaternion.identity;
        point.gameObject.SetActive(false);
        line.localPosition = Vector3.zero;
        line.localRotation = Quaternion.identity;
        line.gameObject.SetActive(false);
        Destroy(spellCam);
    }
    /// <summary>
    /// 搜索相机视野
    /// </summary>
    private void SearchCamera() {
        spellCam = new GameObject("spellCam");
        // Parented to the main camera at zero offset so it shares the main view.
        spellCam.transform.parent = Camera.main.transform;
        spellCam.transform.localPosition = Vector3.zero;
        spellCam.transform.localRotation = Quaternion.identity;
        // Data.CopyComponent copies the camera from Data.cameraCtrl onto the new object; the lines
        // below then override its draw order and layers.
        Camera cam = Data.CopyComponent(spellCam, Data.cameraCtrl.GetComponent<Camera>());
        // Drawn after the main camera; clearing only depth keeps the main image and puts the
        // search-layer indicators on top.
        cam.depth = Camera.main.depth + 1;
        cam.clearFlags = CameraClearFlags.Depth;
        // Renders only the search layer, with clip planes matching the main camera.
        cam.cullingMask = 1 << LayerMask.NameToLayer("search");
        cam.farClipPlane = Camera.main.farClipPlane;
        cam.nearClipPlane = Camera.main.nearClipPlane;
    }
    /// <summary>
    /// 搜索目标
    /// </summary>
    /// <param name="point"></param>
    private void SearchTarget(Vector3 point) {
        RaycastHit hit;
        LayerMask mask = 1 << LayerMask.NameToLayer("Unit");
        // Casts upward from one unit below the ground hit over length 3, so for a hit at y=0 any
        // Unit-layer collider between y=-1 and y=2 is found.
        if (Physics.Raycast(point - Vector3.up, Vector3.up, out hit, 3, mask)) {
            GameObject other = hit.collider.gameObject;
            // The unit becomes the target only if UnitBuff.AllowTarget accepts it for the skill's
            // unitType and relaType; both inner branches end with target equal to other.
            if (UnitBuff.AllowTarget(Data.ctrlTarget, other, skillInfo.unitType, skillInfo.relaType)) {
                if (!target) {
                    target = other;
                } else if (other != target) {
                    target = other;
                }
            }else if (target) {
                target = null;
            }
        } else if (target) {
            target = null;
        }
    }
    /// <summary>
    /// This Vector3 overload only records the cast point and moves no marker, unlike
    /// SearchPoint(float).
    /// </summary>
    private void SearchPoint(Vector3 point) {
        targetPoint = point;
    }
    /// <summary>
    /// 效果执行
    /// </summary>
    /// <param name="info">鼠标抬起信息</param>
    public void PointerUp(RaycastResult info) {
        // A release over the object named cancel aborts the cast instead of casting.
        if (info.gameObject.name == "cancel") {
            Cancel();
            return;
        }
        // Unit types cast on the stored target, point types on targetPoint.
        switch (skillInfo.spellType) {
            case SpellType.unit:
                SpellEffectToTarget();
                break;
            case SpellType.unit_line:
                SpellEffectToTarget();
                break;
            case SpellType.unit_range:
                SpellEffectToTarget();
                break;
            case SpellType.point:
                SpellEffectToPoint();
                break;
            case SpellType.point_line:
                SpellEffectToPoint();
                break;
            case SpellType.point_range:
                SpellEffectToPoint();
                break;
            default:
                break;
        }
    }
    private void SpellEffectToTarget() {
        // With no target left by SearchElement, the else branch cancels instead of casting.
        if (target) {
            skillInfo.spellTarget = target;
            skillInfo.isReadySpell = true;
            // A unit the caster clicked earlier loses its selection circle before clickTarget
            // moves to the new target.
            if (state.clickTarget && state.clickTarget != target) {
                State stateOld = state.clickTarget.GetComponent<State>();
                stateOld.CloseSelectCircle();
            }
            state.clickTarget = target;
            // Cleared so the next Open starts without a target.
            target = null;
            // When animitor is the string "null", the effect is applied directly from
            // Data.ctrlTarget; any other value goes through the caster's monoCtrl.SpellEffect.
            if (skillInfo.animitor == "null"){
                skillInfo.SpellSkillEffect(Data.ctrlTarget);
            }
            else{
                state.monoCtrl.SpellEffect(skillInfo);
            }
            Close();
        } else {
            Cancel();
        }
    }
    private void SpellEffectToPoint() {
        // The cast point is the last ground hit, or the marker's starting position if the pointer
        // never touched the ground.
        skillInfo.spellPoint = targetPoint;
        skillInfo.isReadySpell = true;
        // Point casts have no target check and always go through the caster's controller, whatever
        // animitor holds.
        state.monoCtrl.SpellEffect(skillInfo);
        Close();
    }
    /// <summary>
    /// Looks up tips, cancel and icon under this object and the four indicators under spell by
    /// fixed names; each must exist as a direct child.
    /// </summary>
    public void AssignSource() {
        tips = transform.Find("tips").GetComponent<Text>();
        cancel = transform.Find("cancel").GetComponent<Image>();
        icon = transform.Find("icon").GetComponent<Image>();
        range = spell.Find("range");
        distance = spell.Find("distance");
        point = spell.Find("point");
        line = spell.Find("line");
    }
    private void TipsText(string info) {
        tips.text = info;
        Vector2 v2 = icon.rectTransform.sizeDelta;
        // The icon is widened to fontSize times the character count and keeps its height; 6
        // characters at size 20 give width 120.
        icon.rectTransform.sizeDelta = new Vector2(tips.fontSize * info.Length, v2.y);
    }
    private void SpellUIEnable(bool info) {
        // isOpen follows the panel's visibility; every direct child of this object is shown or
        // hidden together.
        isOpen = info;
        foreach (Transform item in transform) {
            item.gameObject.SetActive(info);
        }
    }

}
