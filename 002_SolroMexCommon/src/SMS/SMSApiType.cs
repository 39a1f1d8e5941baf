/*
 * Gateway operations; SMSApiBase appends the member's name to the base URL.
 */
namespace SolroMex.Common.SMS
{
    public enum SMSApiType
    {
        SendSingleMsg,
        SendMassMsg,
        QueryBalance
    }
}
