/*
 * Names the two byte orders as a plain enum, big-endian first.
 */
namespace SolroMex.Common
{
    /// <summary>
    /// 字节序
    /// </summary>
    public enum ByteOrder
    {
        ByteOrder_BIG_ENDIAN,
        ByteOrder_LITTLE_ENDIAN
    }
}
