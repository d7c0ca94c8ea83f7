/// <summary>
/// Services an AnalyticService event goes to: one service, or a named group of them.
/// </summary>
public enum ANALYTIC_MODULE
{
    UNITY,
    FIREBASE,
    FACEBOOK,
    APPSFLYER,
    UNITY_APPFLYER,
    UNITY_APPFLYER_FACEBOOK,
    UNITY_FACEBOOK,
    UNITY_FACEBOOK_FIREBASE,
    UNITY_FIREBASE,
    UNITY_FIREBASE_APPSFLYER,
    ALL_EXCLUDE_APPSFLYER,
    ALL
}
