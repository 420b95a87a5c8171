using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Lets long operations report errors to the caller instead of throwing.
    /// </summary>
    delegate void Exception_Callback(Exception ex);
    delegate void AppException_Callback(ApplicationException ex);

    /// <summary>
    /// Used to indicate the options the user has in a dialog window
    /// </summary>
    public enum Buttons
    {
        /// <summary>
        /// Cancel button
        /// </summary>
        Cancel,
        /// <summary>
        /// Yes button
        /// </summary>
        Yes,
        /// <summary>
        /// No button
        /// </summary>
        No,
        /// <summary>
        /// Yes to all button
        /// </summary>
        YesAll,
        /// <summary>
        /// No to all button
        /// </summary>
        NoAll
    }

    /// <summary>
    /// Used to indicate the types of motors. Not all are expected
    /// to be supported this release.
    /// </summary>
    public enum MotorTypeEnum
    {
        /// <summary>
        /// Motor Type not defined
        /// </summary>
        UNDEFINED,
        /// <summary>
        /// Permanent Magnet motor - rotary
        /// </summary>
        PM_ROTARY,
        /// <summary>
        /// Induction motor - rotary
        /// </summary>
        INDUCTION_ROTARY,
        /// <summary>
        /// Permanent Magnet - Linear
        /// </summary>
        PM_LINEAR,
        /// <summary>
        /// Induction - Linear
        /// </summary>
        INDUCTION_LINEAR
    }

    /// <summary>
    /// Used to indicate the types of Loads. 
    /// </summary>
    public enum LoadTypeEnum
    {
        /// <summary>
        /// Motor connected directly to a Rotary load
        /// </summary>
        DIRECT_ROTARY,
        /// <summary>
        /// Motor connected directly to a Linear load
        /// </summary>
        DIRECT_LINEAR,
        /// <summary>
        /// Transmission connected to a rotary load
        /// </summary>
        ROTARY_TRANSMISSION,
        /// <summary>
        /// Transmission connected to a Linear load, i.e. rotary to Linear conversion
        /// </summary>
        LINEAR_ACTUATOR
    }

    
}
