/*
 * Drives the system-modules generating action through its console dialogs. Each test fills a fresh
 * temporary folder with copied assemblies or plain-text files, feeds the dialog answers through
 * standard input, and captures standard output and error. Files the action writes are found as new
 * .txt files directly in the temp folder, then read and deleted. Console redirection is
 * process-wide and the temp folder is shared, so the assembly turns off parallel test runs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.SystemModulesOptionsManager;
using JetBrains.Timeline.Standalone.Wpf.Product.Actions.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GenerateSystemModulesDataActionTests : IDisposable
{
  private static readonly string ourOutput = AppDomain.CurrentDomain.BaseDirectory;
  private readonly string myFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
  private readonly SystemModulesOptionsManager myOptionsManager;

  public GenerateSystemModulesDataActionTests()
  {
    var xml = Path.Combine(myFolder, "SystemModules.xml");
    // The list names xunit.core.dll with its extension and Stubs without one. The XML can be
    // deleted at once because the options manager reads it in its constructor.
    File.WriteAllText(xml, "<SystemModules><Module category=\"Test\" name=\"xunit.core.dll\"/><Module category=\"Test\" name=\"Stubs\"/></SystemModules>");
    myOptionsManager = new SystemModulesOptionsManager(xml);
    File.Delete(xml);
  }

  public void Dispose() => Directory.Delete(myFolder, true);

  private string Put(string assembly, string relativePath)
  {
    var path = Path.Combine(myFolder, relativePath);
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    // A null assembly writes a text file, which is not a .NET assembly.
    if (assembly == null) File.WriteAllText(path, "not an assembly");
    else File.Copy(Path.Combine(ourOutput, assembly), path);
    return path;
  }

  private (string Output, string Error, string[] Written) Run(IDataContext context, params string[] answers)
  {
    // Only files directly in the temp folder are listed, so notes.txt inside the test folder never
    // counts as written output.
    var before = Directory.GetFiles(Path.GetTempPath(), "*.txt");
    var (input, output, error) = (Console.In, Console.Out, Console.Error);
    var (newOutput, newError) = (new StringWriter(), new StringWriter());
    // The dialogs consume the answers in order, one per ReadLine; once they run out, ReadLine
    // gives null.
    Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
    Console.SetOut(newOutput);
    Console.SetError(newError);
    try
    {
      new GenerateSystemModulesDataAction().Execute(context, () => {});
    }
    catch (Win32Exception)
    {
      // No desktop handler opens the written .txt file on this machine.
    }
    finally
    {
      Console.SetIn(input);
      Console.SetOut(output);
      Console.SetError(error);
    }
    var written = Directory.GetFiles(Path.GetTempPath(), "*.txt").Except(before).ToArray();
    var texts = written.Select(File.ReadAllText).ToArray();
    Array.ForEach(written, File.Delete);
    return (newOutput.ToString(), newError.ToString(), texts);
  }

  private (string Output, string Error, string[] Written) Run(params string[] answers) =>
    Run(new ComponentsDataContext(myOptionsManager, new ConsoleCommonFileDialogs()), answers);

  [Fact]
  public void StoresAllThreeGroupsOfARecursiveScan()
  {
    // An entry that is not preconfigured still counts as new: xunit.assert is expected among the
    // modules to append.
    myOptionsManager.NameToModuleInfo["xunit.assert"] = new SystemModuleInfo();
    Put("xunit.core.dll", "xunit.core.dll");
    Put("Stubs.dll", "Renamed.dll");
    Put("JetBrains.Timeline.Standalone.Wpf.dll", "New.DLL");
    Put("xunit.assert.dll", "xunit.assert.dll");
    Put(null, "driver.sys");
    Put(null, "notes.txt");
    Put("xunit.abstractions.dll", "one/xunit.abstractions.dll");
    Put("xunit.abstractions.dll", "two/xunit.abstractions.dll");

    // Answers 2, the folder and then 3 are expected to scan subfolders too and to store all three
    // groups in one file.
    var written = Assert.Single(Run("2", myFolder, "3").Written);

    var category = Path.GetFileName(myFolder);
    var sections = written.Split(new[] {"// "}, StringSplitOptions.RemoveEmptyEntries);
    Assert.Equal(3, sections.Length);
    Assert.StartsWith("Append those modules to SystemModules.xml file", sections[0]);
    // Modules are named by assembly name, not file name: New.DLL holds the Timeline assembly. The
    // category is the scanned folder's name.
    Assert.Contains($"<Module category=\"{category}\" name=\"JetBrains.Timeline.Standalone.Wpf\" />", sections[0]);
    Assert.Contains($"<Module category=\"{category}\" name=\"xunit.assert\" />", sections[0]);
    // The two copies of xunit.abstractions in one/ and two/ yield a single entry.
    Assert.Single(sections[0].Split('\n'), line => line.Contains("name=\"xunit.abstractions\""));
    Assert.Equal(3, sections[0].Split('\n').Count(line => line.Contains("<Module")));
    var inList = sections[1].Split(new[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
    Assert.Equal("The modules below already added to SystemModules.xml", inList[0]);
    // Renamed.dll counts as already listed through its assembly name, Stubs.
    Assert.Equal(new[] {"Stubs", "xunit.core.dll"}, inList.Skip(1).OrderBy(line => line));
    Assert.StartsWith("The files below are not .Net assemblies", sections[2]);
    Assert.Contains($"<Module category=\"{category}\" name=\"driver.sys\" />", sections[2]);
  }

  /// <summary>
  /// A folder is asked for only after answer 1. An empty folder stops silently, while a missing one
  /// reports an error.
  /// </summary>
  [Theory]
  [InlineData(false, "", "3")]
  [InlineData(true, "", "1", "")]
  [InlineData(true, "The folder /no/such/folder does not exist.\n", "1", "/no/such/folder")]
  public void StopsBeforeTheSecondDialog(bool asksForFolder, string expectedError, params string[] answers)
  {
    var (output, error, written) = Run(answers);

    Assert.Empty(written);
    Assert.DoesNotContain("Store result to a file", output);
    Assert.Equal(asksForFolder, output.Contains("System Modules Folder"));
    Assert.Equal(expectedError, error);
  }

  [Fact]
  public void OpensNoDialogWithoutTheOptionsManager()
  {
    // Without an options manager in the context nothing is printed, so no dialog was shown.
    Assert.Equal("", Run(new ComponentsDataContext(new ConsoleCommonFileDialogs()), "1", myFolder, "1").Output);
  }

  [Fact]
  public void OffersTheLinksOfTheGroupsFoundAndStoresTheFirst()
  {
    Put("xunit.assert.dll", "xunit.assert.dll");
    Put(null, "driver.sys");
    // The Stubs copy sits in sub/ and no already-added group is offered, so answer 1 in the first
    // dialog is expected not to scan subfolders.
    Put("Stubs.dll", "sub/Renamed.dll");

    var (output, _, written) = Run("1", myFolder, "1");

    // Carriage returns are removed so the check holds whatever newline the console writes.
    Assert.Contains("1. Store new assemblies\n2. Store new assemblies, native modules\n3. Cancel\n", output.Replace("\r", ""));
    Assert.DoesNotContain("already added", output);
    Assert.DoesNotContain("not .Net", Assert.Single(written));
    Assert.Contains("name=\"xunit.assert\"", written[0]);
  }
}
