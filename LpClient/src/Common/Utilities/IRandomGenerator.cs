/*
 * Random source of ints, ranged ints, bytes and doubles that can be reseeded through Initialize.
 */
namespace Common.Utilities
{
    public interface IRandomGenerator
    {
        int GetNext();
        int GetNext(int min, int max);
        void GetNextBytes(byte[] buffer);
        double GetNextDouble();
        void Initialize(int seed);
    }
}
