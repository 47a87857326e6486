using Microsoft.Win32;

namespace TimeControlClass
{
    /// <summary>
    /// 读取服务与桌面程序共用的设置（注册表 SOFTWARE\TimeControl 下的字符串值）
    /// </summary>
    public class LoadKey
    {
        /// <summary>
        /// 读取设置值；键或值不存在时返回 null。user 为 true 时读 HKEY_CURRENT_USER
        /// </summary>
        public string FLoadKey(string name, bool user)
        {
            RegistryKey root = user ? Registry.CurrentUser : Registry.LocalMachine;
            using (RegistryKey key = root.OpenSubKey(@"SOFTWARE\TimeControl"))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? null : value.ToString();
            }
        }
    }
}
