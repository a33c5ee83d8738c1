// Stand-in for the game's servers: the dashboard shell's CHANGE_PASSWORD, REFRESH_PLAY_CHIPS and the BANNER_EVENT push.
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        [Cmd("CHANGE_PASSWORD")]
        void ChangePassword(Session s, ISFSObject p)
        {
            string old = Str(p, "OLD_PASSWORD"), pass = Str(p, "NEW_PASSWORD");
            string error = s.User == null ? "Please login." : s.User.password != old ? "Old password is incorrect."
                : pass.Length < 5 || pass.Length > 16 ? "Password must be 5 to 16 characters." : null;
            if (error == null) { s.User.password = pass; Log("password of " + s.User.username + " changed"); }
            s.Send("CHANGE_PASSWORD", Obj("OPCODE", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? "Password changed successfully."));
        }

        /// <summary>Tops the user's play chips up to the new-user amount when under 800.</summary>
        [Cmd("REFRESH_PLAY_CHIPS")]
        void RefreshPlayChips(Session s, ISFSObject p)
        {
            User u = State.UserById(Str(p, "USER_ID")) ?? s.User;
            if (u == null) { s.Send("REFRESH_PLAY_CHIPS", Obj("OPCODE", "105", "RESULT_MESSAGE", "Please login.")); return; }
            bool low = u.playChips < 800;
            if (low) u.playChips = (decimal?)State.Raw["newUserPlayChips"] ?? 10000m;
            s.Send("REFRESH_PLAY_CHIPS", Obj("OPCODE", low ? "200" : "201", "PLAY_CHIPS", State.Money(u.playChips),
                "RESULT_MESSAGE", low ? "Play chips refreshed." : "You have enough play chips."));
        }

        /// <summary>Two seconds after a login (the dashboard is up by then): the promotion banner, image and link on the web server.</summary>
        void Banner(Session s)
        {
            User u = s.User;
            Later(2, () => { if (s.User == u) s.Send("BANNER_EVENT", Obj("BANNER_IMAGE", WebOrigin + "/banners/promo.png", "BANNER_LINK", WebOrigin + "/pages/cms/promotions/" + u.token)); });
        }
    }
}
