/*
 * Pairs a command response type with a device index. Both are set once in the constructor and only
 * read afterwards, since the class has no setters.
 */
namespace CyraZo
{
    public class NORLAVEXWinCmdIdentifier
    {
        private NORLAVEXWinCmdRespType m_cmd;
        private int m_deviceIndex;

        public NORLAVEXWinCmdIdentifier(NORLAVEXWinCmdRespType cmd, int deviceIndex)
        {
            m_cmd = cmd;
            m_deviceIndex = deviceIndex;
        }

        public NORLAVEXWinCmdRespType GetCmd()
        {
            return m_cmd;
        }

        public int GetDeviceIndex()
        {
            return m_deviceIndex;
        }
    }
}
