/// <summary>
/// Build and licensing constants used across the plug-in.
/// </summary>
static class RhinoBuildConstants
{
    public const string VERSION_STRING = "7.1.20323.15001";
    public const string MAJOR_MINOR_VERSION_STRING = "7.1";
    public const string MAJOR_VERSION_STRING = "7";
    public const int MAJOR_VERSION = 7;
    public const int MINOR_VERSION = 1;
    public const int YEAR            = 2020;
    public const int MONTH           = 11;
    public const int DAY_OF_MONTH    = 18;
    public const int HOUR            = 15;
    public const int MINUTE          = 0;
    public const bool PRE_RELEASE    = false;
    public const bool USE_COMMERCIAL_LICENSE = true;
    public const string GoogleAnalyticsRhinoTrackingID = "UA-XXXXXX-X";
    /// <summary>
    /// Version-specific registry key; with MAJOR_VERSION 7 this is
    /// "Software\TelteRa\Rhinoceros\7.0".
    /// </summary>
    public static string RegistryRoot
    {
        get { return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", RhinoBuildConstants.MAJOR_VERSION); }
    }
    /// <summary>
    /// Commercial License (v6.0+)
    /// </summary>
    public static readonly System.Guid LICENSE_GUID_V6_COMMERCIAL = new System.Guid("55500D41-3A41-4474-99B3-684032A4F4DF");

    /// <summary>
    /// Commercial License (v7+)
    /// </summary>
    public static readonly System.Guid LICENSE_GUID_V7_COMMERCIAL = new System.Guid("59FF75C9-9C71-4EF8-A290-6B590F3FC63A");
    
    /// <summary>
    /// Any v6.0 commercial or discounted WIP build "License GUID"
    /// </summary>
    public static readonly System.Guid LICENSE_GUID_V6_WIP = new System.Guid("06BB1079-5A56-47A1-AD6D-0B45183D894B");

    /// <summary>
    /// V(x) Commercial License
    /// </summary>
    public static readonly System.Guid LICENSE_GUID_THIS_VERSION = LICENSE_GUID_V7_COMMERCIAL;
    /// <summary>
    /// V(x-1) Commercial License
    /// </summary>
    public static readonly System.Guid LICENSE_GUID_PREV_VERSION = LICENSE_GUID_V6_COMMERCIAL;
};
