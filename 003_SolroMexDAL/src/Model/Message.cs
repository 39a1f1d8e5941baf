using System.Collections.Generic;

namespace SolroMex.Model
{
    /// <summary>
    /// A call's outcome: success, the procedure's code, its text and the rows it gave.
    /// </summary>
    public class Message<T>
    {
        /// <summary>
        /// code is the procedure's return value; 0 is success.
        /// </summary>
        public Message(int code, string message, List<T> data)
        {
            Code = code;
            Success = code == 0;
            Content = message;
            Data = data;
        }

        public Message(bool success, string message, List<T> data = null)
        {
            Success = success;
            Content = message;
            Data = data;
        }

        public bool Success { get; private set; }
        public int Code { get; private set; }
        public string Content { get; private set; }
        public List<T> Data { get; private set; }
    }
}
