using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Text;
using Licensing;
using Xunit;

// The tests share the licence files beside this assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Licensing.Tests
{
    /// <summary>
    /// Licences that the tests write: the product's key signs none of them.
    /// </summary>
    internal static class Licences
    {
        internal static readonly string BasePath = Path.Combine(Path.GetDirectoryName(typeof(Licences).Assembly.Location), "Licensing.Tests");

        /// <summary>
        /// A licence of these keys and values, signed with a key that the test makes.
        /// </summary>
        internal static byte[] Unsigned(params string[] keysAndValues)
        {
            byte[] content = Encoding.Unicode.GetBytes(string.Join("|", keysAndValues));
            byte[] signature = new RSACryptoServiceProvider().SignData(content, new SHA1CryptoServiceProvider());
            MemoryStream licence = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(licence);
            writer.Write(signature.Length);
            writer.Write(signature);
            writer.Write(content);
            return licence.ToArray();
        }

        internal static string Text(string text)
        {
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(text));
        }

        internal static object NewLicenseData()
        {
            return Activator.CreateInstance(typeof(LicenseGuard).GetNestedType("LicenseData", BindingFlags.NonPublic), true);
        }

        internal static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        internal static object Field(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Saves a licence assembly beside this one, whose manifest resource "license" holds the licence.
        /// </summary>
        internal static string SaveLicenceAssembly(byte[] licence)
        {
            string fileName = Path.GetFileName(BasePath) + ".License.dll";
            AssemblyName name = new AssemblyName(Path.GetFileNameWithoutExtension(fileName));
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, Path.GetDirectoryName(BasePath));
            builder.DefineDynamicModule(name.Name, fileName).DefineManifestResource("license", new MemoryStream(licence), ResourceAttributes.Public);
            builder.Save(fileName);
            return BasePath + ".License.dll";
        }
    }
}
