/*
 * Shuts the machine down by running the system shutdown command with arguments built from flag
 * bits, then waits for that command to exit.
 */
using System.Diagnostics;

namespace TimeControlClass
{
    /// <summary>
    /// 通过系统的 shutdown 命令关机
    /// </summary>
    public class ShutDown
    {
        /// <summary>
        /// 按标志关机：1 关机（/s），4 强制（/f）
        /// </summary>
        public void DoExitWin(int flags)
        {
            // Example: flags 5 (1 | 4) gives "/s /f /t 0".
            string args = ((flags & 1) != 0 ? "/s " : "") + ((flags & 4) != 0 ? "/f " : "") + "/t 0";
            ProcessStartInfo info = new ProcessStartInfo("shutdown", args);
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
            {
                p.WaitForExit();
            }
        }
    }
}
