/*
 * Wraps an SMS gateway's single-send, mass-send and balance-query calls in static methods that
 * turn each outcome into a RetEntity. Every method fills a parameter dictionary, hands it to
 * SMSApiBase with an API type and HTTP method, and reads back Result as a status string. Both send
 * methods map known status codes to Chinese messages and succeed only on "100", while the balance
 * query passes the raw result through. Exceptions are caught, logged and reported as a failed
 * RetEntity carrying the exception message. The static logger is the only state the methods share.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Resources;
using log4net;

namespace SolroMex.Common.SMS
{
    public class SMSApiManager
    {
        /// <summary>
        /// Shared by all three methods. Caught exceptions are logged here with an empty message, so
        /// the exception itself carries the detail.
        /// </summary>
        static ILog log = LogManager.GetLogger("SMSApiManager");
        /// <summary>
        /// 发送单条短信
        /// </summary>
        /// <param name="account">账号</param>
        /// <param name="password">密码</param>
        /// <param name="mobile">手机号</param>
        /// <param name="content">短信内容</param>
        public static RetEntity SendSingleMsg(string account, string password, string mobile, string content, int userId)
        {
            RetEntity result = new RetEntity();
            // IsSuccess stays true only when the gateway answers 100 (sent).
            result.IsSuccess = true;
            try
            {
                // The password goes out exactly as the caller passes it, under the key
                // password_md5. No hashing happens here.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("username", account);
                parameters.Add("password_md5", password);
                parameters.Add("mobile", mobile);
                parameters.Add("content", content);
                // Result is read right after construction, so the gateway's answer must already be
                // in Result by then.
                SMSApiBase smsApi = new SMSApiBase(SMSApiType.SendSingleMsg, parameters, RequestMethodType.POST);
                result.Status = smsApi.Result;
                // A null Status means no usable answer came back and gets the same message as an
                // unknown code.
                if (result.Status != null)
                {
                    switch (result.Status)
                    {
                        case "100":
                            break;

                        case "101":
                            result.Message = "验证失败。";
                            break;

                        case "102":
                            result.Message = "手机号码不正确。";
                            break;

                        case "103":
                            result.Message = "余额不足。";
                            break;

                        case "105":
                            result.Message = "内容过多。";
                            break;

                        case "106":
                            result.Message = "账户暂不可用。";
                            break;

                        case "108":
                            result.Message = "关键词屏蔽。";
                            break;

                        // Codes 110, 116, 111 and 119 are repeat-content limits. Only this
                        // single-send method recognises them.
                        case "110":
                            result.Message = "禁止1小时内发送相同内容。";
                            break;
                        case "116":
                            result.Message = "禁止提交相同内容。";
                            break;

                        case "111":
                            result.Message = "24小时内同一号码限制内容相同的条数。";
                            break;

                        case "117":
                            result.Message = "请输入验证码。";
                            break;

                        case "118":
                            result.Message = "账户待审核。";
                            break;

                        case "119":
                            result.Message = "单位1小时内同一时点提交相同内容。";
                            break;

                        // Any code not listed, such as 104 (which SendMassMsg does handle), ends
                        // up with the generic "cannot reach gateway" message.
                        default:
                            result.Message = "系统异常无法连通短信商后台。";
                            break;
                    }
                }
                else
                {
                    result.Message = "系统异常无法连通短信商后台。";
                }
                // Success depends only on the code. For example, Status "103" leaves Message
                // "余额不足。" and IsSuccess false, while "100" leaves Message unset and IsSuccess
                // true.
                result.IsSuccess = result.Status == "100";

            }
            catch (Exception ex)
            {
                // Status keeps whatever was assigned before the throw, so it may be null or a
                // gateway code.
                result.Message = ex.Message;
                result.IsSuccess = false;
                log.Error("", ex);
            }
            return result;
        }
        /// <summary> 
        /// 发送多条短信
        /// </summary>
        public static RetEntity SendMassMsg(string account, string password, string mobile, string content, int userId)
        {
            RetEntity result = new RetEntity();
            result.IsSuccess = true;
            try
            {
                // Same parameter set as a single send. How several numbers are put into mobile is
                // left to the caller and the gateway.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("username", account);
                parameters.Add("password_md5", password);
                parameters.Add("mobile", mobile);
                parameters.Add("content", content);
                SMSApiBase smsApi = new SMSApiBase(SMSApiType.SendMassMsg, parameters, RequestMethodType.POST);

                result.Status = smsApi.Result;

                // There is no null check here: a null Status matches no case, falls to default,
                // and gets the generic message.
                switch (result.Status)
                {
                    case "100":
                        break;

                    case "101":
                        result.Message = "验证失败。";
                        break;

                    case "102":
                        result.Message = "手机号码不正确。";
                        break;

                    case "103":
                        result.Message = "余额不足。";
                        break;

                    // 104 is handled only here. Codes 110 to 119 fall to default in this method.
                    case "104":
                        result.Message = "接口暂时不可用";
                        break;

                    case "105":
                        result.Message = "内容过多。";
                        break;

                    case "106":
                        result.Message = "账户暂不可用。";
                        break;

                    case "108":
                        result.Message = "关键词屏蔽。";
                        break;

                    default:
                        result.Message = "系统异常无法连通短信商后台。";
                        break;
                }
                // As with the single send, only "100" counts as success. Every other code, and
                // null, gives false.
                result.IsSuccess = result.Status == "100";
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                result.IsSuccess = false;
                log.Error("", ex);
            }
            return result;
        }


        /// <summary>
        /// 查询账户余额
        /// </summary>
        public static RetEntity QueryBalance(string account, string password)
        {
            RetEntity result = new RetEntity();
            result.IsSuccess = true;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("username", account);
                parameters.Add("password_md5", password);
                // This is the only call made with GET. Only the account and password are sent.
                SMSApiBase smsApi = new SMSApiBase(SMSApiType.QueryBalance, parameters, RequestMethodType.GET);
                // The raw Result is stored untouched and no Message is set. IsSuccess therefore
                // stays true whenever no exception occurs, even when the gateway returns an error
                // code, and callers must interpret Status themselves.
                result.Status = smsApi.Result;
            }
            catch (Exception ex)
            {
                // Same failure path as the send methods: the exception message is returned and
                // IsSuccess becomes false.
                result.Message = ex.Message;
                result.IsSuccess = false;
                log.Error("", ex);
            }
            return result;
        }
    }
}
