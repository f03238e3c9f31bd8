/*
 * Card reader contract: a component status, plus a TryReadCard that returns card id and data
 * through ref parameters.
 */
using IxneVio.Tools.Enums;

namespace EPos.Biz.Interface
{
    public interface IM1CardReaderManager
    {
        ComponentStatus Status { get; }
        bool TryReadCard(ref string cardid, ref string cardata);
    }
}
