/*
 * Routes analytics events to Unity Analytics, Firebase, Facebook and AppsFlyer from one LogEvent
 * entry point, and an ANALYTIC_MODULE value picks which services receive each event. An event sent
 * before Firebase analytics, the Facebook SDK or AppsFlyer is ready is wrapped in
 * AnalycticEventData and put on that service's queue by StoreFailedEvent. The ReSendEventFailed
 * methods drain those queues later, and the Firebase and Facebook ones pass each entry back
 * through the same send method. Ad events raised through AdHelper.logEventAction reach LogEvent
 * only while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using Facebook.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Description : Nắm giữ trung tâm và hàm chính để gọi các hàm sinh data và log data
/// </summary>
public class AnalyticService : SingletonMono<AnalyticService>
{
	/// <summary>
	/// Checked first in LogEvent; when false, every event is dropped, nothing is queued and nothing
	/// is printed.
	/// </summary>
	[SerializeField]
	private bool isEnableAnalytics = true;
	/// <summary>
	/// Only changed through IsInitAppFlyerSuccess; while false, AppsFlyer events go to
	/// appFlyerEventQueue instead of the SDK.
	/// </summary>
	private bool isInitAppFlyerSuccess;
	#region Analytics Params
	/// <summary>
	/// Reused by every AppsFlyer send that has parameters: it is cleared, then refilled with each
	/// value turned into a string.
	/// </summary>
	private Dictionary<string, string> paraConvert = new Dictionary<string, string>();

	/// <summary>
	/// Holds events that FirebaseLogEvent could not send because Firebase analytics was not
	/// initialised; ReSendEventFailedFirebaseEventQueue drains it.
	/// </summary>
	private Queue<AnalycticEventData> firebaseEventQueue = new Queue<AnalycticEventData>();

	private Queue<AnalycticEventData> facebookEventQueue = new Queue<AnalycticEventData>();
	private Queue<AnalycticEventData> appFlyerEventQueue = new Queue<AnalycticEventData>();

	/// <summary>
	/// One queued event: its name, the parameter dictionary reference as given, and the single
	/// service it is waiting for.
	/// </summary>
	public class AnalycticEventData {

		public string eventName;
		public Dictionary<string, object> eventData;
		public ANALYTIC_MODULE type;
		public AnalycticEventData(string _eventName, Dictionary<string, object> _eventData, ANALYTIC_MODULE _type) {
			eventName = _eventName;
			eventData = _eventData;
			type = _type;
		}
	}
	#endregion
	/// <summary>
	/// Subscribes while enabled; OnDisable removes the same handler, so enabling the component
	/// again does not add a second subscription.
	/// </summary>
	private void OnEnable() {
		AdHelper.logEventAction += OnAnalyticLogEvent;
	}

	private void OnDisable() {
		AdHelper.logEventAction -= OnAnalyticLogEvent;
	}

	/// <summary>
	/// Forwards ad-layer events to Unity, Firebase and Facebook, leaving out AppsFlyer.
	/// </summary>
	private void OnAnalyticLogEvent(CustomEvent obj) {
		LogEvent(obj.eventName, obj.eventParams, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
	}

	#region PUBLIC METHODS
	/// <summary>
	/// Hàm trung tâm để gọi log event, tham số chuyền lên nên check lại nếu data name default của unity analytic quá dài
	/// </summary>
	public void LogEvent(string customEventName, Dictionary<string, object> eventData = null, ANALYTIC_MODULE type = ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER) {
		if (!isEnableAnalytics) {
			return;
		}
		// The console dump needs a loaded game setting with ENABLE_LOG_ANALYTICS; it only prints
		// and does not change what is sent.
		if (ConfigManager.instance != null && ConfigManager.Instance.ConfigGameSetting !=null && ConfigManager.Instance.ConfigGameSetting.ENABLE_LOG_ANALYTICS)
		{
			Debug.Log("==========EVENT NAME: " + customEventName + "=========");
			if(eventData != null)
			{
				Debug.Log("************************************************************************");
				foreach(KeyValuePair<string,object> pair in eventData)
				{
					Debug.Log("PARA NAME: " + pair.Key + " - PARA VALUE: " + pair.Value);
				}
				Debug.Log("************************************************************************");
			}
		}
		// Each case calls the per-service senders in the order written; for example,
		// UNITY_FIREBASE_APPSFLYER sends to Unity, then Firebase, then AppsFlyer. ALL and any
		// unlisted value send to all four services, and Facebook always gets a value of 1.
		switch (type) {
			case ANALYTIC_MODULE.UNITY:
				UnityLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.FIREBASE:
				FirebaseLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.FACEBOOK:
				FBLogEvent(customEventName, 1, eventData);
				break;
			case ANALYTIC_MODULE.APPSFLYER:
				AppsFlyerLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_APPFLYER:
				UnityLogEvent(customEventName, eventData);
				AppsFlyerLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_APPFLYER_FACEBOOK:
				FBLogEvent(customEventName, 1, eventData);
				UnityLogEvent(customEventName, eventData);
				AppsFlyerLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_FACEBOOK:
				UnityLogEvent(customEventName, eventData);
				FBLogEvent(customEventName, 1, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_FACEBOOK_FIREBASE:
				UnityLogEvent(customEventName, eventData);
				FBLogEvent(customEventName, 1, eventData);
				FirebaseLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_FIREBASE:
				UnityLogEvent(customEventName, eventData);
				FirebaseLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.UNITY_FIREBASE_APPSFLYER:
				UnityLogEvent(customEventName, eventData);
				FirebaseLogEvent(customEventName, eventData);
				AppsFlyerLogEvent(customEventName, eventData);
				break;
			case ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER:
				UnityLogEvent(customEventName, eventData);
				FirebaseLogEvent(customEventName, eventData);
				FBLogEvent(customEventName, 1, eventData);
				break;
			case ANALYTIC_MODULE.ALL:
			default:
				UnityLogEvent(customEventName, eventData);
				FirebaseLogEvent(customEventName, eventData);
				AppsFlyerLogEvent(customEventName, eventData);
				FBLogEvent(customEventName, 1, eventData);
				break;
		}
	}
	#endregion

	#region UNITY_ANALYTICS
	private void UnityLogEvent(string eventName, Dictionary<string, object> eventData) {
		Analytics.CustomEvent(eventName, eventData);
	}
	#endregion

	#region FIREBASE
	private void FirebaseLogEvent(string eventName, Dictionary<string, object> eventData) {
		// The init check comes before renaming, so a queued event keeps its raw name and is
		// renamed when it is resent.
		if (FirebaseManager.Instance.isFirebaseAnalyticInitSuccess == false) {
			StoreFailedEvent(new AnalycticEventData(eventName, eventData, ANALYTIC_MODULE.FIREBASE));
			return;
		}

		// For example, "level up-2" becomes "level_up_2".
		eventName = ValidateFirebaseName(eventName);

		if (eventData == null) {
			FirebaseManager.Instance.LogEvent(eventName);
		} else {
			FirebaseManager.Instance.LogEvent(eventName, eventData);
		}
	}
	#endregion

	#region Facebook
	public void FBLogEvent(string eventName, float value, [CanBeNull]Dictionary<string, object> para = null) {
		// Until the Facebook SDK is initialised, the event is queued instead of sent; a non-null
		// para is passed to the SDK as a fresh copy.
		if (!FB.IsInitialized) {
			StoreFailedEvent(new AnalycticEventData(eventName, para, ANALYTIC_MODULE.FACEBOOK));
		} else if (para != null) {
			FB.LogAppEvent(eventName, value, new Dictionary<string, object>(para));
		} else {
			FB.LogAppEvent(eventName, value, null);
		}
	}
	#endregion

	#region AppFlyer
	public bool IsInitAppFlyerSuccess
	{
		get
		{
			return isInitAppFlyerSuccess;
		}
		set
		{
			isInitAppFlyerSuccess = value;
		}
	}

	public void AppsFlyerLogEvent(string eventName, Dictionary<string, object> para = null) {
		// Values go through ToString, so every value in para must be non-null once AppsFlyer is
		// ready.
		if (!isInitAppFlyerSuccess) {
			StoreFailedEvent(new AnalycticEventData(eventName, para, ANALYTIC_MODULE.APPSFLYER));
		}
		else if (para != null) {
			paraConvert.Clear();
			if (para != null) {
				foreach (var pair in para) {
					paraConvert.Add(pair.Key, pair.Value.ToString());
				}
			}
			AppsFlyer.trackRichEvent(eventName, paraConvert);
		} else {
			Dictionary<string, string> temPara = new Dictionary<string, string>();
			temPara.Add("test", "test");
			try {
				AppsFlyer.trackRichEvent(eventName, temPara);
			}
			catch (Exception e) {
				UnityEngine.Debug.LogError("AF TrackRichEvent messageError: " + e.Message);
			}
		}
	}
	#endregion

	#region PRIVATE METHOD
	private string ValidateFirebaseName(string inputStr) {
		// firebase name không được có space, vì vậy chuyển nó thành _ như formart ở dưới
		// firebase name cũng không được có tên eventName dấu -
		
		string output = inputStr.Replace(' ', '_');
		output = output.Replace('-', '_');
		return output;
	}

	/// <summary>
	/// Only FIREBASE, APPSFLYER and FACEBOOK have queues; an event of any other type is not kept.
	/// </summary>
	private void StoreFailedEvent(AnalycticEventData data) {
		switch (data.type) {
			case ANALYTIC_MODULE.FIREBASE:
				firebaseEventQueue.Enqueue(data);
				break;
			case ANALYTIC_MODULE.APPSFLYER:
				appFlyerEventQueue.Enqueue(data);
				break;
			case ANALYTIC_MODULE.FACEBOOK:
				facebookEventQueue.Enqueue(data);
				break;
		}
	}
	#endregion
	#region RE_SEND_EVENT_FAILED
	/// <summary>
	/// Removes every queued AppsFlyer event one by one without passing it to AppsFlyerLogEvent.
	/// </summary>
	public void ReSendEventFailedAppflyerEventQueue() {
		while (appFlyerEventQueue.Count > 0) {
			appFlyerEventQueue.Dequeue();
		}
	}

	public void ReSendEventFailedFacebookEventQueue() {
		while (facebookEventQueue.Count > 0) {
			// Peek leaves the entry at the front while FBLogEvent resends it; only after that call
			// is it dequeued.
			FBLogEvent(facebookEventQueue.Peek().eventName, 1, facebookEventQueue.Peek().eventData);
			facebookEventQueue.Dequeue();
		}
	}

	public void ReSendEventFailedFirebaseEventQueue() {
		while (firebaseEventQueue.Count > 0) {
			// Follows the same pattern as the Facebook drain, and FirebaseLogEvent applies the
			// name fixes at this point.
			FirebaseLogEvent(firebaseEventQueue.Peek().eventName, firebaseEventQueue.Peek().eventData);
			firebaseEventQueue.Dequeue();
		}
	}
	#endregion
}
