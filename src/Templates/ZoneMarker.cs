/*
 * Marks this namespace's parts as requiring both the WPF UI environment zone and
 * IDotCommonSharedZone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell;

namespace JetBrains.Timeline.Standalone.Wpf.Templates
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IWpfUIEnvZone>, IRequire<IDotCommonSharedZone> {}
}
