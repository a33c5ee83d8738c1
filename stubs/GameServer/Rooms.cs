// Stand-in for the game's servers: the rooms (tables in play) that JOIN_ROOM and SPECTATOR_JOIN_ROOM put users in.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A seated player: S is null for the server's own player; Chips = table chips taken from the balance.</summary>
    public class Seat
    {
        public Session S;
        public User U;
        public string Name, FullName, UserId, Pic = "";
        public decimal Chips;
    }

    /// <summary>One table in play of a lobby template T; Game is free for the table play.</summary>
    public partial class Room
    {
        public string Name, GroupId, UniqueId;
        public GameTemplate T;
        public readonly List<Seat> Seats = new List<Seat>();
        public readonly List<Session> Watchers = new List<Session>();
        public int Max { get { return int.Parse(T["MAX_PLAYERS"]); } }
        public bool Cash { get { return T["GAME_TYPE"] == "PFC"; } }

        /// <summary>The template's keys plus ROOM_NAME, GROUP_ID, GAME_UNIQUE_ID, GAME_CATEGORY_TYPE "", TOURNAMENT_ID "", TOTAL_PLAYER_COUNT.</summary>
        public ISFSObject Tag(string opcode = "200")
        {
            ISFSObject o = Server.Obj("OPCODE", opcode, "ROOM_NAME", Name, "GROUP_ID", GroupId, "GAME_UNIQUE_ID", UniqueId, "GAME_CATEGORY_TYPE", "",
                "TOURNAMENT_ID", "", "TOTAL_PLAYER_COUNT", Seats.Count.ToString());
            foreach (KeyValuePair<string, string> kv in T.F) o.PutUtfString(kv.Key, kv.Value);
            return o;
        }
    }

    public partial class Server
    {
        public readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
        private int roomCount;

        /// <summary>Filled by the table play: the user was seated in r (reply already sent); start waiting / the game.</summary>
        partial void OnSeated(Session s, Room r);
        /// <summary>Filled by the table play: adds the game state keys to a spectator's reply before it is sent.</summary>
        partial void OnWatching(Session s, Room r, ISFSObject reply);

        /// <summary>A room of t with a free seat that the user is not in, else a new one.</summary>
        public Room OpenRoom(GameTemplate t, string userName)
        {
            Room r = Rooms.Values.FirstOrDefault(x => x.T == t && x.Seats.Count < x.Max && !x.Seats.Any(q => q.Name == userName));
            if (r != null) return r;
            int n = ++roomCount;
            r = new Room { Name = "R" + n, GroupId = "GR" + t["GAME_ID"], UniqueId = (1000 + n).ToString(), T = t };
            Rooms[r.Name] = r;
            return r;
        }

        /// <summary>Adds the seat (and its name to the lobby row); a user's seat joins the session to the room.</summary>
        public Seat Sit(Room r, Seat seat)
        {
            r.Seats.Add(seat);
            r.T.Players.Add(seat.Name);
            if (seat.S != null) seat.S.Rooms.Add(r.Name);
            return seat;
        }

        /// <summary>Takes the seat away: its chips go back to the balance (pushed to the user), the room closes when no user is left; pushes the lobby row and counters.</summary>
        public void Unseat(Room r, Seat seat)
        {
            if (!r.Seats.Remove(seat)) return;
            r.T.Players.Remove(seat.Name);
            if (seat.S != null) seat.S.Rooms.Remove(r.Name);
            if (seat.U != null) { if (r.Cash) seat.U.realChips += seat.Chips; else seat.U.playChips += seat.Chips; PushUserInfo(seat.U); }
            if (!r.Seats.Any(x => x.S != null)) Rooms.Remove(r.Name);
            ISFSObject row = GroupRow(r.T, r.GroupId);
            foreach (Session x in Sessions) if (x.Name != null) x.Send("GET_GROUP_AND_AVAILABLE_ROOM_INFO", row);
            Counters();
        }
    }
}
