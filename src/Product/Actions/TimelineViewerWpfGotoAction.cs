/*
 * Registers the timeline viewer's Go To Action command, which takes all its behavior from
 * WpfGoToAction and binds Control+Shift+A in both Visual Studio and IntelliJ keymaps.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Common.ViewModels.Resources;
using JetBrains.Common.UI.WPF.Actions;


namespace JetBrains.Timeline.Standalone.Wpf.Product.Actions
{
  [Action(typeof(Strings), "GoToActionActionText", VsShortcuts = new[] { "Control+Shift+A" }, IdeaShortcuts = new[] { "Control+Shift+A" })]
  [ZoneMarker(typeof(IInternalVisibilityZone))]
  // ReSharper disable once UnusedType.Global forced inheritance
  public class TimelineViewerWpfGotoAction : WpfGoToAction
  {
  }
}
