using Newtonsoft.Json;
using AlsaTec.Tool;
namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// Takes all its behaviour from DXFDHandler unchanged.
    /// </summary>
    public class DYDCHandler : DXFDHandler
    {
    }
}
