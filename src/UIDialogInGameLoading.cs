/*
 * A dialog that loads a song before play, taking a ConfigSongItem from Parameter. Remote songs
 * whose cache is stale first download the audio file, then the content file; both are saved on a
 * background thread into the writable "DownloadSongCache" folder. The content bytes are parsed
 * into Master difficulty notes, and the notes and a progress percent are announced over
 * MessageBus. The idTimeOut counter is shared by download callbacks, the timeout coroutine and the
 * error display: each stage bumps and captures it, and any callback whose captured value no longer
 * matches does nothing. On failure a panel offers Retry and Exit.
 */
using System.Collections;
using System.Collections.Generic;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MultiThread;
using System;

public class UIDialogInGameLoading : UIDialog
{
	[SerializeField] private Text lblSongName;
	[SerializeField] private Text lblErrorInfo;
	[SerializeField] private Image progressLoadingUI;
	[SerializeField] private GameObject objLoadingFailed;
	[SerializeField] private GameObject objLoadingBegin;
	private string linkSongDownload = string.Empty;
	private ConfigSongItem songItem;
	/// <summary>
	/// Generation counter bumped when a stage starts, when it finishes and on any error, so late
	/// callbacks and timeouts from an older stage are ignored.
	/// </summary>
	private int idTimeOut;
	/// <summary>
	/// Overall progress from 0 to 1 shown in the fill bar: audio covers 0 to 0.6, content 0.6 to
	/// 0.9, and the finish sets 1.
	/// </summary>
	private float globalProcess = 0f;
	private List<NoteData> listNoteData;
	/// <summary>
	/// Reused for every analytics event and cleared before each one is filled.
	/// </summary>
	private Dictionary<string, object> shareAnalyticsMap = new Dictionary<string, object>(5);

	public override void Shown()
	{
		// A null Parameter reaches StartLoading as a null songItem and shows the ConfigSongFailed
		// error.
		songItem = (ConfigSongItem)Parameter;
		StartLoading();
	}

	public void Retry()
	{
		// Shows the transition again, since ShowMessageError hid it.
		SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.ShowImmediately);
		StartLoading();

