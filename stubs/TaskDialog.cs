// Stand-in for the Avalon.Windows.Controls task dialog: a console dialog that numbers its command links
// and buttons and reads the chosen number from standard input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Avalon.Windows.Controls
{
  public enum TaskDialogButtons { Cancel = 2 }

  public class TaskDialogButtonData
  {
    public TaskDialogButtonData(int value, string header, string content)
    {
      Value = value;
      Header = header;
    }

    public TaskDialogButtonData(TaskDialogButtons button) : this((int) button, button.ToString(), "") {}

    public int Value { get; }
    public string Header { get; }
  }

  public class TaskDialogResult
  {
    public TaskDialogButtonData ButtonData { get; internal set; }
  }

  public class TaskDialog
  {
    public string Title { get; set; }
    public string Header { get; set; }
    public string Content { get; set; }
    public List<TaskDialogButtonData> CommandLinks { get; } = new List<TaskDialogButtonData>();
    public List<TaskDialogButtonData> Buttons { get; } = new List<TaskDialogButtonData>();
    public TaskDialogResult Result { get; } = new TaskDialogResult();

    /// <summary>
    /// A console imitation of the dialog window: command links, then buttons, are numbered from 1,
    /// and any other answer leaves ButtonData null.
    /// </summary>
    public void Show()
    {
      Console.WriteLine(Title);
      Console.WriteLine(Header);
      Console.WriteLine(Content);
      var choices = CommandLinks.Concat(Buttons).ToList();
      for (var i = 0; i < choices.Count; i++) Console.WriteLine("{0}. {1}", i + 1, choices[i].Header);
      Result.ButtonData = int.TryParse(Console.ReadLine(), out var number) && number >= 1 && number <= choices.Count ? choices[number - 1] : null;
    }
  }
}
