using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MotionDatabaseTools.V17RecordData;

namespace MotionDatabaseTools
{
    /// <summary>
    /// The import dialog: imports a .cmf file into the motion database with progress and shows
    /// the result and the import history. In Internal mode the user also chooses the database,
    /// and a .db file goes through DatabaseMgrV17.
    /// </summary>
    public class ImportFormForAll : Form
    {
        #region fields
        private Label _CmfFileLabel;
        private TextBox _CmfFileTextBox;
        private Button _CmfBrowseButton;
        private Label _DatabaseLabel;
        private TextBox _DatabaseTextBox;
        private Button _DatabaseBrowseButton;
        private ProgressBar _ImportProgressBar;
        private TextBox _ResultTextBox;
        private Button _ImportButton;
        private Button _HistoryButton;
        private Button _CloseButton;
        private BackgroundWorker _ImportWorker;

        private DatabaseMgr _DbMgr;
        #endregion fields

        public ImportFormForAll()
        {
            InitializeComponent();
            // Outside Internal mode the box stays hidden and holds the default database.
            _DatabaseTextBox.Text = ProjectStrings.GetDefaultV18DbNamePath();
            _DatabaseLabel.Visible = Program._bInternal;
            _DatabaseTextBox.Visible = Program._bInternal;
            _DatabaseBrowseButton.Visible = Program._bInternal;
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            _CmfFileLabel = new Label();
            _CmfFileTextBox = new TextBox();
            _CmfBrowseButton = new Button();
            _DatabaseLabel = new Label();
            _DatabaseTextBox = new TextBox();
            _DatabaseBrowseButton = new Button();
            _ImportProgressBar = new ProgressBar();
            _ResultTextBox = new TextBox();
            _ImportButton = new Button();
            _HistoryButton = new Button();
            _CloseButton = new Button();
            _ImportWorker = new BackgroundWorker();

            _CmfFileLabel.Text = "CMF file:";
            _CmfFileLabel.SetBounds(12, 15, 75, 20);
            _CmfFileTextBox.Name = "_CmfFileTextBox";
            _CmfFileTextBox.SetBounds(90, 12, 380, 20);
            _CmfBrowseButton.Text = "Browse...";
            _CmfBrowseButton.SetBounds(480, 10, 75, 25);
            _CmfBrowseButton.Click += new EventHandler(OnCmfBrowseClick);

            _DatabaseLabel.Text = "Database:";
            _DatabaseLabel.SetBounds(12, 45, 75, 20);
            _DatabaseTextBox.Name = "_DatabaseTextBox";
            _DatabaseTextBox.SetBounds(90, 42, 380, 20);
            _DatabaseBrowseButton.Text = "Browse...";
            _DatabaseBrowseButton.SetBounds(480, 40, 75, 25);
            _DatabaseBrowseButton.Click += new EventHandler(OnDatabaseBrowseClick);

            _ImportProgressBar.SetBounds(12, 75, 543, 20);
            _ResultTextBox.Name = "_ResultTextBox";
            _ResultTextBox.Multiline = true;
            _ResultTextBox.ReadOnly = true;
            _ResultTextBox.ScrollBars = ScrollBars.Vertical;
            _ResultTextBox.SetBounds(12, 105, 543, 250);

            _ImportButton.Name = "_ImportButton";
            _ImportButton.Text = "Import";
            _ImportButton.SetBounds(318, 365, 75, 25);
            _ImportButton.Click += new EventHandler(OnImportClick);
            _HistoryButton.Name = "_HistoryButton";
            _HistoryButton.Text = "History";
            _HistoryButton.SetBounds(399, 365, 75, 25);
            _HistoryButton.Click += new EventHandler(OnHistoryClick);
            _CloseButton.Text = "Close";
            _CloseButton.SetBounds(480, 365, 75, 25);
            _CloseButton.Click += new EventHandler(OnCloseClick);

            _ImportWorker.WorkerReportsProgress = true;
            _ImportWorker.DoWork += new DoWorkEventHandler(OnImportDoWork);
            _ImportWorker.ProgressChanged += new ProgressChangedEventHandler(OnImportProgressChanged);
            _ImportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnImportCompleted);

