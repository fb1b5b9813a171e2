/*
 * Tests the static state of ActivationService. This covers the activation check against a license
 * folder, the remaining days and expiry derived from LicenseExpirationDate, and activation from an
 * emailed activation code. LicenseExpirationDate is set through reflection and restored in
 * finally, because it is static and shared with other tests.
 */
using System;
using System.IO;
using Einvoice.Tests.Activation;
using SelnoRia.Activation;
using Xunit;

namespace Einvoice.Tests.Core
{
    public class LicenceStateTests
    {
        [Fact]
        public void NoLicenseOrARefusedOneIsNotActivated()
        {
            using (var folder = new TempFolder())
            {
                Assert.False(ActivationService.IsFeatureActivated(folder.Path, "Einvoice"));

                var regCode = new RegistrationCode(new ProductParameters("Einvoice"), Codes.User(), Codes.HashedPc());
                // A saved PC license with a distant validTo is still refused, and
                // ChangedComponentsCount remains 0.
                new FileLicense(Codes.LicenseXml(regCode, "<validTo>12/31/2099</validTo>")).Save(folder.Path);

                Assert.False(ActivationService.IsFeatureActivated(folder.Path, "Einvoice"));
                Assert.Equal(0, ActivationService.ChangedComponentsCount);
                Assert.False(ActivationService.IsEntryAssemblyActivated(folder.Path));
            }
        }

        [Fact]
        public void RemainingDaysCountTodayAndExpiryFollowsThem()
        {
            var property = typeof(ActivationService).GetProperty("LicenseExpirationDate");
            var before = ActivationService.LicenseExpirationDate;
            try
            {
                // Remaining days count today too: expiry three days ahead gives 4, expiry today
                // gives 1 and is not yet expired, yesterday gives 0 and is expired.
                property.SetValue(null, DateTime.Now.AddDays(3));
                Assert.Equal(4, ActivationService.RemainingLicenseDays);
                Assert.False(ActivationService.HasLicenseExpired);

                property.SetValue(null, DateTime.Now.Date);
                Assert.Equal(1, ActivationService.RemainingLicenseDays);
                Assert.False(ActivationService.HasLicenseExpired);

                property.SetValue(null, DateTime.Now.AddDays(-1));
                Assert.Equal(0, ActivationService.RemainingLicenseDays);
                Assert.True(ActivationService.HasLicenseExpired);

                property.SetValue(null, DateTime.MinValue);
                // DateTime.MinValue counts as expired.
                Assert.True(ActivationService.HasLicenseExpired);
            }
            finally
            {
                property.SetValue(null, before);
            }
        }

        [Fact]
        public void EmailActivationCodeIsStoredWithTheRegistrationCodeAndRefused()
        {
            using (var folder = new TempFolder())
            {
                // A body between the markers that is not Base64 raises FormatException.
                Assert.Throws<FormatException>(() => ActivationService.ActivateByEmail(folder.Path, "-----BEGIN ACTIVATION CODE-----\nnot base64!\n-----END ACTIVATION CODE-----"));

                var regCode = new RegistrationCode(new ProductParameters("Einvoice"), Codes.User(), Codes.HashedPc());
                regCode.Store(folder.Path);
                // The activation code is wrapped in BEGIN and END marker lines, as it would arrive
                // by email.
                var text = "-----BEGIN ACTIVATION CODE-----\n" + Codes.ServerActivationCode("^Einvoice", "12/31/2099", null) + "\n-----END ACTIVATION CODE-----";

                // ActivateByEmail returns false, yet it has already merged and stored the license:
                // the registration code file is gone and the stored code carries the product
                // pattern.
                Assert.False(ActivationService.ActivateByEmail(folder.Path, text));

                Assert.False(File.Exists(Path.Combine(folder.Path, LicenseFile.DefaultRegistrationCodeFilePath)));
                var license = FileLicense.FromFile(folder.Path);
                Assert.Equal("Jan Novak", license.Name);
                Assert.Equal("^Einvoice", RegistrationCode.FromBase64String(license.RegistrationCodeNode.InnerText).Product.ProductId);
            }
        }
    }
}
