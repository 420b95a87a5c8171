/*
 * Models a mechanical load, given by transmission input and output revolutions, lead, limit-switch
 * flag and load ratio, and moves it between three places. It reads a load from a CMF <Load>
 * element or from a Load table row by ID. It stores a load in the Load table, matched by name or
 * by identical values. It writes a load back out as CMF text. SQL commands are built as text, with
 * names quoted by SqlText and numbers formatted in the invariant culture wherever they could be
 * fractional.
 */
using System;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml;
using System.Data;

namespace MotionDatabaseTools
{
    //	<Load Name="4_5_1.250_false_3" IntegralLimitSwitch="False" TransmissionInputRevs="4" TransmissionOutputRevs="5" Lead="1.250" LoadRatio="3" />
    public class Load
    {
        #region Field names
        private const string ID = "ID";
        private const string NAME = "Name";
        private const string TRANSMISSION_IN = "TransmissionInputRevs";
        private const string TRANSMISSION_OUT = "TransmissionOutputRevs";
        private const string LEAD = "Lead";
        private const string INTEGRAL_LIMIT = "IntegralLimitSwitch";
        private const string LOAD_RATIO = "LoadRatio";
        #endregion

        #region  fields
        private int _ID;
        private int _TransmissionInputRevs;
        private int _TransmissionOutputRevs;
        private double _Lead;
        private bool _IntegralLimitSwitch;
        private double _LoadRatio;
        /// <summary>
        /// The order matters: Add fills VALUES positionally, putting the five numbers in {1} to {5}
        /// and the quoted name in '{6}', last.
        /// </summary>
        string _Columns = SQLHelper.CommaList(new[] {"[TransmissionInputRevs]"
                                                     ,"[TransmissionOutputRevs]"
                                                     ,"[Lead]"
                                                     ,"[IntegralLimitSwitch]"
                                                     ,"[LoadRatio]"
                                                     ,"[Name]"});
        string _Name = "";
        #endregion

        /// <summary>
        /// Advances to the next sibling &lt;Load&gt; element. Name is optional, but every other
        /// attribute is required.
        /// </summary>
        public Load(System.Xml.XmlTextReader xmlReader)
        {
            if (xmlReader.ReadToNextSibling("Load") == false)
            {
                throw new XmlException("Load section is missing.");
            }
            // When Name is absent, _Name stays empty, and AddToTheDatabase later finds a matching
            // row or builds a name from the values.
            if (xmlReader.MoveToAttribute(NAME))
            {
                _Name = xmlReader.Value;

                InputValidator.ValidateText(_Name);
            }
            if (ReadAttr(xmlReader, TRANSMISSION_IN))
                _TransmissionInputRevs = Convert.ToInt32(xmlReader.Value);

            if (ReadAttr(xmlReader, TRANSMISSION_OUT))
                _TransmissionOutputRevs = Convert.ToInt32(xmlReader.Value);

            if (ReadAttr(xmlReader, LEAD))
                _Lead = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

            // Convert.ToBoolean accepts "True" or "False" in any letter case; other text throws
            // FormatException.
            if (ReadAttr(xmlReader, INTEGRAL_LIMIT))
                _IntegralLimitSwitch = Convert.ToBoolean(xmlReader.Value);


            if (ReadAttr(xmlReader, LOAD_RATIO))
                _LoadRatio = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);
            // Returns the reader from the last attribute to the <Load> element itself, so the
            // caller's next navigation starts from the element.
            xmlReader.MoveToElement();
        }
        // Create the Load from record retrieved with the recordId
        public Load(int recordId)
        {
            // recordId is an int, so formatting it straight into the query cannot add quotes or
            // other SQL.
            string cmdTxt = string.Format(
                                                @"SELECT *
                                                FROM Load 
                                                WHERE (Load.ID = {0})"
                                                , recordId);
            IDataReader reader = Database.Instance.ExecuteRead(cmdTxt);
            try
            {
                // A missing row throws, and the finally block still closes the reader.
                if (reader.Read() == false)
                    throw new Exception("Load with Id: " + recordId + " not found in the Load table.");

                _Name = Convert.ToString(reader[NAME]);
                _TransmissionInputRevs = Convert.ToInt32(reader[TRANSMISSION_IN]);
                _TransmissionOutputRevs = Convert.ToInt32(reader[TRANSMISSION_OUT]);
                _Lead = Convert.ToDouble(reader[LEAD]);
                _IntegralLimitSwitch = Convert.ToBoolean(reader[INTEGRAL_LIMIT]);
                _LoadRatio = Convert.ToDouble(reader[LOAD_RATIO]);
            }
            finally
            {
                reader.Close();
            }
        }


