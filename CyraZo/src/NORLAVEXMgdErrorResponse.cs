/*
 * Wraps one error reported for a device: the method it concerns, the device index and a private
 * copy of the payload, all read back through getters.
 */
using System;

namespace CyraZo
{
    public class NORLAVEXMgdErrorResponse
    {
        private NORLAVEXMsgMethod cmd;
        private int deviceIndex;
        private NORLAVEXMsgErrorPayload errorDetails;

        public NORLAVEXMgdErrorResponse(NORLAVEXMsgMethod respType, int index, NORLAVEXMsgErrorPayload error)
        {
            cmd = respType;
            deviceIndex = index;
            // Builds a fresh payload from the argument's values, so later setter calls on the
            // caller's payload do not change this response. A null error throws
            // NullReferenceException.
            errorDetails = new NORLAVEXMsgErrorPayload(error.GetErrorCode(), error.GetErrorMsg(), error.GetErrorCategory());
        }

        public NORLAVEXMsgMethod GetCmd()
        {
            return cmd;
        }

        public int GetIndex()
        {
            return deviceIndex;
        }

        public int GetErrorCode()
        {
            return errorDetails.GetErrorCode();
        }

        public string GetErrorMsg()
        {
            return errorDetails.GetErrorMsg();
        }

        public Enum GetErrorCategory()
        {
            return errorDetails.GetErrorCategory();
        }
    }
}
