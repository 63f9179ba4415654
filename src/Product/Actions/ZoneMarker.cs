/*
 * Declares that the parts in this namespace need both the WPF UI environment zone and the timeline
 * product zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.UI.Controls.Zones;


namespace JetBrains.Timeline.Standalone.Wpf.Product.Actions
{
  [ZoneMarker]
  // ReSharper disable once UnusedType.Global forced inheritance
  public class ZoneMarker : IRequire<IWpfUIEnvZone>, IRequire<ITimelineProductZone>
  {
  }
}
