using System;
using System.Collections;

namespace quake4setup01
{
    /// <summary>
    /// The whole map cycle, as WriteMapCycle serializes it into the .mc file: the maps of each
    /// game type and each game type's defaults (0 time, 1 frag, 2 capture, 3 replay).
    /// </summary>
    [Serializable]
    public class mycollection
    {
        public ArrayList dm;
        public ArrayList ctf;
        public ArrayList tdm;
        public int[] dmdef;
        public int[] tdmdef;
        public int[] ctfdef;

        public mycollection(ArrayList dm, ArrayList ctf, ArrayList tdm, int[] dmdef, int[] tdmdef, int[] ctfdef)
        {
            this.dm = dm;
            this.ctf = ctf;
            this.tdm = tdm;
            this.dmdef = dmdef;
            this.tdmdef = tdmdef;
            this.ctfdef = ctfdef;
        }
    }
}
