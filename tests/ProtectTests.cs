/*
 * Exercises Protect's trial checks against a key file in a per-test temp folder and against the
 * registry values that RegistryValues moves aside. The _protect helper creates the folder, points
 * the private _keyPath field at it, and sets the key, IV and allowance. The _seed helper calls the
 * private WriteToSeed with a chosen text, usually a date, so a test can move the trial's start or
 * make it unreadable before calling CheckProtection.
 */
using System;
using System.IO;
using was.paws;
using Xunit;

namespace Tests
{
    /// <summary>The trial protection, with its key file in a folder of the test's own.</summary>
    public class ProtectTests : IDisposable
    {
        /// <summary>
        /// Empties the registry key for each test, so a marker written by one test, such as the
        /// expiry value, cannot carry over into the next.
        /// </summary>
        private readonly RegistryValues _registry = new RegistryValues();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "protect-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            _registry.Dispose();
            // Every test builds its Protect through _protect, which creates this folder, so there
            // is always a folder here to delete.
            Directory.Delete(_folder, true);
        }

        private Protect _protect(int allowance)
        {
            Directory.CreateDirectory(_folder);
            Protect protect = new Protect();
            // Sets _keyPath to the test folder; the first test checks that trial.key is then
            // created there.
            Gui.Set(protect, "_keyPath", _folder);
            protect.KeyName = "trial.key";
            protect.Key = "TESTKEY1";
            protect.IV = "TESTIV12";
            protect.Allowance = allowance;
            return protect;
        }

        private static void _seed(Protect protect, string text)
        {
            Gui.Call(protect, "WriteToSeed", text);
        }

        [Fact]
        public void NewKeyFile_StartsTheTrial()
        {
            // The first check finds no key file, creates one and starts the trial; the second
            // check reads that file and must give the same status with the full 15 days left.
            Protect protect = _protect(15);

            Assert.Equal(ProtectionStatus.TrialPeriodRunning, protect.CheckProtection());
            Assert.True(File.Exists(Path.Combine(_folder, "trial.key")));
            Assert.Equal(ProtectionStatus.TrialPeriodRunning, protect.CheckProtection());
            Assert.Equal(15, protect.GetDaysRemaining());
        }

        [Fact]
        public void PassedAllowance_ExpiresTheTrial_AndTheRegistryMarkerHolds()
        {
            Protect protect = _protect(30);
            // A seed date 31 days back with a 30-day allowance is one day past the end, so the
            // check reports expiry and GetDaysRemaining gives -1.
            _seed(protect, DateTime.Today.AddDays(-31).ToString());

            Assert.Equal(ProtectionStatus.TrialExpired, protect.CheckProtection());
            // Expiry also writes the registry value "calibration" as "100"; resetting the seed to
            // today afterwards still gives TrialExpired, so this marker outweighs the date.
            Assert.Equal("100", RegistryValues.Get("calibration"));
            Assert.Equal(-1, protect.GetDaysRemaining());

            _seed(protect, DateTime.Today.ToString());
            Assert.Equal(ProtectionStatus.TrialExpired, protect.CheckProtection());
        }

        [Fact]
        public void PurchasedSeed_IsLicensed_UnlessTheAddressIsBlackListed()
        {
            Protect protect = _protect(30);

            // A permanent seed stores the address as UserId in the registry and turns the status
            // to Licenced.
            protect.WritePerminantSeed("buyer@example.com");
            Assert.Equal(ProtectionStatus.Licenced, protect.CheckProtection());
            Assert.Equal("buyer@example.com", RegistryValues.Get("UserId"));

            // A blacklisted address gives EMailBlackList even though the same Protect was licensed
            // just before.
            protect.WritePerminantSeed("Blocked.User@Example.com");
            Assert.Equal(ProtectionStatus.EMailBlackList, protect.CheckProtection());
        }

        [Fact]
        public void UnreadableDate_StartsANewTrial_AndCountsTenDays()
        {
            Protect protect = _protect(30);
            // Before any check, the unreadable seed makes GetDaysRemaining give 10;
            // CheckProtection then starts a new trial, after which the full 30-day allowance
            // remains.
            _seed(protect, "not a date");

            Assert.Equal(10, protect.GetDaysRemaining());
            Assert.Equal(ProtectionStatus.TrialPeriodRunning, protect.CheckProtection());
            Assert.Equal(30, protect.GetDaysRemaining());
        }

        [Fact]
        public void MissingParameter_Throws()
        {
            // An allowance of zero counts as a missing parameter, as does a Key that was never
            // set, so both objects throw from CheckProtection.
            Protect noAllowance = _protect(0);
            Protect noKey = new Protect();
            noKey.KeyName = "trial.key";
            noKey.IV = "TESTIV12";
            noKey.Allowance = 30;

            Assert.Throws<NotAllParametersSpecifiedException>(() => noAllowance.CheckProtection());
            Assert.Throws<NotAllParametersSpecifiedException>(() => noKey.CheckProtection());
        }
    }
}
