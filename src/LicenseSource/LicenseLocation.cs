namespace LicenseSource
{
    /// <summary>
    /// Where the last licence was read from.
    /// </summary>
    internal enum LicenseLocation
    {
        None,
        HDD,
        ExternalAssembly
    }
}
