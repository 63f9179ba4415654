/*
 * Tests that TimelineDocumentWindowManager, built over a real DocumentWindowManager with
 * calling-thread threading, reports the component container of the active snapshot window as Value
 * and tracks the document windows it has opened. The Open helper calls ShowContent and then reads
 * the window manager's active window, so every test relies on a newly shown window becoming active
 * at once. Ending the lifetime stops both opening and tracking.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.Common.UI.Shell.Standalone.TabWell;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.Remoting.Interfaces;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.ViewModel;
using JetBrains.dotTrace.Home.Presentation.Actions;
using JetBrains.Lifetimes;
using JetBrains.Timeline.Standalone.Product.ViewModel;
using JetBrains.Timeline.Standalone.Wpf.Product.Components;
using Xunit;

public class TimelineDocumentWindowManagerTests
{
  private readonly LifetimeDefinition myLifetime = new LifetimeDefinition();
  private readonly DocumentWindowManager myWindows = new DocumentWindowManager();
  private readonly TimelineDocumentWindowManager myManager;

  /// <summary>
  /// xUnit builds a new instance for each test, so each test starts with its own lifetime, window
  /// manager and no windows.
  /// </summary>
  public TimelineDocumentWindowManagerTests() =>
    myManager = new TimelineDocumentWindowManager(myLifetime.Lifetime, myWindows, new ViewModelWrapperFactory(), new CallingThreadThreading(), new ExternalStoragePool());

  private IFramedWindow Open(string title, IComponentContainer container, object viewModel = null)
  {
    myManager.ShowContent(lt => new SnapshotBoundContent
    {
      SnapshotComponentContainer = container?.AsDataController(),
      Content = viewModel ?? new ObservableCollection<object>()
    }, new Property<string>(title), new Property<string>(null));
    // This works only because the new window is active by the time ShowContent returns.
    return myWindows.ActiveWindow.Value;
  }

  [Fact]
  public void TracksTheActiveSnapshotContainerAndTheDocumentWindows()
  {
    var (first, second) = (new ComponentContainer("first"), new ComponentContainer("second"));
    var viewModel = new ObservableCollection<object>();
    var page = Open("page", null);
    var firstWindow = Open("first", first);
    Assert.Same(first, myManager.Value);
    var secondWindow = Open("second", second, viewModel);
    Assert.Same(second, myManager.Value);
    Assert.Same(secondWindow, myManager.LastActiveDocumentWindow);
    Assert.Equal(new[] {page, firstWindow, secondWindow}, myManager.SnapshotDocumentWindows);

    var content = (ViewModelWrapper) secondWindow.Content;
    Assert.Same(viewModel, content.ViewModel);
    Assert.Equal(typeof(TimelineGlobalShortcuts), content.MenuGroup);
    Assert.Equal(new[] {TimelineResourceDictionaries.DefaultStyles, TimelineResourceDictionaries.StandaloneDefaultStyles}, content.Resources);

    firstWindow.Activate(true);
    Assert.Same(first, myManager.Value);
    secondWindow.Activate(true);
    // Closing the active second window moves activation back to the first, and Value follows that
    // activation.
    myWindows.Close(secondWindow);
    Assert.Same(firstWindow, myWindows.ActiveWindow.Value);
    Assert.Same(first, myManager.Value);
    Assert.Equal(new[] {page, firstWindow}, myManager.SnapshotDocumentWindows);
  }

  [Fact]
  public void GivesNoContainerForAPageAndOpensNothingAfterTheLifetimeEnded()
  {
    Open("first", new ComponentContainer("first"));
    Open("page", null);
    // The page is now active and has no container, so Value becomes null rather than keeping the
    // first container.
    Assert.Null(myManager.Value);

    myLifetime.Terminate();
    // If this factory ran, it would throw. The count of two on the next line shows that no window
    // was added.
    myManager.ShowContent(lt => throw new System.InvalidOperationException(), new Property<string>("late"), null);
    Assert.Equal(2, myWindows.Windows.Count());
    // The window manager still holds both windows, but the manager reports none once its lifetime
    // has ended.
    Assert.Empty(myManager.SnapshotDocumentWindows);
  }
}
