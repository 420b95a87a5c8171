/*
 * Checks that CmfParser refuses malformed .cmf content. Each case writes its XML text to a fresh
 * temporary folder, runs ValidateFile and then Parse, and requires that one of them throws with a
 * message ending in the expected text. The cases cover a wrong root element, a missing
 * FormatRevision, an unsupported motor type, an empty catalog number, a linear motor given rotary
 * data, linear data without RatedForce, and a motor with no Load section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// What CmfParser refuses, and the message it gives.
    /// </summary>
    public class CmfParserTests
    {
        /// <summary>
        /// A rotary data section with every attribute present, so that each rotary case fails only
        /// on the point it tests.
        /// </summary>
        private const string Rotary = "<InductionRotaryData Frequency='60' FluxCurrent='1' StatorResistance='1' StatorLeakageReactance='1'"
            + " MagnetizationReactance='1' RotorResistance='1' RotorLeakageReactance='1' RatedTorque='1' TorqueConstant='1' />";
        /// <summary>
        /// Linear data with ForceConstant but no RatedForce, for the case that expects the
        /// RatedForce message.
        /// </summary>
        private const string LinearWithoutRatedForce = "<InductionLinearData Frequency='60' FluxCurrent='1' StatorResistance='1' StatorLeakageReactance='1'"
            + " MagnetizationReactance='1' RotorResistance='1' RotorLeakageReactance='1' ForceConstant='1' />";
        private const string Load = "<Load IntegralLimitSwitch='False' TransmissionInputRevs='1' TransmissionOutputRevs='1' Lead='0' LoadRatio='1' />";

        [Theory]
        [InlineData("<Motors FormatRevision='2' />", "is not a .cmf file: its root is not CMF.")]
        [InlineData("<CMF SerialNum='3' />", "FormatRevision is a required attribute for CMF section")]
        [InlineData("<CMF FormatRevision='2'><Motor CatalogNumber='A' MotorType='PM_ROTARY'>" + Rotary + Load + "</Motor></CMF>",
            ProjectStrings.MOTOR_TYPE_INVALID)]
        [InlineData("<CMF FormatRevision='2'><Motor CatalogNumber='' MotorType='INDUCTION_ROTARY'>" + Rotary + Load + "</Motor></CMF>",
            ProjectStrings.INPUT_NULL_OR_EMPTY)]
        [InlineData("<CMF FormatRevision='2'><Motor CatalogNumber='A' MotorType='INDUCTION_LINEAR'>" + Rotary + Load + "</Motor></CMF>",
            "InductionLinearData section is missing.")]
        [InlineData("<CMF FormatRevision='2'><Motor CatalogNumber='A' MotorType='INDUCTION_LINEAR'>" + LinearWithoutRatedForce + Load + "</Motor></CMF>",
            "RatedForce is a required attribute for InductionLinearData section")]
        [InlineData("<CMF FormatRevision='2'><Motor CatalogNumber='A' MotorType='INDUCTION_ROTARY'>" + Rotary + "</Motor></CMF>",
            "Load section is missing.")]
        public void Parse_RefusesAFileThatIsNotAValidCmf(string cmf, string message)
        {
            string file = TestFiles.NewFolder() + "Refused.cmf";
            File.WriteAllText(file, cmf);
            CmfParser parser = new CmfParser();
            parser.Init(file, null);

            // Record.Exception catches a throw from either call, so the test holds whether
            // ValidateFile or Parse does the refusing; it gives null if neither throws.
            Exception refused = Record.Exception(() =>
            {
                List<AMotor> motors;
                parser.ValidateFile();
                parser.Parse(null, out motors);
            });

            Assert.NotNull(refused);
            // EndsWith allows the message to carry leading text before the expected wording.
            Assert.EndsWith(message, refused.Message);
        }
    }
}
