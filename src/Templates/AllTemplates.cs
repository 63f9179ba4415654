/*
 * Shell component that is itself a WPF ResourceDictionary: the constructor loads and seals its
 * resources through ResourceProviderUtil with the given logger, and Resources returns the
 * dictionary itself.
 */
using System.Windows;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Common.UI.Shell;
using JetBrains.Util;

namespace JetBrains.Timeline.Standalone.Wpf.Templates
{
  [ShellComponent(Instantiation.ProfileAutodetected)]
  public partial class AllTemplates : ResourceDictionary, ITopControlResourceProvider
  {
    public AllTemplates(ILogger logger)
    {
      ResourceProviderUtil.CreateAndSealResources(this, logger);
    }

    public ResourceDictionary Resources
    {
      get { return this; }
    }
  }
}
