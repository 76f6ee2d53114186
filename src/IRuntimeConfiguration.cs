namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Defines a runtime configuration (of TimerDrift and TimerOffSet) of a <see cref="IVpuBuilder"/>
    /// </summary>
    public interface IRuntimeConfiguration
    {
        /// <summary>
        /// Gets or sets a value for the maximum rate of the simulator hardware clock: Maximum clock rate = 1 / (1 + TimerDrift)
        /// </summary>
        /// <value>
        /// The timer drift in seconds per second (for real-time VPUs). Have a look at the documentation for additional information.
        /// </value>
        double? TimerDrift { get; set; }

        /// <summary>
        /// Gets or sets a value for the offset (BASE) of the simulator clock in nanoseconds
        /// </summary>
        /// <value>The timer offset base in nanoseconds. Have a look at the documentation for additional information.</value>
        double? TimerOffSet { get; set; }

        /// <summary>
        /// Gets or sets the serial communication port id.
        /// </summary>
        /// <value>
        /// The serial communication port id.
        /// </value>
        byte? SerialCommunicationPortId { get; set; }
    }
}
