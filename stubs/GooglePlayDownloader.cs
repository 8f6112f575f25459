// Stands in for the Google Play expansion-file (OBB) downloader plugin, as DownloadObbExample calls it.
public class GooglePlayDownloader {
	
	// The expansion folder on external storage, set by the host; null when there is none.
	public static string ExpansionFolder;
	
	public static string GetExpansionFilePath(){
		return System.IO.Directory.Exists(ExpansionFolder) ? ExpansionFolder : null;
	}
	
	public static string GetMainOBBPath(string path){
		if (!System.IO.Directory.Exists(path)) return null;
		string[] files = System.IO.Directory.GetFiles(path, "main.*.obb");
		return (files.Length > 0) ? files[0] : null;
	}
	
	// Leaves a main expansion file in the folder, as a finished download would.
	public static void FetchOBB(){
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(ExpansionFolder, "main.1.obb"), new byte[]{0x4F, 0x42, 0x42, 0x0A});
	}
}
