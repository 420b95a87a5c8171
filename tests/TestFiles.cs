using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// Folders, databases, runs of the program and of its dialog, for the tests.
    /// </summary>
    static class TestFiles
    {
        public static readonly string Motors = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Motors.cmf");

        /// <summary>
        /// A new folder, which the shell32 stand-in gives as the folder of the default database
        /// and of the logs, here and to the program started from here.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MotionDatabaseTools.Tests", Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("ProgramData", folder);
            Environment.SetEnvironmentVariable("CommonProgramFiles", folder);
            return folder;
        }

        /// <summary>
        /// Creates the default database from the schema.
        /// </summary>
        public static void CreateDatabase()
        {
            Database.Instance.Open(ProjectStrings.GetDefaultV18DbNamePath());
            Database.Instance.ExecuteWrite(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MotionDatabase.sql")));
            Database.Instance.Close();
        }

        /// <summary>
        /// The rows of the default database's query, a line each, with '|' between the columns.
        /// </summary>
        public static string Rows(string query)
        {
            Database.Instance.Open(ProjectStrings.GetDefaultV18DbNamePath());
            IDataReader reader = Database.Instance.ExecuteRead(query);
            string rows = "";
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows += string.Join("|", values) + "\n";
            }
            reader.Close();
            Database.Instance.Close();
            return rows;
        }

        /// <summary>
        /// Runs the program as a user starts it and returns its exit code's low byte, signed.
        /// </summary>
        public static int RunProgram(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono",
                "\"" + typeof(Program).Assembly.Location + "\" \"" + string.Join("\" \"", args) + "\"");
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return (sbyte)process.ExitCode;
            }
        }

        public static string Log(string name)
        {
            return File.ReadAllText(ProjectStrings.GetLogPath() + "\\" + name);
        }

        /// <summary>
        /// Opens the dialog, as `Import` or `Import Internal` does, with its boxes filled.
        /// </summary>
        public static ImportFormForAll OpenDialog(bool internalMode, string cmf, string database)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Program._bInternal = internalMode;
            ImportFormForAll form = new ImportFormForAll();
            Program._bInternal = false;
            form.Show();
            form.Controls["_CmfFileTextBox"].Text = cmf;
            if (database != null)
                form.Controls["_DatabaseTextBox"].Text = database;
            return form;
        }

        /// <summary>
        /// Presses the dialog's button and waits until its work is done, answering each replace
        /// question with the next answer (Cancel when none is left). Returns the result box's text.
        /// </summary>
        public static string Click(Form form, string buttonName, Queue<Buttons> answers, out int questions)
        {
            int asked = 0;
            Button button = (Button)form.Controls[buttonName];
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is CustomMessageBox && open.Visible)
                        {
                            asked++;
                            Buttons answer = (answers.Count > 0) ? answers.Dequeue() : Buttons.Cancel;
                            ((Button)open.Controls[answer.ToString()]).PerformClick();
                            return;
                        }
                    }
                };
                timer.Start();
                button.PerformClick();
                while (!button.Enabled)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            questions = asked;
            return form.Controls["_ResultTextBox"].Text;
        }

        public static string Click(Form form, string buttonName)
        {
            int questions;
            return Click(form, buttonName, new Queue<Buttons>(), out questions);
        }
    }
}
