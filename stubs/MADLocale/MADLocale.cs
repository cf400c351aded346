// Stand-in for the MADLocale plug-in: the two-letter region code of this machine ("" when its locale names no region, e.g. LANG=C).
using System.Globalization;

public static class MADLocale
{
    public static string GetCountryCode()
    {
        try
        {
            string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            return code == "IV" ? string.Empty : code;
        }
        catch (System.Exception) { return string.Empty; }
    }
}
