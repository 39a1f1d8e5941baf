/*
 * Selects whether SMSApiBase sends parameters as a GET query or a POST body.
 */
namespace SolroMex.Common.SMS
{
    public enum RequestMethodType
    {
        POST,
        GET
    }
}
