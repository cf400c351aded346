// Stand-in for the AMConfigsParser build-parameters plug-in: fixed, read-only values; payment is never "pro".
namespace AMConfigsParser
{
    public static class AMBuildParamsInside
    {
        public static string payment => "free";
        public static string build_type => "release";
    }

    public class AMBuildParams
    {
        public string build_type => AMBuildParamsInside.build_type;
        public string innerID => "linux";
    }

    public static class AMParseJsonConfig
    {
        public static AMBuildParams GetAMBuildParams() => new AMBuildParams();
    }
}
