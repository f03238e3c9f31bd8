namespace M1CardClient.Model
{
    /// <summary>
    /// The values 0 and 4 are explicit and not consecutive, so keep them when editing.
    /// </summary>
    public enum M1CardKeyMode
    {
        /// <summary>
        /// A密钥模式
        /// </summary>
        keyA = 0,
        /// <summary>
        /// B密钥模式
        /// </summary>
        keyB = 4,
    }
}
