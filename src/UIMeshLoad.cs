/*
 * Loading screen that survives the scene change. It loads Data.loadName asynchronously at high
 * background priority and fills the loadbar with the progress each frame, stopping once the load
 * is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMeshLoad : MonoBehaviour
{
		private AsyncOperation async;
		private bool isShow;
		private Image loadbar;

		void Start ()
		{
				Data.isReadLoad = false;
				Data.loadingUI = this.gameObject;
				DontDestroyOnLoad (this.gameObject);
				loadbar = transform.Find ("loadbar").GetComponent<Image> ();	
				loadbar.fillAmount = 0;
				Application.backgroundLoadingPriority = ThreadPriority.High;
				async = Application.LoadLevelAsync (Data.loadName);
		}

		void Update ()
		{
				loadbar.fillAmount = async.progress;
				if (async.isDone) {
						this.enabled = false;
				}
		}
}
