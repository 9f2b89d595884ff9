using System;
using System.Collections;

namespace PAKLib.Example
{
  /// <summary>
  /// Packs the folder given on the command line into the archive given there, reads the archive
  /// back, prints its header and table, and retrieves each entry.
  /// </summary>
  class Program
  {
    static int Main(string[] args)
    {
      if (args.Length != 2)
      {
        Console.WriteLine("usage: mono PakExample.exe FOLDER ARCHIVE");
        return 1;
      }
      CPakFile pak = new CPakFile();
      pak.CreatePak(args[0], args[1]);

      PakHeader header;
      ArrayList table;
      pak.ReadPak(args[1], out header, out table);
      Console.Write(header.ToString());
      foreach (FileTableEntry entry in table)
      {
        byte[] data = pak.RetrieveEntry(args[1], entry);
        Console.WriteLine(entry.FileName + ": " + entry.FileSize + " bytes at offset " + entry.Offset
          + ", " + data.Length + " bytes retrieved");
      }
      return 0;
    }
  }
}
