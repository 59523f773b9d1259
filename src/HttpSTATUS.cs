/*
 * Outcome of an HTTP request, as HTTPRequest reports it in an HTTPResponse.
 */

public enum HttpSTATUS
{
    OK,
    ClientError,
    ServerError
}
