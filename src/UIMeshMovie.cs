using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

/// <summary>
/// Cutscene talk: while a movie plays the slots are hidden and the lines of the movie's text group
/// (talk0, talk1 ...) are shown one after another with the talker's name.
/// </summary>
public class UIMeshMovie : MonoBehaviour
{
	public Text talker;
	public UIColorText talk;

	private XmlNodeList talkNodes;
	private int talkCount;

	/// <summary>
	/// movie names the UI text group that holds the lines.
	/// </summary>
	public void MovieBegin(string movie)
	{
		talkNodes = Data.LoadUITextNode(movie);
		Data.meshManage.MeshChildEnable(false);
		MeshChildEnable(true);
	}

	/// <summary>
	/// Shows the lines of talks said by unit (a unit type) in turn, each for its delay in seconds.
	/// receiver gets TalkDelayFinish after each line and TalkFinish after the last.
	/// </summary>
	public void MovieTalker(GameObject unit, GameObject receiver, TalkInfo[] talks)
	{
		// A new talk stops the one still running.
		talkCount++;
		StartCoroutine(Talker(talkCount, unit.GetComponent<State>().unitName, receiver, talks));
	}

	public void MovieEnd()
	{
		talkCount++;
		talk.Clear();
		MeshChildEnable(false);
		Data.meshManage.MeshChildEnable(true);
	}

	IEnumerator Talker(int count, string name, GameObject receiver, TalkInfo[] talks)
	{
		talker.text = name;
		foreach (TalkInfo info in talks)
		{
			talk.Show(string.Format(Data.LoadNodeInfo(talkNodes, "talk" + info.id), info.args));
			yield return new WaitForSeconds(info.delay);
			if (count != talkCount)
			{
				yield break;
			}
			receiver.SendMessage("TalkDelayFinish", SendMessageOptions.DontRequireReceiver);
		}
		receiver.SendMessage("TalkFinish", SendMessageOptions.DontRequireReceiver);
	}

	void MeshChildEnable(bool info)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(info);
		}
	}
}
