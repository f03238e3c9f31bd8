/*
 * Delegate signatures for connection, error, load-completion, network and scale-weight events.
 * NetEventArgs adds no data to EventArgs.
 */
using System;

namespace AlsaTec
{
    public delegate void ConnectionBlockHandler();

    public delegate void ErrorEvent(object sender);

    public delegate void LoadCompleteEventHanler(object sender, EventArgs e);

    public delegate void NetEvent(object sender, NetEventArgs e);

    public delegate void WeightChangedHandler(decimal value, string unitName, bool isStaValue);

    public class NetEventArgs : EventArgs
    {
    }
}
