using Talmeria.Up;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//<summary>
//에셋번들 관련 모든 처리를 관리하고 있음
//다운로드, 로딩, 해제
//</summary>

public class AssetBundleManager : Singleton<AssetBundleManager>
{
	//<summary>
	//패치 체크시 돌릴 콜백 함수
	//</summary>
	public delegate void PatchCheckCallback();
	static PatchCheckCallback patchCheckCallback;

	//<summary>
	//패치 하고 실행될 콜백 함수
	//</summary>
	public delegate void PatchDownLoadCallback();
	static PatchDownLoadCallback patchDownLoadCallback;

	//<summary>
	//에러발생시 종료요청 팝업을 띄우기 위한 콜백 함수(문구, 버튼문구)
	//</summary>
	public delegate void ExitPopupCallback(string notice, string buttonText);
	static ExitPopupCallback exitPopupCallback;

	//에셋번들을 저장하는 경로
	public string url = "https://bundles.example/Android/";

	//<summary>
	//다운로드 리스트
	//</summary>
	List<DownLoadNode> downLoadList = new List<DownLoadNode>();
	UIProgressBar progressBar;
	UILabel progressLabel;
	AssetBundleState state;

	//<summary>
	//버전체크에 다운로드 씀
	//</summary>
	WWW versionWWW ;

	//<summary>
	//패치 다운로드에 씀
	//</summary>
	WWW patchWWW ;

	public Dictionary<string, AssetData> assetBundles = new Dictionary<string, AssetData>();

	//<summary>
	//에셋번들 로딩 진행도(BundleLoad상태일때 사용)
	//<summary>
	float BundleLoadProgress;
	DateTime limitTime;
	bool bExitProcess;



	void Start()
	{
		bExitProcess = false;
	}

	void Update()
	{
		if (bExitProcess)
		{
			return;
		}

		if (null != progressBar)
		{
			switch (state) {
			case AssetBundleState.VersionCheck:
				{
					if( null != versionWWW )
						progressBar.value = versionWWW.progress ;
				}
				break;
			case AssetBundleState.DownLoad:
				{
					if (null != patchWWW)
						progressBar.value = patchWWW.progress;
				}
				break;
			case AssetBundleState.BundleLoad:
				{
					progressBar.value = BundleLoadProgress;
				}
				break;
			}
		}
	}

	//<summary>
	//패치하면서 나올 ui에 표기를 위해 넘겨줌
	//</summary>
	public void SetProgressBar(UIProgressBar bar, UILabel label)
	{
		progressBar = bar;
		progressLabel = label;
	}

	//<summary>
	//패치 체크를 한 다음 실행될 콜백함수 지정
	//</summary>
	public void SetPatchCheckCallback(PatchCheckCallback callback)
	{
		patchCheckCallback = callback;
	}

	//<summary>
	//패치 다운로드 한 다음 실행될 콜백함수 지정
	//</summary>
	public void SetPatchDownLoadCallback(PatchDownLoadCallback callback)
	{
		patchDownLoadCallback = callback;
	}

	//<summary>
	//팝업 띄울 콜백함수 지정
	//</summary>
	public void SetExitPopupCallback(ExitPopupCallback callback)
	{
		exitPopupCallback = callback;
	}

	//<summary>
	//버전을 체크해서 다운로드 준비함(리스트에 다운로드할 목록 추가)
	//</summary>
	public void PatchVersionCheck()
	{
		bExitProcess = false;

		state = AssetBundleState.VersionCheck;

		if (null != progressLabel)
		{
			progressLabel.text = string.Empty;
			progressLabel.ProcessText();
		}
		
		Singleton<VersionData>.Instance.Load();
		
		downLoadList.Clear();
		
		StartCoroutine(Coroutine_PatchVersionCheck());
	}