        /// <summary>
        /// A named load is looked up by name. If found, its row is updated in place and keeps its
        /// ID; if not, the load is inserted. An unnamed load that matches an existing row's values
        /// adopts that row's ID and name, and nothing is written. Otherwise it gets a name built
        /// from its values and is inserted. For example, 4 and 5 revs, lead 1.25, no limit switch
        /// and ratio 3 give "4_5_1.25_False_3", with the lead written in the current culture.
        /// </summary>
        public void AddToTheDatabase()
        {
            bool found = false;
            if (_Name.Length != 0)
            {
                found = FindByName();
                if (found)
                    Update();
            }
            else
            {
                found = FindByAttributes();
                if (!found)
                    _Name = _TransmissionInputRevs.ToString() + "_" + _TransmissionOutputRevs.ToString() + "_" + _Lead.ToString() + "_"
                    + _IntegralLimitSwitch.ToString() + "_" + _LoadRatio.ToString();
            }

            if (found == false)
                Add();
        }

        /// <summary>
        /// Convert.ToDecimal turns the flag into 1 or 0. The new row's generated ID is kept in _ID.
        /// </summary>
        private bool Add()
        {
            // Invariant, so a fractional number keeps its point inside the SQL text.
            string cmdTxt = string.Format(CultureInfo.InvariantCulture,
                                                @" INSERT INTO Load ({0})
                                                VALUES ({1}, {2}, {3}, {4}, {5}, '{6}')"
                                                , _Columns
                                                , _TransmissionInputRevs
                                                , _TransmissionOutputRevs
                                                , _Lead
                                                , Convert.ToDecimal(_IntegralLimitSwitch)
                                                , _LoadRatio
                                                , SqlText(_Name));
            _ID = Database.Instance.ExecuteInsertAutoGenId(cmdTxt, "Load");
            return false;

        }

        /// <summary>
        /// Matches the row by name and changes only the five numeric columns; returns whether any
        /// row was affected.
        /// </summary>
        private bool Update()
        {
            string cmdTxt = string.Format(CultureInfo.InvariantCulture,
                                                @" UPDATE Load 
                                                SET TransmissionInputRevs = {0}, TransmissionOutputRevs = {1},
                                                    Lead = {2}, IntegralLimitSwitch = {3}, LoadRatio = {4}
                                                WHERE (Load.Name = '{5}')"
                                                , _TransmissionInputRevs
                                                , _TransmissionOutputRevs
                                                , _Lead
                                                , Convert.ToDecimal(_IntegralLimitSwitch)
                                                , _LoadRatio
                                                , SqlText(_Name));
            return Database.Instance.ExecuteWrite(cmdTxt) > 0;
        }


