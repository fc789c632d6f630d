/*
 * Plain data holder pairing a resource group with a gem count.
 */
using CommonData.EntityCommons;

namespace SubServerCommon.Data.ProcessData
{
    public class Expendables
    {
        public Expendables() { }

        public ResourceGroupCommon ResourceGroupCommon { get; set; }

        public int Gems { get; set; }
    }
}
