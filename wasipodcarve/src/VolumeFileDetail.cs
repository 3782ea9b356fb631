namespace was.ipod.carve
{
    /// <summary>
    /// Store params about a file in volume.
    /// </summary>
    class VolumeFileDetail
    {
        public int FirstCluster;
        public int FileAttributes;
        /// <summary>
        /// Signed int, so sizes above int.MaxValue cannot be stored.
        /// </summary>
        public int Size;
        public int ID;
        public string shortFileName;
    }
}
