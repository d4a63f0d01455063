using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using LicenseEvents;
using LicenseSource;

namespace LicenseHost
{
    /// <summary>
    /// Where the protected program's licence is kept, one instance per process: reads the licence,
    /// remembers where it was read, resets it there, and raises the guard's events.
    /// </summary>
    internal class LicenseContext
    {
        private static readonly LicenseContext Instance = new LicenseContext();
        private LicenseLocation location;
        private string licenseTarget;

        /// <summary>
        /// Raised with each event of the guard, such as the end of an evaluation.
        /// </summary>
        internal event Action<LicenseEvent> EventRaised;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LicenseContext()
        {
            Bootstrap.Warmup.Prime();
            this.location = LicenseLocation.None;
            this.licenseTarget = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LicenseContext GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Reads the licence of the target assembly: the file beside it named as its file with the extension
        /// .license, else the manifest resource "license" of the licence assembly beside it, named as its
        /// file with .License.dll. Zero-length when there is neither.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] ReadLicense(Assembly target)
        {
            string basePath = Path.Combine(Path.GetDirectoryName(target.Location), Path.GetFileNameWithoutExtension(target.Location));
            this.licenseTarget = basePath + ".license";
            if (File.Exists(this.licenseTarget))
            {
                this.location = LicenseLocation.HDD;
                return File.ReadAllBytes(this.licenseTarget);
            }
            this.licenseTarget = basePath + ".License.dll";
            if (File.Exists(this.licenseTarget))
            {
                this.location = LicenseLocation.ExternalAssembly;
                // Loaded from its bytes, so that the file is not held and can be reset.
                Assembly licenseAssembly = Assembly.Load(File.ReadAllBytes(this.licenseTarget));
                MemoryStream license = new MemoryStream();
                licenseAssembly.GetManifestResourceStream("license").CopyTo(license);
                return license.ToArray();
            }
            this.location = LicenseLocation.None;
            this.licenseTarget = "";
            return new byte[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LicenseLocation GetLocation()
        {
            return this.location;
        }

        /// <summary>
        /// The path of the file that the last licence was read from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetLicenseTarget()
        {
            return this.licenseTarget;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RaiseEvent(LicenseEvent licenseEvent)
        {
            Action<LicenseEvent> handler = this.EventRaised;
            if (handler != null)
            {
                handler(licenseEvent);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetDiskLicense(string licenseFile)
        {
            File.Delete(licenseFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetAssemblyLicense(string licenseAssembly)
        {
            File.Delete(licenseAssembly);
        }
    }
}
