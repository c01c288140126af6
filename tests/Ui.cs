using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the real MainConsole as a user would: its own thread, its controls, its dialogs
// answered when they open, and a registry of the test run's own.
static class Ui
{
    public const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static Ui()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "MainConsole.Tests.registry"));
    }

    // Runs a test on a UI thread of its own, as the program's Main does.
    public static void Run(Action test)
    {
        ExceptionDispatchInfo failure = null;
        Thread thread = new Thread(() =>
        {
            try { test(); }
            catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the console stopped answering");
        if (failure != null) failure.Throw();
    }

    // Runs a test against a console started on an empty registry.
    public static void Run(Action<MainConsole.MainConsole> test)
    {
        Run(() => { using (MainConsole.MainConsole console = Start()) test(console); });
    }

    // Starts the console, on an empty registry unless told to keep it.
    public static MainConsole.MainConsole Start(bool keepRegistry = false)
    {
        if (!keepRegistry) Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\DB2Doc", false);
        MainConsole.MainConsole console = new MainConsole.MainConsole();
        console.Show();
        Application.DoEvents();
        return console;
    }

    public static T Get<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, Members).GetValue(owner);
    }

    public static TreeView Tree(MainConsole.MainConsole console)
    {
        return Get<TreeView>(console, "treeViewServers");
    }

    public static void Select(MainConsole.MainConsole console, TreeNode node)
    {
        Tree(console).SelectedNode = node;
        Application.DoEvents();
    }

    // A tool bar button, a menu item or a button of the console.
    public static void Click(MainConsole.MainConsole console, string field)
    {
        object item = Get<object>(console, field);
        if (item is ToolStripItem) ((ToolStripItem)item).PerformClick();
        else ((Button)item).PerformClick();
        Application.DoEvents();
    }

    // A right-click on the node, then the item of the menu that it opens.
    public static void RightClick(MainConsole.MainConsole console, TreeNode node, string item)
    {
        TreeView tree = Tree(console);
        node.EnsureVisible();
        Application.DoEvents();
        tree.GetType().GetMethod("OnMouseUp", Members).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0) });
        ToolStripMenuItem menuItem = Get<ToolStripMenuItem>(console, item);
        Assert.True(menuItem.Owner.Visible, item + " is not on the menu that opened");
        menuItem.PerformClick();
        ((ToolStripDropDown)menuItem.Owner).Close();
        Application.DoEvents();
    }

    public static void Until(Func<bool> condition, int seconds = 90)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    // Answers the dialogs that open next, in turn, on whichever thread opened them.
    public static void Answer(params Action<Form>[] answers)
    {
        Queue<Action<Form>> left = new Queue<Action<Form>>(answers);
        Form answered = null;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form.Modal && form.Visible && form != answered)
                {
                    answered = form;
                    form.BeginInvoke(left.Dequeue(), form);
                    if (left.Count == 0) timer.Stop();
                    return;
                }
            }
        };
        timer.Start();
    }

    // Types into a name dialog's text box, then presses OK.
    public static Action<Form> Type(string text)
    {
        return form => { Find<TextBox>(form, box => true).Text = text; Press(form, "OK"); };
    }

    public static Action<Form> Press(string button, Action<string> seen = null)
    {
        return form => { if (seen != null) seen(Text(form)); Press(form, button); };
    }

    // What a message box says, or a form's title.
    public static string Text(Form form)
    {
        FieldInfo message = form.GetType().GetField("msgbox_text", Members);
        return message != null ? (string)message.GetValue(form) : form.Text;
    }

    public static void Press(Form form, string button)
    {
        Find<Button>(form, c => c.Text.Replace("&", "") == button).PerformClick();
    }

    public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
    {
        foreach (Control control in parent.Controls)
        {
            if (control is T && match((T)control)) return (T)control;
            T found = Find(control, match);
            if (found != null) return found;
        }
        return null;
    }
}
