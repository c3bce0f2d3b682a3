// Stand-in for the SevenZipExtractor library's ArchiveFile: lists and extracts through the 7z
// program (Debian's p7zip-full) instead of loading the native 7-Zip library.
using System.Diagnostics;

namespace SevenZipExtractor
{
    /// <summary>
    /// An archive opened by its path; libraryFilePath names the native library the real one loads.
    /// </summary>
    public class ArchiveFile : IDisposable
    {
        private readonly string _archiveFilePath;
        private List<Entry> _entries;

        public ArchiveFile(string archiveFilePath, string libraryFilePath = null)
        {
            if (!File.Exists(archiveFilePath))
            {
                throw new FileNotFoundException("Archive not found", archiveFilePath);
            }

            _archiveFilePath = archiveFilePath;
        }

        /// <summary>
        /// The archive's files, read from "7z l -slt" on first use.
        /// </summary>
        public IList<Entry> Entries => _entries ??= ReadEntries();

        private List<Entry> ReadEntries()
        {
            using var output = new MemoryStream();
            Run(output, "l", "-slt", _archiveFilePath);
            var entries = new List<Entry>();
            string path = null;
            bool isFolder = false;
            bool inEntries = false;
            foreach (var line in System.Text.Encoding.UTF8.GetString(output.ToArray()).Split('\n'))
            {
                // The archive's own properties come first; its files follow the dashed line.
                var text = line.TrimEnd('\r');
                if (text == "----------")
                {
                    inEntries = true;
                }
                else if (!inEntries)
                {
                    continue;
                }
                else if (text.StartsWith("Path = ", StringComparison.Ordinal))
                {
                    AddEntry(entries, path, isFolder);
                    path = text.Substring("Path = ".Length);
                    isFolder = false;
                }
                else if (text.StartsWith("Folder = +", StringComparison.Ordinal) || text.StartsWith("Attributes = D", StringComparison.Ordinal))
                {
                    isFolder = true;
                }
            }

            AddEntry(entries, path, isFolder);
            return entries;
        }

        private void AddEntry(List<Entry> entries, string path, bool isFolder)
        {
            if (path != null && !isFolder)
            {
                entries.Add(new Entry(this, path));
            }
        }

        /// <summary>
        /// Writes one file of the archive to the stream ("7z e -so").
        /// </summary>
        internal void Extract(string fileName, Stream stream)
        {
            Run(stream, "e", "-so", _archiveFilePath, fileName);
        }

        private static void Run(Stream output, params string[] arguments)
        {
            var startInfo = new ProcessStartInfo("7z")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var argument in arguments)
            {
                startInfo.ArgumentList.Add(argument);
            }

            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            process.StandardOutput.BaseStream.CopyTo(output);
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException($"7z failed with exit code {process.ExitCode}: {error.Result}");
            }
        }

        public void Dispose()
        {
        }
    }
}
