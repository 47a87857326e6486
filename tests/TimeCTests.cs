/*
 * Tests TimeC by driving it through its OnStart and OnStop hooks. Settings are read and written
 * with the same SavKey and LoadKey helpers the code uses, under SOFTWARE\TimeControl. Each test
 * resets that store and the log, then seeds limits under which no rule fires. It then checks the
 * state value zxzt and the arguments the stubbed shutdown writes to SHUTDOWN_LOG, polling both
 * because the service acts on its own timer thread.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using status;
using TimeControl;
using TimeControlClass;
using Xunit;

// The settings are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // TimeC as the service controller drives it: OnStart, its own timer, OnStop.
    class Service : TimeC
    {
        public void Start() { OnStart(new string[0]); }
        /// <summary>
        /// "new" hides any inherited Stop, so tests reach OnStop directly.
        /// </summary>
        public new void Stop() { OnStop(); }
    }

    public class TimeCTests : IDisposable
    {
        const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// A fresh temp file name for each test instance. It is deleted before every run, so Log()
        /// reads "" until the stub writes to it.
        /// </summary>
        readonly string log = Path.GetTempFileName();
        Service service;

        static TimeCTests()
        {
            // A scratch settings store, and stubs/ first on PATH so that shutdown only logs.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "timec-tests-" + Guid.NewGuid()));
            string dir = Path.GetDirectoryName(typeof(TimeCTests).Assembly.Location);
            // Walks up parent folders from the test assembly until one contains stubs.
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public TimeCTests()
        {
            // Passing false means a missing key is ignored rather than throwing.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\TimeControl", false);
            Registry.LocalMachine.DeleteSubKeyTree(RunKey, false);
            File.Delete(log);
            Environment.SetEnvironmentVariable("SHUTDOWN_LOG", log);
            // No rule fires with these: 10 minutes of use, a 1-minute rest long past, no daily window.
            Set("Kjsc", "10");
            Set("Xxsc", "1");
            Set("Tssc", "3");
            Set("Kjsj", "00:00");
            Set("Gjsj", "00:00");
            // The last rest started 100 days ago, so the "rest too soon" rule cannot fire.
            Set("Gjsjbc", DateTime.Now.AddDays(-100).ToString());
        }

        /// <summary>
        /// Stopping the service stops its timer, so it cannot write settings during the next test's
        /// setup.
        /// </summary>
        public void Dispose()
        {
            if (service != null)
            {
                service.Stop();
                service.Dispose();
            }
        }

        static void Set(string name, string value) { new SavKey().savekey(name, value, false); }
        static string Get(string name) { return new LoadKey().FLoadKey(name, false); }
        string Log() { return File.Exists(log) ? File.ReadAllText(log) : ""; }

        static bool WaitFor(Func<bool> done)
        {
            // Polls every 100 ms up to 80 times, about 8 seconds. The final check still counts a
            // success that arrives on the last wait.
            for (int i = 0; i < 80 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }

        static void AssertNear(DateTime expected, string stored)
        {
            // Allows 5 seconds either way for timer and clock drift.
            Assert.InRange((Convert.ToDateTime(stored) - expected).TotalSeconds, -5, 5);
        }

        void Start()
        {
            service = new Service();
            service.Start();
        }

        [Fact]
        public void Start_RecordsTheStartAndRegistersTheDesktopProgramOnce()
        {
            // Preset to true to show that starting clears it.
            SystemSettings.isShow = true;
            Start();
            Assert.False(SystemSettings.isShow);
            Assert.Equal("A", Get("zxzt"));
            AssertNear(DateTime.Now, Get("Kjsjbc"));
            Assert.Equal(10, SystemSettings.PowerOnDuration);
            string timeDown = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TimeDown.exe");
            Assert.Equal(timeDown, Registry.LocalMachine.OpenSubKey(RunKey).GetValue("Quaradex_sjzs"));

            // Replacing the value with "kept" and restarting shows the Run entry is written only
            // when missing.
            service.Stop();
            Registry.LocalMachine.CreateSubKey(RunKey).SetValue("Quaradex_sjzs", "kept");
            Start();
            Assert.Equal("kept", Registry.LocalMachine.OpenSubKey(RunKey).GetValue("Quaradex_sjzs"));
        }

        [Fact]
        public void Stop_StoresARestStartLongPastAndStopsTheTimer()
        {
            // A zero-minute limit fires at once, so the log proves the timer has ticked before
            // Stop.
            Set("Kjsc", "0");
            Start();
            Assert.True(WaitFor(() => Log() != ""));
            service.Stop();
            // After Stop, the stored rest start is back to the value seeded 100 days ago.
            AssertNear(DateTime.Now.AddDays(-100), Get("Gjsjbc"));
            // Lets any tick already running finish. An unchanged log over the next 1.5 seconds
            // then shows the timer no longer fires.
            Thread.Sleep(500);
            string logged = Log();
            Thread.Sleep(1500);
            Assert.Equal(logged, Log());
        }

        [Fact]
        public void NoRuleFiresWithinTheLimitsOrWhenTheDailyWindowIsOff()
        {
            Start();
            Thread.Sleep(2500);
            Assert.Equal("A", Get("zxzt"));
            Assert.False(SystemSettings.isShow);
            Assert.Equal("", Log());
        }

        [Fact]
        public void ContinuousUse_WarnsBeforeTheLimitThenShutsDown()
        {
            Set("Kjsc", "1");
            Start();
            // As if the computer had been on for 58 seconds.
            SystemSettings.SavedPowerOnTime = DateTime.Now.AddSeconds(-58).ToString();
            Assert.True(WaitFor(() => Get("zxzt") == "0"));
            AssertNear(DateTime.Now, Get("Gjsjbc"));
            Assert.True(WaitFor(() => Log().StartsWith("/s /f /t 0\n")));
        }

        [Fact]
        public void Rest_StartedTooSoonWarnsThenShutsDown()
        {
            Set("Xxsc", "10");
            // The rest began 1 minute ago, but 10 minutes are required.
            Set("Gjsjbc", DateTime.Now.AddMinutes(-1).ToString());
            Start();
            Assert.True(WaitFor(() => Get("zxzt") == "1"));
            // An empty log right after the state change shows the warning comes before any
            // shutdown.
            Assert.Equal("", Log());
            Assert.True(WaitFor(() => Log().StartsWith("/s /f /t 0\n")));
        }

        [Theory]
        [InlineData("23:59", "00:00", "2")]
        [InlineData("00:00", "00:01", "3")]
        public void DailyWindow_OutsideWarnsThenShutsDown(string courseTime, string breakTime, string state)
        {
            // Each row sets a narrow daily window, and each expects its own zxzt code.
            Set("Kjsj", courseTime);
            Set("Gjsj", breakTime);
            Start();
            Assert.True(WaitFor(() => Get("zxzt") == state));
            Assert.Equal("", Log());
            Assert.True(WaitFor(() => Log().StartsWith("/s /f /t 0\n")));
        }

        [Fact]
        public void StatusLibrary_LoadsTheStoreAndAMissingNumberAsZero()
        {
            Set("Kjsjbc", "start");
            Set("Gjsjbc", "rest");
            Set("zxzt", "2");
            Set("PassWord", "secret");
            // Removing Tssc while ReminderDuration holds 99 shows that a missing number loads as
            // 0.
            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TimeControl", true).DeleteValue("Tssc");
            SystemSettings.ReminderDuration = 99;
            SystemSettings.loadstu();
            SystemSettings.LoadOnlineStatus();
            SystemSettings.loadpassword();
            // These values come from the constructor's seeded settings.
            Assert.Equal(10, SystemSettings.PowerOnDuration);
            Assert.Equal(1, SystemSettings.BreakDuration);
            Assert.Equal("start", SystemSettings.SavedPowerOnTime);
            Assert.Equal("rest", SystemSettings.SavedShutdownTime);
            Assert.Equal("00:00", SystemSettings.PowerOnTime);
            Assert.Equal("00:00", SystemSettings.ShutdownTime);
            Assert.Equal(0, SystemSettings.ReminderDuration);
            Assert.Equal("2", SystemSettings.OnlineStatus);
            Assert.Equal("secret", SystemSettings.password);
        }
    }
}
