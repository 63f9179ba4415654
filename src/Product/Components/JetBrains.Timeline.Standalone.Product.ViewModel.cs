/*
 * Pairs a content object with a provider of a component container, which callers may leave null.
 */
using JetBrains.Application.Components;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.Timeline.Standalone.Product.ViewModel
{
  public class SnapshotBoundContent
  {
    public IDataProvider<IComponentContainer> SnapshotComponentContainer { get; set; }
    public object Content { get; set; }
  }
}
