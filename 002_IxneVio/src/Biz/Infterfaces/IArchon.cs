/*
 * Exposes a payment message and a last balance, both as read-only strings.
 */
namespace IxneVio.Biz.Infterfaces
{
    public interface IArchon
    {
        string PayMsg { get; }
        string LastBalance { get; }
    }
}
