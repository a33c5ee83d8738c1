// Stand-in for the game's servers: the web API (HTTP 80) and the SmartFox file upload (HTTP 8080).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>Marks a method `object M(WebRequest r)` as the answer to a path ("/a/b", or "/a/" for every path under it).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class WebAttribute : Attribute { public readonly string Path; public WebAttribute(string path) { Path = path; } }

    public class WebRequest
    {
        public string Method, Path, ContentType;
        /// <summary>"http://host:port" as the client addressed it.</summary>
        public string Origin;
        /// <summary>Query and form-urlencoded body values.</summary>
        public Dictionary<string, string> Args = new Dictionary<string, string>();
        public byte[] Body;
        public int Status = 200;
        public string this[string key] { get { string v; return Args.TryGetValue(key, out v) ? v : ""; } }
    }

    public partial class Server
    {
        /// <summary>A route's result: string (sent as JSON text), byte[] (sent as is) or any object (serialised to JSON).</summary>
        public readonly Dictionary<string, Func<WebRequest, object>> WebRoutes = new Dictionary<string, Func<WebRequest, object>>();

        private HttpListener Listen(int port)
        {
            HttpListener l = new HttpListener();
            l.Prefixes.Add("http://" + Host + ":" + port + "/");
            l.Start();
            new Thread(() =>
            {
                while (!stopped)
                {
                    HttpListenerContext c;
                    try { c = l.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(c));
                }
            }) { IsBackground = true, Name = "http-" + port }.Start();
            return l;
        }

        private void Serve(HttpListenerContext c)
        {
            WebRequest r = new WebRequest
            {
                Method = c.Request.HttpMethod, Path = c.Request.Url.AbsolutePath, ContentType = c.Request.ContentType ?? "",
                Origin = c.Request.Url.GetLeftPart(UriPartial.Authority),
            };
            using (MemoryStream ms = new MemoryStream()) { c.Request.InputStream.CopyTo(ms); r.Body = ms.ToArray(); }
            Add(r.Args, c.Request.QueryString);
            if (r.ContentType.StartsWith("application/x-www-form-urlencoded"))
                Add(r.Args, HttpUtility.ParseQueryString(Encoding.UTF8.GetString(r.Body)));
            Func<WebRequest, object> route;
            string prefix = WebRoutes.Keys.Where(k => k.EndsWith("/") && r.Path.StartsWith(k)).OrderByDescending(k => k.Length).FirstOrDefault() ?? "";
            object result = null;
            if (WebRoutes.TryGetValue(r.Path, out route) || WebRoutes.TryGetValue(prefix, out route))
                Run(r.Method + " " + r.Path, () => result = route(r));
            else { r.Status = 404; result = new { code = 404, error = true, message = "Not found: " + r.Path }; }
            if (result == null) { r.Status = 500; result = new { code = 500, error = true, message = "Server error" }; }
            Log("web " + r.Method + " " + r.Path + " -> " + r.Status);
            byte[] bytes = result as byte[] ?? Encoding.UTF8.GetBytes(result as string ?? JsonConvert.SerializeObject(result));
            try
            {
                c.Response.StatusCode = r.Status;
                c.Response.ContentType = result is byte[] ? (bytes.Length > 3 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G' ? "image/png" : "application/octet-stream") : "application/json";
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception) { }
        }

        private static void Add(Dictionary<string, string> args, NameValueCollection values)
        {
            foreach (string k in values.AllKeys) if (k != null) args[k] = values[k];
        }

        /// <summary>Models.ApiBase.</summary>
        public static object Api(bool error, string message, object data = null, int code = 0)
        {
            return new { code = code, error = error, message = message, data = data };
        }

        [Web("/v1/apis/get-app-version")]
        object AppVersion(WebRequest r)
        {
            return new { id = 1, min_version = 1.0, max_version = 1.0, is_maintenance = State.Maintenance, message = State.MaintenanceMessage, url = r.Origin + "/app" };
        }

        /// <summary>The host app's DATA: username (or email / mobile / phone_number) and password of a known user.</summary>
        [Web("/v1/apis/registerGameUser")]
        object RegisterGameUser(WebRequest r)
        {
            string key = new[] { "username", "user_name", "email", "mobile", "phone_number" }.Select(k => r[k]).FirstOrDefault(v => v != "");
            if (key == null) return Api(true, "User details are missing.", null, 201);
            User u = State.FindUser(key);
            if (u != null && r["password"] != "" && r["password"] != u.password) return Api(true, "Invalid username or password.", null, 104);
            if (u == null) return Api(true, "No game account for " + key + ".", null, 104);
            return Api(false, "Success", new
            {
                id = int.Parse(u.id), userid = int.Parse(u.id), player_id = u.id, username = u.username, player_name = u.fullName, email = u.email,
                phone_number = u.mobile, play_chips = State.Money(u.playChips), real_chips = State.Money(u.realChips),
                bonus_chips = State.Money(u.bonusChips), point_chips = (int)u.pointChips, referal_code = u.referalCode, token = u.token,
                is_verified_email = u.emailVerified == "Y", is_verified_phone = u.phoneVerified == "Y", is_new = u.isNew ? 1 : 0,
            });
        }

        [Web("/v1/apis/forgotpassword")]
        object ForgotPassword(WebRequest r)
        {
            User u = State.FindUser(r["email"]);
            if (u == null) return Api(true, "No account found for " + r["email"] + ".");
            Log("password reset for " + u.username + " sent to " + (u.email != "" ? u.email : u.mobile) + " (password: " + u.password + ")");
            return Api(false, "Password reset details have been sent to your registered email id / mobile no.");
        }

        [Web("/v1/apis/resendOtp")]
        object ResendOtp(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            string phone = r["phone_number"].Trim();
            if (u == null) return Api(true, "Invalid user.");
            if (phone.Length != 10 || !phone.All(char.IsDigit)) return Api(true, "Please enter a valid mobile number.");
            User other = State.FindUser(phone);
            if (other != null && other != u) return Api(true, "Mobile number already registered.");
            State.IssueOtp(u, phone);
            return Api(false, "OTP sent to " + phone + ".");
        }

        [Web("/v1/apis/otpVerify")]
        object OtpVerify(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            if (!State.CheckOtp(u, r["otp"])) return Api(true, "Invalid otp.");
            return Api(false, "Mobile number verified successfully.");
        }

        [Web("/v1/apis/storeDeviceToken")]
        object StoreDeviceToken(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            if (u == null) return Api(true, "Invalid user.");
            u.deviceToken = r["devicetoken"];
            return Api(false, "Device token saved.");
        }

        /// <summary>The social sign-up completion: full name, mobile, referral code.</summary>
        [Web("/v1/apis/removeLoginUserAllData")]
        object SocialProfile(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            if (u == null) return Api(true, "Invalid user.", null, 1);
            string mobile = r["mobilenumber"].Trim();
            User other = State.FindUser(mobile);
            if (mobile != "" && other != null && other != u) return Api(true, "Mobile number already registered.", null, 1);
            if (r["referal_code"] != "" && !State.Users.Any(x => x != u && x.referalCode == r["referal_code"])) return Api(true, "Invalid referral code.", null, 1);
            if (r["userfullname"].Trim() != "") u.fullName = r["userfullname"].Trim();
            if (r["referal_code"] != "") u.refereeCode = r["referal_code"];
            if (r["reg_type"] != "") u.regType = r["reg_type"];
            u.isNew = false;
            return Api(false, "Profile updated.", null, 0);
        }

        /// <summary>SFS2X upload: stores the multipart "theFile" and pushes IMAGE_UPLOAD_EVENT to the session of sessHashId.</summary>
        [Web("/BlueBox/SFS2XFileUpload")]
        object FileUpload(WebRequest r)
        {
            Session s = Sessions.FirstOrDefault(x => x.Token == r["sessHashId"]);
            if (s == null) { r.Status = 403; return "Invalid session"; }
            string name;
            byte[] file = FilePart(r, out name);
            name = Regex.Replace(s.UserName + "_" + DateTime.UtcNow.Ticks + "_" + Path.GetFileName(name ?? "upload.png"), "[^A-Za-z0-9._-]", "_");
            State.Uploads[name] = file;
            ISFSObject p = new SFSObject();
            p.PutUtfString("OPCODE", "200");
            p.PutUtfString("__FILE_UPLOAD_ID", r["__FILE_UPLOAD_ID"]);
            p.PutUtfString("IMAGE_URL", r.Origin + "/BlueBox/uploads/" + name);
            p.PutUtfString("MESSAGE", "File upload successfully.");
            s.Send("IMAGE_UPLOAD_EVENT", p);
            return "OK";
        }

        [Web("/BlueBox/uploads/")]
        object Uploaded(WebRequest r)
        {
            byte[] b;
            if (State.Uploads.TryGetValue(Path.GetFileName(r.Path), out b)) return b;
            r.Status = 404;
            return "Not found";
        }

        private static byte[] FilePart(WebRequest r, out string fileName)
        {
            fileName = null;
            int bi = r.ContentType.IndexOf("boundary=");
            if (!r.ContentType.StartsWith("multipart/") || bi < 0) return r.Body;
            byte[] boundary = Encoding.ASCII.GetBytes("--" + r.ContentType.Substring(bi + 9).Trim('"'));
            ReadOnlySpan<byte> body = r.Body;
            int start = body.IndexOf(boundary);
            while (start >= 0)
            {
                body = body.Slice(start + boundary.Length);
                int head = body.IndexOf("\r\n\r\n"u8);
                if (head < 0) break;
                string headers = Encoding.UTF8.GetString(body.Slice(0, head));
                body = body.Slice(head + 4);
                int end = body.IndexOf(boundary);
                ReadOnlySpan<byte> part = end < 0 ? body : body.Slice(0, Math.Max(0, end - 2));
                Match m = Regex.Match(headers, "filename=\"?([^\";\r\n]+)");
                if (m.Success) { fileName = m.Groups[1].Value; return part.ToArray(); }
                start = end;
            }
            return r.Body;
        }
    }
}