            ClientSize = new System.Drawing.Size(567, 402);
            Controls.AddRange(new Control[] { _CmfFileLabel, _CmfFileTextBox, _CmfBrowseButton,
                _DatabaseLabel, _DatabaseTextBox, _DatabaseBrowseButton, _ImportProgressBar,
                _ResultTextBox, _ImportButton, _HistoryButton, _CloseButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Text = "Motion Database Import";
        }
        #endregion

        /// <summary>
        /// The manager for the database in the database box: DatabaseMgrV17 for a .db file,
        /// DatabaseMgrV18 for any other.
        /// </summary>
        private DatabaseMgr GetDatabaseMgr()
        {
            // String.Compare with ignoreCase true, so ".DB" also picks DatabaseMgrV17; every other
            // extension, or none, gets DatabaseMgrV18.
            String dbNamePath = _DatabaseTextBox.Text;
            DatabaseMgr dbMgr = DatabaseMgrV18.Instance;
            if (0 == String.Compare(Path.GetExtension(dbNamePath), ".db", true))
                dbMgr = DatabaseMgrV17.Instance;
            // Both managers are shared instances, so this sets the path for every user of the
            // chosen one; the other keeps whatever path it had.
            dbMgr.DatabaseNamePath = dbNamePath;
            return dbMgr;
        }

        private void OnCmfBrowseClick(object sender, EventArgs e)
        {
            BrowseInto(_CmfFileTextBox, "CMF files (*.cmf)|*.cmf");
        }

        private void OnDatabaseBrowseClick(object sender, EventArgs e)
        {
            BrowseInto(_DatabaseTextBox, "Motion databases (*.mdb;*.db)|*.mdb;*.db");
        }

        private static void BrowseInto(TextBox textBox, String filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                // A cancelled dialog leaves the box as it was.
                if (DialogResult.OK == dialog.ShowDialog())
                    textBox.Text = dialog.FileName;
            }
        }

        private void OnImportClick(object sender, EventArgs e)
        {
            // Only an empty box is stopped here; a path to a missing file reaches the worker and
            // comes back as its Error.
            if (0 == _CmfFileTextBox.Text.Length)
            {
                MessageBox.Show(this, "Choose a .cmf file to import.", Text);
                return;
            }
            // The manager is chosen at click time, so editing the database box during an import
            // does not affect the running one.
            _DbMgr = GetDatabaseMgr();
            // Both buttons stay off until OnImportCompleted. RunWorkerAsync throws while the
            // worker is busy, and History would set the path on the shared manager the worker is
            // using.
            _ImportButton.Enabled = false;
            _HistoryButton.Enabled = false;
            _ImportProgressBar.Value = 0;
            _ResultTextBox.Text = "";
            // The path goes in as the argument, so the worker never reads a TextBox from its own
            // thread.
            _ImportWorker.RunWorkerAsync(_CmfFileTextBox.Text);
        }

        /// <summary>
        /// Runs on the worker's thread; an exception reaches OnImportCompleted as its Error.
        /// </summary>
        private void OnImportDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The worker is passed so ImportCmf can report progress; the tests pass null.
                e.Result = _DbMgr.ImportCmf(_ImportWorker, (String)e.Argument);
            }
            finally
            {
                // Cleanup also runs when ImportCmf throws, before the exception reaches
                // OnImportCompleted.
                _DbMgr.Cleanup();
            }
        }

        private void OnImportProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread. ProgressBar.Value throws outside 0..100, so ImportCmf must
            // report percentages in that range.
            _ImportProgressBar.Value = e.ProgressPercentage;
        }

        private void OnImportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading Result throws when Error is set, so it is read only on success. ImportCmf
            // must return a string, since ShowResult calls Replace on it.
            ShowResult((null == e.Error) ? (String)e.Result : e.Error.Message);
            _ImportButton.Enabled = true;
            _HistoryButton.Enabled = true;
        }

        private void OnHistoryClick(object sender, EventArgs e)
        {
            try
            {
                ShowResult(GetDatabaseMgr().GetImportHistory());
            }
            catch (Exception ex)
            {
                // A failure here goes to a message box and leaves the last result in place.
                MessageBox.Show(this, ex.Message, Text);
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The texts break lines with "\n" and "\r\n"; a TextBox breaks them at "\r\n" only.
        /// </summary>
        private void ShowResult(String text)
        {
            // "\r\n" is folded to "\n" first, so existing pairs do not become "\r\r\n":
            // "a\r\nb\nc" becomes "a\nb\nc", then "a\r\nb\r\nc".
            _ResultTextBox.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
