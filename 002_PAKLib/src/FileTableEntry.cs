/*
 * Describes one packed file for CPakFile: its name relative to the packed folder, its size in
 * bytes, and where its data starts in the PAK.
 */
using System;

namespace PAKLib
{
  [Serializable]
  public class FileTableEntry
  {
    //Member Variables
    private string pvFileName;
    private Int64 pvFileSize;
    private Int64 pvOffset;

    [BytesLength(30)]
    public string FileName { get { return pvFileName; } set { pvFileName = value; } }
    public Int64 FileSize { get { return pvFileSize; } set { pvFileSize = value; } }
    /// <summary>
    /// Absolute position from the PAK's start: CalcOffsets places the first entry after header and
    /// table, each next after its predecessor's FileSize bytes.
    /// </summary>
    public Int64 Offset { get { return pvOffset; } set { pvOffset = value; } }
    public FileTableEntry()
    {
      pvFileName = string.Empty;
      pvFileSize = 0;
      pvOffset = 0;
    }

  } // class FileTableEntry

  
} // namespace PAKLib
