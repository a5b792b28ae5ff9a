/*
 * Runs the panel for one selected station. MeshHoldOpen stores the station, fills its title,
 * occupation and skill texts, fits the minimap camera, marks all stations and the local player,
 * and closes the global panel. UIMeshHoldOrder forwards clicks. A map click picks the nearest
 * friendly station and draws an arrow to it. The hold button occupies or gives up the station, and
 * the move button sends the local player beside the arrowed station and closes the panel.
 * MeshHoldClose hides the panel and removes the marks, the arrow and the target mark.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class UIMeshHold : MonoBehaviour
{
		public Text title;
		public Text unit;
		public Text hold;
		public Text move;
		public GameObject map;
		public UIColorText colorText;
		private bool isOpen;
		private int[] prefabIds;
		private GameObject[] globalUnits;
		private GameObject[] globalMarks;
		/// <summary>
		/// Station the panel was opened on; every button handler reads it, so they only work after
		/// MeshHoldOpen.
		/// </summary>
		private GameObject select;
		private GameObject targetMark;
		private GameObject arrowMark;
		/// <summary>
		/// Set only by MoveOpen when an arrow points at another station; the move button does
		/// nothing while it is null.
		/// </summary>
		private GameObject moveTarget;

		public bool IsOpen {
				get{ return isOpen;}
		}

		void Start ()
		{
				PanelOpen (false);
				this.enabled = false;
		}

		public void MeshHoldOpen (GameObject target)
		{
				if (this.isOpen) {
						return;
				}
				this.isOpen = true;
				PanelOpen (true);
				// select must be set before StationInfo, which reads its StationState.
				this.select = target;
				StationInfo ();		
				Vector3[] corners = new Vector3[4];
				RectTransform rt = this.map.GetComponent<RectTransform> ();
				rt.GetWorldCorners (corners);
				// Same viewport fit as UIMeshGlobal: bottom-left corner in screen space, with size
				// from sizeDelta times localScale times meshManage.scale.
				corners [0] = Data.meshManage.camera.WorldToScreenPoint (corners [0]);
				Vector2 size = new Vector2 (rt.sizeDelta.x * rt.localScale.x * Data.meshManage.scale,
						                   rt.sizeDelta.y * rt.localScale.y * Data.meshManage.scale);
				Data.miniCam.pixelRect = new Rect (corners [0].x, corners [0].y, size.x, size.y);
				GameObject[] stations = Data.holdManage.Stations;
				GameObject[] locals = new GameObject[]{Data.localPlayer};
				// The local player is added to the stations so its own mark appears on the map
				// too.
				this.globalUnits = Data.ArrayMerge<GameObject> (stations, locals);
				this.prefabIds = new int[this.globalUnits.Length];
				this.globalMarks = new GameObject[this.globalUnits.Length];
				for (int i = 0; i < this.globalUnits.Length; i++) {
						CreateMarkGlobal (i);
						UpdateGlobalMark (i);
				}
				if (Data.meshManage.meshGlobal.IsOpen) {
						Data.meshManage.meshGlobal.MeshGlobalClose ();
				}
		}

		public void MeshHoldClose ()
		{
				if (!this.isOpen) {
						return;
				}
				PanelOpen (false);
				this.isOpen = false;
				MarkGlobalDelete ();
				Destroy (arrowMark);
				Destroy (targetMark);
		}

		/// <summary>
		/// Occupies a free station for the local player and gives it up if the local player holds
		/// it. When another unit holds it, nothing changes. The labels are refreshed in every case.
		/// </summary>
		public void MeshHoldClick ()
		{
				StationState sState = this.select.GetComponent<StationState> ();
				if (!sState.isOccupyed) {
						sState.UnitOccupy (Data.localPlayer);
				} else if (sState.occupyer == Data.localPlayer) {
						sState.UnitGiveUp ();
				}
				UpdateStationInfo (sState, Data.LoadUITextNode ("stationUI"));

		}

		/// <summary>
		/// The player is moved to the point TransmitLocation picks beside the arrowed station, then
		/// the panel closes.
		/// </summary>
		public void MeshMoveClick ()
		{
				if (this.moveTarget) {
						Unit.MoveUnitToPoint (Data.localPlayer, TransmitLocation (moveTarget));
						MeshHoldClose ();
				}
		}

		/// <summary>
		/// Calls StationLaunch on each station; null or destroyed entries are skipped by Unity's
		/// object check.
		/// </summary>
		public void StationsEffect ()
		{
				StationState st;
				GameObject[] stations = Data.holdManage.Stations;
				foreach (GameObject st_obj in stations) {
						if (st_obj) {
								st = st_obj.GetComponent<StationState> ();
								st.StationLaunch ();							
						} 
				}
		}

		/// <summary>
		/// Picks the station friendly to the control target that lies nearest the clicked point:
		/// friendly stations 30 and 12 units away give the one at 12. With no friendly station,
		/// target stays null and HoldArrow clears the move option.
		/// </summary>
		public void StationTarget (Vector3 point)
		{
				float dis = float.PositiveInfinity;
				GameObject target = null;
				GameObject[] sts = Data.holdManage.Stations;
				for (int i = 0; i < sts.Length; i++) {
						UnitSpace.RelaType type = UnitBuff.RelationState (Data.ctrlTarget, sts [i]);
						if (type == UnitSpace.RelaType.friend) {
								float d = Vector3.Distance (point, sts [i].transform.position);
								if (d < dis) {
										dis = d;
										target = sts [i];
								}
						}
				}
				HoldArrow (target);		
		}

		///Global Mark
		public void UpdateGlobalMark (int index)
		{
				// Same rules as UIMeshGlobal.UpdateGlobalMark: units by relation and activity,
				// holds by holdType and friend versus other, and the local player raised above the
				// rest with the target material.
				State state = this.globalUnits [index].GetComponent<State> ();
				float mScale = Data.MinimapScale ();
				UnitSpace.RelaType type = UnitBuff.RelationState (Data.localPlayer, state);
				MeshRenderer mRend = this.globalMarks [index].GetComponent<MeshRenderer> ();
				if (state.gameObject != Data.localPlayer) {
						switch (state.markType) {
						case UnitSpace.MarkType.unit:
								if (type == UnitSpace.RelaType.friend) {
										mRend.sharedMaterial = (Material)Resources.Load ("map/mark_miniMap_firend");
								} else {
										if (state.IsActive) {
												mRend.sharedMaterial = (Material)Resources.Load ("map/mark_miniMap_enemy");
										} else {
												mRend.sharedMaterial = (Material)Resources.Load ("map/mark_miniMap_neutral");
										}
								}
								this.globalMarks [index].transform.localScale = Vector3.one * 1.5f * mScale;
								break;
						case UnitSpace.MarkType.hold:
								StationState sState = state.GetComponent<StationState> ();
								switch (sState.holdType) {
								case UnitSpace.HoldType.attack:
										if (type == UnitSpace.RelaType.friend) {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_attack_firend");
										} else {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_attack_enemy");
										}
										break;
								case UnitSpace.HoldType.defense:
										if (type == UnitSpace.RelaType.friend) {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_defense_firend");
										} else {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_defense_enemy");
										}
										break;
								case UnitSpace.HoldType.restore:
										if (type == UnitSpace.RelaType.friend) {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_restore_firend");
										} else {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_restore_enemy");
										}
										break;
								case UnitSpace.HoldType.transmit:
										if (type == UnitSpace.RelaType.friend) {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_transmit_firend");
										} else {
												mRend.sharedMaterial = (Material)Resources.Load ("map/hold_transmit_enemy");
										}
										break;
								}
								this.globalMarks [index].transform.localScale = Vector3.one * (mScale * 2.0f);
								break;
						}
				} else {
						mRend.sharedMaterial = (Material)Resources.Load ("map/mark_miniMap_target");
						this.globalMarks [index].transform.localScale = Vector3.one * (mScale * 2.0f);
						this.globalMarks [index].transform.localPosition = Vector3.up * (Data.MAP_GLOBAL_HIGH + 1);
				}
		}

		/// <summary>
		/// Finds the text and map references by child path; a missing child makes Find return null
		/// and the next call throw.
		/// </summary>
		public void AssignSource ()
		{
				this.title = transform.Find ("title").GetComponent<Text> ();
				this.unit = transform.Find ("unit").GetComponent<Text> ();
				this.hold = transform.Find ("hold/text").GetComponent<Text> ();
				this.move = transform.Find ("move/text").GetComponent<Text> ();
				this.map = transform.Find ("map").gameObject;
		}

		/// <summary>
		/// Destroys any earlier arrow first, so at most one exists. An empty target, or the
		/// selected station itself, only disables moving.
		/// </summary>
		private void HoldArrow (GameObject target)
		{
				if (this.arrowMark) {
						Destroy (this.arrowMark);
				}
				if (target == null || target == this.select) {
						MoveOpen (null);
						return;
				}
				// Both stations need a child named "mark_global", which CreateMarkGlobal gives
				// them.
				Vector3 p1 = select.transform.Find ("mark_global").position;
				Vector3 p2 = target.transform.Find ("mark_global").position;
				float mScale = Data.screenInfo.mapSize * Data.MAP_SIZE_PARMS;
				this.arrowMark = new GameObject ("arrowMark");
				this.arrowMark.layer = LayerMask.NameToLayer ("global");
				LineRenderer lr = this.arrowMark.AddComponent<LineRenderer> ();
				// Width narrows from 2.5 to 0.25 times the map scale, wide at the selected station
				// and thin at the target; a scale of 0.4 gives 1.0 down to 0.1.
				lr.SetWidth (2.5f * mScale, 0.25f * mScale);
				lr.material = (Material)Resources.Load ("Materials/~color-green");
				// Both ends sit one unit below the marks.
				lr.SetPosition (0, p1 - Vector3.up);
				lr.SetPosition (1, p2 - Vector3.up);		
				MoveOpen (target);
		}

		private void TargetMark ()
		{
				this.targetMark = (GameObject)Instantiate (Data.mark_global);
				this.targetMark.transform.parent = Data.ctrlTarget.transform;
				this.targetMark.transform.localPosition = Vector3.up * Data.MAP_GLOBAL_HIGH;
				this.targetMark.transform.localRotation = Quaternion.identity;
				this.targetMark.name = "mark_global";
				this.targetMark.SetActive (true);
				MeshRenderer mRend = this.targetMark.GetComponent<MeshRenderer> ();
				mRend.sharedMaterial = (Material)Resources.Load ("map/mark_miniMap_target");
		}

		/// <summary>
		/// The description starts empty. It gains the info15 block with the occupier text and
		/// "|p|p" when isHoldSkill, then the info16 block with the station text when isRectSkill.
		/// With neither flag set, an empty string is shown.
		/// </summary>
		private void StationInfo ()
		{
				XmlNodeList nodeList = Data.LoadUITextNode ("stationUI");
				StationState state = this.select.GetComponent<StationState> ();
				this.title.text = state.StationName ();
				UpdateStationInfo (state, nodeList);
				string infoResult = string.Empty;
				if (state.isHoldSkill) {
						infoResult = infoResult + Data.LoadNodeInfo (nodeList, "info15") + state.OccupyerDescribe () + "|p|p";
				}
				if (state.isRectSkill) {
						infoResult = infoResult + Data.LoadNodeInfo (nodeList, "info16") + state.StationDescribe ();
				}
				this.colorText.Show (infoResult);
		}

		/// <summary>
		/// Yellow shows the move label usable with a target set; gray shows no target.
		/// </summary>
		private void MoveOpen (GameObject target)
		{
				if (target) {
						this.moveTarget = target;
						this.move.color = Color.yellow;
				} else {
						this.moveTarget = null;
						this.move.color = Color.gray;
				}
		}

		private void UpdateStationInfo (StationState sState, XmlNodeList nodeList)
		{
				// A station flagged occupied whose occupier is gone is shown as free.
				if (sState.isOccupyed && sState.occupyer) {
						State state = sState.occupyer.GetComponent<State> ();
						this.unit.text = state.unitName;
						// The hold label is yellow when the control target holds the station or it
						// is free, and gray when another unit holds it.
						if (sState.occupyer == Data.ctrlTarget) {
								this.hold.color = Color.yellow;
						} else {
								this.hold.color = Color.gray;
						}
						this.hold.text = Data.LoadNodeInfo (nodeList, "info1");
				} else {
						this.unit.text = Data.LoadNodeInfo (nodeList, "info13");								
						this.hold.color = Color.yellow;						
						this.hold.text = Data.LoadNodeInfo (nodeList, "info0");
				}
				// Every refresh resets the move label to gray with its info3 text.
				this.move.color = Color.gray;
				this.move.text = Data.LoadNodeInfo (nodeList, "info3");
		}

		private void PanelOpen (bool info)
		{
				foreach (Transform child in this.transform) {
						child.gameObject.SetActive (info);
				}
				Data.holdCam.enabled = info;
		}

		private Vector3 TransmitLocation (GameObject target)
		{
				string[] effects = new string[]{
						"front",
						"back",
						"left",
						"right"
				};
				// Random.Range with int arguments excludes the maximum, so index is 0 to 3, one of
				// the four effect points.
				int index = Random.Range (0, effects.Length);
				State state = target.GetComponent<State> ();
				Transform child = Unit.FindEffectPoint (state, effects [index]);
				return Data.TerrainLocation (child.position);
		}

		private void MarkGlobalDelete ()
		{
				// Same detach as UIMeshGlobal: marks go under a temporary "delete" object with
				// AutoDestroyTime deleteTime 1, and every slot is nulled.
				GameObject gObj = new GameObject ("delete");
				gObj.transform.parent = Data.levelBase;
				for (int i = 0; i < this.globalMarks.Length; i++) {
						if (this.globalMarks [i] != null) {
								this.globalMarks [i].transform.parent = gObj.transform;
						}
						this.globalMarks [i] = null;
				}
				gObj.AddComponent<AutoDestroyTime> ().deleteTime = 1f;
		}

		private void CreateMarkGlobal (int index)
		{
				State state = this.globalUnits [index].GetComponent<State> ();
				this.prefabIds [index] = state.prefabId;
				this.globalMarks [index] = (GameObject)Instantiate (Data.mark_global);
				this.globalMarks [index].transform.parent = this.globalUnits [index].transform;
				// Each index sits 0.1 lower than the one before, so overlapping marks get
				// different heights.
				this.globalMarks [index].transform.localPosition = Vector3.up * (Data.MAP_GLOBAL_HIGH - 0.1f * index);
				this.globalMarks [index].transform.localRotation = Quaternion.identity;
				this.globalMarks [index].name = "mark_global";
				this.globalMarks [index].SetActive (true);
		}
}
