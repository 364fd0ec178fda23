// Replacement of the utility library (eXtends): files, folders and paths, done with System.IO.
// The callers (the Windows installer above all) build paths with '\'; on a system whose separator
// is '/', each path is first turned into this system's form.
using System.IO;

public static class XFile
{
	public static bool Exists(string path) { return File.Exists(XPath.Native(path)); }
	public static void Delete(string path) { File.Delete(XPath.Native(path)); }
	public static void Copy(string source, string destination, bool overwrite) { File.Copy(XPath.Native(source), XPath.Native(destination), overwrite); }
	public static string ReadAllText(string path) { return File.ReadAllText(XPath.Native(path)); }
	public static byte[] ReadAllBytes(string path) { return File.ReadAllBytes(XPath.Native(path)); }
	public static void WriteAllText(string path, string text) { File.WriteAllText(XPath.Native(path), text); }
}

public static class XDirectory
{
	/// <summary>The process's working folder.</summary>
	public static string current { get { return Directory.GetCurrentDirectory(); } }

	public static bool Exists(string path) { return Directory.Exists(XPath.Native(path)); }
	public static void Create(string path) { Directory.CreateDirectory(XPath.Native(path)); }
	public static void Delete(string path, bool recursive) { Directory.Delete(XPath.Native(path), recursive); }
	/// <summary>The files of the folder, each as the folder path joined with its name.</summary>
	public static string[] GetFiles(string path) { return Directory.GetFiles(XPath.Native(path)); }
	/// <summary>The parent folder; null at a root.</summary>
	public static DirectoryInfo GetParent(string path) { return Directory.GetParent(XPath.Native(path)); }
}

public static class XPath
{
	public static string GetFileName(string path) { return Path.GetFileName(Native(path)); }
	/// <summary>The folder part of the path.</summary>
	public static string GetDirectory(string path) { return Path.GetDirectoryName(Native(path)); }
	/// <summary>The root with its separator, in the callers' form: "C:\" on Windows, "\" here.</summary>
	public static string GetRoot(string path) { return Path.GetPathRoot(Native(path)).Replace(Path.DirectorySeparatorChar, '\\'); }
	public static string Combine(string first, string second) { return Path.Combine(Native(first), Native(second)); }

	internal static string Native(string path)
	{
		if (path == null || Path.DirectorySeparatorChar == '\\') return path;
		return path.Replace('\\', Path.DirectorySeparatorChar);
	}
}
