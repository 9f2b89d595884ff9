using System;

namespace quake4setup01
{
    /// <summary>
    /// One map of the cycle. A limit of -1 takes the game type's default; a map that is
    /// neither DM nor TeamDm is capture the flag.
    /// </summary>
    [Serializable]
    public class Map
    {
        private string mapPath;

        public string MapPath
        {
            get { return mapPath; }
            set { mapPath = value; }
        }
        private int mapTimeLimit = -1;

        public int MapTimeLimit
        {
            get { return mapTimeLimit; }
            set { mapTimeLimit = value; }
        }
        private int mapFragLimit = -1;

        public int MapFragLimit
        {
            get { return mapFragLimit; }
            set { mapFragLimit = value; }
        }
        private int mapCaptureLimit = -1;

        public int MapCaptureLimit
        {
            get { return mapCaptureLimit; }
            set { mapCaptureLimit = value; }
        }
        private int mapReplayTimes = -1;

        public int MapReplayTimes
        {
            get { return mapReplayTimes; }
            set { mapReplayTimes = value; }
        }
        private bool dm;

        public bool DM
        {
            get { return dm; }
            set { dm = value; }
        }
        private bool teamDm;

        public bool TeamDm
        {
            get { return teamDm; }
            set { teamDm = value; }
        }
    }
}
