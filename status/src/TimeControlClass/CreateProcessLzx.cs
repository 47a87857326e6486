namespace TimeControlClass
{
    /// <summary>
    /// 服务持有的进程创建类；服务本身不调用它的成员
    /// </summary>
    public class CreateProcessLzx
    {
    }
}
