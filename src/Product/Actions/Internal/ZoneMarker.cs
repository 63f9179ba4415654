/*
 * Marks this namespace's parts as requiring the internal visibility zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Timeline.Standalone.Wpf.Product.Actions.Internal
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IInternalVisibilityZone> {}
}