	IEnumerator Coroutine_PatchVersionCheck()
	{
		limitTime = DateTime.Now.AddSeconds (5);
		
		//<summary>
		//version.html은 서버에서 
		//예시)
		//bd768b14cceb0aeb570cdc41e33721f5|/AssetBundles/Android/AssetBundles/Android/block_00 (724 bytes)|174
		//해시키|파일주소|파일크기
		//로 이루어져 있음
		//파일을 비교해서 다운로드 할 리스트에 추가
		//해시키는 번들에 파일이 추가되고 번들 파일부터 새로 생성되면 만들어지기 때문에
		//해시키 비교단계에선 체크를 하지 않음
		//로컬이나 서버에 해시파일이 없으면 ""를 반환하기 때문에 우선 번들 파일 존재나 사이즈가
		//맞지 않으면 굳이 해시키 비교를 하지 않고 바로 다운로드 리스트에 추가
		//</summary>
		versionWWW = new WWW(url+"version.html");

		if (null != progressLabel)
		{
			progressLabel.text = string.Empty;
			progressLabel.ProcessText();
		}
		
		while (false == versionWWW.isDone && DateTime.Now < limitTime)
			yield return null;
		
		// On a version fetch error or past the time limit the game still runs if every recorded
		// local bundle exists with its recorded size; otherwise the exit popup is shown.
		if(false == versionWWW.isDone || string.IsNullOrEmpty(versionWWW.error) == false)
		{
			//<summary>
			//서버에서 version.html을 불러오지 못하는 경우
			//서버 점검중이거나 접속 불량일 경우 ???
			//서버에서 불러오지 못한 경우이기 때문에 로컬에 번들이 있으면 불러옴
			//</summary>
			if( false == LocalBundleCheck() )
			{
				if (null != progressLabel)
				{
					progressLabel.text += string.Empty;
					progressLabel.ProcessText();
				}
				
				exitPopupCallback("Got nothing\nelse to load.", "Done!");
				
				Debug.Log( "PatchLog : not bundle" );
				yield break;
			}
			
			patchDownLoadCallback();

			yield break;
		}
		
		string wwwText = versionWWW.text ;
		bool bAllDown = false;
		// With no local version file every server entry is queued, since there is nothing to
		// compare against.
		if( false == Singleton<VersionData>.CheckInstance() )
		{
			Singleton<VersionData>.Create();
		}

		if( false == Singleton<VersionData>.Instance.CheckFile() )
		{
			Debug.Log ("PatchLog : AllDown");
			bAllDown = true;
		}
		
		// Each record is "hash|path|size" ended by a newline; if the last record lacks a trailing
		// newline, IndexOf returns -1 and Substring throws, so the server file must end with a
		// newline.
		while(wwwText.Length>0)
		{
			DownLoadNode node = new DownLoadNode();
			int hashcodeLastIdx = wwwText.IndexOf("|");
			node.hashCode = wwwText.Substring(0,hashcodeLastIdx);
			wwwText = wwwText.Remove( 0, hashcodeLastIdx+1);
			
			int filePathLastIdx = wwwText.IndexOf("|");
			node.filePath = wwwText.Substring(0,filePathLastIdx);
			wwwText = wwwText.Remove( 0, filePathLastIdx+1);
			
			int fileSizeLastIdx = wwwText.IndexOf("\n");
			node.size = Convert.ToInt32(wwwText.Substring(0,fileSizeLastIdx));
			wwwText = wwwText.Remove( 0, fileSizeLastIdx+1);
			
			if (true == bAllDown )
			{
				downLoadList.Add (node);
			}
			else
			{
				if( false == Singleton<VersionData>.Instance.FileListCheck(node.hashCode,node.filePath,node.size) )
				{
					downLoadList.Add (node);
				}
				else
				{
					// Even when the recorded hash, path and size match, the file on disk is still
					// checked, so a deleted or truncated local bundle is downloaded again.
					if( false == FileCheck(node.filePath, node.size) )
					{
						downLoadList.Add (node);
						continue;
					}
				}
			}
		}
		
		if (null != progressLabel)
		{
			progressLabel.text = string.Empty;
			progressLabel.ProcessText();
		}
		
		patchCheckCallback();
	}

