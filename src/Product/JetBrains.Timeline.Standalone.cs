/*
 * Declares ITimelineProductZone, an empty interface with no members.
 */
namespace JetBrains.Timeline.Standalone
{
  public interface ITimelineProductZone {}
}
