using Microsoft.Win32;

namespace TimeControlClass
{
    /// <summary>
    /// 写入服务与桌面程序共用的设置（注册表 SOFTWARE\TimeControl 下的字符串值）
    /// </summary>
    public class SavKey
    {
        /// <summary>
        /// 保存设置值；user 为 true 时写 HKEY_CURRENT_USER
        /// </summary>
        public void savekey(string name, string value, bool user)
        {
            RegistryKey root = user ? Registry.CurrentUser : Registry.LocalMachine;
            using (RegistryKey key = root.CreateSubKey(@"SOFTWARE\TimeControl"))
            {
                key.SetValue(name, value);
            }
        }
    }
}
