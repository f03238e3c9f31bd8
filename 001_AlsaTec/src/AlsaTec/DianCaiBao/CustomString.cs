/*
 * Acts as an always-empty, read-only dictionary whose real content is the text it was built from.
 * Reads go to one shared empty Dictionary, so the indexer throws KeyNotFoundException and
 * TryGetValue returns false. Add and the indexer setter throw NotSupportedException, while Clear,
 * Remove and CopyTo do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// JavaScriptConverter.Serialize 只能返回字典；JavaScriptSerializer 把 Uri 写成字符串，
    /// 所以这个字典以 Uri 为基类，序列化结果是给定的文本而不是 JSON 对象。
    /// </summary>
    public class CustomString : Uri, IDictionary<string, object>
    {
        /// <summary>
        /// The text is stored as a relative Uri, and the Uri constructor rejects a string that is
        /// an absolute URI.
        /// </summary>
        public CustomString(string str) : base(str, UriKind.Relative) { }

        /// <summary>
        /// Shared by all instances, and no member ever writes to it.
        /// </summary>
        private static readonly IDictionary<string, object> empty = new Dictionary<string, object>();
        public object this[string key] { get { return empty[key]; } set { throw new NotSupportedException(); } }
        public ICollection<string> Keys { get { return empty.Keys; } }
        public ICollection<object> Values { get { return empty.Values; } }
        public int Count { get { return 0; } }
        public bool IsReadOnly { get { return true; } }
        public void Add(string key, object value) { throw new NotSupportedException(); }
        public void Add(KeyValuePair<string, object> item) { throw new NotSupportedException(); }
        public void Clear() { }
        public bool Contains(KeyValuePair<string, object> item) { return false; }
        public bool ContainsKey(string key) { return false; }
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { }
        public bool Remove(string key) { return false; }
        public bool Remove(KeyValuePair<string, object> item) { return false; }
        public bool TryGetValue(string key, out object value) { return empty.TryGetValue(key, out value); }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return empty.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return empty.GetEnumerator(); }
    }
}
