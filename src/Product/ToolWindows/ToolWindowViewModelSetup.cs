/*
 * Turns a tool window view model into a UI control that supports automation. The view model first
 * gains the timeline global shortcut actions and both timeline style dictionaries. The top-level
 * control factory then builds a control for the given lifetime, and that control's framework
 * element is wrapped for UI automation.
 */
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Common.UI.WPF.AttachedResources;
using JetBrains.Common.UI.WPF.UIInteractive;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.UI.CrossFramework;
using JetBrains.UI.DataContext;
using System.ComponentModel;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.dotTrace.Home.Presentation.Actions;
using JetBrains.Common.UI.Shell;
using JetBrains.DotTrace.ViewModel;
using JetBrains.Timeline.Standalone.Product.ToolWindows;


namespace JetBrains.Timeline.Standalone.Wpf.Product.ToolWindows
{
  [ShellComponent]
  public class ToolWindowViewModelSetup : IViewModelSetup
  {
    private readonly IViewModelWrapperFactory myViewModelWrapperFactory;
    private readonly TopLevelControlFactory myTopLevelControlFactory;

    public ToolWindowViewModelSetup(TopLevelControlFactory controlFactory, IViewModelWrapperFactory viewModelWrapperFactory)
    {
      myViewModelWrapperFactory = viewModelWrapperFactory;
      myTopLevelControlFactory = controlFactory;
    }


    #region IViewModelSetup

    public IAutomation Setup(Lifetime lt, IDataNotifier<object> vm)
    {
      // The cast throws if vm does not implement INotifyPropertyChanged; this is the same
      // decoration that snapshot document content receives.
      var viewModelObject = ((INotifyPropertyChanged) vm)
        .AddActionsForMenuGroup<TimelineGlobalShortcuts>(myViewModelWrapperFactory)
        .AttachResources(TimelineResourceDictionaries.DefaultStyles)
        .AttachResources(TimelineResourceDictionaries.StandaloneDefaultStyles);

      // The control is created for lt, so it lives only as long as that lifetime.
      var topLevelControlObject = myTopLevelControlFactory.CreateControl(lt, viewModelObject);
      return EitherControlAutomation.FromEitherControl(topLevelControlObject.AsFrameworkElement());
    }
    #endregion
  }
}
