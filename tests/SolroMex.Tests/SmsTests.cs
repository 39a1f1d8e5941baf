/*
 * Runs SMSApiManager calls while an SmsGateway.Gateway is open at the configured SMSApiUrl, then
 * once more after it has been disposed. The checks cover status codes, messages and IsSuccess for
 * valid sends, each rejected case, balance queries, and a send with no gateway.
 */
using System.Configuration;
using SolroMex.Common.SMS;
using Xunit;

namespace SolroMex.Tests
{
    public class SmsTests : TestBase
    {
        /// <summary>
        /// Passed as the password to the gateway and to every call except the wrong-password case.
        /// </summary>
        private const string PasswordMd5 = "5eb65d433a752f20d1da4eb86c784c8a";

        [Fact]
        public void SendMessagesAndQueryTheBalance()
        {
            using (new SmsGateway.Gateway(ConfigurationManager.AppSettings["SMSApiUrl"], "shop", PasswordMd5, 4))
            {
                RetEntity single = SMSApiManager.SendSingleMsg("shop", PasswordMd5, "13800000001", "验证码 1234", 1);
                Assert.True(single.IsSuccess);
                // Success reports status "100" and a null message.
                Assert.Equal("100", single.Status);
                Assert.Null(single.Message);
                Assert.Equal("100", SMSApiManager.SendMassMsg("shop", PasswordMd5, "13800000001,13900000002", "promotion", 1).Status);
                Assert.Equal("1", SMSApiManager.QueryBalance("shop", PasswordMd5).Status);

                // A short number gives status 102 and a message instead of a send.
                RetEntity badNumber = SMSApiManager.SendSingleMsg("shop", PasswordMd5, "12345", "hi", 1);
                Assert.Equal("102", badNumber.Status);
                Assert.False(badNumber.IsSuccess);
                Assert.Equal("手机号码不正确。", badNumber.Message);
                Assert.Equal("验证失败。", SMSApiManager.SendSingleMsg("shop", "wrong", "13800000001", "hi", 1).Message);
                // Content of 501 characters is rejected.
                Assert.Equal("内容过多。", SMSApiManager.SendSingleMsg("shop", PasswordMd5, "13800000001", new string('x', 501), 1).Message);
                // After one single send and one two-number mass send, this second mass send is
                // refused with the balance message.
                RetEntity noBalance = SMSApiManager.SendMassMsg("shop", PasswordMd5, "13800000001,13900000002", "again", 1);
                Assert.Equal("余额不足。", noBalance.Message);
                Assert.False(noBalance.IsSuccess);
                Assert.Equal("1", SMSApiManager.QueryBalance("shop", PasswordMd5).Status);
            }
            // After the gateway is disposed, a send reports failure rather than throwing.
            RetEntity down = SMSApiManager.SendSingleMsg("shop", PasswordMd5, "13800000001", "hi", 1);
            Assert.False(down.IsSuccess);
        }
    }
}
