namespace Common.Localization
{
    /// <summary>
    /// Names of the unit properties listed in the info and upgrade windows, and the words for each
    /// speed and range class.
    /// </summary>
    public class GenericUnitLocalization
    {
        public string Damage { get; set; }
        public string Heal { get; set; }
        public string Health { get; set; }
        public string MoveSpeed { get; set; }
        public string Range { get; set; }
        public string UnitSize { get; set; }

        /// <summary>
        /// One word for each speed class, slowest first, indexed like the move speed marks.
        /// </summary>
        public string[] SpeedValues { get; set; }

        /// <summary>
        /// One word for each range class, shortest first, indexed like the range marks.
        /// </summary>
        public string[] RangeValues { get; set; }

        public string GetSpeedValue(int index)
        {
            return GetValue(SpeedValues, index);
        }

        public string GetRangeValue(int index)
        {
            return GetValue(RangeValues, index);
        }

        /// <summary>
        /// Indexes outside the array take the nearest end; no values give an empty string.
        /// </summary>
        private static string GetValue(string[] values, int index)
        {
            if (values == null || values.Length == 0)
            {
                return string.Empty;
            }

            if (index < 0)
            {
                index = 0;
            }
            else if (index >= values.Length)
            {
                index = values.Length - 1;
            }

            return values[index];
        }
    }
}
