/*
 * Declares a single operation that takes one HostComputerReceviedData packet to be enqueued.
 */
using System.Collections.Concurrent;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.Infterfaces
{
    public interface IMsgRouter
    {
        void Enqueue(HostComputerReceviedData pack);
    }
}
