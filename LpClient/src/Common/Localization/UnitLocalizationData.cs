using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Name and info texts of one unit type.
    /// </summary>
    public class UnitLocalizationData
    {
        public UnitType Type { get; set; }
        public string Name { get; set; }
        public string InfoSubHeader { get; set; }
        public string InfoDescription { get; set; }
    }
}
