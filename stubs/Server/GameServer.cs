// Stand-in for the game server: a scripted TCP peer on 127.0.0.1. It accepts the client, sends the
// frames its script gives it and records every frame the client sends. It deals, judges and scores
// nothing. Frames: 2-byte little-endian length of what follows, cmd, scmd, fields (little-endian).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
    /// <summary>A frame the client sent: command, sub-command and the field bytes after them.</summary>
    public class ClientFrame
    {
        public byte Cmd;
        public byte SCmd;
        public byte[] Fields;
    }

    private readonly TcpListener listener;
    private readonly ManualResetEventSlim accepted = new ManualResetEventSlim();
    private TcpClient client;
    private readonly List<ClientFrame> log = new List<ClientFrame>();      // every frame, kept
    private readonly List<ClientFrame> pending = new List<ClientFrame>();  // not yet taken
    private bool reading;                                                   // a frame half read

    /// <summary>Listens on 127.0.0.1; port 0 picks a free one, see Port.</summary>
    public GameServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port { get; }
    public bool Connected { get { return accepted.IsSet; } }

    /// <summary>Every frame received so far, in order (taken ones too).</summary>
    public ClientFrame[] Received { get { lock (log) return log.ToArray(); } }

    private void Serve()
    {
        try
        {
            client = listener.AcceptTcpClient();
            accepted.Set();
            NetworkStream stream = client.GetStream();
            byte[] head = new byte[2];
            while (true)
            {
                client.Client.Poll(-1, SelectMode.SelectRead);
                lock (log) reading = true;
                stream.ReadExactly(head, 0, 2);
                byte[] body = new byte[head[0] | head[1] << 8];
                stream.ReadExactly(body, 0, body.Length);
                ClientFrame f = new ClientFrame { Cmd = body[0], SCmd = body[1], Fields = body[2..] };
                lock (log)
                {
                    log.Add(f);
                    pending.Add(f);
                    reading = false;
                    Monitor.PulseAll(log);
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
    }

    /// <summary>Builds a frame. Fields: byte, bool (one byte), short, int, long, string (its UTF-8
    /// bytes, nothing added), byte[] (as is; see Fixed for zero-padded strings).</summary>
    public static byte[] Build(byte cmd, byte scmd, params object[] fields)
    {
        List<byte> f = new List<byte> { 0, 0, cmd, scmd };
        foreach (object o in fields)
        {
            switch (o)
            {
                case byte b: f.Add(b); break;
                case bool b: f.Add((byte)(b ? 1 : 0)); break;
                case short s: f.AddRange(BitConverter.GetBytes(s)); break;
                case int i: f.AddRange(BitConverter.GetBytes(i)); break;
                case long l: f.AddRange(BitConverter.GetBytes(l)); break;
                case string s: f.AddRange(Encoding.UTF8.GetBytes(s)); break;
                case byte[] a: f.AddRange(a); break;
                default: throw new ArgumentException("field type " + o.GetType());
            }
        }
        f[0] = (byte)(f.Count - 2);
        f[1] = (byte)((f.Count - 2) >> 8);
        return f.ToArray();
    }

    /// <summary>A fixed-length string: UTF-8, cut or padded with zero bytes to len.</summary>
    public static byte[] Fixed(string s, int len)
    {
        byte[] buf = new byte[len];
        byte[] text = Encoding.UTF8.GetBytes(s);
        Array.Copy(text, buf, Math.Min(len, text.Length));
        return buf;
    }

    /// <summary>Sends a frame to the client, waiting up to 5 s for it to connect.</summary>
    public void Send(byte cmd, byte scmd, params object[] fields)
    {
        if (!accepted.Wait(5000))
            throw new InvalidOperationException("no client connected");
        byte[] frame = Build(cmd, scmd, fields);
        client.GetStream().Write(frame, 0, frame.Length);
    }

    /// <summary>Blocks until every byte the client has sent so far is read and recorded.</summary>
    public void WaitIdle()
    {
        while (true)
        {
            lock (log) if (!reading && client.Available == 0) return;
            Thread.Sleep(1);
        }
    }

    /// <summary>Non-blocking: has a (cmd, scmd) frame arrived that is not taken yet?</summary>
    public bool HasReceived(byte cmd, byte scmd)
    {
        lock (log) return pending.Exists(f => f.Cmd == cmd && f.SCmd == scmd);
    }

    /// <summary>Blocks up to timeoutMs for an untaken (cmd, scmd) frame and takes it; null on timeout.
    /// The client only sends while its frame loop runs, so pump frames from the main thread until
    /// HasReceived says it is there when the send depends on the loop.</summary>
    public ClientFrame WaitFor(byte cmd, byte scmd, int timeoutMs)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        lock (log)
        {
            while (true)
            {
                ClientFrame f = pending.Find(x => x.Cmd == cmd && x.SCmd == scmd);
                if (f != null)
                {
                    pending.Remove(f);
                    return f;
                }
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return null;
                Monitor.Wait(log, left);
            }
        }
    }

    public void Dispose()
    {
        listener.Stop();
        if (client != null)
            client.Close();
    }
}
