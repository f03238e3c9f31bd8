/*
 * Declares an empty internal DataFrame class with no members.
 */
using SuperSocket.ProtoBase;

namespace IxneVio.Entity.Biz
{
    internal class DataFrame  
    {
       
    }
}
