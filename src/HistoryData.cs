/*
 * Records each import as a row in the ImportHistory table and turns that table back into text for
 * display. AddToTheDatabase writes one row stamped with the current time and the CmfSerialNum
 * value, so the serial number must be set before that call. GetAllImportHistory reads every row
 * back and joins them into one string.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Builds and reads ImportHistory rows; the serial number set through CmfSerialNum is written with
    /// each import.
    /// </summary>
    public class HistoryData
    {
        private short _CmfSerialNum;

        public HistoryData()
        {

        }
        public String AddToTheDatabase(String history)
        {
            // An empty history writes nothing and returns the cancel message; a null history
            // throws here.
            if (0 == history.Length)
                return("\nImport was cancelled or no motors were found to be added to the database.");

            String dateTime = System.DateTime.Now.ToString();
            // Single quotes in the history are doubled so the SQL text literal stays intact; the
            // time goes in as text in the current culture's format.
            String query = " INSERT INTO ImportHistory " +
                           "([SerialNum], [ImportTime], [ImportHistory])" +
                           "VALUES (" + _CmfSerialNum + ", '" + dateTime + "', '" + history.Replace("'", "''") + "')";
            Database.Instance.ExecuteInsertAutoGenId(query, "ImportHistory");
            
            String sRet = "\nImport was successful!\n\n\n" + dateTime;
            // A serial number of zero or less is left out of the returned text, though the row
            // still stores it.
            if (_CmfSerialNum > 0)
            {
                sRet += " Serial Number: ";
                sRet += _CmfSerialNum.ToString();
            }
            sRet += " \nImport History: \r\n";
            sRet += history;
            return sRet;
        }

        public String GetAllImportHistory()
        {
            String sRet = "";
            String query = " SELECT * FROM ImportHistory";
            IDataReader dataReader = null;

            try
            {
                dataReader = Database.Instance.ExecuteRead(query);

                while (dataReader.Read())
                {
                    String sSN = "";
                    // Columns are read by position: 1 as the serial number, 2 as the time and 3 as
                    // the history text; column 0 is not read.
                    if (dataReader.GetInt16(1) > 0)
                    {
                        sSN = " Serial Number: ";
                        sSN += dataReader.GetInt16(1).ToString();
                    }

                    sRet += dataReader.GetDateTime(2).ToString();
                    sRet += sSN;
                    sRet += "\n Import History: \n";
                    sRet += dataReader.GetString(3);
                    sRet += "\n";
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a null column that GetInt16 or GetString cannot convert, is
                // rethrown as one ApplicationException carrying the original message, and the
                // finally block still closes the reader.
                throw new ApplicationException("Get Import History failed. " + e.Message);
            }
            finally
            {
                if (dataReader != null)
                    dataReader.Close();
            }

            if (0 == sRet.Length)
                sRet = "\nThere is no history available.";

            return sRet;
        }

        public short CmfSerialNum
        {
            get
            {
                return _CmfSerialNum;
            }
            set
            {
                _CmfSerialNum = value;
            }
        }
    }
}
