/*
 * Holds the header that CPakFile writes in the order Signature, Version, NumFTEntries,
 * CypherAddition, CypherValue, UniqueID, Reserved, and reads back in that same order; ToString
 * lists the values for display.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace PAKLib
{
  [Serializable]
  public class PakHeader
  {
    // member variables
    private string pvSignature;
    private string pvVersion;
    private Int64 pvNumFTEntries;
    private bool pvCypherAddition;
    private int pvCypherValue;
    private string pvUniqueID;
    private Int64 pvReserved;

    // member properties
    public string Signature { get { return pvSignature; } set { pvSignature = value; } }
    public string Version { get { return pvVersion; } set { pvVersion = value; } }
    /// <summary>
    /// Stored as 8 bytes; ReadFileTable rejects a count that is negative or cannot fit in the bytes
    /// left after the header.
    /// </summary>
    public Int64 NumFTEntries { get { return pvNumFTEntries; } set { pvNumFTEntries = value; } }
    public bool CypherAddition { get { return pvCypherAddition; } set { pvCypherAddition = value; } }
    /// <summary>
    /// Stored as 4 bytes; GenerateHFT picks it from 0 to 255.
    /// </summary>
    public int CypherValue { get { return pvCypherValue; } set { pvCypherValue = value; } }
    public string UniqueID { get { return pvUniqueID; } set { pvUniqueID = value; } }
    /// <summary>
    /// Written as 8 bytes from whatever it holds, 0 unless set.
    /// </summary>
    public Int64 Reserved { get { return pvReserved; } set { pvReserved = value; } }
    /// <summary>
    /// Lists every public property by reflection; a null string property shows as empty.
    /// </summary>
    public override string ToString()
    {
      var sb = new StringBuilder();
      PropertyInfo[] infos = this.GetType().GetProperties();
      foreach (var info in infos)
        sb.Append(info.Name + " -> " + info.GetValue(this, null) + "\r\n");
      return sb.ToString();
    }
  } // class PakHeader
} // namespace PAKLib
