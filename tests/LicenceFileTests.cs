/*
 * Calls LicenseData's LoadLicense and VerifySignature through reflection, and LicenseGuard's
 * DecodeKey and VerifyData directly. The licences come from Licences.Unsigned: an Int32 signature
 * length, then the signature, then the content as pipe-joined keys and values in UTF-16.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Licensing;
using Xunit;

namespace Licensing.Tests
{
    /// <summary>
    /// The licence's keys are the numbers of the string store's stand-in, and its true value is "9062".
    /// </summary>
    public class LicenceFileTests
    {
        [Fact]
        public void LoadLicenseReadsEachKindOfField()
        {
            object data = Licences.NewLicenseData();
            // Keys alternate with values, and text values are base64 of UTF-16 text. The key "1"
            // matches no field, yet LoadLicense still succeeds.
            byte[] licence = Licences.Unsigned(
                "7260", "9062",
                "7304", "true",
                "7634", "30",
                "7474", Licences.Text(" sales@example.com "),
                "7580", "",
                "1", "an unknown key",
                "7856", "20270131",
                "9032", Licences.Text("edition|pro|seats|5"));

            Assert.True((bool)Licences.Call(data, "LoadLicense", licence));
            Assert.True((bool)Licences.Field(data, "AllowOffline"));
            Assert.False((bool)Licences.Field(data, "AllowSave"));
            Assert.Equal(30, Licences.Field(data, "GraceDays"));
            // The spaces around the decoded text are trimmed.
            Assert.Equal("sales@example.com", Licences.Field(data, "ContactEmail"));
            Assert.Equal("", Licences.Field(data, "ProductName"));
            // The date is read as year, month and day digits: 20270131 becomes 31 January 2027.
            Assert.Equal(new DateTime(2027, 1, 31), Licences.Field(data, "ExpiryDate"));
            // The decoded text alternates names and values, so "edition|pro|seats|5" gives two
            // entries.
            Assert.Equal(new Dictionary<string, string> { { "edition", "pro" }, { "seats", "5" } }, Licences.Field(data, "ExtraProperties"));
        }

        [Fact]
        public void LoadLicenseAnswersFalseForAMalformedValue()
        {
            // A non-numeric value for a number makes LoadLicense return false instead of throwing.
            Assert.False((bool)Licences.Call(Licences.NewLicenseData(), "LoadLicense", Licences.Unsigned("7634", "thirty")));
        }

        [Fact]
        public void VerifySignatureRefusesALicenceThatTheProductsKeyDidNotSign()
        {
            // Unsigned signs with a freshly generated key, so the product's key rejects the
            // signature.
            Assert.False((bool)Licences.Call(Licences.NewLicenseData(), "VerifySignature", Licences.Unsigned("7260", "9062")));
        }

        [Fact]
        public void VerifyDataChecksTheContentAgainstItsSignature()
        {
            RSACryptoServiceProvider signer = new RSACryptoServiceProvider();
            byte[] content = Encoding.Unicode.GetBytes("7260|9062");
            // Signs with SHA-1, as Licences.Unsigned does.
            byte[] signature = signer.SignData(content, new SHA1CryptoServiceProvider());
            // Only the public half of the key is exported, and that half is enough to verify.
            RSACryptoServiceProvider key = LicenseGuard.DecodeKey(signer.ToXmlString(false));

            Assert.True(LicenseGuard.VerifyData(key, content, signature));
            // Flipping a single bit of the content makes the same signature fail.
            content[0] ^= 1;
            Assert.False(LicenseGuard.VerifyData(key, content, signature));
        }
    }
}
