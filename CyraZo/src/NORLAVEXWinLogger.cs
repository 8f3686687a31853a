/*
 * Writes log lines to the console, using a global level and an on/off switch held in static
 * fields. Logging starts off, because m_canLog stays false until DisableLogging(false) is called.
 */
using System;

namespace CyraZo
{
    /// <summary>
    /// The values are ordered by severity, and LogToConsole compares them numerically, so this
    /// order sets the filter.
    /// </summary>
    public enum NORLAVEXWinLogLevel
    {
        L_VERBOSE = 0,
        L_DEBUG,
        L_INFO,
        L_WARNING,
        L_ERROR,
    };

    public class NORLAVEXWinLogger
    {
        public static bool m_canLog = false;
        public static NORLAVEXWinLogLevel m_logLevel = NORLAVEXWinLogLevel.L_VERBOSE;

        public static void LogToConsole(NORLAVEXWinLogLevel priority, string tag, string text)
        {
            // Drops messages below the current level. For example, with m_logLevel at L_INFO (2),
            // an L_DEBUG (1) message is skipped while an L_WARNING (3) message prints.
            if (priority < m_logLevel || !m_canLog)
                return;

            string level = "";
            switch (priority)
            {
                case NORLAVEXWinLogLevel.L_VERBOSE:
                    level = "VERBOSE";
                    break;
                case NORLAVEXWinLogLevel.L_DEBUG:
                    level = "DEBUG";
                    break;
                case NORLAVEXWinLogLevel.L_INFO:
                    level = "INFO";
                    break;
                case NORLAVEXWinLogLevel.L_WARNING:
                    level = "WARNING";
                    break;
                case NORLAVEXWinLogLevel.L_ERROR:
                    level = "ERROR";
                    break;
            }
            // A priority outside the named values leaves level empty, so nothing is printed.
            if (level.Length > 0)
            {
                Console.WriteLine(level + " " + tag + " " + text + "\n");
            }
        }

        public static void SetLogLevel(NORLAVEXWinLogLevel logLevel)
        {
            m_logLevel = logLevel;
        }

        public static NORLAVEXWinLogLevel GetLogLevel()
        {
            return m_logLevel;
        }

        /// <summary>
        /// The flag is inverted: true turns logging off, and false turns it on.
        /// </summary>
        public static void DisableLogging(bool flag)
        {
            m_canLog = !flag;
        }
    }
}