        /// <summary>
        /// On a match, _ID takes the row's ID; otherwise _ID is left unchanged.
        /// </summary>
        public bool FindByName()
        {
            string cmdTxt = string.Format(
                                                @" SELECT {0} 
                                                FROM Load  
                                                WHERE (Load.Name = '{1}')"
                                                , ID
                                                , SqlText(_Name));
            bool found = false;
            IDataReader reader = null;
            try
            {
                reader = Database.Instance.ExecuteRead(cmdTxt);
                // The assignment is deliberate: found records whether a row came back.
                if (found = reader.Read())
                {
                    _ID = reader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
                throw new Exception("Find Load by Name failed. " + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return found;
        }

        /// <summary>
        /// Requires an exact match on all five values, so lead and ratio must equal the stored
        /// numbers exactly, not approximately.
        /// </summary>
        public bool FindByAttributes()
        {
            string cmdTxt = string.Format(CultureInfo.InvariantCulture,
                                                @" SELECT * 
                                                FROM Load  
                                                WHERE (TransmissionInputRevs = {0})
                                                  AND (TransmissionOutputRevs = {1})
                                                  AND (Lead= {2})
                                                  AND (IntegralLimitSwitch = {3})  
                                                  AND (LoadRatio= {4})"
                                                , _TransmissionInputRevs
                                                , _TransmissionOutputRevs
                                                , _Lead
                                                , Convert.ToDecimal(_IntegralLimitSwitch)
                                                , _LoadRatio);
            bool found = false;
            IDataReader reader = null;
            try
            {
                reader = Database.Instance.ExecuteRead(cmdTxt);
                if (found = reader.Read())
                {
                    // This depends on the Load table's column order: SELECT * must return ID at
                    // index 0 and Name at index 6.
                    _ID = reader.GetInt32(0);
                    _Name = reader.GetString(6);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Find Load by Attributes failed. " + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return found;
        }

        /// <summary>
        /// Doubles each single quote so a name stays inside its SQL quotes, for example a'b becomes
        /// a''b; null becomes empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true or throws, and leaves the reader on the attribute so the caller can read
        /// Value.
        /// </summary>
        bool ReadAttr(System.Xml.XmlTextReader reader, string attrName)
        {
            bool ret = reader.MoveToAttribute(attrName);
            if (!ret)
            {
                throw new XmlException(attrName + " is a required attribute for Load section");
            }

            return ret;
        }

        /// <summary>
        /// Writes one attribute per line, including an empty Name. Lead and LoadRatio are written
        /// in the invariant culture and booleans as "True" or "False", so the constructor that
        /// takes an XmlTextReader can read the text back.
        /// </summary>
        public string GenerateCmfData()
        {
            string cmfData = "<Load \n";
            cmfData += cmfLine(NAME, _Name);
            cmfData += cmfLine(INTEGRAL_LIMIT, Convert.ToString(_IntegralLimitSwitch));
            cmfData += cmfLine(TRANSMISSION_IN, Convert.ToString(_TransmissionInputRevs));
            cmfData += cmfLine(TRANSMISSION_OUT, Convert.ToString(_TransmissionOutputRevs));
            cmfData += cmfLine(LEAD, Convert.ToString(_Lead, CultureInfo.InvariantCulture));
            cmfData += cmfLine(LOAD_RATIO, Convert.ToString(_LoadRatio, CultureInfo.InvariantCulture));
            cmfData += "/> \n";
            return cmfData;
        }

        private string cmfLine(string key, string value)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into XML entities, so a value cannot
            // end the attribute early.
            return (key + "=\"" + SecurityElement.Escape(value) + "\"\n");
        }



        #region Properties
        public string Name
        {
            get { return _Name; }
        }

        public int TransmissionInputRevs
        {
            get { return _TransmissionInputRevs; }
        }

        public int TransmissionOutputRevs
        {
            get { return _TransmissionOutputRevs; }
        }

        public double Lead
        {
            get { return _Lead; }
        }

        public double LoadRatio
        {
            get { return _LoadRatio; }
        }

        /// <summary>
        /// Gives the int ID widened to double; it stays 0 until a find or an insert sets it.
        /// </summary>
        public double LoadID
        {
            get { return _ID; }
        }
        #endregion

    }

}
