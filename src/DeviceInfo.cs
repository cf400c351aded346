/*
 * Treats the device as a tablet only when the ad banner reports exactly 728 wide and 90 high; any
 * other size, even with one side matching, yields false.
 */
using UnityEngine;

public static class DeviceInfo
{
    public static bool IsTablet
    {
        get
        {
            bool isTablet = false;
            //Size 728x90

            if((AMEvents.Ad.Banner.GetBannerWidth() == 728)&&(AMEvents.Ad.Banner.GetBannerHeight() == 90))
            {
                isTablet = true;
            }
            else
            {
                isTablet = false;
            }

            return isTablet;    
        }

    }
}
