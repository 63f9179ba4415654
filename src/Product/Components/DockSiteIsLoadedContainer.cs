/*
 * Exposes whether the main window's content presenter is loaded, as a data provider for other
 * shell components.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Common.UI.WPF;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Standalone.TabWell.StdApplicationUI.MainWindow;
using JetBrains.Timeline.Standalone.Product.Components;


namespace JetBrains.Timeline.Standalone.Wpf.Product.Components
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class DockSiteIsLoadedContainer : IDockSiteIsLoadedContainer
  {
    public IDataProvider<bool> Data { get; set; }


    public DockSiteIsLoadedContainer(ITabWellMainWindow mainWindow)
    {
      // Each presenter value is mapped to that control's own is-loaded provider, so Data follows
      // whichever presenter is current.
      Data = mainWindow.ContentPresenter.ToDataProvider().SelectSafe(v => v.CreateIsLoadedProvider());
    }
  }
}
