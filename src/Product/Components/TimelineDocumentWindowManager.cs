/*
 * Opens timeline snapshot views as document windows and tracks which snapshot component container
 * belongs to the active window. ShowContent hands the document window manager a content factory,
 * which stores the snapshot container on the new window under a shared key, registers the window
 * in SnapshotDocumentWindows for the content's lifetime, and counts windows that carry a
 * container. Provider reads that key from whichever window is active, so tool windows see the
 * container of the active snapshot. Two sinks cache the latest active window and container so they
 * can be read synchronously.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.Common.UI.Shell.Standalone.TabWell;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.Remoting.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.Util.Logging;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.Timeline.Standalone.Product.Components;
using JetBrains.Timeline.Standalone.Product.ViewModel;
using JetBrains.Util;
using JetBrains.Common.UI.WPF.AttachedResources;
using JetBrains.DotTrace.ViewModel;
using JetBrains.dotTrace.Home.Presentation.Actions;
using JetBrains.Common.UI.Shell;


namespace JetBrains.Timeline.Standalone.Wpf.Product.Components
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class TimelineDocumentWindowManager : ITimelineDocumentManager, IActiveSnapshotComponentTracker, ITimelineToolWindowLayoutProvider
  {
    /// <summary>
    /// Key under which each document window stores a provider of its snapshot container; Provider
    /// reads it back from the active window.
    /// </summary>
    private static readonly Key<IDataProvider<IComponentContainer>> ourSnapshotContextProviderKey =
      new Key<IDataProvider<IComponentContainer>>("TimelineSnapshotContextDataProvider");

    private readonly IViewModelWrapperFactory myViewModelWrapperFactory;
    private readonly DocumentWindowManager myDocumentWindowManager;

    [NotNull]
    private readonly IDataController<int> myActiveSnapshotDocumentsNum = ConstructorEx.AsDataController(0);
    private readonly Lifetime myLifetime;

    private readonly IThreading myThreading;

    private readonly CollectionEvents<IFramedWindow> mySnapshotDocumentWindows;

    private readonly IDataSink<IComponentContainer> mySink;

    private readonly IDataSink<IFramedWindow> myDocumentWindowSink;


    public TimelineDocumentWindowManager(Lifetime lifetime, [NotNull] DocumentWindowManager documentWindowManager,
      [NotNull] IViewModelWrapperFactory viewModelWrapperFactory, IThreading threading, [UsedImplicitly][NotNull] IExternalStoragePool externalStoragePool)
    {
      myLifetime = lifetime;
      myThreading = threading;
      myDocumentWindowManager = documentWindowManager ?? throw new ArgumentNullException("documentWindowManager");
      myViewModelWrapperFactory = viewModelWrapperFactory ?? throw new ArgumentNullException("viewModelWrapperFactory");

      ActiveDocumentWindow = documentWindowManager.ActiveWindow.ToDataProvider();

      mySnapshotDocumentWindows = new CollectionEvents<IFramedWindow>(lifetime, "SnapshotDocumentWindows");
      // Maps the active window to its stored container provider, falling back to a null provider,
      // then flattens it so consumers get the container itself and follow window switches.
      Provider = ActiveDocumentWindow.TransformSafe(w => w.GetData(ourSnapshotContextProviderKey), DataProviders.Null<IComponentContainer>()).Flatten(true);

      // Both sinks subscribe for the manager's lifetime so LastActiveDocumentWindow and Value can
      // be read synchronously.
      myDocumentWindowSink = ActiveDocumentWindow.ToSink(lifetime);
      mySink = Provider.ToSink(lifetime);
    }


    #region ITimelineDocumentManager

    public IDataProvider<IFramedWindow> ActiveDocumentWindow { get; private set; }


    /// <summary>
    /// Returns null while the window sink is not active.
    /// </summary>
    public IFramedWindow LastActiveDocumentWindow => myDocumentWindowSink.IsActive ? myDocumentWindowSink.Value : null;

    public ICollectionEvents<IFramedWindow> SnapshotDocumentWindows => mySnapshotDocumentWindows;

    #endregion

    #region  ITimelineToolWindowLayoutProvider

    public IDataProvider<IComponentContainer> Provider { get; }


    public IComponentContainer Value => mySink.ValueOrDefault();

    #endregion

    public void ShowContent(
      Func<Lifetime, SnapshotBoundContent> getContent, IProperty<string> documentTitle, IProperty<string> path)
    {
      // The opening runs now or is queued, bound to the manager's lifetime rather than the
      // caller's.
      myThreading.ExecuteOrQueue(myLifetime, "Open snapshot view", () => 
      {
        myDocumentWindowManager.ShowContent(myLifetime,
          (lt, wnd) =>
          {
            Logger.LogMessage("Creating document content");
            var content = getContent(lt);
            // Storing the container before Activate lets Provider pick it up as soon as this
            // window becomes active.
            wnd.PutData(ourSnapshotContextProviderKey, content.SnapshotComponentContainer);
            // The window stays in SnapshotDocumentWindows only for the content lifetime lt.
            mySnapshotDocumentWindows.Add(lt, wnd, null);
            Logger.LogMessage("Activating document window");
            wnd.Activate(true);

            if (content.SnapshotComponentContainer != null)
            {
              myActiveSnapshotDocumentsNum.Value++;

              // Both the count and the stored key are undone when the content lifetime ends, so
              // the closed window no longer exposes its snapshot container.
              lt.OnTermination(
                () =>
                {
                  myActiveSnapshotDocumentsNum.Value--;
                  wnd.PutData(ourSnapshotContextProviderKey, null);
                });
            }

            // Content must implement INotifyPropertyChanged, or this cast throws; timeline global
            // shortcut actions and the default and standalone style dictionaries are attached
            // before the object is returned as the window's view model.
            var viewModelObject = ((INotifyPropertyChanged) content.Content)
              .AddActionsForMenuGroup<TimelineGlobalShortcuts>(myViewModelWrapperFactory)
              .AttachResources(TimelineResourceDictionaries.DefaultStyles)
              .AttachResources(TimelineResourceDictionaries.StandaloneDefaultStyles);

            return viewModelObject;
          }, documentTitle, path);
      });
    }
  }
}
