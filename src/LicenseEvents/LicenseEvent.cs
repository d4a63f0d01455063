namespace LicenseEvents
{
    /// <summary>
    /// What LicenseHost.LicenseContext raises to the protected program.
    /// </summary>
    internal enum LicenseEvent
    {
        EvaluationExpired
    }
}
