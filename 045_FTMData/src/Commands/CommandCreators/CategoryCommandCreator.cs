using FTM.Shared.Commands;

namespace FTM.Data.Commands.Category
{
    /// <summary>
    /// A category command whose category id is known only after the category is in the list.
    /// </summary>
    public interface ICategoryCommandPostUpdate : System.IDisposable
    {
        void UpdateCommand(int? categoryId);
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Category;

    /// <summary>
    /// Opens the category commands (add, edit, remove) around a change of the category list.
    /// </summary>
    public static class CategoryCommandCreator
    {
        public static ICategoryCommandPostUpdate Create<T>(string name) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, null, false, name);
        }

        public static ICategoryCommandPostUpdate Create<T>(string name, int? categoryId) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, categoryId, false, name);
        }

        public static ICategoryCommandPostUpdate Create<T>(string newName, string oldName, int? categoryId) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, categoryId, false, newName, oldName);
        }
    }
}
