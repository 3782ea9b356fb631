/*
 * Checks that the static OptionsEngine settings round-trip through the current user's registry
 * key, what each getter returns when nothing is stored or the stored value has an unexpected kind,
 * and how the mount counter moves. Each test gets a fresh RegistryValues from the field
 * initializer, which moves the existing values aside before the test and restores them in Dispose.
 * Every test therefore starts from an empty key and leaves the user's own settings as they were.
 */
using System;
using System.Drawing;
using System.IO;
using was.ipc.optionsengine;
using Xunit;

namespace Tests
{
    public class OptionsEngineTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so this initializer
        /// empties the key before each test and Dispose puts it back afterwards.
        /// </summary>
        private readonly RegistryValues _registry = new RegistryValues();

        public void Dispose()
        {
            // Restores the values the constructor removed; without this call, running the tests
            // would erase the user's settings.
            _registry.Dispose();
        }

        [Fact]
        public void EachSetting_RoundTripsThroughTheRegistry()
        {
            // Each value set here differs from the default that the second test expects, so a
            // setter that stored nothing would fail its matching assert below.
            OptionsEngine.SetControlButtonVisible(EControlButtons.PHOTO, false);
            OptionsEngine.SetMarkedHandling(ECopyMarkHandlingMethod.CLEARANDCOPY);
            OptionsEngine.SetIsDisplayingFilesInDetailView(true);
            OptionsEngine.SetIsAskingForCopyDestination(false);
            OptionsEngine.SetDisplayMusicRecommendations(true);
            OptionsEngine.SetIsBrowsingFilesFromMediaRoot(false);
            OptionsEngine.setWindowSize(new Size(640, 480));
            OptionsEngine.setWindowPosition(new Point(10, 20));
            OptionsEngine.setHorizontalDividerPosition(120);
            OptionsEngine.setVerticalDividerPosition(240);
            OptionsEngine.setShowAlbumArt(false);
            OptionsEngine.setDoNotShowMajorUpgradeNotifications(true);
            // The save path and store URL are written through the generic setKeyValue under these
            // value names, so their getters must read the same names.
            OptionsEngine.setKeyValue("SavePath", "/music/saved");
            OptionsEngine.setKeyValue("storeURL", "http://localhost/store");

            Assert.False(OptionsEngine.GetControlButtonVisible(EControlButtons.PHOTO));
            // VIDEO was never set, so this checks that hiding PHOTO touched only its own button
            // and left VIDEO at its visible default.
            Assert.True(OptionsEngine.GetControlButtonVisible(EControlButtons.VIDEO));
            // The mark handling is stored as the enum member's name in text form; this reads the
            // value straight from the registry rather than through the engine.
            Assert.Equal("CLEARANDCOPY", RegistryValues.Get("HistoryHandle"));
            Assert.Equal(ECopyMarkHandlingMethod.CLEARANDCOPY, OptionsEngine.GetMarkedHandling());
            Assert.True(OptionsEngine.GetIsDisplayingFilesInDetailView());
            Assert.False(OptionsEngine.GetIsAskingForCopyDestination());
            Assert.True(OptionsEngine.GetDisplayMusicRecommendations());
            Assert.False(OptionsEngine.GetIsBrowsingFilesFromMediaRoot());
            Assert.Equal(new Size(640, 480), OptionsEngine.getWindowSize());
            Assert.Equal(new Point(10, 20), OptionsEngine.getWindowPosition());
            Assert.Equal(120, OptionsEngine.getHorizontalDividerPosition());
            Assert.Equal(240, OptionsEngine.getVerticalDividerPosition());
            Assert.False(OptionsEngine.getShowAlbumArt());
            Assert.True(OptionsEngine.getDoNotShowMajorUpgradeNotifications());
            Assert.Equal("/music/saved", OptionsEngine.GetSavePath());
            Assert.Equal("http://localhost/store", OptionsEngine.getStoreURL());
        }

        [Fact]
        public void EachGetter_GivesItsDefaultWhenNothingIsStored()
        {
            // Runs on the empty key, so each assert sees the getter's fallback; for example, the
            // window position falls back to (-1, -1) rather than (0, 0), and the store URL falls
            // back to null.
            Assert.True(OptionsEngine.GetControlButtonVisible(EControlButtons.PLAY));
            Assert.Equal(ECopyMarkHandlingMethod.RECOPY, OptionsEngine.GetMarkedHandling());
            Assert.False(OptionsEngine.GetIsDisplayingFilesInDetailView());
            Assert.True(OptionsEngine.GetIsAskingForCopyDestination());
            Assert.False(OptionsEngine.GetDisplayMusicRecommendations());
            Assert.True(OptionsEngine.GetIsBrowsingFilesFromMediaRoot());
            Assert.Equal(new Size(0, 0), OptionsEngine.getWindowSize());
            Assert.Equal(new Point(-1, -1), OptionsEngine.getWindowPosition());
            Assert.Equal(0, OptionsEngine.getHorizontalDividerPosition());
            Assert.Equal(0, OptionsEngine.getVerticalDividerPosition());
            Assert.True(OptionsEngine.getShowAlbumArt());
            Assert.False(OptionsEngine.getDoNotShowMajorUpgradeNotifications());
            Assert.Null(OptionsEngine.getStoreURL());
            // The default save path is the desktop folder plus a fixed subfolder name, and the
            // temporary directory must exist on disk once its path property has been read, even
            // with no stored settings.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\iPodContent", OptionsEngine.GetSavePath());
            Assert.True(Directory.Exists(OptionsEngine.TouchCopyTemporaryDirectoryPath));
        }

        [Fact]
        public void StoredValuesOfAnotherKind_FallBack()
        {
            // The value is written in lowercase and still reads as SKIP, so the stored text is
            // matched to the enum name without regard to case.
            OptionsEngine.setKeyValue("HistoryHandle", "skip");
            Assert.Equal(ECopyMarkHandlingMethod.SKIP, OptionsEngine.GetMarkedHandling());

            // An unknown name, an integer where the store URL's text is expected, and an integer
            // under windowSzX all fall back to the defaults instead of throwing.
            OptionsEngine.setKeyValue("HistoryHandle", "sometimes");
            OptionsEngine.setKeyValue("storeURL", 5);
            OptionsEngine.setKeyValue("windowSzX", 300);

            Assert.Equal(ECopyMarkHandlingMethod.RECOPY, OptionsEngine.GetMarkedHandling());
            Assert.Null(OptionsEngine.getStoreURL());
            Assert.Equal(new Size(0, 0), OptionsEngine.getWindowSize());
        }

        [Fact]
        public void MountCounter_CountsUpAndNeverBelowZero()
        {
            // Clearing a counter that is already at zero keeps it at zero, so the count cannot go
            // negative.
            OptionsEngine.ClearMountedFlag();
            Assert.Equal(0, OptionsEngine.GetMountedFlag());

            OptionsEngine.SetMountedFlag();
            OptionsEngine.SetMountedFlag();
            Assert.Equal(2, OptionsEngine.GetMountedFlag());

            // Clearing takes off one mount rather than resetting the count, so 2 becomes 1.
            OptionsEngine.ClearMountedFlag();
            Assert.Equal(1, OptionsEngine.GetMountedFlag());

            // ResetMountCount brings the count to zero, and the clear that follows leaves it at
            // zero rather than -1.
            OptionsEngine.ResetMountCount();
            OptionsEngine.ClearMountedFlag();
            Assert.Equal(0, OptionsEngine.GetMountedFlag());
        }
    }
}
