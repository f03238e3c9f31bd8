/*
 * The connection kinds that RefreshAllDriverInfo receives, with each value given explicitly.
 */
namespace IxneVio.Tools.Enums
{
    public enum RFLinkType
    {
        TCP=0,
        USB=1,
        COM=2
    }
}
