/*
 * A string-keyed cache contract. Entries are added singly or from a dictionary, with an optional
 * timeout, then updated, read through the indexer or GetValue, and deleted singly or all together.
 */
using System.Collections.Generic;

namespace SolroMex.Common.Cache
{
    /// <summary>
    /// 缓存接口
    /// </summary>
    public interface ICache
    {
        string ExpireTimeStr { get; }
        object this[string key] { get; }
        void Add(Dictionary<string, object> dic);
        void Add(Dictionary<string, object> dic, int? timeout);
        void Add(string key, object value);
        void Add(string key, object value, int? timeout);
        void Delete();
        void Delete(string key);
        void Update(Dictionary<string, object> dic);
        void Update(string key, object value);
        object GetValue(string key);
    }
}
