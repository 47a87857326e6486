/*
 * Holds timing settings, an online status and a window password in static fields shared across the
 * process, filled from stored keys through LoadKey. The loaders are independent: loadstu fills the
 * seven timing values, LoadOnlineStatus and loadpassword each fill one value, and isShow is only
 * ever set by callers. Until a loader runs, the properties return their field defaults of 0, an
 * empty string or false.
 */
using System;
using TimeControlClass;

namespace status
{
    public class SystemSettings
    {
        #region ---全局定义参数---

        /// <summary>
        /// Backing fields stay at these defaults until the matching loader or a caller sets the
        /// property.
        /// </summary>
        private static int m_kjsc = 0;
        private static int m_xxsc = 0;
        private static string m_kjsjbc = "";
        private static string m_gjsjbc = "";
        private static string m_kjsj = "";
        private static string m_gjsj = "";
        private static int m_tssc = 0;
        private static bool m_isshow = false;
        private static string m_zxzt = "";
        private static string m_password = "";
        #endregion

        /// <summary>
        /// 获取、设置开机时长
        /// </summary>
        public static int PowerOnDuration
        {
            get { return m_kjsc; }
            set { m_kjsc = value; }
        }
        /// <summary>
        /// 获取、设置休息时长
        /// </summary>
        public static int BreakDuration
        {
            get { return m_xxsc; }
            set { m_xxsc = value; }
        }
       /// <summary>
       /// 获取设置保存的开机时间
       /// </summary>
        public static string SavedPowerOnTime
        {
            get { return m_kjsjbc; }
            set { m_kjsjbc = value; }
        }
        /// <summary>
        /// 获取设置保存的关机时间
        /// </summary>
        public static string SavedShutdownTime
        {
            get { return m_gjsjbc; }
            set { m_gjsjbc = value; }
        }
        /// <summary>
        /// 获取设置提示时长
        /// </summary>
        public static int ReminderDuration
        {
            get { return m_tssc; }
            set { m_tssc = value; }
        }
        /// <summary>
        /// 获取设置关机时间
        /// </summary>
        public static string ShutdownTime
        {
            get { return m_gjsj; }
            set { m_gjsj = value; }
        }
        /// <summary>
        /// 获取设置开机时间
        /// </summary>
        public static string PowerOnTime
        {
            get { return m_kjsj; }
            set { m_kjsj = value; }
        }
        /// <summary>
        /// 是否显示跳字
        /// </summary>
        public static bool isShow
        {
            get { return m_isshow; }
            set { m_isshow = value; }
        }
        /// <summary>
        /// 获取设置在线状态
        /// </summary>
        public static string OnlineStatus
        {
            get { return m_zxzt; }
            set { m_zxzt = value; }
        }
        /// <summary>
        /// 获取、设置窗口密码
        /// </summary>
        public static string password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        /// <summary>
        /// 加载主系统时间配置
        /// </summary>
        public static void loadstu()
        {
            LoadKey v_loadkey = new LoadKey();
            // Convert.ToInt32 turns a null string into 0 but throws FormatException on empty or
            // non-numeric text, so a bad Kjsc value stops the load before any other setting is
            // updated.
            PowerOnDuration = Convert.ToInt32(v_loadkey.FLoadKey("Kjsc",false));
            BreakDuration = Convert.ToInt32(v_loadkey.FLoadKey("Xxsc", false));
            // Saved and daily times are kept as the raw stored strings; nothing here parses or
            // checks them.
            SavedPowerOnTime = v_loadkey.FLoadKey("Kjsjbc", false);
            SavedShutdownTime = v_loadkey.FLoadKey("Gjsjbc", false);
            PowerOnTime = v_loadkey.FLoadKey("Kjsj", false);
            ShutdownTime = v_loadkey.FLoadKey("Gjsj", false);
            // Tssc is read last, so if it fails to convert, the six settings above have already
            // been replaced while ReminderDuration keeps its previous value.
            ReminderDuration = Convert.ToInt32(v_loadkey.FLoadKey("Tssc", false));
            v_loadkey = null;
        }
        /// <summary>
        /// 直接加载在线状态
        /// </summary>
        public static void LoadOnlineStatus()
        {
            LoadKey v_loadkey = new LoadKey();
            // Reads only the zxzt key and leaves the timing settings loaded by loadstu untouched.
            OnlineStatus = v_loadkey.FLoadKey("zxzt", false);
        }
        /// <summary>
        /// 加载窗口密码
        /// </summary>
        public static void loadpassword()
        {
            LoadKey v_loadkey = new LoadKey();
            // Stores the PassWord key's value as returned, with no conversion, and a later call
            // overwrites it.
            password = v_loadkey.FLoadKey("PassWord", false);
        }
    }
}
