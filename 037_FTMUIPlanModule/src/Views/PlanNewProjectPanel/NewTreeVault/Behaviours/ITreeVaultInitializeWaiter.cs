/*
 * Supplies a single awaitable Task through GetWaiter.
 */
using System.Threading.Tasks;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.Behaviours
{
    public interface ITreeVaultInitializeWaiter
    {
        Task GetWaiter();
    }
}
