/*
 * Launches a bundled pythonw.exe on a script beside the executable, forwarding the launcher folder
 * and all arguments, and returns the child's exit code. Any failure is logged beside the launcher,
 * shown in a message box, and returns 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal static class PortableLauncher
{
    /// <summary>
    /// Quotes a value for the Windows argument parser: backslashes are doubled only before a quote
    /// or the closing quote, so C:\app\ becomes "C:\app\\".
    /// </summary>
    private static string Quote(string value)
    {
        StringBuilder escaped = new StringBuilder("\"");
        int backslashes = 0;
        foreach (char character in value)
        {
            if (character == '\\')
            {
                backslashes++;
                continue;
            }
            if (character == '"')
            {
                // Doubles the backslash run and adds one more to escape the quote, so a\"b becomes
                // a\\\"b.
                escaped.Append('\\', backslashes * 2 + 1);
            }
            else
            {
                escaped.Append('\\', backslashes);
            }
            escaped.Append(character);
            backslashes = 0;
        }
        escaped.Append('\\', backslashes * 2);
        escaped.Append('"');
        return escaped.ToString();
    }

    [STAThread]
    private static int Main(string[] args)
    {
        try
        {
            string home = AppDomain.CurrentDomain.BaseDirectory;
            string pythonw = Path.Combine(home, "runtime", "pythonw.exe");
            string entry = Path.Combine(home, "app", "portable_entry.py");
            if (!File.Exists(pythonw) || !File.Exists(entry))
            {
                throw new IOException("请先完整解压软件包，再双击启动文件；请保留 app 和 runtime 文件夹。");
            }

            // -I isolates Python from user environment settings, and -B stops it writing bytecode
            // files.
            StringBuilder commandLine = new StringBuilder("-I -B " + Quote(entry) + " --portable-home " + Quote(home));
            foreach (string argument in args)
            {
                commandLine.Append(" " + Quote(argument));
            }

            ProcessStartInfo info = new ProcessStartInfo(pythonw, commandLine.ToString());
            info.WorkingDirectory = home;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            // Waiting for the child makes its exit code the launcher's own.
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
        catch (Exception ex)
        {
            // Logging is best effort, so a failed write still lets the message box appear.
            try
            {
                File.AppendAllText(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "启动器日志.txt"),
                    DateTime.Now.ToString("s") + " " + ex + Environment.NewLine);
            }
            catch
            {
            }
            MessageBox.Show(ex.Message, "影像技术智能排班系统 V7.1.1 通用排班版", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}
