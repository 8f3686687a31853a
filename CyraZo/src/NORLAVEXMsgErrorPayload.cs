/*
 * Holds an error code, a message and a category, with a getter and setter for each. The category
 * is typed as Enum, so a value from any enum fits.
 */
using System;

namespace CyraZo
{
    public class NORLAVEXMsgErrorPayload
    {
        private int code;
        private Enum category;
        private string message;

        /// <summary>
        /// Copies the three fields. The message string is shared, which has no effect on either
        /// object because strings are immutable.
        /// </summary>
        public NORLAVEXMsgErrorPayload(NORLAVEXMsgErrorPayload rhs)
        {
            code = rhs.code;
            message = rhs.message;
            category = rhs.category;
        }

        public NORLAVEXMsgErrorPayload(int code, string msg, Enum category)
        {
            this.code = code;
            message = msg;
            this.category = category;
        }

        /// <summary>
        /// The default represents no error: code 0, an empty message and the SUCCESS category.
        /// </summary>
        public NORLAVEXMsgErrorPayload()
        {
            code = 0;
            message = "";
            category = NORLAVEXMsgErrorCategory.SUCCESS;
        }

        public int GetErrorCode()
        {
            return code;
        }

        public void SetErrorCode(int code)
        {
            this.code = code;
        }

        public string GetErrorMsg()
        {
            return message;
        }

        public void SetErrorMsg(string msg)
        {
            message = msg;
        }

        public Enum GetErrorCategory()
        {
            return category;
        }

        public void SetErrorCategory(Enum category)
        {
            this.category = category;
        }
    }
}
