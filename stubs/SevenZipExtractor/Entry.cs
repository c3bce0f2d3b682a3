// Stand-in for the SevenZipExtractor library's Entry: one file of an ArchiveFile, extracted by the 7z program.
namespace SevenZipExtractor
{
    public class Entry
    {
        private readonly ArchiveFile _archive;

        internal Entry(ArchiveFile archive, string fileName)
        {
            _archive = archive;
            FileName = fileName;
        }

        /// <summary>
        /// The file's path inside the archive.
        /// </summary>
        public string FileName { get; }

        public void Extract(Stream stream)
        {
            _archive.Extract(FileName, stream);
        }
    }
}
