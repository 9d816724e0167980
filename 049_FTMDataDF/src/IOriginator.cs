/*
 * Memento contract: CreateMemento captures state as T, and SetMemento restores it.
 */
namespace FTM.Data.DF
{
#region Interface -> IOriginator<T>

  public interface IOriginator<T>
  {
    void SetMemento(T memento);
    T CreateMemento();
  }

#endregion
}
