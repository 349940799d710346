/*
 * Declares an exception type whose constructors forward an optional message and inner exception to
 * Exception.
 */
using System;

namespace GX_3R_Program_Loader
{
    public class RKException : Exception
    {
        public RKException()
        {
        }

        public RKException(string Message)
            : base(Message)
        {
        }

        public RKException(string Message, Exception Ex) : base(Message, Ex)
        {
        }
    }
}
