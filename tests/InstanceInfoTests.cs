/*
 * Logs in over SSH to localhost and checks what the console makes of the DB2 answers. The checks
 * cover the new database nodes, the parsed configuration tables, the Configuration tab, both
 * report grids with their export, and how a refused login and a missing prompt are reported. Every
 * load is awaited until the instance's ImageIndex reaches 11 before any result is checked.
 * Instance and Fetched build the logged-in instance that each test starts from.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The jobs that log in to an instance over SSH: they need the stand-in DB2 host that
// stubs/db2host/start runs on this machine.
public class InstanceInfoTests
{
    // The console with server localhost and its instance db2inst1, logged in with its password.
    static TreeNode Instance(MainConsole.MainConsole console, string password)
    {
        TreeNode instance = ConsoleTests.AddInstance(console, ConsoleTests.AddServer(console, "localhost"), "db2inst1");
        Ui.Select(console, instance);
        // Edit then Save stores the new password. Without Save the login would still use the
        // default temp.
        Ui.Click(console, "buttonDBEdit");
        Ui.Get<TextBox>(console, "textBoxPassword").Text = password;
        Ui.Click(console, "buttonDBSave");
        return instance;
    }

    static TreeNode Fetched(MainConsole.MainConsole console)
    {
        // Instance leaves the instance selected, so Run acts on it.
        TreeNode instance = Instance(console, "db2inst1pw");
        Ui.Click(console, "toolStripButtonRun");
        Ui.Until(() => instance.ImageIndex == 11);
        return instance;
    }

    [Fact]
    public void GetInstanceInfoAddsTheLocalDatabasesAlone()
    {
        Ui.Run(console =>
        {
            TreeNode instance = Instance(console, "db2inst1pw");
            // As under a debugger: a control touched off the thread that made it throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            // The flag is static and process-wide, so finally turns it back off even when the wait
            // fails; otherwise later tests could throw.
            try
            {
                Ui.RightClick(console, instance, "ToolStripMenuItemGetDatabases");
                Ui.Until(() => instance.ImageIndex == 11);
            }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
            // Only the local databases are added, after dbmcfg. Each one gets a parsed table named
            // localhost-db2inst1-name, just as dbmcfg does.
            Assert.Equal(new[] { "dbmcfg", "SAMPLE", "TESTDB" }, instance.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("32", console.logs.Tables["localhost-db2inst1-dbmcfg"].Rows[0]["(NUMDB)"]);
            Assert.Equal("5", console.logs.Tables["localhost-db2inst1-SAMPLE"].Rows[0]["(DFT_QUERYOPT)"]);
        });
    }

    [Fact]
    public void GetInstanceInfoAllRunsItForTheServersInstances()
    {
        Ui.Run(console =>
        {
            TreeNode instance = Instance(console, "db2inst1pw");
            // The server's all-instances item reaches its only instance, which ends up with dbmcfg
            // and two databases.
            Ui.RightClick(console, instance.Parent, "ToolStripMenuItemgetInstanceInfoall");
            Ui.Until(() => instance.ImageIndex == 11);
            Assert.Equal(3, instance.Nodes.Count);
        });
    }

    [Fact]
    public void AWrongPasswordIsReportedAndTheIconsAreReset()
    {
        Ui.Run(console =>
        {
            // temp is the default password, and the login refuses it.
            TreeNode instance = Instance(console, "temp");
            string said = null;
            Ui.Answer(Ui.Press("OK", text => said = text));
            // The dbmcfg node's menu item starts the same load as the instance's.
            Ui.RightClick(console, instance.Nodes[0], "ToolStripMenuItemDiagMessages");
            // Both the message and the icon reset are awaited, since either may come first.
            Ui.Until(() => said != null && instance.ImageIndex == 11);
            Assert.Contains("Permission denied", said);
            // Only the dbmcfg node remains, with icon 32, and readyfornext is true again so that a
            // new load can start.
            Assert.Equal(32, instance.Nodes.Cast<TreeNode>().Single().ImageIndex);
            Assert.True(console.readyfornext);
        });
    }

    [Fact]
    public void RunOnAServerStaysOffTillItsLastLoadEndsAndAPromptThatNeverComesIsGivenUp()
    {
        Ui.Run(console =>
        {
            TreeNode first = Instance(console, "db2inst1pw");
            TreeNode second = ConsoleTests.AddInstance(console, first.Parent, "db2inst2");
            Ui.Select(console, second);
            Ui.Click(console, "buttonDBEdit");
            // The second instance logs in as the same user but waits for the prompt ">", which
            // never arrives.
            Ui.Get<TextBox>(console, "textBoxUser").Text = "db2inst1";
            Ui.Get<TextBox>(console, "textBoxPassword").Text = "db2inst1pw";
            Ui.Get<TextBox>(console, "textBoxPrompt").Text = ">";
            Ui.Click(console, "buttonDBSave");
            ToolStripButton run = Ui.Get<ToolStripButton>(console, "toolStripButtonRun");
            string said = null;
            Ui.Answer(Ui.Press("OK", text => said = text));
            Ui.Select(console, first.Parent);
            Ui.Click(console, "toolStripButtonRun");
            Ui.Until(() => first.ImageIndex == 11);
            // The first instance finishes while the second is still loading with icon 6, so Run
            // stays disabled until the server's last load ends.
            Assert.Equal(6, second.ImageIndex);
            Assert.False(run.Enabled);
            Ui.Until(() => said != null && second.ImageIndex == 11);
            // The load that was given up reports the prompt it waited for, and Run is enabled
            // again.
            Assert.Contains("prompt \">\"", said);
            Assert.True(run.Enabled);
        });
    }

    [Fact]
    public void ClickingDbmcfgOrADatabaseShowsWhatDb2Answered()
    {
        Ui.Run(console =>
        {
            TreeNode instance = Fetched(console);
            RichTextBox response = Ui.Get<RichTextBox>(console, "richTextBoxResponse");
            // Selecting dbmcfg switches to the Configuration tab and shows the raw DB2 answer;
            // selecting a database shows that database's own answer.
            Ui.Select(console, instance.Nodes[0]);
            Assert.Equal("Configuration", Ui.Get<TabControl>(console, "tabControlMain").SelectedTab.Text);
            Assert.Contains("Database Manager Configuration", response.Text);
            Ui.Select(console, instance.Nodes[2]);
            Assert.Contains("Database Configuration for Database TESTDB", response.Text);
        });
    }

    [Fact]
    public void GenerateReportPutsEachParameterInAColumn()
    {
        Ui.Run(console =>
        {
            TreeNode instance = Fetched(console);
            // The instance menu's report fills both grids and switches to the Instance Report tab.
            Ui.RightClick(console, instance, "ToolStripMenuItemGenerateInstanceReport");
            Assert.Equal("Instance Report", Ui.Get<TabControl>(console, "tabControlMain").SelectedTab.Text);

            DataGridView instances = Ui.Get<DataGridView>(console, "dataGridViewInstcfg");
            // Columns are Server, Instance, the hidden raw blob, then one per parameter in the
            // order of the output.
            Assert.Equal(new[] { "Server", "Instance", "blob", "(CPUSPEED)" }, instances.Columns.Cast<DataGridViewColumn>().Take(4).Select(c => c.Name));
            Assert.False(instances.Columns["blob"].Visible);
            DataGridViewRow row = instances.Rows.Cast<DataGridViewRow>().Single();
            Assert.Equal(new object[] { "localhost", "db2inst1", "32" }, new[] { row.Cells[0].Value, row.Cells[1].Value, row.Cells["(NUMDB)"].Value });

            DataGridView databases = Ui.Get<DataGridView>(console, "dataGridViewInst");
            Assert.Equal(new[] { "Server", "Instance", "Database", "blob" }, databases.Columns.Cast<DataGridViewColumn>().Take(4).Select(c => c.Name));
            // There is one row per database, in tree order.
            Assert.Equal(new object[] { "SAMPLE", "TESTDB" }, databases.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Database"].Value));
            Assert.Equal(new object[] { "5", "3" }, databases.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["(DFT_QUERYOPT)"].Value));
            // A parameter that only TESTDB reports leaves SAMPLE's cell null.
            Assert.Equal(new object[] { null, "300" }, databases.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["(CATALOGCACHE_SZ)"].Value));
        });
    }

    [Fact]
    public void DownloadIntoExcelSavesEachGridLessItsRawOutput()
    {
        Ui.Run(console =>
        {
            Fetched(console);
            Ui.Click(console, "toolStripButtonReport");
            // Each entry names the link, its grid and the file name that the save dialog offers.
            foreach (string[] report in new[] { new[] { "linkLabelInstance", "dataGridViewInstcfg", "Instances-Report" }, new[] { "linkLabelDatabase", "dataGridViewInst", "Databases-Report" } })
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
                // The file already holds other text, so the line count also checks that saving
                // replaces it rather than adding to it.
                File.WriteAllText(path, "an older report\n");
                // The save dialog gets the temp path in place of the offered name, and the second
                // answer presses OK on the message that follows the save.
                Ui.Answer(form => { Ui.Find<ComboBox>(form, box => box.Text == report[2]).Text = path; Ui.Press(form, "Save"); }, Ui.Press("OK"));
                LinkLabel link = Ui.Get<LinkLabel>(console, report[0]);
                // OnLinkClicked is protected, so it is invoked by reflection to raise LinkClicked
                // as a click on the link would.
                link.GetType().GetMethod("OnLinkClicked", Ui.Members).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

                DataGridView grid = Ui.Get<DataGridView>(console, report[1]);
                string[] lines = File.ReadAllLines(path);
                File.Delete(path);
                // The file has a header line plus one line per grid row.
                Assert.Equal(grid.Rows.Count + 1, lines.Length);
                // The header is each column name followed by a tab, with blob left out.
                Assert.Equal(string.Concat(grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Name != "blob").Select(c => c.Name + "\t")), lines[0]);
                Assert.StartsWith("localhost\tdb2inst1\t", lines[1]);
                // The raw output, which holds the word Configuration, is not among the data lines.
                Assert.DoesNotContain("Configuration", lines[1]);
            }
        });
    }
}
