/*
 * Lets a stateful object hand out a copy of its state and later restore from one.
 */
namespace Org.BouncyCastle.Utilities
{
    public interface IMemoable
    {
        /// <exception cref="MemoableResetException"/>
        void Reset(IMemoable other);

        IMemoable Copy();
    }
}
