namespace TrackerPilot.WizardRemoteControl
{
    /// <summary>
    /// Check wizard types.
    /// </summary>
    public enum ECheckWizardType
    {
        /// <summary>
        /// Values are shared with the internal enum by number, so a new entry needs the same number
        /// there.
        /// </summary>
        AT9xx_MeasurementCheck3D = 100,
        AT9xx_MeasurementCheck6D = 101,
        AT9xx_StylusCheck = 102,
        /// <summary>
        /// The public AT_ names map to the internal AT4xx_ names with the same number.
        /// </summary>
        AT_TwoFaceCheck = 200,
        AT_ScaleBarCheck = 201,
        AT_AngleCheck = 202,
        AT_ADMCheck = 203,
        AT_TipCheck = 204,
        AT_ProbeCheck = 205,
        /// <summary>
        /// This value has the same number as the internal ISO_InterimCheck.
        /// </summary>
        ISO_InterimCheck = 220,                 //=BuildingSiteMeasurementErrorCheck
        ISO_LocationErrorCheck = 221,
        ISO_SyntheticLengthCheck = 222,
        ISO_TraversalLengthCheck = 223,
        ISO_ProbeOrientationCheck = 224,
        ISO_ProbingSizeCheck = 225,
    }

    /// <summary>
    /// Compensation wizard types.
    /// </summary>
    public enum ECompensationWizardType
    {
        /// <summary>
        /// The numbers must match EInternalCompensationWizardType, because the cast between them
        /// goes by value.
        /// </summary>
        AT9xx_StylusCompensation = 100,
        AT9xx_ShankCompensation = 101,
        AT9xx_CreateVirtualStylus = 102,
        AT9xx_EditVirtualStylus = 103,
        AT_AdmCompensation = 200,
        AT_AngleCompensation = 201,
        AT_TipCompensation = 202,
        /// <summary>
        /// This value maps by number to the internal AT_AxesCompensation, which is the name sent on
        /// the command line.
        /// </summary>
        AT_FactoryAxesCompensation = 250,       //=AxesCompensation
        AT_ScanAxesCompensation = 270,
        AT_6DCameraCompensation = 300,
    }

    /// <summary>
    /// This enumeration has to be synchronious with the TPC private interface WrcBase.cs
    /// </summary>
    internal enum EInternalCheckWizardType
    {
        AT9xx_MeasurementCheck3D = 100,
        AT9xx_MeasurementCheck6D = 101,
        AT9xx_StylusCheck = 102,
        /// <summary>
        /// These names are sent to TrackerPilot as text, so renaming one changes the command line
        /// it receives.
        /// </summary>
        AT4xx_TwoFaceCheck = 200,
        AT4xx_ScaleBarCheck = 201,
        AT4xx_AngleCheck = 202,
        AT4xx_ADMCheck = 203,
        AT4xx_TipCheck = 204,
        AT_ProbeCheck = 205,
        ISO_InterimCheck = 220,
        ISO_LocationErrorCheck = 221,
        ISO_SyntheticLengthCheck = 222,
        ISO_TraversalLengthCheck = 223,
        ISO_ProbeOrientationCheck = 224,
        ISO_ProbingSizeCheck = 225,
    }

    /// <summary>
    /// This enumeration has to be synchronious with the TPC private interface WrcBase.cs.
    /// Although commands are synchronous in TPC we can provide here parallel values (AT9XX and AT4xx).
    /// </summary>	
    internal enum EInternalCompensationWizardType
    {
        AT9xx_StylusCompensation = 100,
        AT9xx_ShankCompensation = 101,
        AT9xx_CreateVirtualStylus = 102,
        AT9xx_EditVirtualStylus = 103,
        /// <summary>
        /// These internal names, not the public AT_ names, are what reach the command line.
        /// </summary>
        AT4xx_AdmCompensation = 200,
        AT4xx_AngleCompensation = 201,
        AT4xx_TipCompensation = 202,
        AT_AxesCompensation = 250,
        AT_ScanAxesCompensation = 270,
        AT_6DCameraCompensation = 300,
    }

    /// <summary>
    /// Wizard result constatns.
    /// </summary>
    /// <remarks>
    /// The values correspond to the exit code returned by TrackerPilot.
    /// </remarks>
    /// <example>
    /// if ((EWizardResult)exit_code == EWizardResult.Passed) CompensationSuccessful = true;
    /// </example>
    public enum EWizardResult
    {
        // Status for executed wizards
        Passed = 0,

        // Status for not-executed wizards
        PathToTrackerPilotWrong = 1,
        
        // Status for errors before wizard took over control
        ParameterPassingError = 2,   //in this case nothing is displayed
        /// <summary>
        /// These values are TrackerPilot exit codes; 1 is also set locally when the executable path
        /// does not exist.
        /// </summary>
        WizardTypeNotSupported = 3,  //in this case nothing is displayed
    
        // Status for errors while wizard is working
        CouldNotConnect = 4,         //wizard displays an error dialog
        MeasurementsOutOfTolerance = 5, //wizard displays an error dialog with the message how to fix it

        // Generic error codes
        CancelledByUser = 6,
        ExceptionOccurred = 7,
        /// <summary>
        /// This relates to the impediment numbers read by GetImpediments.
        /// </summary>
        ImpedimentBlocking = 8,
        
        // Undefined
        Undefined = 9,
    };

}
