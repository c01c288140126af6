// Stand-in for the outside library Tamir.SharpSsh: the SshStream that src/MainConsole.cs
// uses to log in to an instance and talk to its shell. Only the members that the program
// calls; the SSH work itself is handed on to the NuGet package SSH.NET (port 22).
using System;
using System.Text.RegularExpressions;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class SshStream : IDisposable
    {
        private static readonly Regex TerminalEmulationCharacters = new Regex(@"\x1B(\[[0-?]*[ -/]*[@-~]|\][^\x07\x1B]*(\x07|\x1B\\)|[()][0-9A-Za-z]|[=>78])");
        private readonly SshClient client;
        private readonly ShellStream shell;

        public bool RemoveTerminalEmulationCharacters;

        // Logs in with the password and opens an interactive shell; a failed login throws.
        public SshStream(string host, string user, string password)
        {
            client = new SshClient(host, 22, user, password);
            client.Connect();
            shell = client.CreateShellStream("vt100", 200, 50, 0, 0, 65536);
        }

        public void Write(string command)
        {
            shell.WriteLine(command);
        }

        // What the shell printed since the last read; empty when it printed nothing more.
        public string ReadResponse()
        {
            string response = shell.Read();
            return RemoveTerminalEmulationCharacters ? TerminalEmulationCharacters.Replace(response, "") : response;
        }

        public void Flush()
        {
            shell.Flush();
        }

        public void Close()
        {
            shell.Close();
            client.Disconnect();
        }

        public void Dispose()
        {
            shell.Dispose();
            client.Dispose();
        }
    }
}
