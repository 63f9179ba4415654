/*
 * Declares contracts, none implemented here: document windows (the active one as a provider, the
 * last active one, the snapshot windows), a component container offered both as a provider and as
 * a current value, and a provider of a loaded flag.
 */
using JetBrains.Application.Components;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;

namespace JetBrains.Timeline.Standalone.Product.Components
{
  public interface ITimelineDocumentManager
  {
    IDataProvider<IFramedWindow> ActiveDocumentWindow { get; }
    IFramedWindow LastActiveDocumentWindow { get; }
    ICollectionEvents<IFramedWindow> SnapshotDocumentWindows { get; }
  }

  public interface IActiveSnapshotComponentTracker {}

  public interface ITimelineToolWindowLayoutProvider
  {
    IDataProvider<IComponentContainer> Provider { get; }
    IComponentContainer Value { get; }
  }

  public interface IDockSiteIsLoadedContainer
  {
    IDataProvider<bool> Data { get; }
  }
}
