/*
 * Event data that carries the connection state the network check service has just switched to.
 */
using System;

namespace Library.Services.Network.Events
{
    public class NetworkStateChangedEvent : EventArgs
    {
        public bool IsConnected { get; }

        public NetworkStateChangedEvent(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
