/*
 * Declares TimelineInternalMenu, an empty class with no members.
 */
namespace JetBrains.Timeline.Standalone.Product.Actions.Internal
{
  public class TimelineInternalMenu {}
}
