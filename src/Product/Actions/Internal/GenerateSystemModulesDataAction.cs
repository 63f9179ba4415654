/*
 * Adds an internal menu action that scans a folder the user picks for .dll, .exe and .sys files
 * and writes a report of them to a temporary text file, which it then opens. Control runs from
 * Execute through a first task dialog into ProcessFolder, which sorts the files into three lists
 * and shows a second dialog; the chosen command then calls SaveToFile. The three groups are
 * assemblies not yet preconfigured as system modules, files matching a preconfigured module, and
 * files that could not be read as .NET assemblies. The same three negative command ids are reused
 * in both dialogs, and AddSaveInfo builds the growing labels of the second dialog.
 * WpfSpecificInternalActions collects this action with other internal actions into one group
 * placed last in TimelineInternalMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalon.Windows.Controls;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common;
using JetBrains.Common.SystemModulesOptionsManager;
using JetBrains.Metadata.Utils;
using JetBrains.Timeline.Standalone.Product.Actions.Internal;
using JetBrains.Util;
using JetBrains.Util.Reflection;

namespace JetBrains.Timeline.Standalone.Wpf.Product.Actions.Internal
{
  [Action("Generate system module settings", Id = 25173)]
  public class GenerateSystemModulesDataAction : IExecutableAction
  {
    /// <summary>
    /// Command id reused in both dialogs: in the first it means a scan of the top folder only, and
    /// in the second it means storing only the new assemblies.
    /// </summary>
    private const int CustomCommand1 = -1000;
    /// <summary>
    /// In the first dialog this means a recursive scan, and in the second it means storing new plus
    /// already added assemblies.
    /// </summary>
    private const int CustomCommand2 = -1001;
    /// <summary>
    /// Used only by the second dialog, where it means storing all three groups.
    /// </summary>
    private const int CustomCommand3 = -1002;

    /// <summary>
    /// The action is always available; it never calls nextUpdate and leaves the presentation as it
    /// is.
    /// </summary>
    public bool Update([NotNull] IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }

    public void Execute([NotNull] IDataContext context, [NotNull] DelegateExecute nextExecute)
    {
      // Only the options manager is needed to decide what is already a system module, so without
      // it the action quietly does nothing.
      var optionsManager = context.TryGetComponent<SystemModulesOptionsManager>();
      var commonFileDialogs = context.TryGetComponent<ICommonFileDialogs>();
      if (optionsManager == null)
        return;

      var wnd = new TaskDialog
      {
        Title = "System Assemblies Generator",
        Header = "Add system modules from specified folder",
        Content =
          "This generator will build .xml file for assemblies in specified folder." +
          "\n\nThe file will contain a record for every module in specified folder except modules which are already system.",
        CommandLinks =
        {
          new TaskDialogButtonData(CustomCommand1, "Add files from specified folder", "Specify folder where system assemblies are located" ),
          new TaskDialogButtonData(CustomCommand2, "Add files from specified folder recursively", "Specify folder where system assemblies are located" )
        },
        Buttons = {new TaskDialogButtonData(TaskDialogButtons.Cancel)}
      };
      wnd.Show();

      // Cancel, or closing the dialog, gives a value matching neither case (ButtonData may be
      // null), so nothing further happens.
      switch (wnd.Result.ButtonData?.Value)
      {
        case CustomCommand1:
          ProcessFolder(optionsManager, commonFileDialogs, false);
          break;
        case CustomCommand2:
          ProcessFolder(optionsManager, commonFileDialogs, true);
          break;
      }
    }

    private static void ProcessFolder(SystemModulesOptionsManager optionsManager, ICommonFileDialogs commonFileDialogs, bool processRecursively)
    {
      // A null or empty path means the user cancelled the folder browser.
      var folderPath = commonFileDialogs.BrowseForFolder("System Modules Folder");
      if (folderPath.IsNullOrEmpty())
        return;
      if (!folderPath.ExistsDirectory)
      {
        MessageBox.ShowError(string.Format("The folder {0} does not exist.", folderPath.QuoteIfNeeded()));
        return;
      }

      // The three buckets: new assemblies with their read metadata, files matched to a
      // preconfigured module with the matching name, and files whose metadata could not be read.
      var newAssemblies = new List<Tuple<FileSystemPath, AssemblyNameReader.AssemblyInfo>>();
      var moduleInList = new List<Tuple<FileSystemPath, string>>();
      var noneNetAssemblies = new List<FileSystemPath>();

      // Only preconfigured entries count as existing, so modules the user added themselves end up
      // among the new assemblies.
      var existingModulesNames = optionsManager.NameToModuleInfo
                                               .Where(kvp => kvp.Value.IsPreconfigured)
                                               .Select(kvp => kvp.Key).ToJetHashSet();
      foreach (var file in folderPath.GetChildFiles("*", processRecursively ? PathSearchFlags.RecurseIntoSubdirectories : PathSearchFlags.None))
      {
        // The extension is lowercased before comparing, so "Foo.DLL" is accepted while "foo.txt"
        // is skipped.
        if (file.ExistsFile
          && (file.ExtensionNoDot.ToLower() == "dll" || file.ExtensionNoDot.ToLower() == "exe" || file.ExtensionNoDot.ToLower() == "sys"))
        {
          try
          {
            // A match on the file name, such as "x.dll", skips reading metadata altogether and
            // records the file under that name.
            if (existingModulesNames.Contains(file.Name))
            {
              moduleInList.Add(Tuple.Create(file, file.Name));
              continue;
            }

            // A null result means the file carries no readable assembly metadata, so it is counted
            // with the native modules.
            var assemblyInfo = AssemblyNameReader.TryReadAssemblyInfoFromFile(file.ToVirtualFileSystemPath());
            if (assemblyInfo != null)
            {
              // A second check on the assembly's simple name catches a renamed file whose assembly
              // is already preconfigured.
              if (existingModulesNames.Contains(assemblyInfo.AssemblyName.Name))
              {
                moduleInList.Add(Tuple.Create(file, assemblyInfo.AssemblyName.Name));
              }
              else
              {
                newAssemblies.Add(Tuple.Create(file, assemblyInfo));
              }
            }
            else
            {
              noneNetAssemblies.Add(file);
            }
          }
          catch
          {
            // Any read failure, such as a locked or malformed file, puts the file among the
            // non-.NET ones.
            noneNetAssemblies.Add(file);
          }
        }
      }

      var storeResultDialog = new TaskDialog {Title = "System Assemblies Generator", Header = "Store result to a file"};

      storeResultDialog.Content = string.Format(
        "The folder {0} was processed\n\rNew assemblies: {1}\n\rAlready added assemblies: {2}\n\rNot .Net assemblies: {3}",
        folderPath.QuoteIfNeeded(), newAssemblies.Count, moduleInList.Count, noneNetAssemblies.Count);

      // The label grows with each non-empty group, so every link names everything it stores; with
      // all three groups present the labels read "Store new assemblies", then "Store new
      // assemblies, already added assemblies", then all three names.
      string whatToSave = string.Empty;
      if (newAssemblies.Count > 0)
      {
        whatToSave = AddSaveInfo(whatToSave, "new assemblies");
        storeResultDialog.CommandLinks
                         .Add(new TaskDialogButtonData(CustomCommand1, String.Format("Store {0}", whatToSave), ""));
      }
      if (moduleInList.Count > 0)
      {
        whatToSave = AddSaveInfo(whatToSave, "already added assemblies");
        storeResultDialog.CommandLinks
                         .Add(new TaskDialogButtonData(CustomCommand2, String.Format("Store {0}", whatToSave), ""));
      }
      if (noneNetAssemblies.Count > 0)
      {
        whatToSave = AddSaveInfo(whatToSave, "native modules");
        storeResultDialog.CommandLinks
                         .Add(new TaskDialogButtonData(CustomCommand3,
                                                       String.Format("Store {0}", whatToSave), ""));
      }

      storeResultDialog.Buttons.Add(new TaskDialogButtonData(TaskDialogButtons.Cancel));
      storeResultDialog.Show();

      // Each command passes the lists cumulatively, matching its label; empty lists are skipped
      // inside SaveToFile.
      switch (storeResultDialog.Result.ButtonData?.Value)
      {
        case CustomCommand1:
          SaveToFile(newAssemblies);
          break;
        case CustomCommand2:
          SaveToFile(newAssemblies, moduleInList);
          break;
        case CustomCommand3:
          SaveToFile(newAssemblies, moduleInList, noneNetAssemblies);
          break;
      }
    }


    /// <summary>
    /// Writes up to three sections in a fixed order, skipping any list that is null or empty.
    /// </summary>
    private static void SaveToFile(List<Tuple<FileSystemPath, AssemblyNameReader.AssemblyInfo>> result,
                                   List<Tuple<FileSystemPath, string>> inList = null,
                                   List<FileSystemPath> invalidAssemblies = null)
    {
      var filePath = FileSystemDefinition.CreateTemporaryFile(null, ".txt");

      using (var sw = new System.IO.StreamWriter(filePath.OpenFileForWriting()))
      {
        if (!result.IsNullOrEmpty())
        {
          sw.WriteLine("// Append those modules to SystemModules.xml file");
          // Each distinct assembly name produces a Module element under a SystemModules root, and
          // the category is the name of the file's parent folder, so "C:\Win\Foo\a.dll" gets
          // category "Foo".
          var document = TypeConverterUtil.ToStringThruXmlFormatted(xml =>
            {
              var addedModules = new HashSet<String>();
              foreach (var assembly in result)
              {
                var name = assembly.Item1.Parent.Name;
                var moduleName = assembly.Item2.AssemblyName.Name;

                // Duplicate names, such as one assembly found in two subfolders during a recursive
                // scan, keep only the first file seen.
                if (addedModules.Contains(moduleName))
                  continue;

                addedModules.Add(moduleName);

                var moduleElement = xml.CreateElement("Module");
                moduleElement.SetAttribute("category", name);
                moduleElement.SetAttribute("name", moduleName);
              }
            }, "SystemModules");

          sw.WriteLine(document);
        }

        if (!inList.IsNullOrEmpty())
        {
          sw.WriteLine();
          sw.WriteLine("// The modules below already added to SystemModules.xml");
          foreach (var module in inList)
          {
            // Already known modules are listed by name only, with no XML.
            sw.WriteLine(module.Item2);
          }
        }

        if (!invalidAssemblies.IsNullOrEmpty())
        {
          sw.WriteLine();
          sw.WriteLine("// The files below are not .Net assemblies");
          // Same format as the first section, but keyed by the file name with its extension,
          // because no assembly name is available.
          var document = TypeConverterUtil.ToStringThruXmlFormatted(xml =>
            {
              var addedModules = new HashSet<String>();
              foreach (var file in invalidAssemblies)
              {
                var name = file.Parent.Name;
                var moduleName = file.Name;

                if (addedModules.Contains(moduleName))
                  continue;

                addedModules.Add(moduleName);

                var moduleElement = xml.CreateElement("Module");
                moduleElement.SetAttribute("category", name);
                moduleElement.SetAttribute("name", moduleName);
              }
            }, "SystemModules");

          sw.WriteLine(document);
        }

        sw.Close();
      }

      // Opens the report with whatever program the shell has associated with .txt files.
      System.Diagnostics.Process.Start(filePath.FullPath);
    }

    [NotNull]
    private static string AddSaveInfo([CanBeNull] string whatToSave, [NotNull] string part)
    {
      // The first part is returned as it is; later parts are joined with ", ".
      if (whatToSave.IsNullOrEmpty())
        return part;

      return string.Format("{0}, {1}", whatToSave, part);
    }
  }

  /// <summary>
  /// The constructor receives the actions and separators that make up the group, and its empty body
  /// stores none of them.
  /// </summary>
  [ActionGroup("TimelineInternalWpf", ActionGroupInsertStyles.None)]
  public class WpfSpecificInternalActions : IAction, IInsertLast<TimelineInternalMenu>
  {
    public WpfSpecificInternalActions(Separator separator1,
                                      GenerateSystemModulesDataAction generateSystemModules,
                                      JetBrains.UI.Settings.Browser.Actions.SettingsStoreViewAction settingsStore,
                                      Separator separator2,
                                      JetBrains.UI.ActionSystem.Actions.Internal.ThrowExceptionAction throwManyExceptions,
                                      JetBrains.UI.Diagnostics.FocusMonitor.ToolWindow.ShowDebugFocusMonitorAction focusMonitor,
                                      JetBrains.UI.Updates.Internal.UpdatesInternalMenuGroup updates) {}
  }
}
