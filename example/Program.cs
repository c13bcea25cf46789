using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part: builds the table scene, starts the game-server stand-in on 127.0.0.1, runs the
/// frame loop and plays a round script (see README), printing what the client sends and what the
/// table shows after each line.
/// </summary>
public static class Program
{
    // Field layouts of the frames the client sends: b byte, i int.
    static readonly Dictionary<string, string> ClientLayouts = new Dictionary<string, string>
    {
        { "3_1", "bii" }, { "4_1", "b" }, { "4_9", "bbb" }, { "4_10", "b" }, { "4_21", "bbbb" }, { "4_22", "bb" }, { "4_100", "b" },
    };

    static int seen;    // client frames printed so far

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <round script>");
            return 2;
        }
        Console.OutputEncoding = Encoding.UTF8;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "mahjong-example");
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "img"));
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "img", "ad_majiang.png"), new Texture2D(1, 1).EncodeToPNG());
        Debug.Out = TextWriter.Null;

        using (GameServer server = SceneBuilder.Start())
        {
            foreach (string raw in File.ReadAllLines(args[0]))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Play(server, line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                server.WaitIdle();
                GameServer.ClientFrame[] sent = server.Received;
                for (; seen < sent.Length; seen++) Console.WriteLine("  client " + Decode(sent[seen]));
                PrintTable();
            }
        }
        info.soldavo.anqing.mj.MessageManage.Close();
        return 0;
    }

    static void Play(GameServer server, string[] w)
    {
        switch (w[0])
        {
            case "send":
                var fields = new List<object>();
                for (int i = 3; i < w.Length; i++) fields.Add(Field(w[i]));
                SceneBuilder.Deliver(server, byte.Parse(w[1]), byte.Parse(w[2]), fields.ToArray());
                break;
            case "expect":
                byte cmd = byte.Parse(w[1]), scmd = byte.Parse(w[2]);
                for (int i = 0; Array.FindIndex(server.Received, seen, f => f.Cmd == cmd && f.SCmd == scmd) < 0; i++)
                {
                    if (i > 3000) throw new InvalidOperationException("the client did not send " + cmd + "_" + scmd);
                    FrameLoop.Frame();
                    Thread.Sleep(1);
                }
                break;
            case "click":
            case "hover":
            case "leave":
                HandsPai hands = GameRun.Self.GetComponent<HandsPai>();
                Majiang mj = hands.FindPai(byte.Parse(w[1]), 0);
                if (w[0] == "click") mj.gameObject.SendMessage("OnClick");
                else mj.gameObject.SendMessage("OnHover", w[0] == "hover");
                FrameLoop.Frame();
                break;
            case "press":
                Find(w[1]).SendMessage(w[2]);
                FrameLoop.Frame();
                break;
            case "wait":
                FrameLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new FormatException("unknown script line: " + string.Join(" ", w));
        }
    }

    /// <summary>A typed field: b:byte, i:int, l:long, sN:text (a fixed N-byte string).</summary>
    public static object Field(string token)
    {
        int colon = token.IndexOf(':');
        string type = token.Substring(0, colon), value = token.Substring(colon + 1);
        switch (type[0])
        {
            case 'b': return byte.Parse(value);
            case 'i': return int.Parse(value);
            case 'l': return long.Parse(value);
            case 's': return GameServer.Fixed(value, int.Parse(type.Substring(1)));
            default: throw new FormatException("unknown field " + token);
        }
    }

    static string Decode(GameServer.ClientFrame f)
    {
        string key = f.Cmd + "_" + f.SCmd;
        var sb = new StringBuilder(key);
        string layout;
        if (!ClientLayouts.TryGetValue(key, out layout)) layout = new string('b', f.Fields.Length);
        int pos = 0;
        foreach (char c in layout)
        {
            if (c == 'b') sb.Append(" b:").Append(f.Fields[pos++]);
            else { sb.Append(" i:").Append(BitConverter.ToInt32(f.Fields, pos)); pos += 4; }
        }
        return sb.ToString();
    }

    static GameObject Find(string path)
    {
        foreach (GameObject r in SceneBuilder.Roots)
        {
            Transform t = r.transform.Find(path) ?? FindDeep(r.transform, path);
            if (t != null) return t.gameObject;
        }
        throw new InvalidOperationException("no object " + path);
    }

    static Transform FindDeep(Transform t, string name)
    {
        foreach (Transform c in t)
        {
            if (c.gameObject.name == name && c.gameObject.activeInHierarchy) return c;
            Transform found = FindDeep(c, name);
            if (found != null) return found;
        }
        return null;
    }

    static readonly string[] Seats = { "Mine", "Right", "Opposite", "Left" };

    /// <summary>The table while it is shown, then every active label and button. Another seat's
    /// standing tile faces away from me (?) until the reveal or a win lays it down.</summary>
    static void PrintTable()
    {
        GameObject table = GameRun.Self.gameObject;
        if (table.activeSelf)
        {
            for (byte p = 0; p < 4; p++)
            {
                List<string> hand = VisibleTiles(table.GetComponent<HandsPai>(), p).ConvertAll(mj =>
                    mj.PaiVal == 0 || (p != 0 && !mj.GetComponent<Animation>().IsPlaying(MjAni.mjDaopai.ToString())) ? "?" : mj.PaiVal.ToString());
                Console.WriteLine("  {0,-8} hand [{1}] discards [{2}] sets [{3}] flowers [{4}]", Seats[p], string.Join(" ", hand),
                    Tiles(table.GetComponent<DachuPai>().GetPlayerPai(p)), Tiles(table.GetComponent<CpgPai>().GetPlayerPai(p)),
                    Tiles(table.GetComponent<BuhuaPai>().GetPlayerPai(p)));
            }
            Console.WriteLine("  wall {0}", Visible(table.GetComponent<DeskPai>(), -1).Count);
        }
        foreach (GameObject root in SceneBuilder.Roots) if (root.activeSelf) PrintLabels(root.transform, root.name);
    }

    static string Tiles(List<byte> pai)
    {
        return string.Join(" ", pai.FindAll(v => v != 0));
    }

    /// <summary>Every active label with text; the wall clock (timelb) is left out so runs compare.</summary>
    static void PrintLabels(Transform t, string path)
    {
        foreach (Transform c in t)
        {
            if (!c.gameObject.activeSelf) continue;
            string p = path + "/" + c.gameObject.name;
            UILabel lb = c.GetComponent<UILabel>();
            if (lb != null && !string.IsNullOrEmpty(lb.text) && c.gameObject.name != "timelb") Console.WriteLine("  {0}: {1}", p, lb.text);
            else if (lb == null && c.gameObject.name.StartsWith("btn")) Console.WriteLine("  {0}", p);
            PrintLabels(c, p);
        }
    }

    /// <summary>The values of a tile group's visible tiles in the order they stand, for one seat
    /// (seat -1: the wall's single list); read as an inspector would, since a hand with its slot 0
    /// empty can't be read through GetPlayerPai.</summary>
    public static List<byte> Visible(PaiArr arr, int seat)
    {
        return VisibleTiles(arr, seat).ConvertAll(mj => mj.PaiVal);
    }

    static List<Majiang> VisibleTiles(PaiArr arr, int seat)
    {
        object all = arr.GetType().GetField("AllPai", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(arr);
        return (seat < 0 ? (List<Majiang>)all : ((List<Majiang>[])all)[seat]).FindAll(mj => mj.Visible);
    }
}
