/*
 * Round-trips files and byte arrays through DeCompressor, which reports success as a bool and
 * hands back extracted paths or contents through out parameters. It also checks that an incomplete
 * archive and an entry pointing outside the target folder are refused. The edge-case archives are
 * written directly with SharpZipLib.
 */
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using ZipDeCompressor;

namespace Landeno.Tests;

public class ZipTests
{
	private static string TempDir()
	{
		var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		return dir;
	}

	[Fact]
	public void J48_CompressFilesAndDecompressToDirectory()
	{
		var source = TempDir();
		var schema = Path.Combine(source, "schema.xsd");
		var table = Path.Combine(source, "table.xml");
		File.WriteAllText(schema, "<xs:schema/>");
		// A 100000-byte file of varying values, so the round trip is checked on more than a short
		// text.
		File.WriteAllBytes(table, Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray());
		var zip = Path.Combine(source, "cache.zip");

		Assert.True(DeCompressor.CompressToFile(zip, new List<string> { schema, table }));

		var target = TempDir();
		Assert.True(DeCompressor.DecompressToDirectory(zip, target, out var files));
		// Extracted files come back in the order they were given to CompressToFile.
		Assert.Equal(new[] { "schema.xsd", "table.xml" }, files.Select(Path.GetFileName));
		Assert.Equal(File.ReadAllBytes(table), File.ReadAllBytes(Path.Combine(target, "table.xml")));
		Assert.Equal("<xs:schema/>", File.ReadAllText(Path.Combine(target, "schema.xsd")));
	}

	[Fact]
	public void J48_CompressBytesAndDecompressToBytes()
	{
		var zip = Path.Combine(TempDir(), "bytes.zip");
		var first = Enumerable.Range(0, 70000).Select(i => (byte)(i % 251)).ToArray();
		var second = new byte[] { 1, 2, 3 };

		Assert.True(DeCompressor.CompressToFile(zip, new List<byte[]> { first, second }));
		Assert.True(DeCompressor.DecompressToBytesList(zip, out var bytes));
		Assert.Equal(first, bytes[0]);
		Assert.Equal(second, bytes[1]);
	}

	[Fact]
	public void J48_BrokenArchiveAndEscapingEntryAreRefused()
	{
		var dir = TempDir();
		var broken = Path.Combine(dir, "broken.zip");
		// A seven-byte file that is not a complete archive; decompression must return false
		// instead of throwing.
		File.WriteAllBytes(broken, new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0x00, 0xFF });
		Assert.False(DeCompressor.DecompressToDirectory(broken, dir, out _));

		var escaping = Path.Combine(dir, "escaping.zip");
		using (var zip = new ZipOutputStream(File.Create(escaping)))
		{
			// An entry name with a parent-directory step. Refusing it must leave the out list
			// empty and write nothing beside the target folder.
			zip.PutNextEntry(new ZipEntry("../outside.txt"));
			zip.Write(new byte[] { 65 }, 0, 1);
		}
		var target = Path.Combine(dir, "target");
		Directory.CreateDirectory(target);
		Assert.False(DeCompressor.DecompressToDirectory(escaping, target, out var files));
		Assert.Empty(files);
		Assert.False(File.Exists(Path.Combine(dir, "outside.txt")));
	}

	[Fact]
	public void J48_DecompressAnArchiveWithAFolder()
	{
		var dir = TempDir();
		var zip = Path.Combine(dir, "folders.zip");
		using (var stream = new ZipOutputStream(File.Create(zip)))
		{
			// A directory entry comes before its file. Only the file is reported, and the folder
			// is recreated under the target.
			stream.PutNextEntry(new ZipEntry("images/"));
			stream.PutNextEntry(new ZipEntry("images/a.txt"));
			stream.Write(new byte[] { 65, 66 }, 0, 2);
		}
		var target = Path.Combine(dir, "target");
		Directory.CreateDirectory(target);

		Assert.True(DeCompressor.DecompressToDirectory(zip, target, out var files));
		Assert.Equal("a.txt", Path.GetFileName(Assert.Single(files)));
		Assert.Equal("AB", File.ReadAllText(Path.Combine(target, "images", "a.txt")));
	}
}
