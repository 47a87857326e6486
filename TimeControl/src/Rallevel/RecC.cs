using Microsoft.Win32;

namespace Rallevel
{
    /// <summary>
    /// 开机自启动（HKEY_LOCAL_MACHINE 的 Run 键）
    /// </summary>
    public class RecC
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Run 键下是否已有名为 name 的值
        /// </summary>
        public bool IsRegeditExist(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        /// <summary>
        /// 在 Run 键下登记 path，登录时启动
        /// </summary>
        public void SetAutoRun(string name, string path)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RunKey))
            {
                key.SetValue(name, path);
            }
        }
    }
}
