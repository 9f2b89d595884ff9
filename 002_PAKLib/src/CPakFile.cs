using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;

namespace PAKLib
{
  /// <summary>
  /// Builds an archive from a folder tree and reads archives back; layout is header, then file
  /// table, then each file's bytes in table order.
  /// </summary>
  [Serializable]
  public class CPakFile
  {
    // Member Variables
    private string pvFolderPath;
    private string pvPakName;
    private PakHeader pvHeader;
    private ArrayList pvFileTable;

    //Constructor
    public CPakFile()
    {
      this.pvFolderPath = string.Empty;
      this.pvPakName = string.Empty;
      this.pvHeader = new PakHeader();
      this.pvFileTable = new ArrayList();
    }

    /// <summary>
    /// Calculates the new offset by adding the old offset + the size of the file
    /// </summary>
    /// <param name="Offset"></param>
    /// <param name="Entry"></param>
    /// <returns>New Offset</returns>
    private Int64 CalcOffset(Int64 Offset, FileTableEntry Entry)
    {
      return Offset + Entry.FileSize;
    }

    /// <summary>
    /// This function performs the initial calculation to set the
    /// starting offset to make sure everything fits nicley in the PAK
    /// file.
    /// </summary>
    /// <returns>Start Offset</returns>
    private Int64 CalcStartOffset()
    {
      // Must match the bytes the writer emits, or every stored offset is shifted. Each string
      // costs its length plus one length byte and one terminator.
      Int64 offset = 0;
      // Account for length of Signature
      offset += pvHeader.Signature.Length + 2; // Length of string, plus 2 bytes for length identification, and terminator

      // Account for CypherAddition and CypherValue
      offset += 9;

      // Account for version
      offset += pvHeader.Version.Length + 2; // Length of string, plus 2 bytes for length identification, and terminator

      // Account for UniqueID
      offset += pvHeader.UniqueID.Length + 2; // Length of string, plus 2 bytes for length identification, and terminator

      // Account for reserved and NumberFileTable Entries
      offset += 12;

      // Account for FileTable var sizes
      foreach (FileTableEntry fte in pvFileTable)
      {
        // Account for length of file name length(probably all the same)
        offset += fte.FileName.Length + 2; // Length of string, plus 2 bytes for length identification, and terminator

        // Account for length of variables
        offset += 8; // FileSize
        offset += 8; // Offset
      }
      return offset;
    }

    /// <summary>
    /// Creates a new filetable with generated variables from the path specified
    /// </summary>
    /// <param name="info"></param>
    /// <param name="dirname"></param>
    /// <returns></returns>
    private void NewFTEntry(DirectoryInfo info, string dirname)
    {
      // Get all of the files                    
      FileInfo[] files = info.GetFiles();
      FileTableEntry fte;

      foreach (FileInfo file in files)
      {
        fte = new FileTableEntry();
        fte.FileName = dirname + file.Name;
        fte.FileSize = file.Length;
        pvFileTable.Add(fte);
      }

      // Lets check subdirectories - recursion!
      DirectoryInfo[] infos;
      // GetDirectories never returns null, so this test always passes.
      if (info.GetDirectories() != null)
      {
        infos = info.GetDirectories();
        foreach (DirectoryInfo dir in infos)
          NewFTEntry(dir, dirname + dir.Name + "\\");
      }
    }


    /// <summary>
    /// Generates the header and the file table entries as they need to be
    /// </summary>
    /// <returns></returns>
    private bool GenerateHFT()
    {
      // Seeded from the millisecond only, so only 1000 distinct sequences exist.
      Random rnd = new Random(DateTime.Now.Millisecond);
      pvHeader.Signature = "C#RWPACK";
      pvHeader.Version = "1.0";
      // The cypher settings are only recorded in the header; nothing shown applies them to the
      // stored data.
      pvHeader.CypherAddition = rnd.Next() % 2 == 1;
      pvHeader.CypherValue = rnd.Next() % 256;
      pvHeader.UniqueID = Guid.NewGuid().ToString();
      DirectoryInfo info = new DirectoryInfo(pvFolderPath);
      // The table is emptied first, so calling CreatePak again on one instance lists each file once.
      pvFileTable.Clear();
      NewFTEntry(info, string.Empty);
      pvHeader.NumFTEntries = pvFileTable.Count;
      return true;
    }

    /// <summary>
    /// Calculates the offsets for the file table entries
    /// </summary>
    private void CalcOffsets()
    {
      // Offsets follow table order: with a start of 100 and sizes 10 and 5, entries sit at 100 and
      // 110.
      Int64 Offset = CalcStartOffset();
      foreach (FileTableEntry fte in pvFileTable)
      {
        fte.Offset = Offset;
        Offset = CalcOffset(Offset, fte);
      }
    }

