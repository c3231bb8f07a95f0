namespace EvviRex.ObjectModel3D
{
    public enum Season
    {
        Spring,
        Summer,
        Fall,
        Winter,
        HardWinter
    }

    /// <summary>
    /// For each season: whether it is used and the days of the year (1 to 365) it starts and ends.
    /// </summary>
    public class SeasonSettings
    {
        /// <summary>
        /// Indexed by (int)Season, so each array holds one slot per enum member; a new Season needs
        /// all three arrays lengthened.
        /// </summary>
        private bool[] mActive = new bool[5];
        /// <summary>
        /// By default every season is inactive and spans the whole year, day 1 to 365.
        /// </summary>
        private int[] mStartDay = new int[] { 1, 1, 1, 1, 1 };
        private int[] mEndDay = new int[] { 365, 365, 365, 365, 365 };

        public SeasonSettings Clone()
        {
            SeasonSettings clone = new SeasonSettings();
            // Copies the element values into the clone's own arrays, so editing the clone leaves
            // this instance unchanged.
            mActive.CopyTo(clone.mActive, 0);
            mStartDay.CopyTo(clone.mStartDay, 0);
            mEndDay.CopyTo(clone.mEndDay, 0);
            return clone;
        }

        public bool IsActive(Season season)
        {
            return mActive[(int)season];
        }

        public void SetActive(Season season, bool active)
        {
            mActive[(int)season] = active;
        }

        public int StartDay(Season season)
        {
            return mStartDay[(int)season];
        }

        public void SetStartDay(Season season, int day)
        {
            mStartDay[(int)season] = day;
        }

        public int EndDay(Season season)
        {
            return mEndDay[(int)season];
        }

        public void SetEndDay(Season season, int day)
        {
            mEndDay[(int)season] = day;
        }
    }
}
