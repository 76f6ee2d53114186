namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Runtime configuration of a VPU, written into its meta data.
    /// </summary>
    public class RuntimeConfiguration : IRuntimeConfiguration
    {
        /// <inheritdoc />
        public double? TimerDrift { get; set; }

        /// <inheritdoc />
        public double? TimerOffSet { get; set; }

        /// <inheritdoc />
        public byte? SerialCommunicationPortId { get; set; }
    }
}
