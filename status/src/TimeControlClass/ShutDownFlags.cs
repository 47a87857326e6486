namespace TimeControlClass
{
    /// <summary>
    /// 关机标志，取值同 ExitWindowsEx：关机 1，强制 4
    /// </summary>
    public enum ShutDownFlags
    {
        ForceShutDown = 1 | 4
    }
}
