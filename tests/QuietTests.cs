/*
 * Runs the built program in its own process with the Quiet argument, as a user would. It checks
 * the exit code, the log files in the log folder and the rows left in the default database. The
 * cases cover importing the sample .cmf twice, exporting and re-importing into a new database,
 * doing both under a comma-decimal locale, and the failures when the database, the .cmf or the
 * export folder is missing.
 */
using System;
using System.IO;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// `Quiet file Import` and `Quiet file Export`, run as a user runs them.
    /// </summary>
    public class QuietTests
    {
        /// <summary>
        /// Gives one row of four counts: rotary motors, linear motors, loads and history rows.
        /// </summary>
        private const string Counts = "SELECT (SELECT COUNT(*) FROM InductionRotaryMotor), (SELECT COUNT(*) FROM InductionLinearMotor),"
            + " (SELECT COUNT(*) FROM Load), (SELECT COUNT(*) FROM ImportHistory)";

        [Fact]
        public void QuietImport_AddsBothMotorsWithTheirLoads_AndAgainReplacesThem()
        {
            TestFiles.NewFolder();
            TestFiles.CreateDatabase();

            Assert.Equal(0, TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import"));
            string log = TestFiles.Log("MotionDBImportLog.log");
            Assert.Contains("Import was successful!", log);
            Assert.Contains("Serial Number: 12 \nImport History: \r\nNew motor: IM-ROT-100\r\nNew motor: IM-LIN-200\r\n", log);
            Assert.Equal("IM-ROT-100|Standard,Induction|Belt|4|5|1.25|12.5|0.95\nIM-LIN-200|Standard,Linear|1_1_0_True_1|1|1|0|300|45.5\n",
                TestFiles.Rows("SELECT m.CatalogNumber, m.MotorFamilies, l.Name, l.TransmissionInputRevs, l.TransmissionOutputRevs, l.Lead, m.RatedTorque, m.TorqueConstant"
                    + " FROM InductionRotaryMotor m JOIN Load l ON l.ID = m.LoadID UNION ALL"
                    + " SELECT m.CatalogNumber, m.MotorFamilies, l.Name, l.TransmissionInputRevs, l.TransmissionOutputRevs, l.Lead, m.RatedForce, m.ForceConstant"
                    + " FROM InductionLinearMotor m JOIN Load l ON l.ID = m.LoadID"));
            // After the first import there is one motor of each kind, one load for each motor and
            // one history row.
            Assert.Equal("1|1|2|1\n", TestFiles.Rows(Counts));

            // The named load is updated in place and the unnamed one found by its values.
            Assert.Equal(0, TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import"));
            Assert.Contains("Replaced motor: IM-ROT-100\r\nReplaced motor: IM-LIN-200\r\n", TestFiles.Log("MotionDBImportLog.log"));
            // The second import replaces both motors and adds no load, only a second history row.
            Assert.Equal("1|1|2|2\n", TestFiles.Rows(Counts));
        }

        [Fact]
        public void QuietExport_WritesACmfThatImportsBackWithTheSameValues()
        {
            string folder = TestFiles.NewFolder();
            TestFiles.CreateDatabase();
            TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import");
            string tables = "SELECT * FROM InductionRotaryMotor; SELECT * FROM InductionLinearMotor; SELECT * FROM Load";
            string motors = TestFiles.Rows(tables);

            string exported = folder + "Exported.cmf";
            Assert.Equal(0, TestFiles.RunProgram("Quiet", exported, "Export"));
            Assert.Contains("Export was successful! 2 motors were written to " + exported + ".", TestFiles.Log("MotionDBExportLog.log"));

            // The export was written to the first folder. A new folder and an empty database then
            // follow, so the re-import must rebuild every row, IDs included, from the exported
            // file alone.
            TestFiles.NewFolder();
            TestFiles.CreateDatabase();
            Assert.Equal(0, TestFiles.RunProgram("Quiet", exported, "Import"));
            Assert.Equal(motors, TestFiles.Rows(tables));
        }

        [Fact]
        public void QuietImportAndExport_UnderACommaCulture_KeepTheFractionalValues()
        {
            string folder = TestFiles.NewFolder();
            TestFiles.CreateDatabase();
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            // The child process inherits LC_ALL and so runs under a culture whose decimal
            // separator is a comma. The finally block restores the earlier value for later tests.
            Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            try
            {
                Assert.Equal(0, TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import"));
                // Again, so the named load goes through Update.
                Assert.Equal(0, TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import"));
                Assert.Equal(0, TestFiles.RunProgram("Quiet", folder + "Exported.cmf", "Export"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", locale);
            }
            // Lead 1.25 and TorqueConstant 0.95 keep their fractions through both imports. The
            // exported file writes Lead with a point.
            Assert.Equal("1.25|3|0.95\n", TestFiles.Rows("SELECT l.Lead, l.LoadRatio, m.TorqueConstant FROM InductionRotaryMotor m JOIN Load l ON l.ID = m.LoadID"));
            Assert.Contains("Lead=\"1.25\"", File.ReadAllText(folder + "Exported.cmf"));
        }

        [Fact]
        public void QuietRun_LogsItsFailure_AndExitsWithMinusOne()
        {
            string folder = TestFiles.NewFolder();

            // No database was created in this fresh folder, so the import fails. RunProgram reads
            // the exit code's low byte as signed, which gives -1.
            Assert.Equal(-1, TestFiles.RunProgram("Quiet", TestFiles.Motors, "Import"));
            Assert.EndsWith("Import did not succeed. " + ProjectStrings.GetDefaultV18DbNamePath() + " does not exist.\n",
                TestFiles.Log("MotionDBImportLog.log"));

            Assert.Equal(-1, TestFiles.RunProgram("Quiet", folder + "Missing.cmf", "Import"));
            Assert.EndsWith("Import did not succeed. Exiting. " + folder + "Missing.cmf file does not exist.\n",
                TestFiles.Log("MotionDBImportLog.log"));

            // The export's target folder does not exist, so the logged message names that folder.
            Assert.Equal(-1, TestFiles.RunProgram("Quiet", folder + "Missing/Exported.cmf", "Export"));
            Assert.EndsWith("Export did not succeed. Exiting. " + folder + "Missing does not exist.\n",
                TestFiles.Log("MotionDBExportLog.log"));
        }
    }
}
