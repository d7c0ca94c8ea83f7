/*
 * Sets up the analytics backends and gives buttons a way to send test events. Start initializes
 * the Firebase and Facebook wrappers and then AppsFlyerService. Each OnClick method logs one fixed
 * event through AnalyticService, and its ANALYTIC_MODULE argument picks which backend or group
 * receives it, so each backend can be checked on its own. The parameter cases cover no dictionary,
 * a one-entry dictionary and a reused two-entry dictionary.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {
    /// <summary>
    /// Reused by OnClickAllParams on every click instead of building a new dictionary each time.
    /// The initial capacity of 3 is enough for the two entries added there.
    /// </summary>
    private Dictionary<string, object> allParamsDics = new Dictionary<string, object>(3);

    public void Start() {
        SingletonMono<FirebaseManager>.instance.Init();
        SingletonMono<FacebookManager>.instance.Init();
        // Start runs after Awake on the scene's objects, so AppsFlyerService has normally set its
        // static instance by now. If it has not, the getter logs an error and returns null.
        AppsFlyerService.Instance.Init();
    }

    public void OnClickSendAll() {
        // The group value ALL_EXCLUDE_APPSFLYER leaves AppsFlyer out, so only OnClickSendAppFlyer
        // reaches that module.
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventSendAll", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void OnClickSendUnity() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventSendUnity", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.UNITY);
    }

    public void OnClickSendFirebase() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventSendFirebase", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.FIREBASE);
    }

    public void OnClickSendFacebook() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventSendFacebook", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.FACEBOOK);
    }

    public void OnClickSendAppFlyer() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventSendAppFlyer", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.APPSFLYER);
    }

    public void OnClickNoParams() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventNoParams", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void OnClickOneParams() {
        SingletonMono<AnalyticService>.Instance.LogEvent("LogEventOneParams", new Dictionary<string, object>() {
            {"Value", "success"}
        }, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void OnClickAllParams() {
        // Dictionary.Add throws ArgumentException on a key that already exists, so without this
        // Clear a second click would fail on "IsTest".
        allParamsDics.Clear();

        allParamsDics.Add("IsTest", "Success");
        allParamsDics.Add("Params", 1);

        SingletonMono<AnalyticService>.instance.LogEvent("LogEventAllParams", allParamsDics,
            ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }
}
