// Stand-ins for the host platform's action system: declarations that its registries read, the data
// context that it hands to an action, and the platform actions and resources that this program names.
using System;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;

namespace JetBrains.Application.DataContext
{
  public interface IDataContext
  {
    T TryGetComponent<T>() where T : class;
  }

  public class ComponentsDataContext : IDataContext
  {
    private readonly object[] myComponents;
    public ComponentsDataContext(params object[] components) => myComponents = components;
    public T TryGetComponent<T>() where T : class => myComponents.OfType<T>().FirstOrDefault();
  }
}

namespace JetBrains.Application.UI.Actions
{
  public class ActionPresentation {}
  public delegate bool DelegateUpdate();
  public delegate void DelegateExecute();
}

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public class ActionAttribute : Attribute
  {
    /// <summary>
    /// The constructors drop their arguments, whereas the platform's attribute keeps the text or
    /// resource it is given.
    /// </summary>
    public ActionAttribute(string text) {}
    public ActionAttribute(Type resourceType, string resourceName) {}
    public int Id { get; set; }
    public string[] VsShortcuts { get; set; }
    public string[] IdeaShortcuts { get; set; }
  }

  public interface IAction {}

  public interface IExecutableAction : IAction
  {
    bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate);
    void Execute(IDataContext context, DelegateExecute nextExecute);
  }
}

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public enum ActionGroupInsertStyles { None }

  public class ActionGroupAttribute : Attribute
  {
    public ActionGroupAttribute(string id, ActionGroupInsertStyles insertStyles) {}
  }

  public interface IInsertLast<T> {}
  public class Separator {}
}

namespace JetBrains.Common.ViewModels.Resources
{
  public static class Strings
  {
    /// <summary>
    /// A fixed English text here, whereas a resources class looks the string up for the current
    /// culture.
    /// </summary>
    public static string GoToActionActionText => "Go to Action";
  }
}

namespace JetBrains.Common.UI.WPF.Actions
{
  public class WpfGoToAction {}
}

namespace JetBrains.UI.Settings.Browser.Actions
{
  public class SettingsStoreViewAction {}
}

namespace JetBrains.UI.ActionSystem.Actions.Internal
{
  public class ThrowExceptionAction {}
}

namespace JetBrains.UI.Diagnostics.FocusMonitor.ToolWindow
{
  public class ShowDebugFocusMonitorAction {}
}

namespace JetBrains.UI.Updates.Internal
{
  public class UpdatesInternalMenuGroup {}
}
