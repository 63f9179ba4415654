// The host's part: builds the components that the host would hand in, and runs this program's jobs on them.
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.SystemModulesOptionsManager;
using JetBrains.Timeline.Standalone.Wpf.Product.Actions.Internal;

public static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length == 2 && args[0] == "generate")
    {
      Generate(args[1]);
      return 0;
    }
    Console.Error.WriteLine("usage: Example.exe generate SYSTEMMODULES.XML");
    return 1;
  }

  private static void Generate(string systemModulesXml)
  {
    var context = new ComponentsDataContext(new SystemModulesOptionsManager(systemModulesXml), new ConsoleCommonFileDialogs());
    var action = new GenerateSystemModulesDataAction();
    if (!action.Update(context, new ActionPresentation(), () => true))
      return;
    try
    {
      action.Execute(context, () => {});
    }
    catch (Exception e)
    {
      Console.WriteLine(e.Message);
    }
  }
}
