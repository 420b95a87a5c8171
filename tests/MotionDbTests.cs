/*
 * Tests import into a binary Motion.db through DatabaseMgrV17. MotionDb assembles the file from
 * records built by DbRecord and sets its checksum. The tests then import the sample .cmf through
 * the dialog or call the manager directly. They check that new motor and family records are added
 * while every earlier record survives byte for byte. They also check that a repeat import with
 * every replacement refused or cancelled leaves the file untouched. Finally, a bad checksum, a
 * wrong major revision or an old .cmf revision must be refused without changing the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MotionDatabaseTools.V17RecordData;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// Imports into a binary Motion.db (DatabaseMgrV17), which the dialog's Internal mode chooses.
    /// </summary>
    public class MotionDbTests
    {
        /// <summary>
        /// Used as a one-to-one mapping between bytes and chars, so records can be built, joined
        /// and searched as strings and turned back into the same bytes.
        /// </summary>
        private static readonly Encoding Bytes = Encoding.GetEncoding(28591);

        /// <summary>
        /// One record: its ID, its length with the header, then the fields; a text ends in '\0'.
        /// </summary>
        private static string DbRecord(ushort recordId, params object[] fields)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            foreach (object field in fields)
            {
                // Strings get their '\0' terminator here. Fields are told apart by their boxed
                // type, and any field that is not a string, ushort, uint or byte is unboxed as a
                // float.
                if (field is string)
                    writer.Write(Bytes.GetBytes((string)field + "\0"));
                else if (field is ushort)
                    writer.Write((ushort)field);
                else if (field is uint)
                    writer.Write((uint)field);
                else if (field is byte)
                    writer.Write((byte)field);
                else
                    writer.Write((float)field);
            }
            // The length counts the 4 header bytes, as RawRecordData expects. For example,
            // DbRecord(3, "AMP-123") has an 8-byte body (7 chars plus '\0'), so its length field
            // is 12.
            return Bytes.GetString(BitConverter.GetBytes(recordId)) + Bytes.GetString(BitConverter.GetBytes((ushort)(4 + body.Length)))
                + Bytes.GetString(body.ToArray());
        }

        /// <summary>
        /// The records after the database record of the Motion.db that MotionDb writes.
        /// </summary>
        private static readonly string[] Records = {
            DbRecord(8, "DRVID-1"), DbRecord(6, (ushort)1, "FEEDBACK"), DbRecord(3, "AMP-123"), DbRecord(2, "DRIVE-9"),
            DbRecord(4, (ushort)3, 1u, 2u, 3u, 4u, 5u, 1.5f, 0u, 0f, "BUSREG-1"), DbRecord(5, (ushort)1, (ushort)2, "OLD-MOTOR"),
            DbRecord(7, (ushort)1, "Induction"), DbRecord(9, "\r\nEarlier import\r\n") };

        /// <summary>
        /// Writes a Motion.db of the major revision with a drive, an amplifier, a bus regulator,
        /// a feedback, a drive ID, a motor, a family and a history record.
        /// </summary>
        private static string MotionDb(string folder, byte major, bool validChecksum)
        {
            // The database record comes first: ID 1, a uint left at 0 for the checksum, the major
            // revision, the bytes 1 and 0, another uint 0 and the name Motors.
            byte[] file = Bytes.GetBytes(DbRecord(1, 0u, major, (byte)1, (byte)0, 0u, "Motors") + string.Concat(Records));
            uint sum = 0;
            // The checksum is the unsigned sum of every byte except offsets 4 to 7. Those offsets
            // hold the checksum itself, as the first field after the 4-byte header. It is written
            // there afterwards, or one more than it when the file must fail validation.
            for (int i = 0; i < file.Length; i++)
                sum += (i < 4 || i > 7) ? file[i] : 0u;
            BitConverter.GetBytes(validChecksum ? sum : sum + 1).CopyTo(file, 4);
            File.WriteAllBytes(folder + "Motion.db", file);
            return folder + "Motion.db";
        }

        [Fact]
        public void InternalImport_AddsTheNewMotors_AndKeepsEveryOtherRecord()
        {
            string folder = TestFiles.NewFolder();
            string motionDb = MotionDb(folder, 5, true);

            using (ImportFormForAll form = TestFiles.OpenDialog(true, TestFiles.Motors, motionDb))
            {
                string result = TestFiles.Click(form, "_ImportButton");
                Assert.Contains("Import has been successful.\r\n", result);
                Assert.Contains(" Serial Number: 12\r\nMotion Database Version: 5.1.255\r\nNew motors:\r\n  IM-ROT-100\r\n  IM-LIN-200\r\n", result);

                string history = TestFiles.Click(form, "_HistoryButton");
                Assert.StartsWith("\r\nEarlier import\r\n\r\n", history);
                Assert.Contains("New motors:\r\n  IM-ROT-100\r\n  IM-LIN-200", history);
            }

            string written = Bytes.GetString(File.ReadAllBytes(motionDb));
            // The import changes the database record's name from Motors to Motors+1.
            Assert.Contains("Motors+1\0", written, StringComparison.Ordinal);
            foreach (string record in Records)
                Assert.Contains(record, written, StringComparison.Ordinal);
            // The rotary motor's record refers to family 1, the Induction family already in the
            // file. The linear motor gets a new Linear family record.
            Assert.Contains(DbRecord(5, (ushort)1, (ushort)MotorTypeEnum.INDUCTION_ROTARY, "IM-ROT-100"), written, StringComparison.Ordinal);
            Assert.Contains("Linear\0", written, StringComparison.Ordinal);
            Assert.Contains("IM-LIN-200\0", written, StringComparison.Ordinal);
            // The first import makes exactly one backup before writing.
            Assert.Single(Directory.GetFiles(folder, "Motion_backup_*.db"));
            // Checksum and revision are checked again on reading.
            DatabaseMgrV17.Instance.ReadAndValidateDbData();
            DatabaseMgrV17.Instance.Cleanup();
        }

        [Fact]
        public void InternalImport_ThatAddsNothing_LeavesTheFileAsItIs()
        {
            string folder = TestFiles.NewFolder();
            string motionDb = MotionDb(folder, 5, true);
            using (ImportFormForAll form = TestFiles.OpenDialog(true, TestFiles.Motors, motionDb))
            {
                // The first click imports both motors, and the file's bytes after it become the
                // reference.
                TestFiles.Click(form, "_ImportButton");
                byte[] imported = File.ReadAllBytes(motionDb);

                int questions;
                // Both motors now exist, so NoAll refuses every replacement and nothing is
                // written.
                string result = TestFiles.Click(form, "_ImportButton", new Queue<Buttons>(new[] { Buttons.NoAll }), out questions);

                Assert.Equal("\r\nImport has been unsuccessful.\r\n", result);
                Assert.Equal(imported, File.ReadAllBytes(motionDb));

                // Cancel after a Yes drops the motor answered before it too.
                result = TestFiles.Click(form, "_ImportButton", new Queue<Buttons>(new[] { Buttons.Yes, Buttons.Cancel }), out questions);
                Assert.Equal("\r\nImport has been unsuccessful.\r\n", result);
                Assert.Equal(imported, File.ReadAllBytes(motionDb));
                // Neither refused import adds a backup to the one made by the first import.
                Assert.Single(Directory.GetFiles(folder, "Motion_backup_*.db"));
            }
        }

        /// <summary>
        /// A wrong checksum, a major revision above or below 5, and a .cmf of revision 1 are each
        /// refused.
        /// </summary>
        [Theory]
        [InlineData(5, false, "2", "Motion.db has invalid checksum.")]
        [InlineData(6, true, "2", "Motion.db file has incompatible revision")]
        [InlineData(1, true, "2", "Motion.db file has incompatible revision")]
        [InlineData(5, true, "1", "Cmf file with revision 2 or more is required for this import.")]
        public void Import_RefusesAFileItCannotTake(byte major, bool validChecksum, string cmfRevision, string message)
        {
            string folder = TestFiles.NewFolder();
            string motionDb = MotionDb(folder, major, validChecksum);
            byte[] before = File.ReadAllBytes(motionDb);
            string cmf = folder + "Motors.cmf";
            // The copy gets the revision under test by text replacement, so the sample must
            // contain FormatRevision="2" exactly as written.
            File.WriteAllText(cmf, File.ReadAllText(TestFiles.Motors).Replace("FormatRevision=\"2\"", "FormatRevision=\"" + cmfRevision + "\""));

            DatabaseMgrV17.Instance.DatabaseNamePath = motionDb;
            // The manager is called without the dialog, and each refusal must leave the file's
            // bytes exactly as they were.
            Exception refused = Record.Exception(() => DatabaseMgrV17.Instance.ImportCmf(null, cmf));

            Assert.Equal(message, refused.Message);
            Assert.Equal(before, File.ReadAllBytes(motionDb));
        }
    }
}
