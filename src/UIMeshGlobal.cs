/*
 * Runs the full-map panel. UIMeshStart hides it and caches the level's describe, win and lost
 * texts. MeshGlobalOpen shows it, fits the minimap camera to the map rectangle, hangs a coloured
 * mark above every global unit and gives the local player an AgentPath; MeshGlobalClose undoes
 * those steps. While the panel is open, Update prints the control target's position. Opening it
 * closes the hold panel, and UIMeshHold.MeshHoldOpen closes this one, so the two cannot be open
 * through these calls at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMeshGlobal : MonoBehaviour
{
		public GameObject back;
		public GameObject map;
		public GameObject describe;
		public GameObject winlost;
		public Text axis;
		public GameObject[] globalUnits;
		public GameObject[] globalMarks;
		private int[] prefabIds;
		private string describeT;
		private string winlostT;
		/// <summary>
		/// Guards open and close, so a second call in the same state returns at once and marks are
		/// never created twice.
		/// </summary>
		private bool isOpen;

		public bool IsOpen {
				get{ return isOpen;}
		}

		private void Awake ()
		{
				this.enabled = false;

		}

		private void Update ()
		{
				if (this.isOpen) {
						Vector3 pos = Data.ctrlTarget.transform.position;
						// FloorToInt rounds toward negative infinity, so a position of (12.7, y,
						// -3.2) shows as "(12,-4)"; only x and z are shown.
						axis.text = "(" + Mathf.FloorToInt (pos.x) + "," + Mathf.FloorToInt (pos.z) + ")";
				}
		}

		/// <summary>
		/// Call this before the first open: it reads the texts for Application.loadedLevelName that
		/// MeshGlobalOpen later shows.
		/// </summary>
		public void UIMeshStart ()
		{
				MeshChildEnable (false);
				this.describeT = Data.LoadLevelInfo (Application.loadedLevelName, "describe");
				string win = Data.LoadLevelInfo (Application.loadedLevelName, "win");
				string lost = Data.LoadLevelInfo (Application.loadedLevelName, "lost");
				this.winlostT = win + "|p" + lost;
		}

		public void MeshGlobalOpen ()
		{
				if (this.isOpen) {
						return;
				}
				MeshChildEnable (true);
				this.isOpen = true;
				this.enabled = true;
				this.globalUnits = Data.holdManage.GlobalUnits;
				this.describe.GetComponent<UIColorText> ().Show (this.describeT);
				this.winlost.GetComponent<UIColorText> ().Show (this.winlostT);
				// GetWorldCorners fills the bottom-left corner first, so corners[0] in screen
				// space is the viewport origin. Size is sizeDelta times localScale times
				// meshManage.scale: 200x150 at scale 1.5 gives a 300x225 pixel viewport.
				Vector3[] corners = new Vector3[4];
				RectTransform rt = this.map.GetComponent<RectTransform> ();
				rt.GetWorldCorners (corners);
				corners [0] = Data.meshManage.camera.WorldToScreenPoint (corners [0]);
				Vector2 size = new Vector2 (rt.sizeDelta.x * rt.localScale.x * Data.meshManage.scale,
						                   rt.sizeDelta.y * rt.localScale.y * Data.meshManage.scale);
				Data.miniCam.pixelRect = new Rect (corners [0].x, corners [0].y, size.x, size.y);
				this.prefabIds = new int[this.globalUnits.Length];
				this.globalMarks = new GameObject[this.globalUnits.Length];
				for (int i = 0; i < this.globalUnits.Length; i++) {
						CreateMarkGlobal (i);
						UpdateGlobalMark (i);
				}

				// AgentPath exists only while the panel is open: it is added here if missing and
				// destroyed in MeshGlobalClose.
				AgentPath ag = Data.localPlayer.GetComponent<AgentPath> ();
				if (!ag) {
						Data.localPlayer.AddComponent<AgentPath> ();
				}
				if (Data.meshManage.meshHold.IsOpen) {
						Data.meshManage.meshHold.MeshHoldClose ();
				}
		}

		public void MeshGlobalClose ()
		{
				if (!this.isOpen) {
						return;
				}
				MeshChildEnable (false);
				this.isOpen = false;
				this.enabled = false;
				MarkGlobalDelete ();
				AgentPath ag = Data.localPlayer.GetComponent<AgentPath> ();
				if (ag) {
						Destroy (ag);
				}
		}

		///Global Mark
		public void UpdateGlobalMark (int index)
		{
				// Units get a friend material, an enemy one if active, or a neutral one, at 1.5
				// times the minimap scale. Holds pick by holdType and by friend versus any other
				// relation, at 2 times; with scale 0.5 that is 0.75 and 1.0. The local player gets
				// the target material. A markType other than unit or hold keeps the cloned
				// material and scale.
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
						// Lifted to MAP_GLOBAL_HIGH + 1, above every other mark, which
						// CreateMarkGlobal places at or below MAP_GLOBAL_HIGH.
						this.globalMarks [index].transform.localPosition = Vector3.up * (Data.MAP_GLOBAL_HIGH + 1);
				}
		}
	

		private void MeshChildEnable (bool info)
		{
				Data.globalCam.enabled = info;
				foreach (Transform child in this.transform) {
						child.gameObject.SetActive (info);
				}
		}

		/// <summary>
		/// Marks move under a temporary "delete" object in levelBase with an AutoDestroyTime of
		/// deleteTime 1, so they leave the units at once. Every slot is nulled, even when its mark
		/// was already gone.
		/// </summary>
		private void MarkGlobalDelete ()
		{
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
				// The clone is parented to its unit so it follows it, and named "mark_global", the
				// name UIMeshHold.HoldArrow looks up.
				this.globalMarks [index] = (GameObject)Instantiate (Data.mark_global);
				this.globalMarks [index].transform.parent = this.globalUnits [index].transform;
				// Each index sits 0.1 lower so overlapping marks differ in height: index 3 goes to
				// MAP_GLOBAL_HIGH - 0.3.
				this.globalMarks [index].transform.localPosition = Vector3.up * (Data.MAP_GLOBAL_HIGH - 0.1f * index);
				this.globalMarks [index].transform.localRotation = Quaternion.identity;
				this.globalMarks [index].name = "mark_global";
				this.globalMarks [index].SetActive (true);
		}
}
