/*
 * Looks up the user's country over HTTP. The constructor first asks an external service for the
 * public IP address, then sends it to a geolocation query and reads the country name and code from
 * the XML reply. A static method instead asks another service for a country code directly. Each
 * request swallows its failures and yields an empty string, and in that case the constructor
 * leaves both country fields null.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;

namespace OnlineInstaller
{
    public class UserGeoLocator
    {
        private const String ApiUrl = "http://ipinfodb.com/ip_query_country.php?ip={0}";
        private string _userInfo;
        public string CountryCode;
        public string CountryName;
        public delegate void ExceptionHandler(UserGeoLocator geoLocator, string exceptionMessage);
        public event ExceptionHandler GeoException;
        private static String noAnswer = "";

        public UserGeoLocator()
        {
            // A failure in either step yields an empty string here, so the XML is parsed only when
            // a reply arrived.
            _userInfo = GetUserLocation(GetUserIP());
            // Without an answer, the country stays unknown.
            if (String.IsNullOrEmpty(_userInfo)) return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the reply are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(_userInfo);
            // Both values are taken by position among the children of the root Response element,
            // so they depend on the order in which the service writes them.
            CountryName = doc["Response"].ChildNodes.Item(3).InnerText;
            CountryCode = doc["Response"].ChildNodes.Item(2).InnerText;
        }

        private String GetUserLocation(string ipAddress)
        {
            // Without an address, no request is made.
            if (String.IsNullOrEmpty(ipAddress)) return noAnswer;
            
            String url = string.Format(ApiUrl, ipAddress);               
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            
            try
            {
                String locationInfo = String.Empty;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                // This timeout limits each read of the body to three seconds. It does not cover
                // GetResponse, which waits on the request's own timeout.
                responseStream.ReadTimeout = 3000;
                using (StreamReader textReader = new StreamReader(responseStream))
                {
                    locationInfo = textReader.ReadToEnd();
                }
                return locationInfo;

            }
            catch (Exception )
            {
            }
            return noAnswer;
        }
        /// <summary>
        /// Get user country by the tracking service
        /// </summary>
        public static String GetUserCountryByCaltafen()
        {            
            String url = "http://track.caltafen.example/getCountry/"; 
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            
            try
            {
                String locationInfo = String.Empty;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                responseStream.ReadTimeout = 3000;
                using (StreamReader textReader = new StreamReader(responseStream))
                {
                    locationInfo = textReader.ReadToEnd();
                }
                // The code is lowercased so it matches lowercase comparisons elsewhere. Any
                // failure returns noAnswer.
                return locationInfo.ToLower();

            }
            catch (Exception )
            {
            }
            return noAnswer;
        }
        private string GetUserIP()
        {
            // Find the user ip via an external web site
            HttpWebRequest request = WebRequest.Create("http://www.whatismyip.com/automation/n09230945.asp") as HttpWebRequest;
            try
            {
                string userIP = string.Empty;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                responseStream.ReadTimeout = 3000;
                using (StreamReader textReader = new StreamReader(responseStream))
                {
                    userIP = textReader.ReadToEnd();
                }
                // The whole body is returned as the address, untrimmed.
                return userIP;

            }
            catch (Exception )
            {
            }
            return String.Empty;
        }
    }
}
