namespace GARSALIA.Instruments;

public enum PowerType
{
    /// <summary>
    /// Members have implicit values from 0 in declaration order.
    /// </summary>
    Mains,
    Battery,
    PowerOverEthernet,
    BatteryProblem,
    Accumulator,
    PoE = 6,
    BadPowerRequestedBySystem = BatteryProblem,
    // The power wrapper's name for a battery problem.
    Error = BatteryProblem
}

public enum ConnectionProtocol
{
    /// <summary>
    /// NA is 0 and stands for no protocol.
    /// </summary>
    NA,
    TCPIP,
    Wireless,
    WiredEthernet,
    USB,
    COM,
    None,
    NONE
}

public enum ScanFeatureType
{
    Circle,
    Sphere,
    CircleFeature = Circle,
    SphereFeature = Sphere,
}

public enum ProgrammaticTriggerMode
{
    Off, // Default state.  No pending operations of either kind
    /// <summary>
    /// Goes Off, Armed, On, Released, then back to Off.
    /// </summary>
    Armed, // Trigger pressed; No measurement is available yet - waiting for target field
    On,    // Trigger pressed, with full + valid measurement
    Released, // Trigger is release; will soon go back to Off.
}
