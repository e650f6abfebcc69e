// Stand-in for the bundle server: writes each group folder of a source folder (the placeholder
// groups here, or a test's own) as one zip bundle "<group>/<group>_00" and lists them in
// version.html, a line "md5|<group>/<group>_00|size" each, ended by a newline. A .png becomes a
// sprite under assets/Graphic_Data/Sources/sprite/, any other file an asset under
// assets/BundleData/<group>/. The bytes are the same on every publish of the same files.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class BundlePublisher
{
	static readonly DateTimeOffset stamp = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

	public static void Publish(string source, string target)
	{
		StringBuilder version = new StringBuilder();
		foreach (string group in Directory.GetDirectories(source).OrderBy(d => d, StringComparer.Ordinal))
		{
			string name = Path.GetFileName(group);
			string bundle = name + "/" + name + "_00";
			Directory.CreateDirectory(Path.Combine(target, name));
			MemoryStream zipped = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(zipped, ZipArchiveMode.Create, true))
			{
				foreach (string file in Directory.GetFiles(group, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					string relative = Path.GetRelativePath(group, file).Replace('\\', '/');
					string entryName = file.EndsWith(".png") ? "assets/Graphic_Data/Sources/sprite/" + relative : "assets/BundleData/" + name + "/" + relative;
					ZipArchiveEntry entry = zip.CreateEntry(entryName);
					entry.LastWriteTime = stamp;
					using (Stream stream = entry.Open())
					{
						byte[] content = File.ReadAllBytes(file);
						stream.Write(content, 0, content.Length);
					}
				}
			}
			byte[] bytes = zipped.ToArray();
			File.WriteAllBytes(Path.Combine(target, bundle), bytes);
			version.Append(Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant() + "|" + bundle + "|" + bytes.Length + "\n");
		}
		File.WriteAllText(Path.Combine(target, "version.html"), version.ToString());
	}
}
