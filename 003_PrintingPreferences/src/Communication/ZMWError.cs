namespace PrintingPreferences.Communication
{
    /// <summary>
    /// Result of the JgDrvUtils.dll calls: every native call reports success as 1.
    /// </summary>
    public enum ZMWError
    {
        ZMW_FALSE = 0,
        ZMW_TRUE = 1
    }
}
