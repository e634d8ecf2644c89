// The socket layer's name resolution: a host name is resolved on a short-lived thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Zero.TelnoLio.Base
{
    public static class SNTools
    {
        public delegate void ResolveEndPointCallback(uint idx, string ipAddr, int port, IPEndPoint ipep);

        /// <summary>
        /// Index of a callback made at once, inside SimResolveEndPointAsync (an address needing no lookup).
        /// </summary>
        public const uint IMMEDIATELY_CALLBACK_IDX = 0;

        private static int _lastIdx = 0;

        /// <summary>
        /// Calls callback with the end point (null when the name does not resolve) and returns the request's
        /// index, which the callback also gets; an IP address is answered at once with IMMEDIATELY_CALLBACK_IDX.
        /// </summary>
        public static uint SimResolveEndPointAsync(string ipAddr, int port, ResolveEndPointCallback callback)
        {
            IPAddress ip;
            if (IPAddress.TryParse(ipAddr, out ip))
            {
                callback(IMMEDIATELY_CALLBACK_IDX, ipAddr, port, new IPEndPoint(ip, port));
                return IMMEDIATELY_CALLBACK_IDX;
            }
            uint idx = (uint)Interlocked.Increment(ref _lastIdx);
            if (idx == IMMEDIATELY_CALLBACK_IDX)
                idx = (uint)Interlocked.Increment(ref _lastIdx);
            Thread thread = new Thread(() =>
            {
                IPEndPoint ep = null;
                try
                {
                    IPAddress[] addrs = Dns.GetHostAddresses(ipAddr);
                    IPAddress found = Array.Find(addrs, a => a.AddressFamily == AddressFamily.InterNetwork);
                    if (found == null && addrs.Length > 0)
                        found = addrs[0];
                    if (found != null)
                        ep = new IPEndPoint(found, port);
                }
                catch (Exception)
                {
                    // Unresolved: the callback gets a null end point.
                }
                callback(idx, ipAddr, port, ep);
            });
            thread.IsBackground = true;
            thread.Start();
            return idx;
        }
    }
}
