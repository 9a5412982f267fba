/*
 * Resolves a platform-specific base directory for a file name and reads, writes or downloads whole
 * files as byte arrays. PathForFile builds paths through CombineInside, which throws for names
 * that resolve outside the base. DownloadFile sets AdsWL.bUpdateImageToBtn after writing, which
 * prompts LcAds to reload textures.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class FileManager
{
	public string PathForFile (string filename)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Drops the last five characters and then the last segment before adding Documents;
			// "/a/b/App/Data" becomes "/a/b/App", then "/a/b", then "/a/b/Documents".
			string path = Application.persistentDataPath.Substring (0, Application.persistentDataPath.Length - 5);
			path = path.Substring (0, path.LastIndexOf ('/'));
			return CombineInside (System.IO.Path.Combine (path, "Documents"), filename);
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath;
			// Uses the parent directory of persistentDataPath.
			path = path.Substring (0, path.LastIndexOf ('/'));
			return CombineInside (path, filename);
		} else {
			// Uses the parent of dataPath, so in the Editor ".../Project/Assets" gives
			// ".../Project".
			string path = Application.dataPath;
			path = path.Substring (0, path.LastIndexOf ('/'));
			return CombineInside (path, filename);
		}
	}

	private static string CombineInside (string basePath, string filename)
	{
		string combined = System.IO.Path.Combine (basePath, filename);
		// The trailing separator keeps a base of "/d/app" from accepting "/d/appX/f"; an empty
		// base is resolved as the working directory.
		string baseFull = System.IO.Path.GetFullPath (basePath.Length == 0 ? "." : basePath)
			.TrimEnd (System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
		string full = System.IO.Path.GetFullPath (combined);
		// A name such as "../x" resolves above the base and throws; otherwise the unresolved
		// combined path is returned.
		if (!full.StartsWith (baseFull, StringComparison.Ordinal)) {
			throw new ArgumentException ("Invalid file name: " + filename);
		}
		return combined;
	}
			 
	public void SaveNativeFile (byte[] bytes, string path)
	{         
		// FileMode.Create truncates an existing file.
		FileStream fileStream = new FileStream (path, FileMode.Create);
		/*以字节流方式写入文件*/       
		fileStream.Write (bytes, 0, bytes.Length);         
		/*清空缓冲区并关闭流*/       
		fileStream.Flush ();        
		fileStream.Close ();     
	}

	public byte[] ReadFile (string filePath)
	{ 
		//打开文件流 
		Debug.Log ("ReadFile");
		// Throws when the file is missing; LcAds.Start relies on catching that on a first run.
		FileStream fileStream = new FileStream (filePath, FileMode.Open, FileAccess.Read);

		//定义字节数组 
		byte[] bytes = new byte[fileStream.Length];
		fileStream.Seek (0, SeekOrigin.Begin);
		//写入缓冲字节数组 
		fileStream.Read (bytes, 0, bytes.Length);                  	                  
		//清空缓冲区、关闭流 
		fileStream.Close ();  
		return bytes;
	}

	public IEnumerator DownloadFile (string url, string filePath)
	{
		WWW www = new WWW (url);
		yield return www;
		// On a download error nothing is written and the flag is not set.
		if (www.error == null) {
			byte[] data = www.bytes;

			//保存到某路径
			FileStream filestream = new FileInfo (filePath).Create ();//创建文件，并创建文件的FileStream
			filestream.Write (data, 0, data.Length);                   //把byte[]写入文件

			filestream.Close ();
			filestream.Dispose ();
			AdsWL.bUpdateImageToBtn = true;
		}
	}
}
