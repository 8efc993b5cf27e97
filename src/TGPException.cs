/*
 * Exception whose message is prefixed with the TGP_EXCEPTION error code text.
 */
using System;

class TGPException : Exception
{
    public TGPException(string message)
        : base(CODE_ERROR + " - " + message)
    { }

    public static string CODE_ERROR = CODEERROR.TGP_EXCEPTION.ToString();
}
