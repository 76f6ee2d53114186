namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Factory for <see cref="ISimulationSystemBuilder" />. Holds all available TSMs and its information.
    /// </summary>
    public interface ISystemBuilder
    {
        /// <summary>
        /// Gets the current default TSM information.
        /// </summary>
        /// <value>
        /// The current default TSM.
        /// </value>
        ITsmInformation DefaultTsm { get; }

        /// <summary>
        /// Gets a list of all available TSMs (on the current system).
        /// </summary>
        /// <value>
        /// The list of all available TSMs.
        /// </value>
        IEnumerable<ITsmInformation> AvailableTsmList { get; }

        /// <summary>
        /// Creates a system builder instance based on a blank simulation system (with no VPUs). 
        /// </summary>
        /// <param name="systemId">The system identification (<see cref="torneTec.Veos.Common.Libraries.BuilderTypes.Build.IBuildObject.Id" />).</param>
        /// <returns>Corresponding system builder (<see cref="ISimulationSystemBuilder"/>).</returns>
        ISimulationSystemBuilder CreateSimulationSystemBuilder(Guid systemId);

        /// <summary>
        /// Creates a system builder instance based on a given build system (e.g. SimBuilder) source file (XML file).
        /// </summary>
        /// <param name="fileName">Name of the system builder source file (XML file).</param>
        /// <returns>Corresponding system builder (<see cref="ISimulationSystemBuilder"/>).</returns>
        /// <exception cref="System.Xml.Schema.XmlSchemaValidationException">The document is invalid.</exception>
        /// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null.</exception>
        ISimulationSystemBuilder CreateSimulationSystemBuilder(string fileName);

        /// <summary>
        /// Event is raised if any builder target was built (and the generation process was finished).
        /// </summary>
        event SystemBuilderFinishedEventHandler OnTargetBuildFinished;
    }
}
