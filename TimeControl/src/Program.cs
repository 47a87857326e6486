/*
 * Entry point: hands one TimeC instance to ServiceBase.Run, which runs it under the service
 * control manager.
 */
using System.ServiceProcess;

namespace TimeControl
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;   
            ServicesToRun = new ServiceBase[] 
			{ 
				new TimeC()
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
