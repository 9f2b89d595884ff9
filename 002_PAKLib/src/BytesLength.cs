/*
 * Property attribute carrying a 64-bit length, set once by the constructor and exposed read-only
 * through Length.
 */
using System;

namespace PAKLib
{
  [Serializable]
  [AttributeUsage(AttributeTargets.Property)]
  class BytesLength : System.Attribute
  {
    private Int64 pvLength;
    public Int64 Length {get { return pvLength; } }
    public BytesLength(Int64 length)
    {
      this.pvLength = length;
    }
  }
}
