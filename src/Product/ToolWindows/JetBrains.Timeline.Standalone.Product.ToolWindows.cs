/*
 * Declares one contract, which takes a lifetime and a view-model notifier and returns an
 * automation object.
 */
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace JetBrains.Timeline.Standalone.Product.ToolWindows
{
  public interface IViewModelSetup
  {
    IAutomation Setup(Lifetime lt, IDataNotifier<object> vm);
  }
}
