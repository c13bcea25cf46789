/*
 * Holds one static TCP connection to the game server and a background thread that cuts the
 * incoming stream into length-prefixed frames and queues them. Update runs on Unity's main thread,
 * drains that queue and passes each frame to MessageLogic.DecodeMessage, so decoding never runs on
 * the reader thread. Outgoing messages get their command bytes from InitMessageHead, are framed by
 * MessageDate.ToFrame and are written to the same stream from the calling thread. Close, also
 * called from OnDestroy, closes the client and clears the static field.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace info.soldavo.anqing.mj
{
    /// <summary>
    /// The connection to the game server at GameConfig.ServerIP:ServerPort, opened in Start. A reader
    /// thread queues the frames that arrive; Update hands them all to MessageLogic without blocking.
    /// </summary>
    public class MessageManage : MonoBehaviour
    {
        private static TcpClient client = null;
        private static ConcurrentQueue<MessageDate> arrived = null;

        void Start()
        {
            // The connect blocks Start until the server answers or the constructor throws.
            client = new TcpClient(GameConfig.ServerIP, GameConfig.ServerPort);
            client.NoDelay = true;     // 帧小而频繁，发出即送，不等合包
            arrived = new ConcurrentQueue<MessageDate>();
            NetworkStream stream = client.GetStream();
            // The thread gets its own reference to this queue, so it keeps filling the queue it
            // started with even if Start runs again.
            ConcurrentQueue<MessageDate> queue = arrived;
            Thread reader = new Thread(delegate() { Read(stream, queue); });
            reader.IsBackground = true;
            reader.Start();
        }

        // 后台线程：逐帧读取并入队，连接断开时结束
        private static void Read(NetworkStream stream, ConcurrentQueue<MessageDate> queue)
        {
            byte[] head = new byte[2];
            try
            {
                while (true)
                {
                    stream.ReadExactly(head, 0, 2);
                    // The length is two bytes, low byte first: head 0x10, 0x01 gives 16 | 256 =
                    // 272 body bytes, so a body can be at most 65535 bytes.
                    byte[] body = new byte[head[0] | head[1] << 8];
                    stream.ReadExactly(body, 0, body.Length);
                    queue.Enqueue(new MessageDate(body));
                }
            }
            catch (IOException) { }
            catch (System.ObjectDisposedException) { }
        }

        void Update()
        {
            MessageDate msg;
            // Every frame queued since the last frame is handled in this one Update.
            while (arrived.TryDequeue(out msg))
                MessageLogic.DecodeMessage(msg);
        }

        void OnDestroy()
        {
            Close();
        }

        public static void InitMessageHead(MessageDate msg, byte cmd, byte scmd)
        {
            msg.MessageCmd = cmd;
            msg.MessageSCmd = scmd;
        }

        public static void SendMessage(MessageDate msg)
        {
            byte[] frame = msg.ToFrame();
            client.GetStream().Write(frame, 0, frame.Length);
        }

        public static void Close()
        {
            if (client != null)
                client.Close();
            client = null;
        }
    }
}
