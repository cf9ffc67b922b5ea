/*
 * Connection state for DCI over TCP. It has a fixed buffer size of 2048, a four-byte message
 * length buffer created on first use and read from offset 0, and settable client, stream, buffers,
 * byte counters and header length. CanWrite is true only when a stream is set and can be written.
 */
using System;
using System.Net.Sockets;
using Elleza.DX.Common.Communications.TCP;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.TCP
{
  public class DCITCPState : ITCPState
  {

    public Elleza.DX.Common.SupportedProtocol Protocol
    {
      get { return Elleza.DX.Common.SupportedProtocol.DCI; }
    }

    public int BufferSize
    {
      get { return 2048; }
    }

    public byte[] MessageLengthBuf
    {
      get 
      {
        if(m_messageLengthBuf == null)
        {
          m_messageLengthBuf = new byte[4];
        }
        return m_messageLengthBuf; 
      }
    }
    byte[] m_messageLengthBuf;
    public int MessageLengthBufStartIndex
    {
      get { return 0; }
    }
    public int HeaderLength
    {
      get;
      set;
    }
    public TcpClient Client
    {
      get;
      set;
    }

    public NetworkStream Stream
    {
      get;
      set;
    }

    public byte[] Buffer
    {
      get;
      set;
    }

    public byte[] BufData
    {
      get;
      set;
    }

    public int BytesReceived
    {
      get;
      set;
    }
    public int BytesProcessed
    {
      get;
      set;
    }

    public bool ChangeEndian
    {
      get;
      set;
    }

    public bool CanWrite
    {
      get { return Stream != null && Stream.CanWrite; }
    }

    /// <summary>
    /// Only ChangeEndian is set here; the client, the stream and the buffers stay null until the
    /// caller assigns them.
    /// </summary>
    public DCITCPState(bool p_changeEndian)
    {
      ChangeEndian = p_changeEndian;
    }

    public void EndianizeMessageLengthBuffer()
    {
    }
  }
}
