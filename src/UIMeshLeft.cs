/*
 * Builds a vertical column of icon buttons, one clone of prefab per order name, each given its
 * name and the sprite at meshUI/<name>. OpenMeshLeft(true) lists levelCount and skillCount when
 * meshState.soulCore is set and the saved counts are above zero; false clears the column. Every
 * rebuild first discards the previous buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMeshLeft : MonoBehaviour
{
		public GameObject prefab;
		private Image[] images;
		private Vector2 size;
		private GameObject[] lefts = new GameObject[0];

		void Start ()
		{
				// The prefab size is read here, so MeshLeftOpen must not be given entries before
				// Start has run.
				size = prefab.GetComponent<RectTransform> ().sizeDelta;
		}

		public void UIMeshStart ()
		{
				MeshLeftOpen (new string[0]);
		}

		public void OpenMeshLeft (bool info)
		{
				if (info) {
						MeshLeftOpen (OrderUpdate ());
				} else if (lefts.Length != 0) {
						MeshLeftOpen (new string[0]);
				}
		}

		public void MeshLeftOpen (string[] info)
		{
				DestroyOld ();	
				images = new Image[info.Length];
				lefts = new GameObject[info.Length];
				RectTransform rect = GetComponent<RectTransform> ();
				if (info.Length != 0) {
						// Height counts rows plus the gaps between them: size 64x64, spacing 8 and
						// 3 entries give 64*3 + 8*2 = 208.
						rect.sizeDelta = new Vector2 (size.x, size.y * info.Length + GetComponent<VerticalLayoutGroup> ().spacing * (info.Length - 1));
				} else {
						GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
				}
				prefab.transform.localScale = Vector3.one * Data.meshManage.scale;
				for (int i = 0; i < info.Length; i++) {
						lefts [i] = (GameObject)Instantiate (prefab);
						lefts [i].SetActive (true);
						lefts [i].transform.SetParent (this.transform);
						lefts [i].transform.localPosition = Vector3.zero;
						lefts [i].transform.localScale = Vector3.one;
						UIMeshLeftOrder order = lefts [i].GetComponent<UIMeshLeftOrder> ();
						order.order = info [i];
						images [i] = lefts [i].GetComponent<Image>();
						images [i].sprite = (Sprite)Resources.Load ("meshUI/" + info [i],typeof(Sprite));

				}
		}

		string[] OrderUpdate ()
		{
				// Without soulCore the result stays empty and the column is cleared.
				string[] result = new string[0];
				if (Data.meshManage.meshState.soulCore) {
						System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
						string saveKey = Data.meshManage.meshState.saveListId.ToString ();
						int groupCount = SaveKey.LevelCountGet (saveKey);
						if (groupCount > 0) {
								list.Add ("levelCount");
						}
						int skillCount = SaveKey.SkillCountGet (saveKey);
						if (skillCount > 0) {
								list.Add ("skillCount");
						}
						result = new string[list.Count];
						list.CopyTo (result);
				}
				return result;
		}


		void DestroyOld ()
		{
				if (lefts.Length == 0) {
						return;
				}
				// Reparenting takes the old buttons out of this layout at once; destroying the
				// holder then removes them with it.
				GameObject gObj = new GameObject ("delete");
				foreach (GameObject old in lefts) {
						if (old) {
								old.transform.SetParent (gObj.transform);
						}
				}
				Destroy (gObj);
		}



}
