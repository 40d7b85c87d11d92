/*
 * Formats log entries as "[TYPE] tag - message" and sends them to Unity's Debug.Log; DEBUG, INFO
 * and ERROR differ only in the type label. For example, ERROR("Net", "timeout") logs "[ERROR] Net
 * - timeout".
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public static class Logger
    {
        #region Private Methods

        /// <summary>
        /// Has no body, as do FlushLog and CloseLog, so no call order is required.
        /// </summary>
        private static void InitLogger()
        {
            
        }
                          
        #endregion

        #region Public Methods
        public static void DEBUG(string tag, string message)
        {
            WriteLogEntry("DEBUG", tag, message);
        }

        public static void INFO(string tag, string message)
        {
            WriteLogEntry("INFO", tag, message);
        }

        public static void ERROR(string tag, string message)
        {
            WriteLogEntry("ERROR", tag, message);
        }

        private static void WriteLogEntry(string type, string tag, string message)
        {
            Debug.Log(string.Format("[{0}] {1} - {2}", type, tag, message));
        }

        public static void FlushLog ()
        {
            
        }

        public static void CloseLog ()
        {
            
        }
        #endregion
    }
}
