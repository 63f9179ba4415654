// Stand-ins for the host platform's threading, document windows, main window, view model wrappers,
// resource dictionaries and top-level controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.Lifetimes;
using JetBrains.UI.CrossFramework;
using JetBrains.Util;

namespace JetBrains.Util
{
  public class Key<T>
  {
    public Key(string name) {}
  }
}

namespace JetBrains.Application.Threading
{
  public interface IThreading
  {
    void ExecuteOrQueue(Lifetime lifetime, string name, Action action);
  }

  public class CallingThreadThreading : IThreading
  {
    /// <summary>
    /// Runs the action at once on the calling thread, or drops it when the lifetime has ended;
    /// nothing is ever queued.
    /// </summary>
    public void ExecuteOrQueue(Lifetime lifetime, string name, Action action)
    {
      if (lifetime.IsAlive) action();
    }
  }
}

namespace JetBrains.Application.UI.WindowManagement
{
  public interface IFramedWindow
  {
    IProperty<string> Title { get; }
    object Content { get; }
    T GetData<T>(Key<T> key);
    void PutData<T>(Key<T> key, T value);
    void Activate(bool focus);
  }
}

namespace JetBrains.Common.UI.Shell.Standalone.TabWell
{
  public class DocumentWindowManager
  {
    private readonly List<FramedWindow> myWindows = new List<FramedWindow>();

    public IProperty<IFramedWindow> ActiveWindow { get; } = new Property<IFramedWindow>(null);
    public IEnumerable<IFramedWindow> Windows => myWindows;

    public void ShowContent(Lifetime lifetime, Func<Lifetime, IFramedWindow, object> create, IProperty<string> title, IProperty<string> path)
    {
      var window = new FramedWindow(this, new LifetimeDefinition(lifetime), title);
      myWindows.Add(window);
      window.Content = create(window.Definition.Lifetime, window);
    }

    public void Close(IFramedWindow window)
    {
      myWindows.Remove((FramedWindow) window);
      ((FramedWindow) window).Definition.Terminate();
      ActiveWindow.Value = myWindows.LastOrDefault();
    }

    private class FramedWindow : IFramedWindow
    {
      private readonly Dictionary<object, object> myData = new Dictionary<object, object>();
      private readonly DocumentWindowManager myManager;

      public FramedWindow(DocumentWindowManager manager, LifetimeDefinition definition, IProperty<string> title)
      {
        myManager = manager;
        Definition = definition;
        Title = title;
      }

      public LifetimeDefinition Definition { get; }
      public IProperty<string> Title { get; }
      public object Content { get; set; }
      public T GetData<T>(Key<T> key) => myData.TryGetValue(key, out var value) ? (T) value : default(T);
      public void PutData<T>(Key<T> key, T value) => myData[key] = value;
      public void Activate(bool focus) => myManager.ActiveWindow.Value = this;
    }
  }
}

namespace JetBrains.Standalone.TabWell.StdApplicationUI.MainWindow
{
  public interface ITabWellMainWindow
  {
    IProperty<ContentPresenter> ContentPresenter { get; }
  }
}

namespace JetBrains.Common.UI.WPF
{
  public static class IsLoadedEx
  {
    public static IDataProvider<bool> CreateIsLoadedProvider(this FrameworkElement element) => new DataProvider<bool>((lifetime, sink) =>
    {
      RoutedEventHandler handler = (sender, args) => sink(element.IsLoaded);
      element.Loaded += handler;
      element.Unloaded += handler;
      lifetime.OnTermination(() =>
      {
        element.Loaded -= handler;
        element.Unloaded -= handler;
      });
      sink(element.IsLoaded);
    });
  }
}

namespace JetBrains.Common.Util.Shell.Remoting.Interfaces
{
  public interface IExternalStoragePool {}
  public class ExternalStoragePool : IExternalStoragePool {}
}

namespace JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces
{
  public class ViewModelWrapper
  {
    public ViewModelWrapper(INotifyPropertyChanged viewModel, Type menuGroup)
    {
      ViewModel = viewModel;
      MenuGroup = menuGroup;
    }

    public INotifyPropertyChanged ViewModel { get; }
    public Type MenuGroup { get; }
    public List<string> Resources { get; } = new List<string>();
  }
}

namespace JetBrains.Common.ViewModels.Wrappers
{
  public interface IViewModelWrapperFactory
  {
    ViewModelWrapper Wrap(INotifyPropertyChanged viewModel, Type menuGroup);
  }

  public class ViewModelWrapperFactory : IViewModelWrapperFactory
  {
    public ViewModelWrapper Wrap(INotifyPropertyChanged viewModel, Type menuGroup) => new ViewModelWrapper(viewModel, menuGroup);
  }

  public static class ViewModelWrapperEx
  {
    public static ViewModelWrapper AddActionsForMenuGroup<TMenuGroup>(this INotifyPropertyChanged viewModel, IViewModelWrapperFactory factory) =>
      factory.Wrap(viewModel, typeof(TMenuGroup));
  }
}

namespace JetBrains.Common.UI.WPF.AttachedResources
{
  public static class AttachedResourcesEx
  {
    public static ViewModelWrapper AttachResources(this ViewModelWrapper wrapper, string dictionary)
    {
      wrapper.Resources.Add(dictionary);
      return wrapper;
    }
  }
}

namespace JetBrains.DotTrace.ViewModel
{
  public static class TimelineResourceDictionaries
  {
    public const string DefaultStyles = "DefaultStyles";
    public const string StandaloneDefaultStyles = "StandaloneDefaultStyles";
  }
}

namespace JetBrains.dotTrace.Home.Presentation.Actions
{
  public class TimelineGlobalShortcuts {}
}

namespace JetBrains.Application.UI.UIAutomation
{
  public interface IAutomation {}
}

namespace JetBrains.UI.CrossFramework
{
  public class EitherControl
  {
    public EitherControl(FrameworkElement element) => Element = element;
    public FrameworkElement Element { get; }
  }
}

namespace JetBrains.UI.DataContext
{
  public static class EitherControlEx
  {
    public static FrameworkElement AsFrameworkElement(this EitherControl control) => control.Element;
  }
}

namespace JetBrains.Common.UI.WPF.UIInteractive
{
  public class EitherControlAutomation : Application.UI.UIAutomation.IAutomation
  {
    private readonly FrameworkElement myElement;
    private EitherControlAutomation(FrameworkElement element) => myElement = element;
    public static EitherControlAutomation FromEitherControl(FrameworkElement element) => new EitherControlAutomation(element);
  }
}

namespace JetBrains.Common.UI.Shell
{
  public interface ITopControlResourceProvider
  {
    ResourceDictionary Resources { get; }
  }

  public static class ResourceProviderUtil
  {
    public static void CreateAndSealResources(ResourceDictionary resources, ILogger logger)
    {
      ((IComponentConnector) resources).InitializeComponent();
      foreach (var value in resources.Values)
      {
        if (value is Freezable freezable && freezable.CanFreeze) freezable.Freeze();
        (value as Style)?.Seal();
        (value as FrameworkTemplate)?.Seal();
      }
    }
  }

  public class TopLevelControlFactory
  {
    public EitherControl CreateControl(Lifetime lifetime, object viewModel) => new EitherControl(new ContentControl {Content = viewModel});
  }
}
