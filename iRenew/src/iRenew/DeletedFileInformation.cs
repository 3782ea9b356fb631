/*
 * Groups the details, recoverability result and metadata for one deleted file.
 */
using FRWrapper;
using was.iRenew.mdextract;

namespace iRenew
{
    class DeletedFileInformation
    {
        public DeletedFileDetails DFD;
        public bool Recoverability;
        public FileMetaData FMD;

        public DeletedFileInformation()
        {
        }
    }
}
