/*
 * Two scale operations, each taking a string list and returning a string.
 */
using System.Collections.Generic;
using AlsaTec;

namespace AlsaTec.ElectronicScale
{
    public interface I_ScalePlu
    {
        string DownLoad(List<string> pluList);
        string ScaleSetting(List<string> ipList);
    }
}
