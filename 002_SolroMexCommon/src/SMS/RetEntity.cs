namespace SolroMex.Common.SMS
{
    /// <summary>
    /// 短信接口返回结果
    /// </summary>
    public class RetEntity
    {
        public bool IsSuccess { get; set; }
        /// <summary>
        /// the gateway's reply
        /// </summary>
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