	//<summary>
	//다운로드 리스트에 있는 번들을 다운로드 함
	//</summary>
	public void PatchDownload()
	{
		state = AssetBundleState.DownLoad;
		
		// With nothing to download the completion callback runs at once, without starting the
		// coroutine.
		if( 0 >= downLoadList.Count )
		{
			patchDownLoadCallback();
			return;
		}
		
		if (null != progressLabel)
		{
			progressLabel.text = string.Empty;
			progressLabel.ProcessText();
		}
		
		StartCoroutine(Coroutine_PatchDownload());
	}

	IEnumerator Coroutine_PatchDownload()
	{
		string savePath = GetPath();
		Debug.Log ("DownLoad..." + downLoadList.Count);
		// Entries whose path resolves outside the persistent data folder are skipped, so a server
		// list entry with ".." segments cannot write elsewhere on the device.
		for (int i=0; i<downLoadList.Count; i++)
		{
			if (false == IsInsideBundlePath(downLoadList[i].filePath))
			{
				Debug.Log ("DownLoad.File skipped : " + downLoadList[i].filePath);
				continue;
			}

			string directoryName = downLoadList[i].filePath.Substring(0, downLoadList[i].filePath.LastIndexOf("/"));
			
			if (false == Directory.Exists(savePath +"/" + directoryName))
				Directory.CreateDirectory(savePath +"/" + directoryName);
			
			string filePath = url + downLoadList[i].filePath ;
			
			if (null != progressLabel)
			{
				progressLabel.text = (i+1) + " / " + downLoadList.Count;
			}
			
			// Integer division rounds down, so files under 1 MB get 30 seconds; a 5 MB file gets
			// 30 + 5*30 = 180 seconds.
			int fileMBsize = downLoadList[i].size/1024/1024;
			float AddSecond = 30.0f+(fileMBsize*30.0f);
			limitTime = DateTime.Now.AddSeconds (AddSecond);
			
			Debug.Log ("DownLoad.File : " + filePath);
			patchWWW = new WWW(filePath);
			
			while (false == patchWWW.isDone && DateTime.Now < limitTime)
				yield return null;
			
			// A failed or timed-out download is skipped without updating its version record, so it
			// stays out of date and is queued again on the next check.
			if( false == patchWWW.isDone || false == string.IsNullOrEmpty(patchWWW.error))
			{
				//<summary>
				//다운로드 실패
				//</summary>
				continue;
			}
			
			// A write failure ends the whole patch: the remaining files are not fetched and the
			// version record is not saved.
			if (false == SaveAssetBundle (patchWWW.bytes, downLoadList[i].filePath))
			{
				if( false == LocalBundleCheck() )
				{
					exitPopupCallback("Got nothing\nelse to load.", "Done!");
					
					Debug.Log( "PatchLog : not bundle" );
					yield break;
				}
				
				patchDownLoadCallback();

				Debug.Log ("PatchLog : bundle");
				yield break;
			}
			
			Debug.Log ("DownLoad.File Size : " + patchWWW.bytes.Length +" : " + downLoadList[i].size );
			patchWWW = null;
			// The record is updated only after a successful write, and saved once after the loop,
			// so a crash mid-patch leaves the old record on disk.
			Singleton<VersionData>.Instance.UpdateFile(downLoadList[i].hashCode,downLoadList[i].filePath,downLoadList[i].size);
			
		}
		Singleton<VersionData>.Instance.Save ();
		
		if (null != progressLabel)
		{
			progressLabel.text = "Patch DownLoad Success";
			progressLabel.ProcessText();
		}
		
		patchDownLoadCallback();
	}

	//<summary>
	//다운로드 받은 번들 개별 저장
	//</summary>
	bool SaveAssetBundle(byte[] byteData, string fileName)
	{
		string resPath = GetPath();
		FileStream stream = null;
		
		try
		{
			string savePath = resPath + "/" + fileName;
			stream = new FileStream(savePath, FileMode.Create);
			stream.Seek(0, SeekOrigin.Begin);
			stream.Write(byteData, 0, byteData.Length);
			stream.Close();
			
			return true;
		}
		catch (IOException)
		{
			if (null != stream)
			{
				stream.Close();
			}
			
			return false;
		}
	}

