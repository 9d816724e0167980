/*
 * Work item controller that builds a CategoryManager over the selected media or tasks so
 * categorize views can edit their categories. It also raises a global MediaChanged event when
 * media change. Run builds the manager once from the injected data service and the CategoryType
 * state, and subclasses call NotifyMediaChanged after edits. The selection is read from work item
 * state only when the manager is built; for media it falls back to the root work item's state.
 * When nothing is selected, a single placeholder item stands in, and for tasks it carries
 * SelectedCategories.
 */
namespace FTM.UI.Common
{
  using System;
  using System.Collections.Generic;
  using Microsoft.Practices.CompositeUI;
  using Microsoft.Practices.CompositeUI.EventBroker;
  using Microsoft.Practices.CompositeUI.Services;
  using Microsoft.Practices.CompositeUI.WinForms;
  using Microsoft.Practices.SmartClient.Library;
  using FTM.Shared;
  using FTM.UI.Common.Categories;
  using TaldaTor.Shared.Interfaces;

  /// <summary>
  ///  A base Controller to be used with CategorizeMedia and CategorizeTask controls.
  /// </summary>
  public class OldCategorizeController : WorkItemController
  {
    /// <summary>
    /// Fires When changes are made to the selected Medias
    /// </summary>
    [EventPublication("MediaChanged", PublicationScope.Global)]
    public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

    /// <summary>
    /// Gets or sets the data service.
    /// </summary>
    /// <value>The data service.</value>
    [ServiceDependency]
    public IDataService DataService { get; set; }

    /// <summary>
    /// Type of categirze to run.
    /// </summary>
    /// <value>Media or Tasks</value>
    [State("CategoryType")]
    public CategoryType CategoryType { get; set; }

    /// <summary>
    /// currently selected categories for Tasks.
    /// </summary>
    /// <value>The selected categories.</value>
    [State("SelectedCategories")]
    public IList<string> SelectedCategories { get; set; }

    /// <summary>
    /// Manager responsible for storing all Categorizable Entities
    /// </summary>
    protected CategoryManager categoryManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="OldCategorizeController" /> class.
    /// </summary>
    public OldCategorizeController() { }

    /// <summary>
    /// Runs this instance.
    /// </summary>
    public override void Run()
    {
      // Calling Run again keeps the first manager, because InitializeCategoryManager builds one
      // only when none exists.
      InitializeCategoryManager();
    }

    /// <summary>
    /// Initializes the category manager.
    /// </summary>
    protected void InitializeCategoryManager()
    {
      if (this.categoryManager == null)
      {
        // DataService and CategoryType must already be injected, and the current selection is read
        // only at this point.
        this.categoryManager = new CategoryManager(this.DataService, this.BuildItemCollection(), this.CategoryType);
      }
    }

    /// <summary>
    /// Notifies the media changed.
    /// </summary>
    protected void NotifyMediaChanged()
    {
      // With no subscribers, no event is raised and no media list is built.
      if (this.MediaChanged != null)
      {
        // Needs the manager, so Run must have been called before this.
        var meArgs = new MediaEventArgs(this.categoryManager.ItemCollection.ToMediaList());
        // The flag in the tuple is always false from this controller.
        this.MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(meArgs, false)));
      }
    }

    /// <summary>
    /// Builds the item collection.
    /// </summary>
    /// <returns></returns>
    private CategoryItemCollection BuildItemCollection()
    {
      var itemCollection = new CategoryItemCollection();

      if (this.CategoryType == CategoryType.Media)
      {
        // The work item's own selection wins; the root's is used only when the local entry is
        // missing or is not an IList<IMedia>.
        var SelectedMedia = this.WorkItem.State["SelectedMedia"] as IList<IMedia>
          ?? this.WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;

        // A list whose first entry is null counts as empty and falls through to the placeholder.
        if (SelectedMedia != null && SelectedMedia.Count > 0 && SelectedMedia[0] != null)
        {
          foreach (var media in SelectedMedia)
          {
            itemCollection.AddMedia(media);
          }
        }
        else
        {
          // The placeholder gives the manager one entry even with no selection; for media it
          // carries no categories.
          var gitem = new GenericItem();
          itemCollection.AddItem(new CategoryItem(gitem));
        }
      }
      else
      {
        // Unlike media, tasks have no fallback to the root work item's state.
        var SelectedTasks = this.WorkItem.State["SelectedTasks"] as IList<ITask>;

        if (SelectedTasks != null && SelectedTasks.Count > 0 && SelectedTasks[0] != null)
        {
          foreach (var sTask in SelectedTasks)
          {
            itemCollection.AddTask(sTask);
          }
        }
        else
        {
          var gitem = new GenericItem();
          // The placeholder starts with the categories from the SelectedCategories state, which
          // may be null.
          gitem.Categories = this.SelectedCategories;
          itemCollection.AddItem(new CategoryItem(gitem));
        }
      }

      return itemCollection;
    }
  }
}
