/*
 * Packs a temporary folder tree into a pak with CPakFile.CreatePak, then reads it back with
 * ReadPak, RetrieveEntries and RetrieveEntry. Each test builds its own tree and archive through
 * Pack. The tests check that the header, the table order and the file bytes survive the round
 * trip, and that a damaged count or an out-of-range entry raises InvalidDataException. The
 * assembly attribute turns off parallel runs for every test class, which keeps the
 * working-directory change in MapCycleTests from racing other tests.
 */
using System.Collections;
using System.IO;
using PAKLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  public class PakTests
  {
    // A folder with a file at the top and files in two levels of subfolders, packed into out.pak.
    private static string Pack(out string folder)
    {
      string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      folder = Path.Combine(root, "data");
      Directory.CreateDirectory(Path.Combine(folder, "a", "b"));
      File.WriteAllText(Path.Combine(folder, "top.txt"), "top file");
      File.SetAttributes(Path.Combine(folder, "top.txt"), FileAttributes.ReadOnly);
      // Includes a zero byte and bytes of 128 and above, so the test catches data being mangled as
      // text.
      File.WriteAllBytes(Path.Combine(folder, "a", "mid.bin"), new byte[] { 0, 1, 2, 255, 128 });
      File.WriteAllText(Path.Combine(folder, "a", "b", "deep.txt"), "the deepest file of all");
      string pak = Path.Combine(root, "out.pak");
      // top.txt is read-only and open for reading elsewhere: packing only reads it.
      using (new FileStream(Path.Combine(folder, "top.txt"), FileMode.Open, FileAccess.Read, FileShare.Read))
        Assert.True(new CPakFile().CreatePak(folder, pak));
      return pak;
    }

    [Fact]
    public void PackedTreeReadsBackWithEqualBytes()
    {
      string folder;
      string pak = Pack(out folder);
      CPakFile reader = new CPakFile();
      PakHeader hdr;
      ArrayList table;
      // The archive is open for reading elsewhere: reading it back only reads it.
      FileStream held = new FileStream(pak, FileMode.Open, FileAccess.Read, FileShare.Read);
      reader.ReadPak(pak, out hdr, out table);

      Assert.Equal("C#RWPACK", hdr.Signature);
      // Pack writes three files, and subfolders get no entries of their own.
      Assert.Equal(3, hdr.NumFTEntries);
      Assert.Equal(3, table.Count);
      ArrayList data = reader.RetrieveEntries(pak, table);
      string[] files = { Path.Combine(folder, "top.txt"), Path.Combine(folder, "a", "mid.bin"), Path.Combine(folder, "a", "b", "deep.txt") };
      for (int i = 0; i < files.Length; i++)
      {
        // Table order is top.txt, then a/mid.bin, then a/b/deep.txt, so the top-level file comes
        // before the deeper ones.
        FileTableEntry entry = (FileTableEntry)table[i];
        // FileName may carry a folder part, so only its ending is compared.
        Assert.EndsWith(Path.GetFileName(files[i]), entry.FileName);
        // RetrieveEntries returns the contents in table order, and RetrieveEntry must give the
        // same bytes for each single entry.
        Assert.Equal(File.ReadAllBytes(files[i]), (byte[])data[i]);
        Assert.Equal(File.ReadAllBytes(files[i]), reader.RetrieveEntry(pak, entry));
      }
      held.Close();
    }

    [Fact]
    public void HeaderToStringListsEachField()
    {
      string folder;
      PakHeader hdr;
      ArrayList table;
      new CPakFile().ReadPak(Pack(out folder), out hdr, out table);

      string text = hdr.ToString();
      // Each field is shown as "Name -> value" and ends with CRLF.
      Assert.Contains("Signature -> C#RWPACK\r\n", text);
      Assert.Contains("Version -> 1.0\r\n", text);
      Assert.Contains("NumFTEntries -> 3\r\n", text);
      // UniqueID differs from archive to archive, so it is compared against the header's own
      // value.
      Assert.Contains("UniqueID -> " + hdr.UniqueID + "\r\n", text);
      // Seven newline-ended lines mean seven fields, three of which are not checked above.
      Assert.Equal(7, text.Split('\n').Length - 1);
    }

    [Fact]
    public void DamagedTableCountIsRefused()
    {
      string folder;
      string pak = Pack(out folder);
      // NumFTEntries follows the signature (1 + 8 + 1 bytes) and the version (1 + 3 + 1 bytes).
      byte[] bytes = File.ReadAllBytes(pak);
      // Changes a single byte past the signature and version, after which the header no longer
      // matches the three-entry table.
      bytes[15 + 4] = 1;
      File.WriteAllBytes(pak, bytes);
      PakHeader hdr;
      ArrayList table;
      // ReadPak must throw rather than return a header and table.
      Assert.Throws<InvalidDataException>(() => new CPakFile().ReadPak(pak, out hdr, out table));
    }

    [Fact]
    public void EntryOutsideTheArchiveIsRefused()
    {
      string folder;
      string pak = Pack(out folder);
      FileTableEntry outside = new FileTableEntry();
      outside.FileSize = 10;
      // The entry starts 5 bytes before the end but claims 10 bytes, so it would run 5 bytes past
      // the end of the file.
      outside.Offset = new FileInfo(pak).Length - 5;
      CPakFile reader = new CPakFile();
      Assert.Throws<InvalidDataException>(() => reader.RetrieveEntry(pak, outside));
      // The batch call must refuse a bad entry just as the single call does.
      Assert.Throws<InvalidDataException>(() => reader.RetrieveEntries(pak, new ArrayList { outside }));
    }
  }
}
