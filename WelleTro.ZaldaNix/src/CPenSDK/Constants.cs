/*
 * Constant strings compiled into their callers; the wrapper Initialize methods pass the matching
 * version string to their native library.
 */
namespace WelleTro.ZaldaNix.CPenSDK
{
    class Constants
    {
        internal const string AppName = "PayPen-Wireless Application";

        internal const string AbbyyOcrDllVersion = "1.0.5.27";
        internal const string AbbyyMobileOcrDllVersion = "0.1";
        internal const string CDirectDllVersion = "1.0.5.10";
        internal const string CPenCoreDllVersion = "1.2.5.1";
        internal const string CPenOcrBVersion = "1.1.0.0";
    }
}
