/*
 * Data holder for one deleted entry, filled by the search thread.
 */
namespace FRWrapper
{
    public class DeletedFileDetails
    {
        public int Id;
        public int FileSize;
        public int FileDate;
        public int FileAttrs;
        public string FilePath;
        public string FileName;
    }
}
