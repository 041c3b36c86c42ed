/*
 * Forwards each buffer the sample grabber hands to BufferCB as UDP datagrams to one multicast
 * endpoint, in chunks of at most 8192 bytes. IntializeMulticast must run first to set the
 * endpoint. Errors go to the exception-handling policy named "defaultep", which decides whether
 * they are rethrown.
 */
using System;
using DirectShowLib;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace LanneLor.TV
{
    public sealed class DVBSampleNetworkSender : ISampleGrabberCB
    {
        #region Variables
        private const int bufferSize = 8192;
        private IPEndPoint _multicastIPEndPoint = null;
        private UdpClient _udpClient = new UdpClient();
        #endregion

        #region Constructors
        public DVBSampleNetworkSender()
        {
        }
        #endregion

        #region Public Methods
       
        public void IntializeMulticast(string multicastAddress, int multicastPort)
        {
            // Only the first call sets the endpoint; later addresses and ports are ignored.
            if (_multicastIPEndPoint == null)
            {
                _multicastIPEndPoint = new IPEndPoint(IPAddress.Parse(multicastAddress), multicastPort);
            }
        }
        #endregion

        #region Private Methods
        private int MulticastSend(byte[] dataBuffer, int length)
        {
            _udpClient.DontFragment = true;
            _udpClient.Ttl = 1; // Keep the multicast on the local subnet
            return _udpClient.Send(dataBuffer, length, _multicastIPEndPoint);
        }
        #endregion

        #region ISampleGrabberCB Members

        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            try
            {
                byte[] destinationArray = new byte[bufferSize];
                int sentTotal = 0;
                while (sentTotal < BufferLen)
                {
                    // E.g. a BufferLen of 20000 goes out as 8192, 8192 and 3616 bytes, with
                    // sentTotal advancing by the byte count Send reports.
                    int chunkLength = Math.Min(destinationArray.Length, BufferLen - sentTotal);
                    Marshal.Copy(new IntPtr(pBuffer.ToInt64() + sentTotal), destinationArray, 0, chunkLength);
                    sentTotal += MulticastSend(destinationArray, chunkLength);
                }
            }
            catch (Exception ex)
            {
                if (ExceptionPolicy.HandleException(ex, "defaultep"))
                {
                    throw;
                }
            }
            return 0;
        }

        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            // This sender works only through BufferCB.
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
