/*
 * Checks three control endpoints against the running API and the files they leave under Api.Root.
 * Two posts, one plain text and one JSON, for a fresh POS number must each leave one file in a
 * VeriLog/Log or VeriLog/Json folder named after that number. POS numbers with parent-directory
 * steps must be refused. Triggering the updater must add a line to its log.
 */
using System;
using System.IO;
using Xunit;

namespace ws_api.Tests
{
    public class ControlTests
    {
        [Fact]
        public void LogErrAndIslemKayitWriteUnderVeriLog()
        {
            // A random eight-hex suffix gives a folder that no earlier run created, so
            // Assert.Single below holds.
            var posno = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal("", Api.Post("ws_api/control/log_err", new { Data = "kasa hatası", POSNO = posno }).GetValue<string>());
            Assert.Equal("", Api.Post("ws_api/control/islemkayit", new { Data = "{\"fis\":1}", POSNO = posno }).GetValue<string>());

            var log = Directory.GetFiles(Path.Combine(Api.Root, "VeriLog", "Log", posno));
            var json = Directory.GetFiles(Path.Combine(Api.Root, "VeriLog", "Json", posno));
            Assert.Contains("kasa hatası", File.ReadAllText(Assert.Single(log)));
            Assert.EndsWith(".json", Assert.Single(json));
            Assert.Contains("{\"fis\":1}", File.ReadAllText(json[0]));
        }

        [Fact]
        public void PosNoLeavingTheFolderIsRefused()
        {
            // Both replies start with an error prefix instead of the empty string that success
            // returns, and no folder is created at Root/etc.
            Assert.StartsWith("xxxxx", Api.Post("ws_api/control/log_err", new { Data = "x", POSNO = "../../etc" }).GetValue<string>());
            Assert.StartsWith("xxxx", Api.Post("ws_api/control/islemkayit", new { Data = "x", POSNO = "../x" }).GetValue<string>());
            Assert.False(Directory.Exists(Path.Combine(Api.Root, "etc")));
        }

        [Fact]
        public void UpdateStartsTheUpdater()
        {
            var log = Path.Combine(Api.Root, "ravi-api-update.log");
            var before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            var r = Api.Get("update/ravi-api-update");
            Assert.True((bool)r["Status"]);
            // Polls at most 100 times at 100 ms, about ten seconds in all, until the log exists
            // and has more lines than were counted before the call.
            for (var i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length == before); i++) System.Threading.Thread.Sleep(100);
            // Index before is the first line this run added.
            Assert.EndsWith("ran with: -n", File.ReadAllLines(log)[before]);
        }
    }
}
