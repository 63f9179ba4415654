/*
 * Declares that the parts in this namespace need the standalone tab-well WPF UI environment zone
 * and the timeline product zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.UI.WPF.Zones;
using JetBrains.Common.UI.Shell.Standalone.Zones;

namespace JetBrains.Timeline.Standalone.Wpf.Product.Components
{
  [ZoneMarker]
  // ReSharper disable once UnusedType.Global forced inheritance
  public class ZoneMarker : IRequire<IStandaloneTabWellWpfUIEnvZone>, IRequire<ITimelineProductZone>
  {
  }
}
