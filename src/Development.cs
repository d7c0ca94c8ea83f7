/*
 * Offers a static Log method taking a development message string.
 */
using UnityEngine;

class Development
{
    #region Debug Dev On/Off

    public static void Log(string s)
    {
    }

    #endregion
}
