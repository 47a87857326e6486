using System;

namespace TimeControlClass
{
    /// <summary>
    /// 计算两个时间的间隔
    /// </summary>
    public class DatetimeSpan
    {
        /// <summary>
        /// 从 from 到 to 的间隔，unit 为 "sec" 时以秒计
        /// </summary>
        public double DateDiff(DateTime from, DateTime to, string unit)
        {
            if (unit != "sec")
                throw new ArgumentException("unit");
            return (to - from).TotalSeconds;
        }
    }
}
