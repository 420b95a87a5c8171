using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Security;
using System.Xml;

namespace MotionDatabaseTools
{
    //	<Motor CatalogNumber="MPL-B310P" MotorType="INDUCTION_ROTARY" MotorFamilies="Standard,MPL">
    //	    <InductionRotaryData Frequency="60" ... /> or <InductionLinearData ... />
    //	    <Load ... />
    //	</Motor>
    /// <summary>
    /// One induction motor of a .cmf file or of a motor table, with its attributes and its load.
    /// </summary>
    public class AMotor
    {
        #region Field names
        private const string CATALOG_NUMBER = "CatalogNumber";
        private const string MOTOR_TYPE = "MotorType";
        private const string MOTOR_FAMILIES = "MotorFamilies";
        private const string LOAD_ID = "LoadID";
        #endregion

        #region fields
        private string _CatalogNumber;
        private string _MotorFamilies;
        private MotorTypeEnum _MotorType;
        private InductionMotorAttributes _Attributes;
        private Load _Load;
        #endregion fields

        /// <summary>
        /// Reads the Motor element the reader sits on, its data section and the Load after it.
        /// </summary>
        public AMotor(XmlTextReader xmlReader)
        {
            _CatalogNumber = xmlReader.GetAttribute(CATALOG_NUMBER);
            InputValidator.ValidateText(_CatalogNumber);
            _MotorFamilies = xmlReader.GetAttribute(MOTOR_FAMILIES) ?? "";

            // Only the induction motors are supported in this release.
            if (!Enum.TryParse(xmlReader.GetAttribute(MOTOR_TYPE), out _MotorType)
                || (MotorTypeEnum.INDUCTION_ROTARY != _MotorType && MotorTypeEnum.INDUCTION_LINEAR != _MotorType))
            {
                throw new ObjectCreationFailedException(ProjectStrings.MOTOR_TYPE_INVALID);
            }

            if (xmlReader.ReadToDescendant(SectionName) == false)
                throw new XmlException(SectionName + " section is missing.");
            _Attributes = new InductionMotorAttributes(xmlReader, _MotorType);
            _Load = new Load(xmlReader);
        }

        /// <summary>
        /// Creates the motor from a row of its type's table.
        /// </summary>
        public AMotor(IDataReader reader, MotorTypeEnum motorType)
        {
            _MotorType = motorType;
            _CatalogNumber = Convert.ToString(reader[CATALOG_NUMBER]);
            _MotorFamilies = Convert.ToString(reader[MOTOR_FAMILIES]);
            _Attributes = new InductionMotorAttributes(reader, motorType);
            _Load = new Load(Convert.ToInt32(reader[LOAD_ID]));
        }

        public bool IsInTheDatabase()
        {
            IDataReader reader = Database.Instance.ExecuteRead(
                "SELECT ID FROM " + TableName + " WHERE CatalogNumber = ?", _CatalogNumber);
            bool found = reader.Read();
            reader.Close();
            return found;
        }

        /// <summary>
        /// Adds the motor with its load, replacing a motor with the same catalog number. Returns
        /// whether one was replaced.
        /// </summary>
        public bool AddToTheDatabase()
        {
            _Load.AddToTheDatabase();
            bool replaced = Database.Instance.ExecuteWrite(
                "DELETE FROM " + TableName + " WHERE CatalogNumber = ?", _CatalogNumber) > 0;

            List<string> columns = new List<string>(new string[] { CATALOG_NUMBER, MOTOR_FAMILIES, LOAD_ID });
            columns.AddRange(_Attributes.Names);
            List<object> values = new List<object>(new object[] { _CatalogNumber, _MotorFamilies, (int)_Load.LoadID });
            values.AddRange(_Attributes.Values);
            string command = "INSERT INTO " + TableName + " (" + SQLHelper.CommaList(columns.ToArray()) + ")"
                + " VALUES (" + SQLHelper.CommaList(columns.ConvertAll(column => "?").ToArray()) + ")";
            Database.Instance.ExecuteWrite(command, values.ToArray());
            return replaced;
        }

        /// <summary>
        /// Writes the motor back in the form the XML constructor reads.
        /// </summary>
        public string GenerateCmfData()
        {
            string cmfData = "<Motor " + CATALOG_NUMBER + "=\"" + SecurityElement.Escape(_CatalogNumber) + "\" "
                + MOTOR_TYPE + "=\"" + _MotorType + "\" "
                + MOTOR_FAMILIES + "=\"" + SecurityElement.Escape(_MotorFamilies) + "\">\n";
            cmfData += "<" + SectionName + " \n";
            string[] names = _Attributes.Names;
            object[] values = _Attributes.Values;
            for (int i = 0; i < names.Length; i++)
            {
                cmfData += names[i] + "=\"" + Convert.ToString(values[i], CultureInfo.InvariantCulture) + "\"\n";
            }
            cmfData += "/> \n";
            cmfData += _Load.GenerateCmfData();
            cmfData += "</Motor>\n";
            return cmfData;
        }

        /// <summary>
        /// The table that holds the motors of motorType.
        /// </summary>
        public static string GetTableName(MotorTypeEnum motorType)
        {
            return (MotorTypeEnum.INDUCTION_LINEAR == motorType)
                ? ProjectStrings.INDUCTION_LINEAR_TABLE : ProjectStrings.INDUCTION_ROTARY_TABLE;
        }

        #region Properties
        public string CatalogNumber
        {
            get { return _CatalogNumber; }
        }

        /// <summary>
        /// The families as the .cmf lists them, separated by commas.
        /// </summary>
        public string MotorFamilies
        {
            get { return _MotorFamilies; }
        }

        public MotorTypeEnum MotorType
        {
            get { return _MotorType; }
        }

        private string TableName
        {
            get { return GetTableName(_MotorType); }
        }

        private string SectionName
        {
            get { return (MotorTypeEnum.INDUCTION_LINEAR == _MotorType) ? "InductionLinearData" : "InductionRotaryData"; }
        }
        #endregion
    }
}
