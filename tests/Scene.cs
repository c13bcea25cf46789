using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The table scene as the example builds it, against a fresh server stand-in.</summary>
    public static class Scene
    {
        static GameServer server;

        public static GameServer Build()
        {
            if (server != null) server.Dispose();
            server = SceneBuilder.Start();
            return server;
        }

        /// <summary>Sends a frame from the server and runs the frame that takes it in.</summary>
        public static void Send(byte cmd, byte scmd, params object[] fields)
        {
            SceneBuilder.Deliver(server, cmd, scmd, fields);
        }

        /// <summary>Runs frames until the client has sent (cmd, scmd), and takes it.</summary>
        public static GameServer.ClientFrame Sent(byte cmd, byte scmd)
        {
            for (int i = 0; i < 500 && !server.HasReceived(cmd, scmd); i++)
            {
                FrameLoop.Frame();
                Thread.Sleep(1);
            }
            return server.WaitFor(cmd, scmd, 1000);
        }

        /// <summary>Seated at mySite, the seat on my left deals and I get these tiles (4_10); returns the
        /// 4_10 the client sends back after the deal.</summary>
        public static byte[] Deal(byte mySite, params byte[] hand)
        {
            Seat(mySite);
            var f = new System.Collections.Generic.List<object> { mySite, (byte)((mySite + 3) % 4), (byte)3, (byte)4, (byte)0, (byte)0, (byte)0, (byte)hand.Length };
            foreach (byte b in hand) f.Add(b);
            Send(4, 10, f.ToArray());
            return Sent(4, 10).Fields;
        }

        /// <summary>The tiles in a group's slots, empty slots left out.</summary>
        public static System.Collections.Generic.List<byte> Shown(System.Collections.Generic.List<byte> slots)
        {
            return slots.FindAll(v => v != 0);
        }

        /// <summary>Four players at the desk, my site id given; desk type and password as given.</summary>
        public static void Seat(byte mySite = 0, byte deskType = 0, int pwd = 0)
        {
            var fields = new System.Collections.Generic.List<object> { mySite, deskType, pwd, 101, (byte)4 };
            for (byte s = 0; s < 4; s++)
                fields.AddRange(new object[] { s, 101 + s, GameServer.Fixed("p" + s, 32), 5000L, (byte)0, 7, (byte)0, 1, 0, 0 });
            Send(3, 2, fields.ToArray());
        }
    }
}
