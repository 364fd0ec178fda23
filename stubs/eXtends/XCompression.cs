// Replacement of the utility library (eXtends): zip extraction with System.IO.Compression, one
// entry a frame on the XCoroutine runner, reporting each entry and the progress.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;

public static class XCompression
{
	/// <summary>The callback gets each entry extracted (its path inside the archive) and the share done, 1 at the end.</summary>
	public static void Decompress(string archivePath, string folder, bool overwrite, Action<string, float> callback)
	{
		XCoroutine.Call(Extract(XPath.Native(archivePath), XPath.Native(folder), overwrite, callback));
	}

	static IEnumerator Extract(string archivePath, string folder, bool overwrite, Action<string, float> callback)
	{
		using (ZipArchive zip = ZipFile.OpenRead(archivePath))
		{
			string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
			int count = zip.Entries.Count;
			if (count == 0) callback(string.Empty, 1f);
			for (int i = 0; i < count; i++)
			{
				ZipArchiveEntry entry = zip.Entries[i];
				string name = XPath.Native(entry.FullName);
				string target = Path.GetFullPath(Path.Combine(root, name));
				// An entry whose path leaves the folder is not written.
				if (target.StartsWith(root))
				{
					if (name.EndsWith(Path.DirectorySeparatorChar.ToString())) Directory.CreateDirectory(target);
					else
					{
						Directory.CreateDirectory(Path.GetDirectoryName(target));
						entry.ExtractToFile(target, overwrite);
					}
				}
				callback(entry.FullName, (float)(i + 1) / count);
				yield return null;
			}
		}
	}
}
