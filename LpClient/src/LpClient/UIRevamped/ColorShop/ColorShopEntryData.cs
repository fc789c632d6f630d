/*
 * Plain data holder carrying one colour set constant for a shop row.
 */
using Common.Constants;

namespace LpClient.UIRevamped.ColorShop
{
    public class ColorShopEntryData
    {
        public ColorSetConstant ColorConstant;
    }
}