	//<summary>
	//파일 사이즈 비교
	//</summary>	
	bool FileCheck(string filePath, int size)
	{
		string resPath = GetPath();
		
		if( false == File.Exists ( resPath + "/" + filePath ) )
		{
			return false;
		}
		
		FileStream fs = new FileStream( resPath + "/" + filePath,  FileMode.Open);
		
		if( null == fs )
		{
			return false;
		}
		
		if( size != fs.Length )
		{
			//<summary>
			//파일 사이즈 불일치
			//</summary>
			fs.Close();
			return false;
		}
		fs.Close();
		
		return true;
	}

	//<summary>
	//번들 다운 받은 것을 로딩하는 부분
	//개별 로딩후 이름이 같은 폴더끼리 묶어줌
	//예를 들어 block_00에 빌드된 모든 맵들이 들어차 있음.
	//0번폴더에 고~~~~ㅁ 이런식으로 있는 거 풀어서 assetBundles 딕셔너리로 관리함
	//딕셔너리에 저장하는 이유는 경로를 통해서 데이터 찾아가기 편함
	//</summary>	
	public bool LoadBundle()
	{
		if (null != progressLabel)
		{
			progressLabel.text = string.Empty;
			progressLabel.ProcessText();
		}
		
		state = AssetBundleState.BundleLoad;
		
		try
		{
			string path = GetPath();
			// The bundles of an earlier load are unloaded first, so their files can be loaded again.
			foreach (AssetData data in assetBundles.Values)
			{
				for (int i=0; i<data.asset.Count; i++)
					data.asset[i].Unload(false);
			}
			assetBundles.Clear();
			
			int LoopCount = 0;
			foreach (DownLoadNode node in Singleton<VersionData>.Instance.GetBundleList().Values)
			{
				BundleLoadProgress = 0;
				if (null != progressLabel)
				{
					progressLabel.text = (LoopCount+1) + " / " + Singleton<VersionData>.Instance.GetBundleList().Values.Count;
					LoopCount += 1;
				}
				// Bundles are grouped by the folder part of their path, so AssetInstantiate and
				// AssetDataTable look up by that folder name, for example "background".
				string folderName = node.filePath.Substring(0, node.filePath.LastIndexOf("/"));
				
				BundleLoadProgress = 0.2f;
				
				AssetBundle bundle = AssetBundle.CreateFromFile(path + "/" + node.filePath);
				
				BundleLoadProgress = 0.5f;
				
				if (null != bundle)
				{
					BundleLoadProgress = 0.6f;
					
					if (assetBundles.ContainsKey(folderName))
					{
						BundleLoadProgress = 0.7f;
						
						assetBundles[folderName].asset.Add(bundle);


						BundleLoadProgress = 0.8f;
					}
					else
					{
						BundleLoadProgress = 0.7f;

						AssetData assetData = new AssetData();
						assetData.asset.Add (bundle);
						assetBundles.Add(folderName, assetData);
						
						BundleLoadProgress = 0.8f;
					}
					
					BundleLoadProgress = 1.0f;
					
				}
				else
				{
					// One missing or unreadable bundle aborts the load and returns false, leaving
					// assetBundles partly filled.
					return false;
				}
			}
		}
		catch
		{
			return false;
		}
		
		return true;
	}

	//<summary>
	//에셋번들에서 프리팹 인스턴스해주는 부분
	//null이 아니면 현재 쉐이더 갈아줌(유니티 쉐이더가 바뀌면 에셋으로 불러들인
	//prefab에 저장된 쉐이더는 옛날게 저장, 바뀐것용 갈아줌)
	//</summary>
	public GameObject AssetInstantiate(string path, string file)
	{
		if (false == assetBundles.ContainsKey(path))
		{
			return null;
		}
		else
		{
			string fileName = "assets/BundleData/" + path + "/" + file + ".prefab";
			for (int i=0; i<assetBundles[path].asset.Count; i++)
			{
				if (true == assetBundles[path].asset[i].Contains(fileName))
				{
					UnityEngine.Object obj = assetBundles[path].asset[i].LoadAsset (fileName);
					GameObject go = (GameObject)Instantiate(obj);
					go.name = obj.name;
					RefreshShader(go);
					return go;
				}
			}
		}
		
		return null;
	}
	
