/*
 * Holds shared static text that the adapters put before generated row and column labels; the
 * private constructor stops instances.
 */
namespace Infragistics.UltraChart.Data
{
    /// <summary>
    /// Summary description for DataConstString.
    /// </summary>
    public class DataConstString
    {
        private DataConstString()
        {
        }
        public static string DemoRowLabel = "";
        public static string DemoColLabel = "";
        public static string DataExcpText = "";
    }
}
