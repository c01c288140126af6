/*
 * Drives the main console through its tree, tool bar, context menus and dialogs. It checks both
 * the tree and the registry under SOFTWARE\DB2Doc\Servers, where each server is a subkey and each
 * of its instances a subkey beneath it. AddServer and AddInstance are shared with the SSH tests
 * and return the new node as the last child of its parent. Decrypt reads back an instance's stored
 * password so the tests can compare it with what was typed.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Encryption;
using Microsoft.Win32;
using Xunit;

// The jobs of the console that stay on this machine: the tree, its registry and its dialogs.
public class ConsoleTests
{
    /// <summary>
    /// Adds a server through the tool bar's Add button while the Servers root is selected, then
    /// returns the root's last child, which is the new server when the name is accepted.
    /// </summary>
    public static TreeNode AddServer(MainConsole.MainConsole console, string name)
    {
        Ui.Select(console, Ui.Tree(console).Nodes[0]);
        Ui.Answer(Ui.Type(name));
        Ui.Click(console, "toolStripButtonAdd");
        return Ui.Tree(console).Nodes[0].LastNode;
    }

    /// <summary>
    /// Adds an instance through the server's context menu, confirming the dialog with OK, and
    /// returns the server's last child.
    /// </summary>
    public static TreeNode AddInstance(MainConsole.MainConsole console, TreeNode server, string name)
    {
        Ui.Answer(Ui.Type(name), Ui.Press("OK"));
        Ui.RightClick(console, server, "ToolStripMenuItemAddInstance");
        return server.LastNode;
    }

    /// <summary>
    /// Turns a stored registry value back into text. The value is base64, decoded to bytes,
    /// TripleDES-decrypted with the fixed ASCII key and IV given here, and read as ASCII.
    /// </summary>
    public static string Decrypt(RegistryKey key, string value)
    {
        byte[] iv = System.Text.Encoding.ASCII.GetBytes("IVPLACE8");
        return System.Text.Encoding.ASCII.GetString(new Decryptor(EncryptionAlgorithm.TripleDes).Decrypt(
            Convert.FromBase64String((string)key.GetValue(value)), System.Text.Encoding.ASCII.GetBytes("KEYPLACEHOLDER16"), iv));
    }

    [Fact]
    public void StartShowsTheServersTreeFromTheRegistryEvenTheFirstTime()
    {
        // With no server keys, the tree holds only the empty Servers root.
        Ui.Run(console =>
        {
            Assert.Equal("Servers", Ui.Tree(console).Nodes.Cast<TreeNode>().Single().Text);
            Assert.Empty(Ui.Tree(console).Nodes[0].Nodes);
        });
        Ui.Run(() =>
        {
            // Creating dbhost\db2inst1 before the console starts shows that the tree is built from
            // the registry at start: the server, the instance and the instance's dbmcfg child.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DB2Doc\Servers\dbhost\db2inst1").Close();
            using (MainConsole.MainConsole console = Ui.Start(true))
            {
                TreeNode server = Ui.Tree(console).Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("dbhost", server.Text);
                Assert.Equal("db2inst1", server.Nodes[0].Text);
                Assert.Equal("dbmcfg", server.Nodes[0].Nodes[0].Text);
            }
        });
    }

    [Fact]
    public void AddServerAddsItsNodeAndKeyAndRefusesATakenOrEmptyName()
    {
        Ui.Run(console =>
        {
            TreeNode servers = Ui.Tree(console).Nodes[0];
            // The name is trimmed, so "  dbhost " becomes both the node and the key dbhost.
            Assert.Equal("dbhost", AddServer(console, "  dbhost ").Text);
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\dbhost"));

            string said = null;
            // DBHOST clashes with dbhost, so the check for a taken name ignores case. The message
            // text is captured to check the refusal.
            Ui.Answer(Ui.Type("DBHOST"), Ui.Press("OK", text => said = text));
            Ui.RightClick(console, servers, "ToolStripMenuItemNewServer");
            Assert.Contains("already exists", said);

            // A blank name trims to empty, leaves LoginResult unset and adds neither a node nor a
            // key.
            AddServer(console, "   ");
            Assert.Single(servers.Nodes);
            Assert.Single(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers").GetSubKeyNames());
        });
    }

    [Fact]
    public void AddInstanceStoresADefaultLoginThatUserInfoShowsAndRefusesATakenName()
    {
        Ui.Run(console =>
        {
            TreeNode server = AddServer(console, "dbhost");
            TreeNode instance = AddInstance(console, server, "db2inst1");
            // A new instance gets its dbmcfg child at once.
            Assert.Equal("dbmcfg", instance.Nodes.Cast<TreeNode>().Single().Text);
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\dbhost\db2inst1");
            // The default password is stored encrypted: the stored text differs from temp but
            // decrypts to it. The prompt defaults to $.
            Assert.NotEqual("temp", key.GetValue("Password"));
            Assert.Equal("temp", Decrypt(key, "Password"));
            Assert.Equal("$", key.GetValue("prompt"));

            // Selecting an instance switches to User Info and fills the user from the instance
            // name and the server from its parent node.
            Ui.Select(console, instance);
            Assert.Equal("User Info", Ui.Get<TabControl>(console, "tabControlMain").SelectedTab.Text);
            Assert.Equal("db2inst1", Ui.Get<TextBox>(console, "textBoxUser").Text);
            Assert.Equal("temp", Ui.Get<TextBox>(console, "textBoxPassword").Text);
            Assert.Equal("dbhost", Ui.Get<TextBox>(console, "textBoxServer").Text);

            string said = null;
            // Adding from the tool bar with the server selected goes through the same check as the
            // menu, so DB2INST1 is refused against db2inst1.
            Ui.Answer(Ui.Type("DB2INST1"), Ui.Press("OK", text => said = text));
            Ui.Select(console, server);
            Ui.Click(console, "toolStripButtonAdd");
            Assert.Contains("already exists", said);
            Assert.Single(server.Nodes);
        });
    }

    [Fact]
    public void UserInfoSavesTheEditedLoginEncryptedAndCancelReloadsIt()
    {
        Ui.Run(console =>
        {
            TreeNode instance = AddInstance(console, AddServer(console, "dbhost"), "db2inst1");
            Ui.Select(console, instance);
            TextBox password = Ui.Get<TextBox>(console, "textBoxPassword");
            // Edit enables the login panel and Save disables it again, so the fields can only be
            // edited between the two.
            Ui.Click(console, "buttonDBEdit");
            Assert.True(Ui.Get<Panel>(console, "panelLogin").Enabled);
            password.Text = "db2inst1pw";
            Ui.Get<TextBox>(console, "textBoxPrompt").Text = "> ";
            Ui.Click(console, "buttonDBSave");
            Assert.False(Ui.Get<Panel>(console, "panelLogin").Enabled);

            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\dbhost\db2inst1");
            Assert.Equal("db2inst1pw", Decrypt(key, "Password"));
            // The plain password must not appear inside the stored base64 text.
            Assert.DoesNotContain("db2inst1pw", (string)key.GetValue("Password"));
            // The prompt typed as "> " is stored as ">", so it is trimmed before it is saved.
            Assert.Equal(">", key.GetValue("prompt"));

            Ui.Click(console, "buttonDBEdit");
            password.Text = "changed";
            // Cancel reloads from the registry, which drops the unsaved change.
            Ui.Click(console, "buttonDBCancel");
            Assert.Equal("db2inst1pw", password.Text);
        });
    }

    [Fact]
    public void RemoveAsksFirstThenDropsTheNodeAndItsKeysWithThoseBelow()
    {
        Ui.Run(console =>
        {
            TreeNode server = AddServer(console, "dbhost");
            TreeNode first = AddInstance(console, server, "db2inst1");
            AddInstance(console, server, "db2inst2");

            // Answering No to the confirmation leaves both instances in place.
            Ui.Answer(Ui.Press("No"));
            Ui.RightClick(console, first, "ToolStripMenuItemRemoveInstance");
            Assert.Equal(2, server.Nodes.Count);

            Ui.Answer(Ui.Press("Yes"));
            // Yes removes the node and its key, while the sibling instance stays.
            Ui.RightClick(console, first, "ToolStripMenuItemRemoveInstance");
            Assert.Equal("db2inst2", server.Nodes.Cast<TreeNode>().Single().Text);
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\dbhost\db2inst1"));

            Ui.Select(console, server);
            Ui.Answer(Ui.Press("Yes"));
            // Removing the server drops its key together with every instance key below it, leaving
            // Servers empty in both the tree and the registry.
            Ui.Click(console, "toolStripButtonRemove");
            Assert.Empty(Ui.Tree(console).Nodes[0].Nodes);
            Assert.Empty(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers").GetSubKeyNames());
        });
    }

    [Fact]
    public void HelpOpensFromTheToolBarAndTheMenuAndAboutNamesTheProgram()
    {
        Ui.Run(console =>
        {
            string said = null;
            Ui.Answer(Ui.Press("Close", text => said = text));
            // The tool bar button and the Help menu item both open the dialog titled Help. said is
            // reset between them so the second check can't pass on the first one's value.
            Ui.Click(console, "toolStripButtonHelp");
            Assert.Equal("Help", said);
            said = null;
            Ui.Answer(Ui.Press("Close", text => said = text));
            Ui.Click(console, "ToolStripMenuItemHelper");
            Assert.Equal("Help", said);

            // About is still open after the click returns, so it is found among the open forms and
            // is closed by pressing its OK.
            Ui.Click(console, "ToolStripMenuItemAbout");
            Form about = Application.OpenForms.OfType<DB2Viewer.About>().Single();
            Assert.NotNull(Ui.Find<Label>(about, label => label.Text == "DB2Doc"));
            Assert.NotNull(Ui.Find<Label>(about, label => label.Text == "Version 1.0.0.0"));
            Ui.Press(about, "OK");
            Assert.Empty(Application.OpenForms.OfType<DB2Viewer.About>());
        });
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Ui.Run(() =>
        {
            MainConsole.MainConsole console = Ui.Start();
            // Exit disposes the console rather than only hiding it.
            Ui.Click(console, "ToolStripMenuItemExit");
            Assert.True(console.IsDisposed);
        });
    }

    [Fact]
    public void EachParameterLineBecomesAColumnWhateverItsValueAfterTheHeadingAlone()
    {
        Ui.Run(console =>
        {
            // Builds the tree by hand, without registry keys, and puts the raw output in the blob
            // column of a table named server-instance-dbmcfg.
            TreeNode instance = Ui.Tree(console).Nodes[0].Nodes.Add("dbhost").Nodes.Add("db2inst1");
            // The sample output has an echo line containing = before the heading, a line with no
            // bracketed name, an empty value and a value made of two words.
            string lines = "$ db2 get dbm cfg (echo) = x\r\n Database Manager Configuration\r\n"
                + " Node type = Enterprise Server Edition\r\n"
                + " Max number of databases     (NUMDB) = 32\r\n"
                + " Monitor name        (TP_MON_NAME) =\r\n"
                + " Diagnostic path        (DIAGPATH) = /home/db2inst1/sqllib/db2dump/ $m\r\n";
            console.logs.Tables.Add("dbhost-db2inst1-dbmcfg").Columns.Add("blob");
            console.logs.Tables[0].Rows.Add(lines);
            console.PopulateInstInfo(instance);
            // Only the lines after the heading that carry a bracketed name become columns, keeping
            // the brackets, so the echo line and Node type are skipped.
            Assert.Equal(new[] { "blob", "(NUMDB)", "(TP_MON_NAME)", "(DIAGPATH)" }, console.logs.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // An empty value is stored as a single space, and a value with several words keeps
            // only the last one, so the DIAGPATH line gives $m.
            Assert.Equal(new object[] { lines, "32", " ", "$m" }, console.logs.Tables[0].Rows[0].ItemArray);

            console.logs.Tables.Add("dbhost-db2inst1-SAMPLE").Columns.Add("blob");
            console.logs.Tables[1].Rows.Add(lines.Replace("Database Manager Configuration", "Database Configuration for Database SAMPLE"));
            // For a database table, named server-instance-database and with its own heading, the
            // row gets the database name SAMPLE right after blob, followed by the same parameter
            // values.
            console.PopulateDBInfo(instance, ",SAMPLE");
            Assert.Equal(new object[] { "SAMPLE", "32", " ", "$m" }, console.logs.Tables[1].Rows[0].ItemArray.Skip(1));
        });
    }
}
