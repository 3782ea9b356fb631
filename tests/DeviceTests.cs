/*
 * Tests deleted-file search, recovery, volume reading and cluster dumping against the player disk
 * image. The constructor connects the image as drive E before every test, because xUnit makes a
 * new instance for each test. The helpers read raw 512-byte sectors straight from the image file
 * and find cluster positions from its FAT32 boot sector, so results are checked against the bytes
 * themselves. Dispose removes any recovered files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FRWrapper;
using was.ipod.carve;
using was.ipod.io;
using was.utilities;
using Xunit;

namespace Tests
{
    public class DeviceTests : IDisposable
    {
        private readonly string _destination = Path.Combine(Path.GetTempPath(), "recovered-" + Guid.NewGuid().ToString("N"));

        public DeviceTests()
        {
            DeviceImage.Connect();
        }

        public void Dispose()
        {
            if (Directory.Exists(_destination))
                Directory.Delete(_destination, true);
        }

        private static byte[] _imageSectors(long first, int count)
        {
            // Reads count × 512 bytes starting at sector first; a short read fails the test rather
            // than giving a partly filled buffer.
            byte[] sectors = new byte[count * 512];
            using (FileStream image = File.OpenRead(DeviceImage.Image))
            {
                image.Position = first * 512;
                Assert.Equal(sectors.Length, image.Read(sectors, 0, sectors.Length));
            }
            return sectors;
        }

        /// <summary>The first sector of a cluster, worked out from the image's own boot sector.</summary>
        private static long _clusterSector(long cluster)
        {
            byte[] boot = _imageSectors(0, 1);
            // These are FAT32 boot-sector fields. Reserved sectors (offset 14) plus FAT count (16)
            // × sectors per FAT (36) give the first data sector. Data clusters are numbered from
            // 2, each boot[13] sectors long. For example, 32 reserved sectors, 2 FATs of 1000
            // sectors and 8 sectors per cluster put cluster 7 at 32 + 2000 + 40 = 2072.
            return BitConverter.ToUInt16(boot, 14) + boot[16] * BitConverter.ToUInt32(boot, 36) + (cluster - 2) * boot[13];
        }

        private static List<DeletedFileDetails> _search(CFRWrapper fr)
        {
            List<DeletedFileDetails> found = new List<DeletedFileDetails>();
            ManualResetEvent complete = new ManualResetEvent(false);
            // The handlers are attached before the search starts, so no early result is missed.
            // The wait fails the test if completion is not signalled within 20 s.
            fr.OnDeletedFileFoundEvent += delegate(object sender, DeletedFileFoundEventArgs e) { found.Add(e.FileDetails); };
            fr.OnDeletedFileSearchComplete += delegate { complete.Set(); };
            fr.StartDeletedFileSearch("E:\\");
            Assert.True(complete.WaitOne(20000));
            return found;
        }

        [Fact]
        public void Search_FindsEachDeletedTrack_AndRecoversItByteForByte()
        {
            CFRWrapper fr = new CFRWrapper(0);
            List<DeletedFileDetails> found = _search(fr);

            Assert.Equal(new[] { "_OID0004.MP3", "_RAK0001.MP3", "_RAK0002.MP3", "_RAK0003.M4A" },
                found.Select(f => f.FileName).OrderBy(name => name));
            foreach (DeletedFileDetails track in found)
            {
                Assert.True(fr.RecoverFile(track.Id, _destination));
                // Each found name differs from its original only in the first character, shown as
                // '_', so these replacements give back the source file's name.
                byte[] original = DeviceImage.Track(track.FileName.Replace("_RAK", "TRAK").Replace("_OID", "NOID"));
                Assert.Equal(original.Length, track.FileSize);
                Assert.Equal(original, File.ReadAllBytes(Path.Combine(_destination, track.FileName)));
            }
        }

        [Fact]
        public void FetchFileHeader_GivesTheTracksFirstBytes()
        {
            CFRWrapper fr = new CFRWrapper(0);
            DeletedFileDetails track = _search(fr).Find(f => f.FileName == "_RAK0003.M4A");

            string header;
            Assert.True(fr.FetchFileHeader(track.Id, 2000, out header));
            byte[] bytes = fr.FetchFileHeaderWithBytes(track.Id, 700, out header);

            Assert.Contains("ftypM4A", header);
            Assert.Equal(DeviceImage.Track("TRAK0003.M4A").Take(700), bytes);
            // An id that no search returned gives false.
            Assert.False(fr.FetchFileHeader(99, 2000, out header));
        }

        [Fact]
        public void OpenLogicalDrive_ReadsTheVolumeOnlyOnThePlayersDrive()
        {
            IPodIO io = new IPodIO();

            // Only the connected drive letter opens; F is not the player's drive.
            Assert.False(io.OpenLogicalDrive("F"));
            Assert.True(io.OpenLogicalDrive("E"));
            Assert.Equal(512u, io.BytesPerSector);
            Assert.Equal(2u, io.RootCluster);
            Assert.Equal(new FileInfo(DeviceImage.Image).Length, io.DiskSize);
            Assert.Equal(_clusterSector(7), io.SectorFromCluster(7));
            Assert.Equal(_imageSectors(_clusterSector(3), 2), io.ReadSector(_clusterSector(3), 2));

            DeviceImage.Disconnect();
            Assert.False(io.OpenLogicalDrive("E"));
        }

        [Fact]
        public void Volume_ReadsPastTwoGiB_CountsClustersFromTwo_AndClosesOnce()
        {
            // A sparse 3 GiB volume: the image's boot sector with the root directory moved to
            // cluster 5, and a marked sector 2.5 GiB in.
            string volume = Path.Combine(Path.GetTempPath(), "volume-" + Guid.NewGuid().ToString("N"));
            byte[] boot = _imageSectors(0, 1);
            // Offset 44 is the FAT32 root-cluster field, so the volume reports root cluster 5.
            // Every other field still matches the image, which keeps _clusterSector valid for this
            // volume.
            BitConverter.GetBytes(5u).CopyTo(boot, 44);
            byte[] marked = Enumerable.Repeat((byte)0x5A, 512).ToArray();
            // 5 << 20 sectors × 512 bytes = 2.5 GiB, past the 2 GiB that a signed 32-bit byte
            // offset can reach.
            long markedSector = 5L << 20;
            using (FileStream file = File.Create(volume))
            {
                file.SetLength(3L << 30);
                file.Write(boot, 0, boot.Length);
                file.Position = markedSector * 512;
                file.Write(marked, 0, marked.Length);
            }
            Environment.SetEnvironmentVariable("IPOD_IMAGE", volume);
            IPodIO io = new IPodIO();
            try
            {
                Assert.True(io.OpenLogicalDrive("E"));
                Assert.Equal(5u, io.RootCluster);
                Assert.Equal(_clusterSector(7), io.SectorFromCluster(7));
                Assert.Equal(marked, io.ReadSector(markedSector, 1));

                // Closing twice in a row must not fail.
                io.ClosePhysicalDrive();
                io.ClosePhysicalDrive();
            }
            finally
            {
                File.Delete(volume);
            }
        }

        [Fact]
        public void DumpClusters_WritesExactlyThoseSectors()
        {
            IPodFileCarve carve = new IPodFileCarve();
            int fileEnum;
            Assert.Equal(0, carve.EnumDeletedFilesOpen("E", out fileEnum, 0));
            string dump = Path.Combine(Path.GetTempPath(), "dump-" + Guid.NewGuid().ToString("N"));

            // Clusters 2 to 5 must give exactly the four sectors from cluster 2's first sector,
            // with nothing more.
            Assert.True(carve.DumpClusters(fileEnum, 2, 5, dump));

            Assert.Equal(_imageSectors(_clusterSector(2), 4), File.ReadAllBytes(dump));
            File.Delete(dump);
        }

        [Fact]
        public void CheckDiskSpace_AnswersFromThisMachinesDisk()
        {
            ulong free = (ulong)new DriveInfo(Path.GetTempPath()).TotalFreeSpace;

            // Half the free space fits and twice the free space does not.
            Assert.True(Utilities.checkDiskSpace(free / 2, Path.GetTempPath()));
            Assert.False(Utilities.checkDiskSpace(free * 2, Path.GetTempPath()));
        }
    }
}
