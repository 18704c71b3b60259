/*
 * Exception that keeps a numeric module and error code as properties and also puts them before the
 * message, so module 1, code 100 and text "x" give "[1:100] x".
 */
using System;

namespace TellaDor.Exceptions
{
    public class SMKException : Exception
    {
        public SMKException(int module, int code, string message)
            : base(string.Format("[{0}:{1}] {2}", module, code, message))
        {
            Module = module;
            Code = code;
        }

        public int Module { get; private set; }

        public int Code { get; private set; }

        public enum SMKExceptionCodes
        {
            MISSING_BUNDLE = 1
        }
    }
}