    #region Writing Functions
    /// <summary>
    /// Writes a string to the fileStream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="str">String to write</param>
    private void WriteString(ref FileStream fs, string str)
    {
      // Get the string as an array of bytes
      byte[] buff = System.Text.Encoding.ASCII.GetBytes(str);

      // Write the length of the string
      fs.WriteByte((byte)buff.Length);

      // Write an array of bytes to fs
      fs.Write(buff, 0, buff.Length);

      // Terminate string
      fs.WriteByte(0x00);
    }

    /// <summary>
    /// Writes a float to the fileStream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="fv">Float to write</param>
    private void WriteFloat(ref FileStream fs, float fv)
    {
      // Get the float as an array of bytes
      byte[] buff = BitConverter.GetBytes(fv);

      // Write an array of bytes to fs
      fs.Write(buff, 0, buff.Length);

    }


    /// <summary>
    /// Writes an Int64 to the fileStream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="fv">INT64 to write</param>
    private void WriteLong(ref FileStream fs, Int64 fv)
    {
      // Get the int as an array of bytes
      byte[] buff = BitConverter.GetBytes(fv);

      // Write an array of bytes to fs
      fs.Write(buff, 0, buff.Length);

    }

    /// <summary>
    /// Writes an INT to the fileStream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="fv">INT to write</param>
    private void WriteLong(ref FileStream fs, int fv)
    {
      // Get the int as an array of bytes
      byte[] buff = BitConverter.GetBytes(fv);

      // Write an array of bytes to fs
      fs.Write(buff, 0, buff.Length);

    }

    /// <summary>
    /// Writes a bool to the fileStream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="fv">bool to write</param>
    private void WriteBool(ref FileStream fs, bool fv)
    {
      // A bool becomes a single byte.
      byte[] buff = BitConverter.GetBytes(fv);
      fs.Write(buff, 0, buff.Length);
    }

    /// <summary>
    /// Writes the Header to the filestream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    private void WriteHeader(ref FileStream fs)
    {
      // Field order here defines the file format; ReadHeader must read in exactly the same order.
      WriteString(ref fs, pvHeader.Signature);
      WriteString(ref fs, pvHeader.Version);
      // NumFTEntries is written as eight bytes.
      WriteLong(ref fs, pvHeader.NumFTEntries);
      WriteBool(ref fs, pvHeader.CypherAddition);
      // Uses the int overload, so CypherValue takes four bytes.
      WriteLong(ref fs, pvHeader.CypherValue);
      WriteString(ref fs, pvHeader.UniqueID);
      WriteLong(ref fs, pvHeader.Reserved);
    }

    /// <summary>
    /// Writes a FileTable entry to the filestream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="ft">FileTableEntry to write</param>
    private void WriteFTEntry(ref FileStream fs, FileTableEntry ft)
    {
      WriteString(ref fs, ft.FileName);
      WriteLong(ref fs, ft.FileSize);
      WriteLong(ref fs, ft.Offset);
    }

    /// <summary>
    /// Writes a FTE data entry to the filestream provided
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    /// <param name="ft">FileTableEntry to write</param>
    private void WriteFTEntryData(ref FileStream fs, FileTableEntry ft)
    {      
      // Names in subfolders are relative, such as a\b.txt. The file is opened for reading only,
      // so read-only files can be packed, and closed even if reading it throws.
      FileStream fsr = new FileStream(pvFolderPath + "\\" + ft.FileName, FileMode.Open, FileAccess.Read);
      Byte[] buff;
      try
      {
        buff = new byte[fsr.Length];
        // A single Read may return fewer bytes than asked; the return value is not checked.
        fsr.Read(buff, 0, buff.Length);
      }
      finally
      {
        fsr.Close();
      }
      fsr = null;
      fs.Write(buff, 0, buff.Length);
    }

    /// <summary>
    /// Writes the entire FileTable to the filestream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    private void WriteFT(ref FileStream fs)
    {
      // The table must be fully written before any data so the data lands at the computed offsets.
      foreach (FileTableEntry fte in pvFileTable)
      {
        WriteFTEntry(ref fs, fte);
      }
    }

    /// <summary>
    /// Writes all of the FileTable entries data to the filestream
    /// </summary>
    /// <param name="fs">FileStream to use to write to</param>
    private void WriteFTEntries(ref FileStream fs)
    {
      foreach (FileTableEntry fte in pvFileTable)
      {
        WriteFTEntryData(ref fs, fte);
      }
    }
    #endregion

    #region Reading Functions
    /// <summary>
    /// Reads a string from the current filestream position
    /// </summary>
    /// <param name="fs">FileStream to read from</param>
    private string ReadString(ref FileStream fs)
    {
      //Read string length
      byte length = (byte)fs.ReadByte();
      
      // Initialize buffer for the length of the string
      byte[] buff = new byte[length];

      // Read from the filestream into the buffer
      fs.Read(buff, 0, buff.Length);

      //Read terminator
      fs.ReadByte();

      //Return encoded string
      return System.Text.Encoding.ASCII.GetString(buff);
    }

