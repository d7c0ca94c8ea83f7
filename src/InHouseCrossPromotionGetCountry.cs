/*
 * Finds the device's country code from the location service and stores it in PlayerPrefs.
 * GeographicalCoordinates starts a coroutine that waits for a location fix, sends the latitude and
 * longitude to a reverse-geocoding web service and parses the XML reply. It saves the short name
 * of the country address component under the key held in CountryOfDevice. A failure at any step
 * ends the coroutine without writing anything.
 */
using System.Xml;
using UnityEngine;

public class InHouseCrossPromotionGetCountry : MonoBehaviour
{
    public static InHouseCrossPromotionGetCountry instance = null;
    /// <summary>
    /// The value is used as the PlayerPrefs key, not as the country itself.
    /// </summary>
    public string CountryOfDevice = "CountryOfDevice";

    public static InHouseCrossPromotionGetCountry Instance
    {
        get
        {
            // Creates a GameObject carrying this component on first access, so the coroutine has a
            // MonoBehaviour to run on.
            if(instance == null)
            {
                instance = new GameObject("InHouseCrossPromotionGetCountry").AddComponent<InHouseCrossPromotionGetCountry>();
            }

            return instance;
        }
    }

    public void GeographicalCoordinates()
    {
        Debug.Log("[CrossPromotion: ] Location -3 : ");
        StartCoroutine(getGeographicalCoordinatesCoroutine());
    }

    System.Collections.IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Debug.Log("[CrossPromotion: ] Location 0 : ");
        // Start service before querying location
        Input.location.Start();

        // Wait until service initializes
        int maximumWait = 20;
        Debug.Log("[CrossPromotion: ] Location 1 : ");
        // Polls once a second, for at most 20 seconds, while the service is still starting.
        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new WaitForSeconds(1);
            maximumWait--;
        }

        Debug.Log("[CrossPromotion: ] Location 2 : ");
        // A counter of 0 means all 20 waits passed, so the service counts as timed out even if its
        // status changed during the last wait.
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            yield break;
        }
        Debug.Log("[CrossPromotion: ] Location 3 : ");
        // Access granted and location value could be retrieved
        float latitude = Input.location.lastData.latitude;
        float longitude = Input.location.lastData.longitude;
        Debug.Log("[CrossPromotion: ] Location: " + Input.location.lastData.latitude + " " + Input.location.lastData.longitude + " " + Input.location.lastData.altitude + " " + Input.location.lastData.horizontalAccuracy + " " + Input.location.lastData.timestamp);

        // Stop service if there is no need to query location updates continuously
        Input.location.Stop();

        WWW www = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude + "," + longitude + "&sensor=true");
        yield return www;
        if (www.error != null)
            yield break;
        XmlDocument reverseGeocodeResult = new XmlDocument();
        reverseGeocodeResult.LoadXml(www.text);

        // The text of the first status element must be OK; any other status ends the coroutine.
        if (reverseGeocodeResult.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value != "OK")
            yield break;

        string countryCode = null;
        bool countryFound = false;
        // Only the first result is searched. Inside each address_component the last short_name
        // seen is kept, and the loop stops after the first component whose types include country.
        // So countryCode ends up as that component's short name.
        foreach (XmlNode n in reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (n.Name == "address_component")
            {
                foreach (XmlNode n1 in n.ChildNodes)
                {
                    if (n1.Name == "short_name")
                    {
                        countryCode = n1.FirstChild.Value;
                    }
                    if (n1.Name == "type" && n1.FirstChild.Value == "country")
                    {
                        countryFound = true;
                    }
                }
                if (countryFound)
                    break;
            }
        }
        if (countryFound && countryCode != null)
        {
            PlayerPrefs.SetString(CountryOfDevice, countryCode);
        }
    }
}
