/*
 * Defines an exception whose message defaults to empty and inner exception to none.
 */
using System;

namespace ECSWebService;

public class ECSWebServiceException : Exception
{
    public ECSWebServiceException(string message = "", Exception? innerException = null) : base(message, innerException)
    {
    }
}
