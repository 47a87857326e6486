/*
 * Windows service that checks usage limits once per second and forces a shutdown when a limit is
 * passed. OnStart re-arms the shared isShow flag, writes start-up keys through SavKey, loads
 * status.SystemSettings and registers TimeDown.exe for auto-run. Each timer tick then applies four
 * rules: continuous use, break length, daily start time and daily end time. In each rule, a
 * reminder branch gated by isShow writes a status code and timestamp once, and a separate branch
 * calls DoExitWin with ForceShutDown.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using TimeControlClass;

namespace TimeControl
{
    public class TimeC : ServiceBase
    {
        public Thread threadForm = null;
        private System.ComponentModel.IContainer components = null;
        private DatetimeSpan span = new DatetimeSpan();
        private SavKey savekey = new SavKey();
        private CreateProcessLzx cp = new CreateProcessLzx();
        private ShutDown sh = new ShutDown();
        private LoadKey loadkey = new LoadKey();
        /// <summary>
        /// Seconds since SavedPowerOnTime, recomputed on every tick.
        /// </summary>
        private double sp = 0.0;
        /// <summary>
        /// Seconds since SavedShutdownTime, recomputed on every tick.
        /// </summary>
        private double spgj = 0.0;
        public TimeC()
        {
            InitializeComponent();
        }

        // 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000D;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // Service1
            // 
            this.ServiceName = "Service1";
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();

        }

        #endregion

        private System.Timers.Timer timer1;
        protected override void OnStart(string[] args)
        {
            // Re-arms the one-shot reminder: every reminder branch in timer1_Elapsed requires
            // isShow to be false, and then sets it to true.
            status.SystemSettings.isShow = false;
            savekey.savekey("Kjsjbc", DateTime.Now.ToString(), false);
            savekey.savekey("zxzt", "A", false);
            // Settings are loaded only after the two start-up keys have been written.
            status.SystemSettings.loadstu();
            Rallevel.RecC rc = new Rallevel.RecC();
            string tt= AppDomain.CurrentDomain.BaseDirectory;
            tt = System.IO.Path.Combine(tt, "TimeDown.exe");
            // SetAutoRun is called only when IsRegeditExist returns false for this name, so a
            // restart leaves an existing entry as it is.
            if (rc.IsRegeditExist("Quaradex_sjzs") == false)
            { rc.SetAutoRun("Quaradex_sjzs", tt); }
            rc = null;
            timer1.Enabled = true;               

        }

        protected override void OnStop()
        {
            // Writes a time 100 days in the past to Gjsjbc, the same key that each reminder branch
            // stamps with the current time.
            savekey.savekey("Gjsjbc", DateTime.Now.AddDays(-100).ToString(), false);
            timer1.Enabled = false;
        }

        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // DateDiff is asked for the sec unit, so the minute-based limits below are multiplied
            // by 60, while ReminderDuration is compared to these seconds directly.
            sp = span.DateDiff(Convert.ToDateTime(status.SystemSettings.SavedPowerOnTime), DateTime.Now, "sec");
            spgj = span.DateDiff(Convert.ToDateTime(status.SystemSettings.SavedShutdownTime), DateTime.Now, "sec");
            //连续开机控制
            if ((status.SystemSettings.PowerOnDuration * 60 - sp) < status.SystemSettings.ReminderDuration && status.SystemSettings.isShow == false)
            {
                // Example: PowerOnDuration 60 and ReminderDuration 300 give 3600 - sp < 300, so
                // this fires once sp passes 3300; at sp 3600 the next branch shuts down.
                status.SystemSettings.isShow = true;
                savekey.savekey("Gjsjbc", DateTime.Now.ToString(), false);
                savekey.savekey("zxzt", "0", false);
            }
            if ((status.SystemSettings.PowerOnDuration * 60 - sp) <= 0)
            {
                // Shutdown branches do not check isShow, so they act on every tick while their
                // condition holds.
                sh.DoExitWin((int)ShutDownFlags.ForceShutDown);
                //进行关机动作了
            }
            //间歇时间控制
            if (status.SystemSettings.BreakDuration * 60 > spgj && sp < status.SystemSettings.ReminderDuration && status.SystemSettings.isShow == false)
            {
                // Break rule: reminds when fewer than BreakDuration minutes have passed since
                // SavedShutdownTime and the session is within its first ReminderDuration seconds.
                // After that window, the next branch forces shutdown.
                savekey.savekey("zxzt", "1", false);
                status.SystemSettings.isShow = true;
                savekey.savekey("Gjsjbc", DateTime.Now.ToString(), false);
            }
            if (status.SystemSettings.BreakDuration * 60 > spgj && sp > status.SystemSettings.ReminderDuration)
            {
                sh.DoExitWin((int)ShutDownFlags.ForceShutDown);

            }
            //每日控制
            if (String.Compare(status.SystemSettings.PowerOnTime.Trim(), "00:00") != 0)
            {
                // Daily start rule, skipped when PowerOnTime is 00:00: today's date plus
                // PowerOnTime still lies ahead.
                if (Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + status.SystemSettings.PowerOnTime) > DateTime.Now && sp < status.SystemSettings.ReminderDuration && status.SystemSettings.isShow == false)
                {
                    savekey.savekey("zxzt", "2", false);
                    status.SystemSettings.isShow = true;
                    savekey.savekey("Gjsjbc", DateTime.Now.ToString(), false);
                }
                if (Convert.ToDateTime(status.SystemSettings.PowerOnTime) > DateTime.Now && sp > status.SystemSettings.ReminderDuration)
                {
                    sh.DoExitWin((int)ShutDownFlags.ForceShutDown);

                }
            }
            if (String.Compare(status.SystemSettings.ShutdownTime.Trim(), "00:00") != 0)
            {
                // Daily end rule, skipped when ShutdownTime is 00:00: reminds once today's
                // ShutdownTime has passed early in a session, and the next branch shuts down later
                // in the session.
                if (Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + status.SystemSettings.ShutdownTime) < DateTime.Now && sp < status.SystemSettings.ReminderDuration && status.SystemSettings.isShow == false)
                {
                    status.SystemSettings.isShow = true;
                    savekey.savekey("Gjsjbc", DateTime.Now.ToString(), false);
                    savekey.savekey("zxzt", "3", false);
                }
                if (Convert.ToDateTime(status.SystemSettings.ShutdownTime) < DateTime.Now && sp > status.SystemSettings.ReminderDuration)
                {
                    sh.DoExitWin((int)ShutDownFlags.ForceShutDown);

                }
            }
        }


    }
}
