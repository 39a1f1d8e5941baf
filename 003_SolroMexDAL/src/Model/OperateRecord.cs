/*
 * Plain property bag for one OperateRecord row: the acting user id, type, content and IP, the
 * affected person as text, and the time.
 */
using System;

namespace SolroMex.Model
{
    /// <summary>
    /// OperateRecord entity.
    /// </summary>
    public class OperateRecord
    {
        public int userId { get; set; }
        public string operateType { get; set; }
        public string operateContent { get; set; }
        public string operateIp { get; set; }
        public string beOperatePerson { get; set; }
        public DateTime operateTime { get; set; }
    }
}
