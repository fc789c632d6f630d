/*
 * Builds a Guid whose first 32-bit field is the given integer and whose other fields are all zero,
 * so equal integers always give equal Guids.
 */
using System;

namespace Common.Logic
{
    public class GuidGenerator
    {
        public static Guid CreateGuidFromInt(int i)
        {
            return new Guid(i, 0, 0, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 });
        }
    }
}
