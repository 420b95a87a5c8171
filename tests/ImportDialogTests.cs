/*
 * Drives the import dialog against the default database in a fresh folder. One test imports the
 * two motors of the sample .cmf and reads the result and history boxes. The other imports the same
 * motors through DatabaseMgrV18 first, then imports them again through the dialog. It scripts the
 * answers to the replace question and checks how often the question was asked and which history
 * row was written.
 */
using System.Collections.Generic;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// The dialog that `Import` opens, on the default database, and its replace question.
    /// </summary>
    public class ImportDialogTests
    {
        [Fact]
        public void Import_ShowsTheResult_AndHistoryShowsTheRowItAdded()
        {
            TestFiles.NewFolder();
            TestFiles.CreateDatabase();
            using (ImportFormForAll form = TestFiles.OpenDialog(false, TestFiles.Motors, null))
            {
                string result = TestFiles.Click(form, "_ImportButton");
                Assert.Contains("Import was successful!", result);
                Assert.Contains("Import History: \r\nNew motor: IM-ROT-100\r\nNew motor: IM-LIN-200", result);

                string history = TestFiles.Click(form, "_HistoryButton");
                Assert.Contains("Serial Number: 12\r\n Import History: \r\nNew motor: IM-ROT-100\r\nNew motor: IM-LIN-200", history);
            }
        }

        /// <summary>
        /// Each case gives the queued answers, the number of questions expected and the text of
        /// history row 2, or null when no row should be added. With No then Yes, only the second
        /// motor is replaced. NoAll ends after one question. Cancel after Yes drops both motors.
        /// </summary>
        [Theory]
        [InlineData(new[] { Buttons.No, Buttons.Yes }, 2, "Replaced motor: IM-LIN-200\r\n")]
        [InlineData(new[] { Buttons.YesAll }, 1, "Replaced motor: IM-ROT-100\r\nReplaced motor: IM-LIN-200\r\n")]
        [InlineData(new[] { Buttons.NoAll }, 1, null)]
        [InlineData(new[] { Buttons.Yes, Buttons.Cancel }, 2, null)]
        public void ReplaceQuestion_TheAnswersDecideWhatIsReplaced(Buttons[] answers, int questions, string replaced)
        {
            TestFiles.NewFolder();
            TestFiles.CreateDatabase();
            // The first import goes straight through the manager, so the dialog later finds both
            // motors already present.
            DatabaseMgrV18.Instance.DatabaseNamePath = ProjectStrings.GetDefaultV18DbNamePath();
            DatabaseMgrV18.Instance.ImportCmf(null, TestFiles.Motors);
            DatabaseMgrV18.Instance.Cleanup();
            string before = TestFiles.Rows("SELECT * FROM ImportHistory");

            int asked;
            string result;
            using (ImportFormForAll form = TestFiles.OpenDialog(false, TestFiles.Motors, null))
            {
                result = TestFiles.Click(form, "_ImportButton", new Queue<Buttons>(answers), out asked);
            }

            Assert.Equal(questions, asked);
            if (replaced == null)
            {
                Assert.Contains("Import was cancelled or no motors were found to be added to the database.", result);
                Assert.Equal(before, TestFiles.Rows("SELECT * FROM ImportHistory"));
            }
            else
            {
                // Rows ends each row with a newline, so the single history column gains a trailing
                // \n.
                Assert.Equal(replaced + "\n", TestFiles.Rows("SELECT ImportHistory FROM ImportHistory WHERE ID = 2"));
            }
        }
    }
}
