/*
 * Reads the numeric HTTP status from a WWW response's STATUS header. It returns 0, after logging
 * an error, when the headers are absent, the header is missing or the code does not parse.
 */
using UnityEngine;
using Utility;

internal static class WwwExtensions
{
    public static int GetResponseStatusCode( this WWW www )
    {
        int result = 0;

        if ( www.responseHeaders == null )
        {
            Console.LogError( "No errors found" );
        }
        else if ( !www.responseHeaders.ContainsKey( "STATUS" ) )
        {
            Console.LogError( "No errors found in response header" + www.responseHeaders.ToCommaString() );
        }
        else
        {
            // For example, the header "HTTP/1.1 503 Service Unavailable" yields 503.
            result = GetHTTPStatusCode( www.responseHeaders["STATUS"] );
        }

        return result;
    }

    private static int GetHTTPStatusCode( string httpStatus )
    {
        int result = 0;

        // format: "HTTP/1.1 503 Service Unavailable"
        string[] splittedHttpStatus = httpStatus.Split( ' ' );
        // A status with fewer than three space-separated parts, such as "HTTP/1.1 200", is
        // rejected and 0 is returned.
        if ( splittedHttpStatus.Length < 3 )
        {
            Console.LogError( "Unexpected HTTP status response: " + httpStatus );
        }
        else if ( !int.TryParse( splittedHttpStatus[1], out result ) )
        {
            Console.LogError( "Expected status in response: " + splittedHttpStatus[1] );
        }

        return result;
    }
}
