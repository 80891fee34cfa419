/*
 * Base for every analytics event. It holds the device, session and economy fields that
 * AnalyticsManager.SendEvent stamps on each event, and its Data builds the property dictionary
 * that is sent as the payload. Subclasses override Data by calling base.Data first and then
 * appending their own keys. The shared keys therefore come first, and a subclass that reused one
 * of them would make Dictionary.Add throw.
 */
using System.Collections.Generic;
using System.Reflection;

public abstract class AnalyticsEventBase
{
    public int EventID { get; set; }
    public int PlayerLevel { get; set; }
    public int SessionID { get; set; }
    public string Version { get; set; }
    public string GameID { get; set; }
    public string IP { get; set; }
    public string UDID { get; set; }
    public string IDFA { get; set; }
    public string AppsFlyerID { get; set; }
    public string OS { get; set; }
    public string ApplicationPlatrofm { get; set; }
    public int Max_Robot_Level { get; set; }
    public int GemsBalance { get; set; }
    public float CoinsBalance { get; set; }

    public abstract string EventName { get; }

    /// <summary>
    /// Builds a dictionary from every public property by reflection, so its keys are the property
    /// names, unlike the fixed key names used in Data.
    /// </summary>
    public Dictionary<string, object> GetData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (PropertyInfo property in GetType().GetProperties())
        {
            data.Add(property.Name, property.GetValue(this));
        }
        return data;
    }

    public virtual Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("GameID", GameID);
            data.Add("EventID", EventID);
            data.Add("PlayerLevel", PlayerLevel);
            // SessionID is published under the key SessionNumber, and ApplicationPlatrofm under
            // ApplicationPlatform. Receivers see only these key names.
            data.Add("SessionNumber", SessionID);
            data.Add("OperatingSystem", OS);
            data.Add("ApplicationPlatform", ApplicationPlatrofm);
            data.Add("Version", Version);
            data.Add("UDID", UDID);
            data.Add("IDFA", IDFA);
            data.Add("AppsflyerID", AppsFlyerID);
            data.Add("Max_Robot_Level", Max_Robot_Level);
            data.Add("IP", IP);
            data.Add("GemsBalance", GemsBalance);
            data.Add("CoinsBalance", CoinsBalance);
           
            return data;
        }
    }
}