		Analytics_LoadingFailAction(true, false);
	}

	public void Exit()
	{
		UIManager.HideAllDialog();
		SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.ShowImmediately);
		SceneManager.LoadSceneAsync(Evvezo.Utils.GameUtils.GotoMenuScene());

		Analytics_LoadingFailAction(false, true);
	}

	public void StartLoading()
	{
		Development.Log("StartLoading");
		objLoadingBegin.SetActive(true);
		objLoadingFailed.SetActive(false);
		progressLoadingUI.fillAmount = 0;
		MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 0));
		if (songItem == null)
		{
			ShowMessageError(FileIOStage.ConfigSongFailed);
			return;
		}
		lblSongName.text = songItem.songName;
		// Local songs never download audio; remote songs download it only when the cached version
		// or files are out of date.
		if (!songItem.isLocalSong)
		{
			if (CheckNeedDownload())
			{
				ProcessDownloadServerAudioSong();
			}
			else
			{
				ProcessContentFileDownload();
			}
		}
		else
		{
			ProcessContentFileDownload();
		}
	}

	public void OnCloseDialog()
	{
		UIManager.HideDialog(UIDialogName.DialogLoadingSong);
	}

	/// <summary>
	/// Returns true when the version stored under "Pref_Cache_Song_Index" plus the id differs from
	/// songVersion, or when either cached file is missing. The default of -1 means nothing was
	/// cached. Example: songVersion 3, stored 3, both files present gives false.
	/// </summary>
	public bool CheckNeedDownload()
	{
		Development.Log("CheckNeedDownload");
		int cachedVersion = PlayerPrefs.GetInt("Pref_Cache_Song_Index" + songItem.id, -1);
		if (songItem.isLocalSong)
		{
			//All data file Local don't need to download
			return false;
		}
		if (cachedVersion != songItem.songVersion)
		{
			return true;
		}
		string folderName = "DownloadSongCache";
		FileUtilities.CreateDirectory(folderName);
		// Cache file names come from the last segment of each link passed through GetSavablePath,
		// the same names the download methods save under.
		string mp3File = FileUtilities.GetWritableFolder() + "/" + folderName + "/" + GameUtils.GetSavablePath(System.IO.Path.GetFileName(songItem.mp3Link));
		string contentFile = FileUtilities.GetWritableFolder() + "/" + folderName + "/" + GameUtils.GetSavablePath(System.IO.Path.GetFileName(songItem.contentLink));
		Development.Log("CheckNeedDownload:"+mp3File+","+contentFile);
		if (!FileUtilities.IsFileExist(mp3File, true) || !FileUtilities.IsFileExist(contentFile, true))
		{
			return true;
		}
		return false;
	}

	private void ProcessDownloadServerAudioSong()
	{
		string dataFile = songItem.mp3Link;
		Development.Log("DownloadDataFile:"+dataFile);
		// Bumps and captures the counter, so this download's callbacks act only while no later
		// stage or error has bumped it.
		idTimeOut++;
		int currentId = idTimeOut;
		globalProcess = 0f;
		string fileName = GameUtils.GetSavablePath(System.IO.Path.GetFileName(dataFile));
		FileUtilities.CreateDirectory("DownloadSongCache");
		string mp3File = FileUtilities.GetWritableFolder() + "/DownloadSongCache/" + fileName;

		SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(dataFile, delegate (WWW resultCallback)
		{
			if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
			{
				Development.Log("DownloadDataFile Download File Finish");
				// The bytes are written on a background thread, and the callback runs back on the
				// main thread.
				this.StartCoroutineAsync(RoutineThreadSaveFiles(resultCallback.bytes, mp3File, delegate (FileIOStage res)
				 {
					 Development.Log("RoutineThreadSaveFiles Finish");
					 // Drops the result if a timeout or error has already moved the counter. The
					 // bump here stops the pending timeout from firing.
					 if (idTimeOut == currentId)
					 {
						 idTimeOut++;
						 if (res == FileIOStage.OK)
						 {
							 // The audio bytes are no longer needed once saved; the content file
							 // is loaded next.
							 resultCallback.Dispose();//avoid unnessessary memory usage
							 ProcessContentFileDownload();
						 }
						 else
						 {
							 ShowMessageError(res);
						 }
					 }
				 }
				 ));
			}
			else
			{
				Development.Log("DownloadDataFile File failed:" + resultCallback?.error);
				ShowMessageError(FileIOStage.DownloadFailed);
			}
		}, delegate (float progress)
		{
			// Audio progress maps to 0 to 60 percent: progress 0.5 gives 0.3, announced as 30.
			globalProcess = (progress * 0.6f);
			progressLoadingUI.fillAmount = globalProcess;
			if (currentId == idTimeOut)
			{
				MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, (int)(globalProcess * 100)));
			}
		}, 90, false, 3, 0f);

		// Ninety-second timeout tied to this stage's counter value.
		StartCoroutine(RoutineTimeOut(idTimeOut, 90f));
	}

	private void ProcessContentFileDownload()
	{
		string dataFile = songItem.contentLink;
		Development.Log("ProcessContentFileDownload:" + dataFile);
		string fileName = GameUtils.GetSavablePath(System.IO.Path.GetFileName(dataFile));
		bool isContentFileCached = false;
		// Local songs read the content straight from StreamingAssets and are not saved. The
		// version preference is written only after the content is saved, so right after an audio
		// download this check is still true and the content comes from the server.
		if (songItem.isLocalSong)
		{
			dataFile = "file://" + Application.streamingAssetsPath + "/" + songItem.contentLink;
			dataFile = Application.streamingAssetsPath + "/" + songItem.contentLink;
			isContentFileCached = true;//load directory File
		}
		else if (!CheckNeedDownload())
		{
			//Already cache Song and ready to go
			dataFile = "file://" + FileUtilities.GetWritableFolder() + "/DownloadSongCache/" + fileName;
			isContentFileCached = true;//load directory File
		}
		Development.Log("ContentFileDownload:" + dataFile);
		idTimeOut++;
		int currentId = idTimeOut;
		globalProcess = 0f;

		FileUtilities.CreateDirectory("DownloadSongCache");
		string contentFile = FileUtilities.GetWritableFolder() + "/DownloadSongCache/" + fileName;

		SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(dataFile, delegate (WWW resultCallback)
		{
			if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
			{
				Development.Log("ProcessContentFileDownload Download File Finish");
				if (!isContentFileCached)
				{
					this.StartCoroutineAsync(RoutineThreadSaveFiles(resultCallback.bytes, contentFile, delegate (FileIOStage res)
					{
						Development.Log("RoutineThreadSaveFiles Finish");
						if (idTimeOut == currentId)
						 {
							 idTimeOut++;
							// Writing the version only after the content is saved means the audio
							// and content together count as cached for later CheckNeedDownload
							// calls.
							if (res == FileIOStage.OK)
							 {
								//Notify that file already cached in disk cached
								//even song has been delete by solution methods then file must be download again
								PlayerPrefs.SetInt("Pref_Cache_Song_Index" + songItem.id, songItem.songVersion);
								// Parsing happens before Dispose, because the bytes come from the
								// WWW object.
								ExtractContentTool(resultCallback.bytes);
								resultCallback.Dispose();//avoid unnessessary memory usage
								OnDownloadAndCacheFinish();
							 }
							 else
							 {
								 ShowMessageError(res);
							 }
						 }
					 }
					));
				}
				else
				{
					// Cached or local content needs no save, so the notes are parsed right away.
					if (idTimeOut == currentId)
					{
						idTimeOut++;
						ExtractContentTool(resultCallback.bytes);
						resultCallback.Dispose();//avoid unnessessary memory usage
						OnDownloadAndCacheFinish();
					}
				}
			}
			else
			{
				Development.Log("DownloadDataFile File failed:" + resultCallback?.error);
				ShowMessageError(FileIOStage.DownloadFailed);
			}
		}, delegate (float progress)
		{
			// Content progress maps to 60 to 90 percent: progress 0.5 gives 0.75, announced as 75.
			globalProcess = 0.6f + progress * 0.3f;
			progressLoadingUI.fillAmount = globalProcess;
			if (currentId == idTimeOut)
			{
				MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, (int)(globalProcess * 100)));
			}
		}, 90, false, 3, 0f);

		StartCoroutine(RoutineTimeOut(idTimeOut, 90f));
	}

	/// <summary>
	/// A parse error is only logged and leaves listNoteData unchanged, so OnDownloadAndCacheFinish
	/// reports it as ContentFileError when the list is null or empty.
	/// </summary>
	private void ExtractContentTool(byte[] data)
	{
		NoteGeneration.LoadFileContent(data, Difficulty.Master, delegate (List<NoteData> resSucess)
		 {
			 listNoteData = resSucess;
		 }, delegate (string resError)
		 {
			 Debug.LogError("Error:" + resError);
		 });
	}

	/// <summary>
	/// For local songs CheckNeedDownload returns false, so only the note list check applies.
	/// </summary>
	void OnDownloadAndCacheFinish()
	{
		//Check again to valid File Exist
		if (CheckNeedDownload())
		{
			ShowMessageError(FileIOStage.FileNotExist);
			return;
		}
		if (listNoteData == null || listNoteData.Count < 1)
		{
			ShowMessageError(FileIOStage.ContentFileError);
			return;
		}
		StartCoroutine(RoutineStartGame());
	}

	/// <summary>
	/// Sends the parsed notes to listeners, waits half a second for the progress animation, then
	/// announces 100 and closes the dialog.
	/// </summary>
	public IEnumerator RoutineStartGame()
	{
		MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 90));
		progressLoadingUI.fillAmount = 1;
		MessageBus.Annouce(new Message(MessageBusType.LoadingContentFileFinish, listNoteData));
		// Wait animation progress finish
		yield return new WaitForSeconds(0.5f);
		MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 100));
		OnCloseDialog();
	}

	/// <summary>
	/// Shows the timeout only if no completion or error has bumped the counter since this coroutine
	/// started.
	/// </summary>
	IEnumerator RoutineTimeOut(int id, float timeoutLength)
	{
		yield return new WaitForSeconds(timeoutLength);
		if (idTimeOut == id)
		{
			ShowMessageError(FileIOStage.Timeout);
		}
	}

	void ShowMessageError(FileIOStage stage)
	{
		// DownloadFailed and any other stage without its own case fall through to the default
		// text.
		idTimeOut++;//Cut off Time out coroutine
		Development.Log("ShowMessageError:" + stage + " percent: " + globalProcess * 100);
		objLoadingBegin.SetActive(false);
		objLoadingFailed.SetActive(true);
		switch (stage)
		{
			case FileIOStage.ConfigSongFailed:
				lblErrorInfo.text = "Config Song Item is Not correct";
				break;
			case FileIOStage.ContentFileError:
				lblErrorInfo.text = "Can not read Content File Data";
				break;
			case FileIOStage.FileNotExist:
				lblErrorInfo.text = "File is not exists";
				break;
			case FileIOStage.Timeout:
				lblErrorInfo.text = "Download file Timeout";
				break;
			case FileIOStage.SaveFileException:
				lblErrorInfo.text = "Save File Error";
				break;
			default:
				lblErrorInfo.text = "Loading File Interrupt";
				break;
		}
		// Hides the global transition immediately; Retry and Exit show it again.
		SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.HideImmediately);
	}

	//Thread
	IEnumerator RoutineThreadSaveFiles(byte[] bytes, string fullPathFile, Action<FileIOStage> callback = null)
	{
		Exception ex = null;
		long beginTime = System.DateTime.Now.Ticks / 10000000;
		FileIOStage stage = FileIOStage.OK;
		try
		{
			FileUtilities.SaveFileOtherThread(bytes, fullPathFile);
		}
		catch (Exception e)
		{
			stage = FileIOStage.SaveFileException;
			ex = e;
		}

		yield return MultiThreadNinja.JumpToUnity;
		callback(stage);
		yield return MultiThreadNinja.JumpBack;

	}

	#region Analytics
	/// <summary>
	/// Logs "Loading_Fail" with the song name and a percent to every analytics module except
	/// AppsFlyer.
	/// </summary>
	void Analytics_LoadingFail(string songName, int percent)
	{
		shareAnalyticsMap.Clear();
		shareAnalyticsMap.Add("Songname", songName);
		shareAnalyticsMap.Add("Percentage", percent);
		SingletonMono<AnalyticService>.instance.LogEvent("Loading_Fail", shareAnalyticsMap,ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
	}

	/// <summary>
	/// Logs one key, "Retry" or "Close", with an empty value; Retry wins if both are true, and with
	/// neither the event has an empty map.
	/// </summary>
	void Analytics_LoadingFailAction(bool isRetry, bool isClose)
	{
		shareAnalyticsMap.Clear();
		if (isRetry)
		{
			shareAnalyticsMap.Add("Retry", string.Empty);
		}
		else if (isClose)
		{
			shareAnalyticsMap.Add("Close", string.Empty);
		}
		SingletonMono<AnalyticService>.instance.LogEvent("Loading_Fail_Action", shareAnalyticsMap, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
	}
	#endregion Analytics
}
