/*
 * Checks LicenseGuard through LicenseManager and through the per-process
 * LicenseHost.LicenseContext, with licence files that the tests write beside the test assembly.
 * Dispose deletes both the .license file and the .License.dll, so each test starts with neither
 * file. The context is one shared instance, so its location, its target and its event handlers
 * carry over between reads and tests. For this reason, tests that expire a licence first call
 * ReadLicense, so that the context records which file to delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using LicenseEvents;
using LicenseSource;
using Licensing;
using Xunit;
using HostContext = LicenseHost.LicenseContext;

namespace Licensing.Tests
{
    /// <summary>
    /// Names LicenseGuard as the provider that LicenseManager asks when it validates Guarded.
    /// </summary>
    [LicenseProvider(typeof(LicenseGuard))]
    public class Guarded
    {
    }

    public class LicenceCheckTests : IDisposable
    {
        /// <summary>
        /// ReadLicense looks for licence files named after this assembly's file, in its folder.
        /// </summary>
        private static readonly Assembly Target = typeof(Guarded).Assembly;
        private readonly HostContext context = HostContext.GetInstance();

        public void Dispose()
        {
            // File.Delete does nothing when the file is absent, so Dispose works after every test.
            File.Delete(Licences.BasePath + ".license");
            File.Delete(Licences.BasePath + ".License.dll");
        }

        [Fact]
        public void ValidateRefusesWithoutALicenceAndForAnUnsignedOne()
        {
            // Without a licence, Validate throws. A licence signed by a key that the product's key
            // does not match is also refused, and IsValid answers false instead of throwing.
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Guarded)));
            File.WriteAllBytes(Licences.BasePath + ".license", Licences.Unsigned("7260", "9062"));
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Guarded)));
            Assert.False(LicenseManager.IsValid(typeof(Guarded)));
        }

        [Fact]
        public void ReadLicenseFindsNoneThenTheLicenceAssemblyThenTheFile()
        {
            // Order matters here: the licence assembly is saved before the .license file is
            // written. When both exist, ReadLicense reads the .license file first.
            Assert.Empty(this.context.ReadLicense(Target));
            Assert.Equal(LicenseLocation.None, this.context.GetLocation());

            byte[] inAssembly = Licences.Unsigned("7260", "9062");
            string licenceAssembly = Licences.SaveLicenceAssembly(inAssembly);
            Assert.Equal(inAssembly, this.context.ReadLicense(Target));
            Assert.Equal(LicenseLocation.ExternalAssembly, this.context.GetLocation());
            Assert.Equal(licenceAssembly, this.context.GetLicenseTarget());

            byte[] onDisk = Licences.Unsigned("7304", "9062");
            File.WriteAllBytes(Licences.BasePath + ".license", onDisk);
            Assert.Equal(onDisk, this.context.ReadLicense(Target));
            Assert.Equal(LicenseLocation.HDD, this.context.GetLocation());
            Assert.Equal(Licences.BasePath + ".license", this.context.GetLicenseTarget());
        }

        [Fact]
        public void ExpiryRaisesEvaluationExpiredOnceAndDeletesTheLicenceFile()
        {
            // Reading here records the .license file as the target that the expiry deletes.
            File.WriteAllBytes(Licences.BasePath + ".license", Licences.Unsigned());
            this.context.ReadLicense(Target);
            List<LicenseEvent> raised = new List<LicenseEvent>();
            // The delegate is kept so that the same one can be removed; a handler left on the
            // shared context would receive later tests' events.
            Action<LicenseEvent> handler = raised.Add;
            this.context.EventRaised += handler;
            try
            {
                Expire();
            }
            finally
            {
                this.context.EventRaised -= handler;
            }

            // Assert.Single also proves that the event was raised exactly once.
            Assert.Equal(LicenseEvent.EvaluationExpired, Assert.Single(raised));
            Assert.False(File.Exists(Licences.BasePath + ".license"));
        }

        [Fact]
        public void ExpiryDeletesTheLicenceAssembly()
        {
            // This works because ReadLicense loads the licence assembly from its bytes and does
            // not keep the file open.
            string licenceAssembly = Licences.SaveLicenceAssembly(Licences.Unsigned());
            this.context.ReadLicense(Target);
            Expire();
            Assert.False(File.Exists(licenceAssembly));
        }

        /// <summary>
        /// Runs the expiry check of a licence whose flags neither show the message nor end the program.
        /// </summary>
        private static void Expire()
        {
            object data = Licences.NewLicenseData();
            // LoadLicense accepts a licence that is not signed by the product's key, as
            // LicenceFileTests shows, so the checker runs on it here.
            Licences.Call(data, "LoadLicense", Licences.Unsigned("8576", "0", "8268", "0"));
            // ExpirationChecker is a private nested type, so it is found and created through
            // reflection, with the data and the target assembly.
            Type checkerType = typeof(LicenseGuard).GetNestedType("ExpirationChecker", BindingFlags.NonPublic);
            Licences.Call(Activator.CreateInstance(checkerType, data, Target), "ValidateLicense", (object)null);
        }
    }
}
