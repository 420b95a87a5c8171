using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
namespace MotionDatabaseTools.V17RecordData
{
	/// <summary>
	/// This class will mainly be responsible for performing 
	/// import operations with the .db version 17. This will
	/// most likely perform most of the import operations at
	/// different levels. The idea is that it will have an
	/// instance of each of record types and will check exhaustively
	/// for existing records in the database in the program. If there's
	/// matching record in the db file, it will update the records in the
	/// record instance of the data otherwise it'll be added as a new record.
	/// 
	/// Then finally this class is responsible for finally writing the 
	/// records back out to the db file (this overwrites the existing data in the
	/// the file with the new data). 
	/// 
	/// It follows singleton pattern to make sure that there
	/// is just single instance of this class along the lines of
	/// database management class v12 and v11
	/// </summary>
	internal class DatabaseMgrV17 : DatabaseMgr
	{
		List<DriveData> _ListDrives;
		List<MotorData> _ListMotors;
		List<FeedbackData> _ListFeedbacks;
		List<AmplifierData> _ListAmplifiers;
		List<BusRegulatorData> _ListBusRegulators;
		List<MotorFamilyData> _ListMotorFamilies;
		List<DriveIdData> _ListDriveIDs;
		List<HistoryData> _ListHistory;
		static DatabaseMgrV17 _Instance;
		MotionDbData _DbData;
		HistoryData _CurrHistoryData;
		bool _bModified;
		/// <summary>
		/// Property to access to this singleton instance.
		/// </summary>
		public static DatabaseMgrV17 Instance
		{
			get
			{
				if(_Instance == null)
				{
					_Instance = new DatabaseMgrV17();
				}
				return _Instance;
			}
		}
		/// <summary>
		/// Default private contructor
		/// </summary>
		private DatabaseMgrV17() { }
		/// <summary>
		/// Sets the data list objects to null. deleting
		/// references to each data from each class. 
		/// </summary>
		public override void Cleanup()
		{
			// After this, AddDataToDb needs ReadAndValidateDbData to run again, because the lists
			// it uses are null.
			_CurrHistoryData = null;
			_ListDrives = null;
			_ListMotors = null;
			_ListFeedbacks = null;
			_ListAmplifiers = null;
			_ListBusRegulators = null;
			_ListMotorFamilies = null;
			_ListDriveIDs = null;
			_ListHistory = null;
		}
		/// <summary>
		/// This method will mainly take the data from 
		/// the list of motor read under <c>.Cmf</c> file
		/// and then save them as a motor record data.
		///
		/// Then finally write all the data in the db 
		/// file.
		/// </summary>
		public override void AddDataToDb(short cmfSerialNum)
		{
			_CurrHistoryData = new HistoryData();
			_CurrHistoryData.CmfSerialNum = cmfSerialNum.ToString();
			AddMotors();

			WriteAllData();
			// Progress goes to 90 after the file is written and to 100 after the history text is
			// built.
			_workerThread.ReportProgress(90);
			string added = _CurrHistoryData.GenerateReport();
			// An empty report means this run recorded no motor, for example when all were skipped.
			if (added.Length == 0)
			{
				_History = "\r\nImport has been unsuccessful.\r\n";
			}
			else
			{
				_History = "\r\nImport has been successful.\r\n";
				_History += added;
			}
			_workerThread.ReportProgress(100);
		}
		/// <summary>
		/// This will read the whole hard-coded binary db file that was
		/// read as memory stream during start-up of this import tools
		/// and then read the section that is specific to the version
		/// that this class has support for. Then store the data in the list
		/// corresponding to their record id in the db file.
		/// </summary>
		public override void ReadAndValidateDbData()
		{
			// load the db into binary reader stream.
			FileStream dbStream = File.Open(_strDbPathName,
				FileMode.Open,
				FileAccess.Read,
				FileShare.Read);
			if (dbStream == null)
			{
				throw new Exception("Failed to open " + _strDbPathName + " file.");
			}

			// Both checks seek by absolute offset, and ReadAllData rewinds for each ID, so reading
			// does not depend on where these checks leave the stream.
			BinaryReader dbDataReader = new BinaryReader(dbStream);
			// The file is closed on a failed check too.
			try
			{
				// Make sure that the file does not contain any error.
				ValidateChecksum(ref dbDataReader);
				// Determine whether this file is compatible with this version.
				ValidateRevision(ref dbDataReader);

				_ListDrives = new List<DriveData>();
				_ListMotors = new List<MotorData>();
				_ListFeedbacks = new List<FeedbackData>();
				_ListAmplifiers = new List<AmplifierData>();
				_ListBusRegulators = new List<BusRegulatorData>();
				_ListMotorFamilies = new List<MotorFamilyData>();
				_ListDriveIDs = new List<DriveIdData>();
				_ListHistory = new List<HistoryData>();

				ReadAllData(ref dbDataReader);
			}
			finally
			{
				dbDataReader.Close();
				dbStream.Close();
			}
		}
		/// <summary>
		/// Validate if the db file has supported revision.
		/// </summary>
		/// <param name="reader"> poitns to the memory stream containing db file</param>
		/// <returns>true always</returns>
		bool ValidateRevision(ref BinaryReader reader)
		{
			byte nMajorRev = 0;
			byte nMinorRev = 0;

			// The major revision is at offset 8 and the minor at offset 9, just after the
			// checksum. Zero in either byte is rejected. Majors 2 to 5 inclusive are accepted.
			reader.BaseStream.Seek(8, SeekOrigin.Begin);
			nMajorRev = reader.ReadByte();
			if(nMajorRev == 0)
			{
				throw new Exception("Motion.db file has invalid format or corrupted");
			}
			nMinorRev = reader.ReadByte();
			if(nMinorRev == 0)
			{
				throw new Exception("Motion.db file has invalid format or corrupted");
			}
			if(nMajorRev > 5 || nMajorRev < 2)
			{
				throw new Exception("Motion.db file has incompatible revision");
			}
			_nDbMajorRev = nMajorRev;
			// The cmf revision is checked only after the db revision has passed.
			if(CmfFileData._FormatRevision < 2)
			{
				throw new Exception("Cmf file with revision 2 or more is required for this import.");
			}
			return true;
		}
		/// <summary>
		/// Read the checksum data from the file and then 
		/// calculate the checksum by using the method provided
		/// by the OEM. Then compare the calculated checksum with
		/// one provided in the file to make sure that the user
		/// has the valid motion.db file.
		/// </summary>
		/// <param name="reader">points to the memory stream of the file to be imported.</param>
		/// <returns>result of the validation</returns>
		bool ValidateChecksum(ref BinaryReader reader)
		{
			uint nChecksum = 1;
			uint nSum = 0;
			int nData = 0;
			// seek the check sum pos.
			reader.BaseStream.Seek(4, SeekOrigin.Begin);
			// The stored checksum occupies offsets 4 to 7, little-endian as BinaryReader reads it.
			nChecksum = reader.ReadUInt32();

			// back to the beginning.
			reader.BaseStream.Seek(0, SeekOrigin.Begin);
			// Example: bytes 01 02 03 04, then four checksum bytes, then 0A 0B give a sum of
			// 1+2+3+4+10+11 = 31. The stored checksum must equal that.
			for(int i =0; i < 4; i++)
			{
				nData = reader.ReadByte();
				nSum += (uint)nData;
			}
			// This space is occupied by checksum data.
			// skip these area.
			reader.BaseStream.Seek(4, SeekOrigin.Current);
			// nData starts at 0, so the first pass adds nothing, and the final -1 from ReadByte is
			// never added. The uint sum wraps modulo 2^32.
			nData = 0;
			do
			{
				nSum +=(uint)nData;
				nData = reader.BaseStream.ReadByte();

			} while (nData != -1);
			// comparing checksum value.
			if(nSum != nChecksum)
			{
				throw new Exception("Motion.db has invalid checksum.");
			}
			return true;
		}
		/// <summary>
		/// This will mainly try to find the first record with the ID
		/// and return true if found.
		/// </summary>
		/// <param name="reader">points to the memory stream of the file to be imported.</param>
		/// <param name="RecordID">Record ID that we are looking for.</param>
		/// <returns></returns>
		bool FindFirstRecordID(ref BinaryReader reader, UInt16 RecordID)
		{
			UInt16 nIDTemp = 0;
			UInt16 nLenTemp = 0;
			reader.BaseStream.Seek(0, SeekOrigin.Begin);
			// Every record starts with a UInt16 ID and a UInt16 length. The length counts from the
			// record start, because the skip happens after rewinding over the header. Example: a
			// record at offset 100 with length 40 puts the next header at 140. The scan starts at
			// offset 0, so bytes 0 to 3 are taken as the first header.
			while (RecordID != nIDTemp)
			{
				// PeekChar serves only as an end-of-stream test and does not move the position.
				if (reader.PeekChar() == -1)
				{
					break;
				}
				nIDTemp = reader.ReadUInt16();
				nLenTemp = reader.ReadUInt16();
				// Rewinds so the reader sits on the header, where Data.Read starts.
				reader.BaseStream.Seek(-4, SeekOrigin.Current);
				if (RecordID == nIDTemp)
					break;
				reader.BaseStream.Seek(nLenTemp, SeekOrigin.Current);
			}
			// When the ID is not found, the reader is left at end of stream.
			if (RecordID != nIDTemp)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// This will mainly read all the data with the record
		/// id that s is supported by this version and then populate
		/// the all the records in the corresponding lists.
		/// </summary>
		/// <param name="reader">points to the memory stream of the file to be imported.</param>
		/// <returns></returns>
		bool ReadAllData(ref BinaryReader reader)
		{
			// Each lookup rewinds to offset 0, so this call order need not match the record order
			// in the file.
			ReadDBData(ref reader);
			ReadData(ref reader, BaseDbData.RECORD_ID_DRIVE);
			ReadData(ref reader, BaseDbData.RECORD_ID_AMP);
			ReadData(ref reader, BaseDbData.RECORD_ID_BUSREG);
			ReadData(ref reader, BaseDbData.RECORD_ID_MOTOR);
			ReadData(ref reader, BaseDbData.RECORD_ID_FEEDBACK);
			ReadData(ref reader, BaseDbData.RECORD_ID_MOTORFAMILY);
			ReadData(ref reader, BaseDbData.RECORD_ID_DRIVEID);
			ReadData(ref reader, BaseDbData.RECORD_ID_HISTORY);
			return true;
		}
		/// <summary>
		/// This will read the record data corresponding to the MotionDbData
		/// and then create the corresponding instance of to store the data.
		/// </summary>
		/// <param name="reader">points to the memory stream of the file to be imported.</param>
		/// <returns></returns>
		bool ReadDBData(ref BinaryReader reader)
		{
			FindFirstRecordID(ref reader, BaseDbData.RECORD_ID_DATABASE);
			_DbData = new MotionDbData();
			_DbData.Read(ref reader);
			return true;
		}
		/// <summary>
		/// This will read all the data in the .db file with the record ID
		/// specified and then insert them in the corresponding lists. It
		/// also calls a method to create new record which is different for
		/// each record id.
		/// </summary>
		/// <param name="reader">points to the memory stream of the file to be imported.</param>
		/// <param name="RecordID">Record ID of the record we are looking for.</param>
		/// <returns></returns>
		bool ReadData(ref BinaryReader reader, UInt16 RecordID)
		{
			bool bFoundID = FindFirstRecordID(ref reader, RecordID);
			BaseDbData Data = null;
			// Reading runs sequentially from the first record with this ID. It stops at end of
			// stream or when Read returns false.
			while (bFoundID)
			{
				if (reader.PeekChar() == -1)
					break;
				Data = CreateNewRecord(RecordID);
				// if fail to read for any reason, we quit this process since
				// the file has invalid data or all data read.
				bFoundID = Data.Read(ref reader);
				// failed to read anymore data, we don't need to do anything.
				if (!bFoundID)
					break;
				AddNewRecord(RecordID, Data);
			}
			return true;
		}
		/// <summary>
		/// This will simply populate all the data in the corresponding
		/// lists depending on the record ID.
		/// </summary>
		/// <param name="RecordID">Record Id of the record to be updated.</param>
		/// <param name="pData">reference to the record itself</param>
		void AddNewRecord(UInt16 RecordID, BaseDbData pData)
		{
			// The cases must stay in step with CreateNewRecord. Any ID other than 2 to 9 throws.
			switch (RecordID)
			{
				case BaseDbData.RECORD_ID_FEEDBACK:
					_ListFeedbacks.Add((FeedbackData)pData);
					break;

				case BaseDbData.RECORD_ID_AMP:
					_ListAmplifiers.Add((AmplifierData)pData);
					break;

				case BaseDbData.RECORD_ID_BUSREG:
					_ListBusRegulators.Add((BusRegulatorData)pData);
					break;

				case BaseDbData.RECORD_ID_DRIVE:
					_ListDrives.Add((DriveData)pData);
					break;

				case BaseDbData.RECORD_ID_MOTOR:
					_ListMotors.Add((MotorData)pData);
					break;

				case BaseDbData.RECORD_ID_MOTORFAMILY:
					_ListMotorFamilies.Add((MotorFamilyData)pData);
					break;

				case BaseDbData.RECORD_ID_DRIVEID:
					_ListDriveIDs.Add((DriveIdData)pData);
					break;

				case BaseDbData.RECORD_ID_HISTORY:
					_ListHistory.Add((HistoryData)pData);
					break;
				default:
					throw new Exception("Trying to create unsupported record.");
			}
		}
		/// <summary>
		/// Handy method to create different type of record depending
		/// on the Record ID passed to the method which is used
		/// while reading the .db file.
		/// </summary>
		/// <param name="RecordID">Record ID of the record to be created.</param>
		/// <returns>the newly created record instance with the specified record ID</returns>
		BaseDbData CreateNewRecord(UInt16 RecordID)
		{
			BaseDbData Data = null;
			switch (RecordID)
			{
				case BaseDbData.RECORD_ID_FEEDBACK:
					Data = new FeedbackData();
					break;
				case BaseDbData.RECORD_ID_AMP:
					Data = new AmplifierData();
					break;

				case BaseDbData.RECORD_ID_BUSREG:
					Data = new BusRegulatorData();
					break;

				case BaseDbData.RECORD_ID_DRIVE:
					Data = new DriveData();
					break;

				case BaseDbData.RECORD_ID_MOTOR:
					Data = new MotorData();
					break;

				case BaseDbData.RECORD_ID_MOTORFAMILY:
					Data = new MotorFamilyData();
					break;

				case BaseDbData.RECORD_ID_DRIVEID:
					Data = new DriveIdData();
					break;

				case BaseDbData.RECORD_ID_HISTORY:
					Data = new HistoryData();
					break;
				default:
					throw new Exception("Unknown record id.");
			}
			return Data;
		}
		/// <summary>
		/// This will check if there is no motor with same catalog number already
		/// existing the <c>Motion.db</c> file and add the motor that will be 
		/// read from the .cmf file.
		/// 
		/// Display a warning message dialog in case the motor with the same
		/// catalog number is found in the users application db. 
		/// </summary>
		void AddMotors() 
		{
			MotorData motorData = null;
			// This will tell us if the motor already exists in the records
			bool bMotorPreviouslyExists = false;
			// Each import starts unmodified, so one that adds nothing leaves the file as it is.
			_bModified = false;
			// _NoReplaceAll and _ReplaceAll are not reset here, so a Yes All or No All answer
			// holds for the rest of the list.
			foreach(AMotor cmfMotorData in _ListOfMotors)
			{
				bMotorPreviouslyExists = false;
				// Check if the motor exists in the database
				// If it does display the dialog and ask the
				// question if the user
				if(FindMotor(cmfMotorData.CatalogNumber, ref motorData))
				{
					if(_NoReplaceAll)
					{
						continue;
					}
					if(!_ReplaceAll)
					{
						string dialogBox = string.Format("Motor {0} already exists in the database. Do you want to replace it?", cmfMotorData.CatalogNumber);
						Buttons result = CustomMessageBox.ShowBox(dialogBox);
						if(result == Buttons.Yes)
							bMotorPreviouslyExists = true;
						else if (result == Buttons.YesAll)
						{
							bMotorPreviouslyExists = true;
							_ReplaceAll = true;
						}
						else if (result == Buttons.NoAll)
						{
							_NoReplaceAll = true;
							continue;
						}
						else if (result == Buttons.No)
							continue;
						else if (result == Buttons.Cancel)
						{
							// Cancel clears _bModified, so WriteAllData writes nothing and makes
							// no backup. This holds even though motors earlier in this loop are
							// already in _ListMotors; their history is dropped with them, so the
							// import is reported unsuccessful.
							_NoReplaceAll = true;
							_bModified = false;
							_CurrHistoryData = new HistoryData();
							return;
						}
					}
					// The old record is removed before the new one is added, so the replaced motor
					// is not written back.
					_ListMotors.Remove(motorData);
					motorData = null;
					// Also reached when _ReplaceAll skips the dialog, so the history still records
					// a replacement.
					bMotorPreviouslyExists = true;
				}
				_bModified = true;
				motorData = AddMotorData(cmfMotorData);
				// Build the history for this import. Finally this
				// will be saved as record to our version of the 
				// db file.
				string historyInfo = motorData.GetHistoryInfo();
				if(bMotorPreviouslyExists)
					_CurrHistoryData.AddReplaced(historyInfo);
				else
					_CurrHistoryData.AddNew(historyInfo);
			}
		}
		/// <summary>
		/// This method is responsible for finding the matching motor with the
		/// Catalog Number provided. This searches for the motor in the motor
		/// list created during initial import of this motor from the <c>'motion.db'</c> file
		/// and saves each motor as a motor data instance.
		/// </summary>
		/// <param name="catalogNum">Name of the catalog number motor user is trying to add</param>
		/// <param name="motor"> MotorData to be found. This is just an out parameter</param>
		/// <returns> Whether the motor with the Catalog Number exists or not </returns>
		bool FindMotor(string catalogNum, ref MotorData motor) 
		{
			// Catalog numbers read from the db keep a trailing '\0', so one is appended before
			// comparing. A CMF number that only matches without it counts as new.
			motor = _ListMotors.Find(delegate(MotorData m) { return catalogNum+'\0' == m.CatalogNum;});
			if(motor == null)
				return false;

			return true;
		}
		/// <summary>
		/// This will add the specified motor as a motor data along with its
		/// Motor Family. The Motor Family is created if no family with
		/// that name exists yet.
		/// </summary>
		/// <param name="cmfMotorData"> This references the motor that needs to be added</param>
		/// <returns></returns>
		MotorData AddMotorData(AMotor cmfMotorData) 
		{
			MotorData motorData = new MotorData();
			// break the comma separated values of motor families and
			// split then into an array of string.
			string familyToFind = "";
			char[] delim = {','};
			// Split does not trim, so " Standard" counts as a family other than Standard. When
			// every entry is "Standard", familyToFind stays empty.
			string[] motorFamilies = cmfMotorData.MotorFamilies.Split(delim);
			// The first motor family will always be Standard so pick the
			// second one.
			foreach(string fam in motorFamilies)
			{
				if(fam != "Standard")
				{
					familyToFind = fam;
					break;
				}
			}
			// Search for this family in the list of family, create one
			// if such family doesn't exist.
			MotorFamilyData motorFamilyData = _ListMotorFamilies.Find(delegate(MotorFamilyData f) { return familyToFind+'\0' == f.FamilyName;});
			if(motorFamilyData == null)
			{
				motorFamilyData = new MotorFamilyData();
				motorFamilyData.FamilyName = familyToFind;
				motorFamilyData.Init(cmfMotorData);
				_ListMotorFamilies.Add(motorFamilyData);
			}
			motorData.MotorFamily = motorFamilyData.MotorFamilyID;
			motorData.Init(cmfMotorData);
			_ListMotors.Add(motorData);
			return motorData;
		}
		/// <summary>
		/// If there is atleast one motor added, this will call methods
		/// to write all the data to the db file. This will also call
		/// methods to create history for this reord.
		/// </summary>
		/// <returns>false if there's error.</returns>
		bool WriteAllData()
		{
			// When no motor was added or replaced, no backup is made and the db file is not
			// rewritten.
			if(!_bModified)
				return true;

			// Create backup file of our current motion.db file
			DateTime today = DateTime.Now;
			// Example: Motion.db gives Motion_backup_<year>_<month>_<day>_<hour>_<minute>_<second>.db,
			// with unpadded numbers.
			string backupPath = Path.Combine(Path.GetDirectoryName(_strDbPathName), Path.GetFileNameWithoutExtension(_strDbPathName));
			backupPath = backupPath + "_backup_" + today.Year.ToString() + "_" + today.Month.ToString() + "_" + today.Day.ToString() + "_" + today.Hour.ToString() + "_" + today.Minute.ToString() + "_" + today.Second.ToString();
			backupPath = backupPath + ".db";
			// The backup is copied before FileMode.Create truncates the db, so when File.Copy
			// throws (for example because the backup name already exists), the db file is left
			// untouched.
			File.Copy(this._strDbPathName, backupPath);
			// FileMode.Create empties the file, so everything written comes from the in-memory
			// lists. ReadWrite access is needed because CalculateChecksum reads the bytes back
			// through this stream.
			FileStream fileStream = File.Open(_strDbPathName,
				FileMode.Create,
				FileAccess.ReadWrite,
				FileShare.ReadWrite);
			BinaryWriter writer = new BinaryWriter(fileStream);
			// if at least one motor has been added, update database name
			// i.e. the date with the current session date.
			// else we leave the db name untouched and simply write all
			// the data back to the db file, with modified content if the
			// motor is replaced by a new one.
			if (_bModified)
			{
				_DbData.UpdateName();
			}
			// Records go out grouped by type in this order. Reading here finds records by ID, so
			// it does not rely on this order.
			_DbData.Write(ref writer);
			foreach(DriveIdData data in _ListDriveIDs)
			{
				data.Write(ref writer);
			}

			foreach(FeedbackData data in _ListFeedbacks)	
			{
				data.Write(ref writer);
			}
			foreach(AmplifierData data in _ListAmplifiers)	
			{
				data.Write(ref writer);
			}
			foreach(DriveData data in _ListDrives)	
			{
				data.Write(ref writer);
			}
			foreach(BusRegulatorData data in _ListBusRegulators)	
			{
				data.Write(ref writer);
			}
			foreach(MotorData data in _ListMotors)	
			{
				data.Write(ref writer);
			}
			foreach(MotorFamilyData data in _ListMotorFamilies)	
			{
				data.Write(ref writer);
			}
			// write the history to the db file for future reference
			foreach(HistoryData data in _ListHistory)	
			{
				data.Write(ref writer);
			}
			// add the history record of this import.
			if (_bModified)
			{
				// The record for this import is written after the existing history, so it is
				// always last.
				_CurrHistoryData.SetMotionDbVersion(_DbData.MajorRev, _DbData.MinorRev, _DbData.CustomRev);
				_CurrHistoryData.Write(ref writer);
			}
			// calculate checksum and write to the file.
			uint nChecksum = CalculateChecksum(writer);
	
			// seek to the checksum section.
			writer.Seek(4, SeekOrigin.Begin);
			// write checksum to the file.
			writer.Write(nChecksum);
			writer.Flush();
			writer.Close();
			fileStream.Close();
			return true;
		}
		/// <summary>
		/// This calculates checksum for the .db file
		/// </summary>
		/// <param name="writer"></param>
		/// <returns>The value of calculated checksum.</returns>
		uint CalculateChecksum(BinaryWriter writer)
		{
			// Sums every byte from offset 0, including offsets 4 to 7 as _DbData.Write left them.
			// ValidateChecksum skips those four bytes instead.
			uint nChecksum = 0;
			writer.Seek(0, SeekOrigin.Begin);
			// The writer is left at end of file, so reading restarts at offset 0.
			// BaseStream flushes the writer at each call, and Mono's FileStream loses its read
			// position on that flush, so the stream is taken once.
			Stream stream = writer.BaseStream;
			int nData = stream.ReadByte();
			do 
			{
				nChecksum += (uint)nData;
				nData = stream.ReadByte();

			} while (nData != -1);
			return nChecksum;
		}
		/// <summary>
		/// This will mainly load the .db file and read all the 
		/// history data from all the history and append all 
		/// to the string to generate the whole history for this
		/// .db file.
		/// </summary>
		/// <returns>a string containing a history for all import or export</returns>
		public override string GetImportHistory() 
		{
			// Only history records (ID 9) are read, without checksum or revision checks.
			// _ListHistory is replaced and then set to null, so this must not run between
			// ReadAndValidateDbData and AddDataToDb.
			string history = "";
			FileStream fileStream = File.Open(_strDbPathName,
				FileMode.Open,
				FileAccess.Read,
				FileShare.Read);
			BinaryReader reader = new BinaryReader(fileStream);
			_ListHistory = new List<HistoryData>();
			ReadData(ref reader, BaseDbData.RECORD_ID_HISTORY);
			foreach(HistoryData data in _ListHistory)
			{
				history += data.GenerateReport();
			}
			reader.Close();
			fileStream.Close();
			if(history.Length == 0)
				history = "There is no history available.";
			_ListHistory = null;
			return history;
		}
	}
}
