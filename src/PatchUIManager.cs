using UnityEngine;

//<summary>
//The patch screen: checks the bundle versions, downloads and loads the bundles, then opens the
//Game scene. Its progress bar and label are the children "ProgressBar" and "ProgressLabel".
//</summary>
public class PatchUIManager : MonoBehaviour
{
	UIProgressBar progressBar;
	UILabel progressLabel;

	void Start()
	{
		progressBar = transform.FindChild("ProgressBar").GetComponent<UIProgressBar>();
		progressLabel = transform.FindChild("ProgressLabel").GetComponent<UILabel>();

		AssetBundleManager manager = Talmeria.Up.Singleton<AssetBundleManager>.Instance;
		manager.SetProgressBar(progressBar, progressLabel);
		manager.SetPatchCheckCallback(manager.PatchDownload);
		manager.SetPatchDownLoadCallback(PatchDownLoadEnd);
		manager.SetExitPopupCallback(ExitPopup);
		manager.PatchVersionCheck();
	}

	void PatchDownLoadEnd()
	{
		Talmeria.Up.Singleton<AssetBundleManager>.Instance.LoadBundle();
		Application.LoadLevel("Game");
	}

	//<summary>
	//Shows the notice and its button text, then quits
	//</summary>
	void ExitPopup(string notice, string buttonText)
	{
		progressLabel.text = notice + "\n" + buttonText;
		progressLabel.ProcessText();
		Debug.Log(notice + " : " + buttonText);
		Application.Quit();
	}
}
