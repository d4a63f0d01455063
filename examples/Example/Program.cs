using System;
using System.ComponentModel;
using Licensing;

namespace Example
{
    /// <summary>
    /// A class of the protected program: LicenseManager asks LicenseGuard for its licence.
    /// </summary>
    [LicenseProvider(typeof(LicenseGuard))]
    internal class ProtectedFeature
    {
    }

    internal static class Program
    {
        private static void Main()
        {
            try
            {
                LicenseManager.Validate(typeof(ProtectedFeature));
                Console.WriteLine("The licence was granted.");
            }
            catch (LicenseException exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
    }
}
