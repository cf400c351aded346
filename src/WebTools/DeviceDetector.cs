/*
 * Works out the build's platform from the innerID string in the parsed build parameters, and
 * exposes release and desktop checks. The first read of ThisDeviceType parses the config and
 * stores the result in a static field, so later reads return that value without parsing again.
 * IsDesktop builds on ThisDeviceType.
 */
using WebTools;

namespace WebTools
{
    public static  class DeviceDetector
    {

        /// <summary>
        /// Starts empty, so when no build params are returned every substring check fails and the
        /// type becomes unknown.
        /// </summary>
        private static string innerID = string.Empty;

        /// <summary>
        /// notInited means detection has not run yet. Any other value, including unknown, is
        /// returned as it stands.
        /// </summary>
        static TypeOfDevice deviceType = TypeOfDevice.notInited;
        public static bool IsRelease
        {
            get
            {
                // ToLower lets "Release" or "RELEASE" match. Any other build type gives false.
                if (AMConfigsParser.AMBuildParamsInside.build_type.ToLower() != "release")
                    return false;
                else return true;
            }
        }
        public static TypeOfDevice ThisDeviceType
        {
            get
            {
                
                AMConfigsParser.AMBuildParams _AMBuildParams = null;
                if (deviceType == TypeOfDevice.notInited)
                {
                    _AMBuildParams = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams();
                    if (_AMBuildParams != null)
                    {
                        innerID = _AMBuildParams.innerID;
                    }
                    
                }
                else
                    return deviceType;
                // The first matching substring wins and matching is case-sensitive. For example,
                // an innerID containing both "ios" and "google" gives iOS.
                if (innerID.Contains("amazon"))
                    deviceType = TypeOfDevice.amazon;
                else if (innerID.Contains("ios"))
                    deviceType = TypeOfDevice.iOS;
                else if (innerID.Contains("google"))
                    deviceType = TypeOfDevice.googlePlay;
                else if (innerID.Contains("windows"))
                {
                    bool windowsPhone = false;
                    windowsPhone = false;
                    if (windowsPhone)
                        deviceType = TypeOfDevice.windowsPhone;

                    deviceType = TypeOfDevice.windowsDesktop;
                }
                else if (innerID.Contains("mac"))
                    deviceType = TypeOfDevice.mac;
                else
                    deviceType = TypeOfDevice.unknown;

                return deviceType;
            }
        }
        public static bool IsDesktop
        {
            get
            {
                // Only mac and windowsDesktop count as desktop. Every other type, including
                // unknown, gives false.
                return (ThisDeviceType == TypeOfDevice.mac || ThisDeviceType == TypeOfDevice.windowsDesktop);
            }
        }

    }

}  
