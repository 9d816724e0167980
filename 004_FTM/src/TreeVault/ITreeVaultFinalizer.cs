/*
 * Declares a single parameterless Finalize step for tree vault work.
 */
namespace FTM.TreeVault
{
    internal interface ITreeVaultFinalizer
    {
        void Finalize();
    }
}
