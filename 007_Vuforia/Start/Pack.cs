using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace HRPlayer.Start
{
    public static partial class Program
    {
        // Makes an .hrpackage from a package source folder: the folder zipped, the archive comment its
        // PackageComment.json encoded as HRPackageUtils decodes it.
        public static void Pack(string folder, string file)
        {
            var comment = HRPackageUtils.EncodePackageComment(File.ReadAllText(Path.Combine(folder, "PackageComment.json")));
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var zip = new ZipOutputStream(File.Create(file)))
            {
                zip.SetComment(comment);
                foreach (var path in files)
                {
                    zip.PutNextEntry(new ZipEntry(Path.GetRelativePath(folder, path).Replace('\\', '/')));
                    using (var input = File.OpenRead(path))
                        input.CopyTo(zip);
                }
            }
        }
    }
}
