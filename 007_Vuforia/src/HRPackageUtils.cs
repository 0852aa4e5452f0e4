/*
 * Unpacks media packages, which are zip archives, on background threads and reads their embedded
 * data. Decompression picks the unpacker from the file extension and extracts every entry into a
 * folder. DecompressionCover extracts only the cover, under a name built from the package name
 * that DecodePackageComment reads out of the archive comment. MediaTypeByPath classifies a path by
 * extension. Both extractors skip any entry whose target would fall outside the output folder and
 * report back through callbacks that run on the worker thread.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using HRKit.Tools.Build;
using System;
using UniRx;
using UnityEngine;

public static class HRPackageUtils {
	const string secretCode = "PLACEHOLDER_SECRET";  // 密码

	public delegate void Complete(bool complete);

	public enum PackageType
	{
		HRPACKAGE = 0,
	}

    /// <summary>
    /// 解压文件
    /// </summary>
    public static Thread Decompression(string inFilePath, string outFilePath,Complete complete)
    {
	    Thread thread = null;
	    // For example "movie.hrpackage" gives "hrpackage", which upper-cased parses to
	    // PackageType.HRPACKAGE.
	    string packageType =  Path.GetExtension(inFilePath).Replace(".",string.Empty);
	    
	    if (!Directory.Exists(outFilePath))
	    {
		    Directory.CreateDirectory(outFilePath);
	    }

	    // Parsing happens after the output folder is created, so an unsupported or missing
	    // extension throws ArgumentException yet leaves that folder behind.
	    var type = (PackageType) Enum.Parse(typeof(PackageType), packageType.ToUpper());
		
	    switch (type)
	    {
		    case PackageType.HRPACKAGE:
			    
			    thread = new Thread(() => DecompressFileZIP(inFilePath, outFilePath, complete));
			    
			    thread.Start();
			    
			    break;
	    }

	    return thread;
    }
    
    /// <summary>
    /// 解压文件
    /// </summary>
    static void DecompressFileZIP(string archiveFilenameIn, string outFolder, Complete complete) {
	    
	    // complete(false) signals the start; complete(true) follows once every entry is written. A
	    // failure is logged and ends the thread without complete(true).
	    complete(false);
	    
	    // 解压文件
	    ZipFile zf = null;
	    
	    try {
	    
		    FileStream fs = File.OpenRead(archiveFilenameIn);
		    
		    zf = new ZipFile(fs);
		    
		    foreach(ZipEntry zipEntry in zf) {
			    
			    if (!zipEntry.IsFile) {
				    continue;           // Ignore directories
			    }
			    
			    String entryFileName = zipEntry.Name;

			    byte[] buffer = new byte[4096];   // 4K is optimum

			    Stream zipStream = zf.GetInputStream(zipEntry);

			    // Manipulate the output filename here as desired.
			    String fullZipToPath = Path.Combine(outFolder, entryFileName);
			    if (!IsInsideFolder(outFolder, fullZipToPath)) {
				    continue;           // Ignore entries outside the output folder
			    }
			    // Entry names may contain subfolders, so each file's directory is created before
			    // writing.
			    String directoryName = Path.GetDirectoryName(fullZipToPath);
			    
			    if (directoryName.Length > 0) {
				    Directory.CreateDirectory(directoryName);
			    }

			    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
			    // of the file, but does not waste memory.
			    // The "using" will close the stream even if an exception occurs.
			    using (FileStream streamWriter = File.Create(fullZipToPath)) {
				    StreamUtils.Copy(zipStream, streamWriter, buffer);
			    }
		    }
		    
		    complete(true); // 解压完成
	    }catch (Exception e) {
		    Debug.LogError("解压失败 " + e.Message);
	    }finally {
		    

		    if (zf != null) {
			    
			    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
			    zf.Close(); // Ensure we release resources
		    }
	    }
    }

    /// <summary>
    /// 解压文件封面
    /// </summary>
    public static void DecompressionCover(string packagePath,string outFolder,Action<string> coverPath)
    {
	    Thread thread = new Thread(() =>
	    {
		    ZipFile zf = null;
		    try
		    {
			    var fs = File.OpenRead(packagePath);

			    zf = new ZipFile(fs);

			    foreach (ZipEntry zipEntry in zf)
			    {
				    // Every file entry whose name contains Package_Cover is extracted and
				    // reported, so the callback may run more than once.
				    if (!zipEntry.IsFile || !zipEntry.Name.Contains("Package_Cover"))
				    {
					    continue; // Ignore directories
				    }
				    String entryFileName = zipEntry.Name;

				    byte[] buffer = new byte[4096]; // 4K is optimum

				    Stream zipStream = zf.GetInputStream(zipEntry);
				    
				    // Reopens the package to read its comment once per matching entry; with
				    // package name "demo" and entry "Package_Cover.jpg" the output is
				    // "Cover_demo.jpg", the text after the first dot serving as extension.
				    string currentName = string.Format("Cover_{0}", DecodePackageComment(packagePath).packageName);
				    
				    // Manipulate the output filename here as desired.
				    var fullZipToPath = Path.Combine(outFolder, string.Format("{0}.{1}",currentName,entryFileName.Split('.')[1]));
				    if (!IsInsideFolder(outFolder, fullZipToPath))
				    {
					    continue; // Ignore entries outside the output folder
				    }
				    var directoryName = Path.GetDirectoryName(fullZipToPath);

				    if (directoryName.Length > 0)
				    {
					    Directory.CreateDirectory(directoryName);
				    }

				    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
				    // of the file, but does not waste memory.
				    // The "using" will close the stream even if an exception occurs.
				    using (FileStream streamWriter = File.Create(fullZipToPath))
				    {
					    StreamUtils.Copy(zipStream, streamWriter, buffer);
				    }
				    
				    if(coverPath != null)
				    {
					    // The callback runs on the worker thread, not Unity's main thread.
					    coverPath(fullZipToPath);
				    }
			    }
		    }
		    catch (Exception e)
		    {
			    Debug.LogError("解压失败 " + e.Message);
		    }
		    finally
		    {
			    if (zf != null)
			    {
				    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
				    zf.Close(); // Ensure we release resources
			    }
		    }
	    });
	    thread.Start();
    }
    
    private static bool IsInsideFolder(string folder, string path)
    {
	    // An empty or null folder means the current directory.
	    string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
	    if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
	    {
		    // The trailing separator stops a sibling such as /data/out2/a.png from matching base
		    // /data/out; with folder /data/out, the entry ../x.png resolves to /data/x.png and the
		    // check returns false.
		    basePath += Path.DirectorySeparatorChar;
	    }
	    return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// 编码影片信息: the archive comment of a package made from this JSON
    /// </summary>
    public static string EncodePackageComment(string json)
    {
	    return HRAssetbundleUtils.Encode(json, secretCode, secretCode);
    }

    /// <summary>
    /// 解码影片信息
    /// </summary>
    /// <param name="packagePath"></param>
    /// <returns></returns>
    public static PackageComment DecodePackageComment(string packagePath)
    {
	    var zipFile = new ZipFile(packagePath);
	    
	    // The archive comment holds encoded JSON, which is decoded with the same key passed twice
	    // and mapped onto PackageComment.
	    var jsonStr = HRAssetbundleUtils.Decode(zipFile.ZipFileComment, secretCode, secretCode);
	    zipFile.Close();

	    return JsonUtility.FromJson<PackageComment>(jsonStr);
    }
    
    /// <summary>
    /// 通过文件路径判断媒体情况
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static MediaType MediaTypeByPath(string filePath)
    {
	    FileInfo info = new FileInfo(filePath);

	    // The comparison is case-sensitive: ".FBX" or a path with no extension falls through to
	    // Video.
	    if (info.Extension == ".hrpackage" ||
	        info.Extension == ".obj" || info.Extension == ".fbx")
	    {
		    return MediaType.Model;
	    }
	    else
	    {
		    return MediaType.Video;
	    }
    }
}
