/*
 * Holds the nine electrical and rating values of an induction motor, read either from the
 * attributes of a CMF XML element or from a database row. The motor type, rotary or linear,
 * chooses whether the last two values come from the torque names or the force names, and it also
 * chooses the section name used in error messages. Names and Values expose the data as parallel
 * arrays, so a caller can pair each column name with its value.
 */
using System;
using System.Globalization;
using System.Xml;

namespace MotionDatabaseTools
{
    // the InductionMotorAttributes data derived from 
    // <ROTARY INDUCTION> or
    // <LINEAR INDUCTION> or
    class InductionMotorAttributes
    {

        /// <summary>
        /// Each name is used both as an XML attribute name and as a database column key, so one
        /// change affects both sources.
        /// </summary>
        private const string FREQUENCY = "Frequency";
        private const string FLUX_CURRENT = "FluxCurrent";
        private const string STATOR_RES = "StatorResistance";
        private const string STATOR_LEAKAGE_REACTANCE = "StatorLeakageReactance";
        private const string MAG_REACTANCE = "MagnetizationReactance";
        private const string ROTOR_RES = "RotorResistance";
        private const string ROTOR_LEAKAGE_REACTANCE = "RotorLeakageReactance";

        #region fields
        double _Frequency;
        double _FluxCurrent;
        double _StatorResistance;
        double _StatorLeakageReactance;
        double _MagnetizationReactance;
        double _RotorResistance;
        double _RotorLeakageReactance;
        /// <summary>
        /// Holds rated torque for a rotary motor and rated force for a linear one; only the motor
        /// type tells which.
        /// </summary>
        double _RatedTorqueOrForce;
        double _TorqueOrForceConstant;
        MotorTypeEnum _MotorType;
        #endregion fields
        public InductionMotorAttributes(System.Xml.XmlTextReader xmlReader, MotorTypeEnum motorType)
        {
            _MotorType = motorType;
            // Any motor type other than INDUCTION_LINEAR keeps the torque names, so a rotary motor
            // needs no branch here.
            string ratedTorqueOrForce = ProjectStrings.RATED_TORQUE;
            string torqueOrForceConstant = ProjectStrings.TORQUE_CONSTANT;
            if (MotorTypeEnum.INDUCTION_LINEAR == motorType)
            {
                ratedTorqueOrForce = ProjectStrings.RATED_FORCE;
                torqueOrForceConstant = ProjectStrings.FORCE_CONSTANT;
            }
            try
            {
                // ReadAttr either returns true or throws, so each if only guards the read of
                // xmlReader.Value, which now holds the attribute just moved to. Attributes are
                // looked up by name, so their order in the file does not matter.
                if (ReadAttr(xmlReader, FREQUENCY))
                    _Frequency = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, FLUX_CURRENT))
                    _FluxCurrent = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, STATOR_RES))
                    _StatorResistance = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, STATOR_LEAKAGE_REACTANCE))
                    _StatorLeakageReactance = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, MAG_REACTANCE))
                    _MagnetizationReactance = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, ROTOR_LEAKAGE_REACTANCE))
                    _RotorLeakageReactance = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, ROTOR_RES))
                    _RotorResistance = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, ratedTorqueOrForce))
                    _RatedTorqueOrForce = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

                if (ReadAttr(xmlReader, torqueOrForceConstant))
                    _TorqueOrForceConstant = Convert.ToDouble(xmlReader.Value, CultureInfo.InvariantCulture);

            }
            catch (System.IO.InvalidDataException ex)
            {
                // Only InvalidDataException is wrapped here. A missing attribute's XmlException
                // and a bad number's FormatException reach the caller unwrapped.
                throw new ObjectCreationFailedException(
                    string.Format(ProjectStrings.CTOR_INVALID,
                    "InductionMotorAttributes"),ex);
            }
        }
        public InductionMotorAttributes(System.Data.IDataReader reader, MotorTypeEnum motorType)
        {
            _MotorType = motorType;
            string ratedTorqueOrForce = ProjectStrings.RATED_TORQUE;
            string torqueOrForceConstant = ProjectStrings.TORQUE_CONSTANT;
            if (MotorTypeEnum.INDUCTION_LINEAR == motorType)
            {
                ratedTorqueOrForce = ProjectStrings.RATED_FORCE;
                torqueOrForceConstant = ProjectStrings.FORCE_CONSTANT;
            }
            _Frequency = Convert.ToDouble(reader[FREQUENCY]);
            _FluxCurrent = Convert.ToDouble(reader[FLUX_CURRENT]);
            _StatorResistance = Convert.ToDouble(reader[STATOR_RES]);
            _StatorLeakageReactance = Convert.ToDouble(reader[STATOR_LEAKAGE_REACTANCE]);
            _MagnetizationReactance = Convert.ToDouble(reader[MAG_REACTANCE]);
            _RotorResistance = Convert.ToDouble(reader[ROTOR_RES]);
            _RotorLeakageReactance = Convert.ToDouble(reader[ROTOR_LEAKAGE_REACTANCE]);
            _RatedTorqueOrForce = Convert.ToDouble(reader[ratedTorqueOrForce]);
            _TorqueOrForceConstant = Convert.ToDouble(reader[torqueOrForceConstant]);
        }

        /// <summary>
        /// Leaves the reader positioned on the attribute, so the caller can read Value next. A
        /// missing attribute throws and names the section, for example "FluxCurrent is a required
        /// attribute for InductionLinearData section".
        /// </summary>
        bool ReadAttr(System.Xml.XmlTextReader reader, string attrName)
        {
            string sectionName = "InductionRotaryData";
            // Only INDUCTION_LINEAR selects the linear section name.
            if (MotorTypeEnum.INDUCTION_LINEAR == _MotorType)
                sectionName = "InductionLinearData";

            bool ret = reader.MoveToAttribute(attrName);
            if (!ret)
            {
                throw new XmlException(attrName + " is a required attribute for " + sectionName + " section");
            }

            return ret;
        }

        #region Properties

        public double Frequency
        {
            get { return _Frequency; }
        }
        public double FluxCurrent
        {
            get { return _FluxCurrent; }
        }
        public double StatorResistance
        {
            get { return _StatorResistance; }
        }
        public double StatorLeakageReactance
        {
            get { return _StatorLeakageReactance; }
        }
        public double MagnetizationReactance
        {
            get { return _MagnetizationReactance; }
        }
        public double RotorResistance
        {
            get { return _RotorResistance; }
        }
        public double RotorLeakageReactance
        {
            get { return _RotorLeakageReactance; }
        }
        public double RatedTorqueOrForce
        {
            get { return _RatedTorqueOrForce; }
        }
        public double TorqueOrForceConstant
        {
            get { return _TorqueOrForceConstant; }
        }

        /// <summary>
        /// The attribute names, which are also the motor table's column names, in the order of
        /// Values; a linear motor has the force pair where a rotary one has the torque pair.
        /// </summary>
        public string[] Names
        {
            get
            {
                // For a linear motor, index 7 is RATED_FORCE and index 8 is FORCE_CONSTANT;
                // otherwise they are the torque names. Either way they line up with Values[7] and
                // Values[8].
                bool linear = MotorTypeEnum.INDUCTION_LINEAR == _MotorType;
                return new string[] { FREQUENCY, FLUX_CURRENT, STATOR_RES, STATOR_LEAKAGE_REACTANCE,
                    MAG_REACTANCE, ROTOR_RES, ROTOR_LEAKAGE_REACTANCE,
                    linear ? ProjectStrings.RATED_FORCE : ProjectStrings.RATED_TORQUE,
                    linear ? ProjectStrings.FORCE_CONSTANT : ProjectStrings.TORQUE_CONSTANT };
            }
        }

        /// <summary>
        /// The doubles are boxed in the same order as Names, so Values[i] is the value for column
        /// Names[i].
        /// </summary>
        public object[] Values
        {
            get
            {
                return new object[] { _Frequency, _FluxCurrent, _StatorResistance, _StatorLeakageReactance,
                    _MagnetizationReactance, _RotorResistance, _RotorLeakageReactance,
                    _RatedTorqueOrForce, _TorqueOrForceConstant };
            }
        }
        #endregion



    }
}
