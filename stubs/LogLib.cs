// Stand-in for the maker's LogLib library: debug output through System.Diagnostics.Trace.
using System.Diagnostics;

namespace LogLib
{
    /// <summary>
    /// Log calls write one Trace line of type, sub-type, sender class name and message.
    /// </summary>
    public static class LOG_TYPE
    {
        public const uint ERROR_LOG = 1;
        public const uint LOG_ERROR = ERROR_LOG;
        public const uint DetailInfo = 2;
        public const uint MT_EVENT_POS_RECEIPT = 0x1001;
    }

    public enum SUB_LOG_TYPE { VERBS, ERROR, EXCEPTION, PTZ }

    public static class LogManager
    {
        public static void OutputDebugString(uint nType, object sender, string strMessage, SUB_LOG_TYPE nSubType)
        {
            Trace.WriteLine(string.Format("[{0}/{1}] {2}: {3}", nType, nSubType, sender == null ? "" : sender.GetType().Name, strMessage));
        }

        public static void OutputDebugString(uint nType, object sender, string strMessage)
        {
            OutputDebugString(nType, sender, strMessage, SUB_LOG_TYPE.VERBS);
        }
    }
}
