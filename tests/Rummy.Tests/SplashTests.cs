// Splash jobs: maintenance check, the host app's sign-in handed to the game server, the dashboard header, no network.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Checks the splash stage, from launch to the dashboard header: how the host app's sign-in
    /// data is handed to the game server, the maintenance and rejection messages, retrying without
    /// network, and a second ServerManager appearing. Each test builds a Game with the intent data
    /// it needs. It then waits on scene text until the outcome shows, and confirms on the server
    /// that no session was signed in when the flow stops early.
    /// </summary>
    public class SplashTests
    {
        /// <summary>
        /// Returns null while the path does not exist yet, so polling in Until does not throw
        /// before the dashboard is built.
        /// </summary>
        static string Text(string path) => Engine.Find(path)?.GetComponent<Text>().text;

        [Fact]
        public void Boot_SignedInByHost_ReachesDashboardHeaderAndClock()
        {
            using var g = new Game(intentData: "{\"username\":\"alice@example.com\",\"password\":\"alice123\"}");
            g.Until(() => Text("Dashboard/userName") == "Alice Sharma", "header name");
            Assert.Equal("Regular", Text("Dashboard/userType"));
            Assert.Equal("₹ 2500", Text("Dashboard/realChips"));
            Assert.Equal("10000", Text("Dashboard/playChips"));
            Assert.Equal("150.00", Text("Dashboard/bonusChips"));
            // The points bar shows 1200 of 20000, compared to three decimal places.
            Assert.Equal(1200f / 20000, g.Get<Slider>("Dashboard/Points/Slider").value, 3);
            Assert.True(Shown("Dashboard/loggedIn") && !Shown("Dashboard/guest"), "logged-in views");
            Assert.Equal("1", ApplicationModel.user.userid);
            string clock = Text("Dashboard/txtDateTime");
            // The previous minute is accepted too, in case the clock rolls over between drawing
            // and this check.
            Assert.True(clock == DateTime.Now.ToString("MMM dd, yyyy HH:mm") || clock == DateTime.Now.AddMinutes(-1).ToString("MMM dd, yyyy HH:mm"), clock);
        }

        [Fact]
        public void Maintenance_ShowsServerMessageWithoutClose_AndGoesNoFurther()
        {
            using var g = new Game(intentData: SignIn("alice"),
                prepare: s => { s.State.Maintenance = true; s.State.MaintenanceMessage = "Back at 14:00"; });
            g.Until(() => Shown("Splash/MessageView"), "maintenance message");
            Assert.Equal("Back at 14:00", Text("Splash/MessageView/Message"));
            // The maintenance message has no close button, and the flow goes no further: no
            // dashboard and no signed-in session.
            Assert.False(Shown("Splash/MessageView/Close"));
            Game.Wait(2);
            Assert.Null(Engine.Find("Dashboard"));
            Assert.DoesNotContain(g.Server.Sessions, s => s.User != null);
        }

        /// <summary>
        /// Three rejections: an unknown account, a wrong password, and intent data without the
        /// sign-in fields. Each shows the server's message with a close button and does no game
        /// sign-in.
        /// </summary>
        [Theory]
        [InlineData("{\"username\":\"zoe\",\"password\":\"zoe12345\"}", "No game account for zoe.")]
        [InlineData("{\"username\":\"bobby\",\"password\":\"bobby999\"}", "Invalid username or password.")]
        [InlineData("{\"name\":\"Bobby\"}", "User details are missing.")]
        public void HostSignInRejected_ShowsServerMessage_NoZoneLogin(string intent, string message)
        {
            using var g = new Game(intentData: intent);
            g.Until(() => Shown("Splash/MessageView"), "error message");
            Assert.Equal(message, Text("Splash/MessageView/Message"));
            Assert.True(Shown("Splash/MessageView/Close"));
            Game.Wait(2);
            Assert.Null(Engine.Find("Dashboard"));
            Assert.DoesNotContain(g.Server.Sessions, s => s.User != null);
        }

        [Fact]
        public void NoNetwork_PromptsAndRetries_UntilTheNetworkIsBack()
        {
            using var g = new Game(intentData: SignIn("bobby"));
            // While the network setting is none, the splash keeps prompting. Removing the setting
            // lets the next retry reach the dashboard.
            Engine.Settings["network"] = "none";
            Game.Wait(5);
            Assert.Equal("Please check your Network connection", Text("Splash/MessageView/Message"));
            Assert.DoesNotContain(g.Server.Sessions, s => s.User != null);
            Engine.Settings.Remove("network");
            g.Until(() => Text("Dashboard/userName") == "Bobby Kumar", "dashboard after the network is back");
        }

        [Fact]
        public void SplashReloaded_WithItsOwnServerManager_KeepsTheConnectedOne()
        {
            using var g = new Game(intentData: SignIn("alice"));
            g.Until(() => Text("Dashboard/userName") == "Alice Sharma", "header name");
            ServerManager first = ServerManager.Instance;
            // A second ServerManager appears, as when the splash is loaded again. The connected
            // instance stays, and only one root object carries a ServerManager afterwards.
            new GameObject("ServerManager").AddComponent<ServerManager>();
            Game.Wait(0.2f);
            Assert.True(ServerManager.Instance == first && first != null && first.isConnected(), "the connected manager stays");
            Assert.Single(Engine.Roots(), r => r.GetComponent<ServerManager>() != null);
        }

        [Fact]
        public void LaunchedWithoutHostSignIn_ShowsServerMessage()
        {
            using var g = new Game();
            g.Until(() => Shown("Splash/MessageView"), "error message");
            // With no intent data at all, the message is the same as for intent data missing the
            // fields.
            Assert.Equal("User details are missing.", Text("Splash/MessageView/Message"));
        }
    }
}
