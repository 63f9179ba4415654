// Stand-ins for the host platform's file system, file dialogs, message box, assembly reader, XML
// utilities, logging and system-modules options; they do the real work on this machine's files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Util;

namespace JetBrains.Util
{
  public enum PathSearchFlags { None, RecurseIntoSubdirectories }

  public class FileSystemPath
  {
    public FileSystemPath(string fullPath) => FullPath = fullPath;
    public string FullPath { get; }
    public string Name => Path.GetFileName(FullPath);
    public string ExtensionNoDot => Path.GetExtension(FullPath).TrimStart('.');
    public FileSystemPath Parent => new FileSystemPath(Path.GetDirectoryName(FullPath));
    public bool ExistsFile => File.Exists(FullPath);
    public bool ExistsDirectory => Directory.Exists(FullPath);
    public string QuoteIfNeeded() => FullPath.Contains(" ") ? "\"" + FullPath + "\"" : FullPath;
    public VirtualFileSystemPath ToVirtualFileSystemPath() => new VirtualFileSystemPath(FullPath);
    public Stream OpenFileForWriting() => File.Create(FullPath);

    public IEnumerable<FileSystemPath> GetChildFiles(string mask, PathSearchFlags flags) =>
      Directory.GetFiles(FullPath, mask, flags == PathSearchFlags.RecurseIntoSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
               .Select(file => new FileSystemPath(file));
  }

  public class VirtualFileSystemPath
  {
    public VirtualFileSystemPath(string fullPath) => FullPath = fullPath;
    public string FullPath { get; }
  }

  public static class FileSystemDefinition
  {
    public static FileSystemPath CreateTemporaryFile(string prefix, string extension)
    {
      var path = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + extension);
      File.Create(path).Dispose();
      return new FileSystemPath(path);
    }
  }

  public static class EmptinessEx
  {
    public static bool IsNullOrEmpty(this FileSystemPath path) => string.IsNullOrEmpty(path?.FullPath);
    public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);
    public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;
    public static HashSet<T> ToJetHashSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);
  }

  public interface ILogger {}
}

namespace JetBrains.Util.Logging
{
  public static class Logger
  {
    /// <summary>
    /// Writes to standard error rather than to the platform's log.
    /// </summary>
    public static void LogMessage(string message) => Console.Error.WriteLine(message);
  }
}

namespace JetBrains.Util.Reflection
{
  public static class TypeConverterUtil
  {
    public static string ToStringThruXmlFormatted(Action<XmlElement> build, string rootName)
    {
      var document = new XmlDocument();
      build((XmlElement) document.AppendChild(document.CreateElement(rootName)));
      var text = new StringBuilder();
      using (var writer = XmlWriter.Create(text, new XmlWriterSettings {Indent = true, OmitXmlDeclaration = true}))
        document.Save(writer);
      return text.ToString();
    }

    public static XmlElement CreateElement(this XmlElement parent, string name) =>
      (XmlElement) parent.AppendChild(parent.OwnerDocument.CreateElement(name));
  }
}

namespace JetBrains.Common
{
  public static class MessageBox
  {
    /// <summary>
    /// Writes the message to standard error instead of showing a window.
    /// </summary>
    public static void ShowError(string message) => Console.Error.WriteLine(message);
  }
}

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface ICommonFileDialogs
  {
    FileSystemPath BrowseForFolder(string title);
  }

  public class ConsoleCommonFileDialogs : ICommonFileDialogs
  {
    /// <summary>
    /// No dialog opens here. The title goes to standard output and one line of standard input is
    /// the answer, giving an empty path at end of input.
    /// </summary>
    public FileSystemPath BrowseForFolder(string title)
    {
      Console.WriteLine(title);
      return new FileSystemPath(Console.ReadLine() ?? "");
    }
  }
}

namespace JetBrains.Metadata.Utils
{
  public static class AssemblyNameReader
  {
    public class AssemblyInfo
    {
      public AssemblyName AssemblyName { get; set; }
    }

    public static AssemblyInfo TryReadAssemblyInfoFromFile(VirtualFileSystemPath path)
    {
      try
      {
        return new AssemblyInfo {AssemblyName = AssemblyName.GetAssemblyName(path.FullPath)};
      }
      catch (BadImageFormatException)
      {
        return null;
      }
    }
  }
}

namespace JetBrains.Common.SystemModulesOptionsManager
{
  public class SystemModuleInfo
  {
    public bool IsPreconfigured { get; set; }
  }

  public class SystemModulesOptionsManager
  {
    public SystemModulesOptionsManager(string systemModulesXml) =>
      NameToModuleInfo = XDocument.Load(systemModulesXml).Root.Elements("Module")
                                  .ToDictionary(m => (string) m.Attribute("name"), m => new SystemModuleInfo {IsPreconfigured = true});

    public IDictionary<string, SystemModuleInfo> NameToModuleInfo { get; }
  }
}
