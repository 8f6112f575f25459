/*
 * Startup gate for Android expansion (OBB) files: it loads scene index 1 once the main OBB is
 * found, and otherwise shows a splash with a storage message or a download button. On other
 * platforms Start returns early, expPath stays null and only the storage message is drawn.
 */
using UnityEngine;

public class DownloadObbExample : MonoBehaviour
{
	public Texture2D splash;
	public GUIStyle gstyle, bstyle;
	
	private string expPath, mainPath;
	private bool started = false;
	
	void Start()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
			return;
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		// A null expansion path leads to the storage message, and a null main path leads to the
		// download button.
		if (expPath != null)
		{
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath != null)
			{
				started = true;
				Application.LoadLevel(1);
			}
		}
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect((Screen.width - 350) / 2f, 20, 350, 100), splash);
		if (expPath == null)
		{
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!", gstyle);
		}
		else
		{
			// OnGUI asks for the OBB path again on every GUI pass, so a finished download is
			// picked up without a restart.
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath == null)
			{
				GUI.Label(new Rect(10, 10, Screen.width-10, 40), "Please press button to download cache.", gstyle);
				if (GUI.Button(new Rect((Screen.width - 216) / 2, (Screen.height - 216) / 2, 216, 216), string.Empty, bstyle))
				{
					GooglePlayDownloader.FetchOBB();
				}
			}
			else
			{
                expPath = GooglePlayDownloader.GetExpansionFilePath();
                if (expPath != null)
                {
                    mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                    // started prevents repeated LoadLevel calls, because OnGUI can run several
                    // times per frame and Start may already have loaded the scene.
                    if (mainPath != null && !started)
                    {
                        started = true;
                        Application.LoadLevel(1);
                    }
                }
			}
		}
	}

	
}
