// The host's part: builds the components that the host would hand in, and runs this program's jobs on them.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.SystemModulesOptionsManager;
using JetBrains.Common.UI.Shell.Standalone.TabWell;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.Remoting.Interfaces;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Timeline.Standalone.Product.ViewModel;
using JetBrains.Timeline.Standalone.Wpf.Product.Actions.Internal;
using JetBrains.Timeline.Standalone.Wpf.Product.Components;

public static class Program
{
  /// <summary>
  /// A "generate" followed by exactly one path runs the system-modules action, and a lone
  /// "documents" runs the window session on standard input; any other arguments print the usage
  /// text and return 1.
  /// </summary>
  public static int Main(string[] args)
  {
    if (args.Length == 2 && args[0] == "generate")
    {
      Generate(args[1]);
      return 0;
    }
    if (args.Length == 1 && args[0] == "documents")
    {
      Documents();
      return 0;
    }
    Console.Error.WriteLine("usage: Example.exe generate SYSTEMMODULES.XML | documents");
    return 1;
  }

  private static void Generate(string systemModulesXml)
  {
    // ComponentsDataContext finds components by type among the objects given here, so the action
    // sees exactly this options manager and the console folder dialog.
    var context = new ComponentsDataContext(new SystemModulesOptionsManager(systemModulesXml), new ConsoleCommonFileDialogs());
    var action = new GenerateSystemModulesDataAction();
    // When Update returns false, nothing is executed and the exit code is still 0.
    if (!action.Update(context, new ActionPresentation(), () => true))
      return;
    try
    {
      // An exception from Execute is reduced to its message on standard output, and Main still
      // returns 0.
      action.Execute(context, () => {});
    }
    catch (Exception e)
    {
      Console.WriteLine(e.Message);
    }
  }

  private static void Documents()
  {
    var lifetime = new LifetimeDefinition();
    var windows = new DocumentWindowManager();
    // CallingThreadThreading runs work at once on this thread while the lifetime is alive, so each
    // command's effect is in place before its status line prints.
    var manager = new TimelineDocumentWindowManager(lifetime.Lifetime, windows, new ViewModelWrapperFactory(), new CallingThreadThreading(), new ExternalStoragePool());
    string line;
    while ((line = Console.ReadLine()) != null)
    {
      // A limit of two parts keeps spaces inside titles: "open my doc" gives the command "open"
      // and the title "my doc". A bare word gives an empty title.
      var words = line.Split(new[] {' '}, 2);
      var title = words.Length == 2 ? words[1] : "";
      // With duplicate titles, the most recently opened window is found, so "close" removes the
      // newest one.
      var window = windows.Windows.LastOrDefault(w => w.Title.Value == title);
      // Both commands need a non-empty title. "open" binds a container named after the title,
      // while "page" shows content with no container.
      if ((words[0] == "open" || words[0] == "page") && title != "")
        manager.ShowContent(lt => new SnapshotBoundContent
        {
          SnapshotComponentContainer = words[0] == "open" ? ((IComponentContainer) new ComponentContainer(title + " container")).AsDataController() : null,
          Content = new ObservableCollection<object>()
        }, new Property<string>(title), new Property<string>(null));
      else if (words[0] == "close" && window != null)
        windows.Close(window);
      else
      {
        Console.WriteLine("unknown command or title: " + line);
        continue;
      }
      Console.WriteLine("active window: {0}; active snapshot container: {1}; snapshot document windows: {2}",
                        windows.ActiveWindow.Value?.Title.Value ?? "none", manager.Value?.ToString() ?? "none",
                        string.Join(", ", manager.SnapshotDocumentWindows.Select(w => w.Title.Value)));
    }
    // Ends everything registered on the lifetime that was handed to the manager.
    lifetime.Terminate();
  }
}