    private Int64 ReadLong(ref FileStream fs)
    {
      // Initalize buff with INT64 length
      byte[] buff = new byte[sizeof(Int64)];

      // Read the bytes into the buffer
      fs.Read(buff, 0, sizeof(Int64));

      // Return an Int64
      return BitConverter.ToInt64(buff, 0);
    }

    private int ReadInt(ref FileStream fs)
    {
      byte[] buff = new byte[sizeof(int)];
      fs.Read(buff, 0, sizeof(int));
      return BitConverter.ToInt32(buff, 0);
    }

    private bool ReadBool(ref FileStream fs)
    {
      byte[] buff = new byte[sizeof(bool)];
      fs.Read(buff, 0, sizeof(bool));
      return BitConverter.ToBoolean(buff, 0);
    }
    
    private void ReadHeader(ref FileStream fs, ref PakHeader hdr)
    {
      hdr.Signature = ReadString(ref fs);
      hdr.Version = ReadString(ref fs);
      hdr.NumFTEntries = ReadLong(ref fs);
      hdr.CypherAddition = ReadBool(ref fs);
      hdr.CypherValue = ReadInt(ref fs);
      hdr.UniqueID = ReadString(ref fs);
      hdr.Reserved = ReadLong(ref fs);
    }

    private void ReadFileTable(Int64 count, ref FileStream fs, ref ArrayList ftd)
    {
      // Each entry takes at least a length byte, a terminator, FileSize and Offset
      const Int64 minEntrySize = 2 + 8 + 8;
      // Rejects negative or impossible counts before looping, so a damaged header cannot drive a
      // huge read loop; each entry needs at least 18 bytes.
      if (count < 0 || count > (fs.Length - fs.Position) / minEntrySize)
        throw new InvalidDataException("The number of file table entries does not fit in the PAK file.");

      for (Int64 i = 0; i < count; i++)
      {
        FileTableEntry ft = new FileTableEntry();
        ft.FileName = ReadString(ref fs);
        ft.FileSize = ReadLong(ref fs);
        ft.Offset = ReadLong(ref fs);
        ftd.Add(ft);
      }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Checks the entry lies inside the file; comparing Offset with Length minus FileSize avoids
    /// overflow from Offset plus FileSize.
    /// </summary>
    private static bool EntryFits(FileStream fs, FileTableEntry entry)
    {
      return entry.FileSize >= 0 && entry.Offset >= 0 && entry.Offset <= fs.Length - entry.FileSize;
    }

    public byte[] RetrieveEntry(string Path, FileTableEntry entry)
    {
      FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read);
      // Checked before allocating, so a bogus FileSize cannot request an oversized buffer.
      if (!EntryFits(fs, entry))
      {
        fs.Close();
        throw new InvalidDataException("The file table entry lies outside the PAK file.");
      }
      byte[] buff = new byte[entry.FileSize];
      fs.Seek(entry.Offset, SeekOrigin.Begin);
      fs.Read(buff, 0, buff.Length);
      fs.Close();
      fs = null;
      return buff;
    }

    public ArrayList RetrieveEntries(string Path, ArrayList entrylist)
    {
      ArrayList retVal = new ArrayList();
      FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read);
      
      // One stream serves every entry; results come back as byte arrays in input order. An entry
      // that fails the check closes the stream and throws, returning nothing.
      foreach (FileTableEntry entry in entrylist)
      {
        if (!EntryFits(fs, entry))
        {
          fs.Close();
          throw new InvalidDataException("The file table entry lies outside the PAK file.");
        }
        byte[] buff = new byte[entry.FileSize];
        fs.Seek(entry.Offset, SeekOrigin.Begin);
        fs.Read(buff, 0, buff.Length);
        retVal.Add(buff);
      }
      fs.Close();
      fs = null;

      return retVal;
    }

    public void ReadPak(string Path, out PakHeader hdr, out ArrayList ftd)
    {
      hdr = new PakHeader();
      ftd = new ArrayList();

      // The stream is closed even if reading the header or table throws.
      FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read);
      try
      {
        ReadHeader(ref fs, ref hdr);
        ReadFileTable(hdr.NumFTEntries, ref fs, ref ftd);
      }
      finally
      {
        fs.Close();
      }
      fs = null;
      
    }

    public bool CreatePak(string Path, string Output)
    {
      pvFolderPath = Path;
      pvPakName = Output;
      // GenerateHFT always returns true, so the false branch is never taken.
      if (GenerateHFT())
      {
        //Setup offsets for seeking later
        CalcOffsets();
        
        // Create overwrites any existing output file; the stream is closed even if a write throws.
        FileStream fs = new FileStream(Output, FileMode.Create);
        try
        {
          WriteHeader(ref fs);

          WriteFT(ref fs);

          WriteFTEntries(ref fs);

          fs.Flush();
        }
        finally
        {
          fs.Close();
        }
        fs = null;
        return true;
     
      }
      else
      {
        return false;
      }
    }
    #endregion
  } // class CPakFile
} // namespace PAKLib
