// Plain stand-in for the game's server (the one ProtoParse posts to): a minimal HTTP server on
// 127.0.0.1 that answers `POST /index.php?act=index.<action>` for charLogin, charUpdate, charInfo,
// charSingleRank and poroUpdate. The body is the bare protobuf request; the reply is a
// poro.S_common_response (retStat 0, retAct the action without "index.", retDB the inner reply).
// It keeps in memory the characters it has seen (an id per user, name, description, lifetime
// total and best endless score) and computes ranks and the rank list from them. An unknown action,
// an unknown character, a name another character has, or a body that does not decode gets a
// non-zero retStat and a retMsg.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ProtoBuf;
using poro;

public class PoroServer
{
    /// <summary>How many rows the rank list holds at most.</summary>
    private const int RankListSize = 50;

    private readonly List<Character> characters = new List<Character>();
    private TcpListener listener;

    /// <summary>
    /// Listens on 127.0.0.1:port (0: a free port) and serves on a background thread; returns the
    /// port.
    /// </summary>
    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public void Stop()
    {
        listener.Stop();
    }

    private void Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stopped: the listener is closed, or was before the accept began.
                return;
            }
            using (client)
            {
                try
                {
                    Answer(client.GetStream());
                }
                catch (Exception e) when (e is IOException || e is FormatException || e is OverflowException)
                {
                    // The client went away mid-request, or sent no HTTP request: the connection
                    // closes unanswered.
                }
            }
        }
    }

    /// <summary>
    /// Reads one request (request line, headers, Content-Length body) and writes one reply, then
    /// the connection closes.
    /// </summary>
    private void Answer(NetworkStream stream)
    {
        string head = ReadHead(stream);
        string[] lines = head.Split("\r\n");
        string[] requestLine = lines[0].Split(' ');
        int length = 0;
        foreach (string line in lines.Skip(1))
        {
            int colon = line.IndexOf(':');
            if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                length = int.Parse(line.Substring(colon + 1).Trim());
            }
        }
        byte[] body = new byte[length];
        stream.ReadExactly(body, 0, length);

        string target = requestLine.Length > 1 ? requestLine[1] : "";
        int query = target.IndexOf('?');
        string path = query < 0 ? target : target.Substring(0, query);
        if (requestLine[0] != "POST" || path != "/index.php")
        {
            Write(stream, "404 Not Found", new byte[0]);
            return;
        }
        string act = "";
        foreach (string pair in (query < 0 ? "" : target.Substring(query + 1)).Split('&'))
        {
            if (pair.StartsWith("act="))
            {
                act = Uri.UnescapeDataString(pair.Substring(4));
            }
        }
        S_common_response response;
        lock (characters)
        {
            response = Handle(act, body);
        }
        Write(stream, "200 OK", Serialize(response));
    }

    private static string ReadHead(NetworkStream stream)
    {
        List<byte> head = new List<byte>();
        while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
        {
            int b = stream.ReadByte();
            if (b < 0)
            {
                throw new IOException("connection closed in the request head");
            }
            head.Add((byte)b);
        }
        return Encoding.ASCII.GetString(head.ToArray(), 0, head.Count - 4);
    }

    private static void Write(NetworkStream stream, string status, byte[] body)
    {
        string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(body, 0, body.Length);
    }

    /// <summary>
    /// Runs action act ("index.charLogin", ...) on the request body and builds the envelope.
    /// </summary>
    public S_common_response Handle(string act, byte[] body)
    {
        string action = act.StartsWith("index.") ? act.Substring("index.".Length) : "";
        try
        {
            switch (action)
            {
                case "charLogin":
                    return Login(action, Deserialize<C_char_login>(body));
                case "charUpdate":
                    return Update(action, Deserialize<C_char_update>(body));
                case "charInfo":
                    C_char_info info = Deserialize<C_char_info>(body);
                    return Info(action, Find(info.char_id, info.user_id));
                case "charSingleRank":
                    C_char_single_rank rank = Deserialize<C_char_single_rank>(body);
                    return SingleRank(action, Find(rank.char_id, rank.user_id));
                case "poroUpdate":
                    return PoroUpdate(action, Deserialize<C_char_poro_update>(body));
                default:
                    return Error(1, "unknown action: " + act);
            }
        }
        catch (InvalidDataException e)
        {
            return Error(2, "undecodable request for " + act + ": " + e.Message);
        }
    }

    /// <summary>
    /// The character with id charId, else the one of user userId (the game sends char id 0 until
    /// its login reply has come).
    /// </summary>
    private Character Find(int charId, int userId)
    {
        return characters.FirstOrDefault(c => c.id == charId) ?? characters.FirstOrDefault(c => c.userId == userId);
    }

    private S_common_response Login(string action, C_char_login req)
    {
        Character c = characters.FirstOrDefault(x => x.userId == req.user_id);
        if (c == null)
        {
            c = new Character { id = characters.Count + 1, userId = req.user_id };
            characters.Add(c);
        }
        return Reply(action, new S_char_login { char_id = c.id });
    }

    private S_common_response Update(string action, C_char_update req)
    {
        Character c = Find(req.char_id, req.user_id);
        if (c == null)
        {
            return Unknown();
        }
        string name = req.char_name ?? "";
        if (characters.Any(x => x != c && x.name != "" && x.name == name))
        {
            return Error(4, "name taken: " + name);
        }
        c.name = name;
        c.desc = req.char_desc ?? "";
        return Reply(action, new S_char_update { char_name = c.name, char_desc = c.desc });
    }

    /// <summary>
    /// Both values are absolute and 0 means "not reported": each keeps the larger of stored and sent.
    /// </summary>
    private S_common_response PoroUpdate(string action, C_char_poro_update req)
    {
        Character c = Find(req.char_id, req.user_id);
        if (c == null)
        {
            return Unknown();
        }
        c.poroSum = Math.Max(c.poroSum, req.poro_sum);
        c.poroNum = Math.Max(c.poroNum, req.poro_num);
        return Reply(action, new S_char_poro_update { poro_sum = c.poroSum, poro_num = c.poroNum });
    }

    private S_common_response Info(string action, Character c)
    {
        if (c == null)
        {
            return Unknown();
        }
        return Reply(action, new S_char_info
        {
            char_id = c.id,
            char_name = c.name,
            char_desc = c.desc,
            rank_poro_sum = 1 + characters.Count(x => x.poroSum > c.poroSum),
            rank_poro_num = 1 + characters.Count(x => x.poroNum > c.poroNum),
        });
    }

    /// <summary>
    /// The endless-mode board: named characters with a best score, best first (ties by id), each
    /// ranked 1 + the number with a better score; and the caller's own row, ranked the same way.
    /// </summary>
    private S_common_response SingleRank(string action, Character caller)
    {
        if (caller == null)
        {
            return Unknown();
        }
        List<Character> board = characters.Where(x => x.name != "" && x.poroNum > 0).OrderByDescending(x => x.poroNum).ThenBy(x => x.id).ToList();
        S_char_single_rank reply = new S_char_single_rank { char_info = Row(caller, board) };
        reply.rank_poro_num.AddRange(board.Take(RankListSize).Select(x => Row(x, board)));
        return Reply(action, reply);
    }

    private static Rank_char Row(Character c, List<Character> board)
    {
        return new Rank_char { rank_id = 1 + board.Count(x => x.poroNum > c.poroNum), char_id = c.id, char_name = c.name, char_desc = c.desc, score = c.poroNum };
    }

    private static S_common_response Reply(string action, object inner)
    {
        return new S_common_response { retStat = 0, retAct = action, retDB = Serialize(inner) };
    }

    private static S_common_response Unknown()
    {
        return Error(3, "unknown character");
    }

    private static S_common_response Error(int stat, string message)
    {
        return new S_common_response { retStat = stat, retMsg = message };
    }

    /// <summary>
    /// Whatever the decoder throws on bytes that are not a T comes out as InvalidDataException.
    /// </summary>
    private static T Deserialize<T>(byte[] body)
    {
        try
        {
            return Serializer.Deserialize<T>(new MemoryStream(body));
        }
        catch (Exception e)
        {
            throw new InvalidDataException(e.Message, e);
        }
    }

    private static byte[] Serialize(object message)
    {
        MemoryStream ms = new MemoryStream();
        Serializer.NonGeneric.Serialize(ms, message);
        return ms.ToArray();
    }
}