	//<summary>
	//에셋번들에서 데이터 읽어주는 부분
	//(데이터 부분에서 사용)
	//</summary>
	public TextAsset AssetDataTable(string path, string file)
	{
		if (false == assetBundles.ContainsKey(path))
		{
			Debug.Log ("ContainsKey false");
			return null;
		}
		else
		{
			string fileName = "assets/BundleData/" + path + "/" + file + ".bytes";
			for (int i=0; i<assetBundles[path].asset.Count; i++)
			{
				if (true == assetBundles[path].asset[i].Contains(fileName))
				{
					return (TextAsset)assetBundles[path].asset[i].LoadAsset (fileName);
				}
			}
		}
		
		Debug.Log ("no data");
		return null;
	}
	
	//<summary>
	//에셋번들에서 UI관련 로딩하는 부분
	//(UI 부분에서 사용)
	//</summary>
	public Texture AssetLoadUI(string path, string file)
	{
		if( false == assetBundles.ContainsKey( path ) )
		{
			Debug.Log("AssetLoad false " + path);
			return null;
		}
		else
		{
			// The path key only gates the lookup; the texture is always searched in the "ui"
			// group, so that group must be loaded as well.
			string fileName = "assets/Graphic_Data/Sources/sprite/" + path + "/" + file + ".png" ;
			for (int i=0; i<assetBundles["ui"].asset.Count; i++)
			{
				if (true == assetBundles["ui"].asset[i].Contains (fileName))
				{
					return (Texture)assetBundles["ui"].asset[i].LoadAsset(fileName) ;
				}
			}			
		}
		
		return null;
	}

	//<summary>
	//쉐이더 세팅 해주는 함수
	//렌더러에서 재질 갈아주는 방식
	//</summary>
	public void RefreshShader(GameObject go)
	{
		if (null == go)
		{
			return;
		}
		
		Renderer[] r = go.GetComponentsInChildren<Renderer>(true);
		
		if (null != r)
		{
			for (int i=0; i<r.Length; i++)
			{
				Material[] m = r[i].sharedMaterials;
				if (null != m)
				{
					for (int j=0; j<m.Length; j++)
					{
						if (m[j].shader != null)
						{
							string ShaderName = m[j].shader.name;
							Shader newShader = Shader.Find(ShaderName);
							if (null != newShader)
							{
								// Shaders baked into bundled prefabs are swapped for the
								// same-named shader found at runtime; names that Shader.Find
								// cannot resolve keep their bundled shader.
								r[i].sharedMaterials[j].shader = newShader;
							}
						}
					}
				}
			}
		}
	}

	bool LocalBundleCheck()
	{
		if( false == Singleton<VersionData>.CheckInstance() )
		{
			return false;
		}

		if( false == Singleton<VersionData>.Instance.CheckFile() )
		{
			return false;
		}

		// An empty record counts as no local content, so the exit popup is shown instead of
		// starting with nothing.
		if( 0 >= Singleton<VersionData>.Instance.GetBundleList().Count )
		{
			return false;
		}

		foreach (DownLoadNode node in Singleton<VersionData>.Instance.GetBundleList().Values)
		{
			if( false == FileCheck( node.filePath, node.size ) )
			{
				return false;
			}
		}

		return true;
	}
	
	//<summary>
	//패치된 경로를 얻어옴
	//</summary>
	string GetPath()
	{
		return Application.persistentDataPath;
	}

	//<summary>
	//파일 경로가 번들 저장 경로 안에 있는지 확인
	//</summary>
	bool IsInsideBundlePath(string relativePath)
	{
		try
		{
			// Trailing separators are trimmed so the prefix test below adds exactly one separator;
			// this also rejects the base folder itself and sibling folders sharing its prefix.
			string basePath = Path.GetFullPath(GetPath()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string fullPath = Path.GetFullPath(GetPath() + "/" + relativePath);
			return fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
}
