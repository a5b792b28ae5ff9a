using UnityEngine;

/// <summary>
/// The maps screen of the main menu: the level's description, goal and loss condition.
/// </summary>
public class UIMeshMaps : MonoBehaviour
{
	public UIColorText info;

	private string infoT;

	public void MapsUIOpen(bool info)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(info);
		}
		if (info)
		{
			this.info.Show(infoT);
			Data.meshManage.meshSeco.LastOrder = this.GetType().Name;
		}
	}

	/// <summary>
	/// Reads the level's texts; "|p" separates the paragraphs.
	/// </summary>
	public void MapsUIXmlInfo()
	{
		string level = Application.loadedLevelName;
		infoT = Data.LoadLevelInfo(level, "describe") + "|p" + Data.LoadLevelInfo(level, "win") + "|p" + Data.LoadLevelInfo(level, "lost");
	}
}
