/*
 * Declares that the parts in this namespace need the standalone tab-well WPF UI environment zone,
 * the timeline product zone and the local side zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.UI.Shell.Standalone.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;

namespace JetBrains.Timeline.Standalone.Wpf.Product.ToolWindows
{
  [ZoneMarker]
  // ReSharper disable once UnusedType.Global forced inheritance
  public class ZoneMarker : IRequire<IStandaloneTabWellWpfUIEnvZone>, IRequire<ITimelineProductZone>, IRequire<ILocalSideZone>
  {
  }
}
