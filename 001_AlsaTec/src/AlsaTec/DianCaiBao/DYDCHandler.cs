/*
 * Declares DYDCHandler, taking all its behavior from DXFDHandler unchanged.
 */
using Newtonsoft.Json;
namespace AlsaTec.DianCaiBao
{
    public class DYDCHandler : DXFDHandler
    {
    }
}
