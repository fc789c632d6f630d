/*
 * Callback contract for being told that a dex load has finished.
 */
namespace Helpshift
{
    public interface IDexLoaderListener
    {
        void onDexLoaded();
    }

}
