namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.Build;
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
    using System;
    using System.Xml;

    /// <summary>
    /// Defines a VPU generation based on given and/or generated source files and settings provided by this VPU generator itself.
    /// </summary>
    public interface IVpuBuilder : ITargetBuilderBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the whole VPU should be rebuild (all objects and libraries will be regenerated/compiled/linked/...)
        /// </summary>
        /// <value>
        ///   <c>true</c> if the VPU should be rebuild; otherwise, <c>false</c>.
        /// </value>
        bool RebuildVpu { get; set; }

        /// <summary>
        /// Gets the (generic) build settings of this VPU.
        /// </summary>
        /// <value>
        /// The generic build settings.
        /// </value>
        IVpuConfiguration BuildSettings { get; }

        /// <summary>
        /// Gets the settings that are applied on the runtime (e.g. used clock rate).
        /// </summary>
        /// <value>
        /// The runtime settings.
        /// </value>
        IRuntimeConfiguration RuntimeSettings { get; }

        /// <summary>
        /// Gets the code analysis settings.
        /// </summary>
        /// <value>
        /// The code analysis settings.
        /// </value>
        IAnalysisSettings CodeAnalysisSettings { get; }

        /// <summary>
        /// Gets the make package instance.
        /// </summary>
        /// <value>
        /// The make package.
        /// </value>
        IMakePackage MakePackage { get; }

        /// <summary>
        /// Gets the last build result.
        /// </summary>
        /// <value>
        /// The last build result.
        /// </value>
        IVpuBuildResult LastBuildResult { get; }

        /// <summary>
        /// Gets the target platform (TSM options and conflictless compilation family).
        /// </summary>
        /// <value>
        /// The target platform.
        /// </value>
        ITargetPlatform TargetPlatform { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the identification data of the (built) modules from a compiled makefile package should be preserved (if possible).
        /// </summary>
        /// <value>
        ///   <c>true</c> if the existing make identification data should be preserved; otherwise, <c>false</c>.
        /// </value>
        bool PreserveIdentificationData { get; set; }

        /// <summary>
        /// Adds an additional import file (Make package, VC(D), VV(D), ...) to the build. 
        /// File may contain and additional make package (with FBIs) or BSW version/variant information (VC/VCD) or variable description (VV/VVD).
        /// </summary>
        /// <param name="file">The file to import (Make package, VC(D), VV(D), ...).</param>
        /// <remarks>Only one make package (per VPU) is allowed!</remarks>
        /// <exception cref="System.Exception">More then one Make package tried to be imported...</exception>
        /// <exception cref="ArgumentNullException"><paramref name="file" /> is null.</exception>
        void AddAdditionalImport(string file);

        /// <summary>
        /// Adds an additional import object that contains xml schema with module identification data.
        /// This xml schema may be converted to a make package via <see cref="IMakePackage.FillFromXmlModuleConfiguration(XmlDocument)" />.
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration as xml schema file.</param>
        /// <exception cref="ArgumentNullException"><paramref name="moduleConfiguration" /> is null.</exception>
        /// <exception cref="Exception">Format of the <paramref name="moduleConfiguration" /> is not supported.</exception>
        void AddAdditionalImport(XmlDocument moduleConfiguration);

        /// <summary>
        /// Adds an additional import object, namely an existing make package or variable description object.
        /// These imported objects are considered within the build process if possible!
        /// </summary>
        /// <param name="makePackage">A make package as import file.</param>
        /// <exception cref="System.InvalidOperationException">More then one make package is not allowed (and may lead to unwanted behavior).</exception>
        /// <exception cref="ArgumentNullException"><paramref name="makePackage"/> is null.</exception>
        void AddAdditionalImport(IMakePackage makePackage);

        /// <summary>
        /// Adds an additional import generic object (from the SDK's user code library).
        /// Only VEOS specific objects are supported (<see cref="IMakePackage"/> or Variable Description Object).
        /// This function is a general interface to invoke <see cref="AddAdditionalImport(IMakePackage)"/> or <see cref="AddAdditionalImport(string)"/>.
        /// You may create a MakePackage or VariableDescriptionObject instance with <see cref="torneTec.Veos.Common.Components.SystemBuilder.IVpuBuilder.CreateNewMakePackage" /> and <see cref="torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription.IVariableDescriptionObject.VariableContainer" /> or load an existing file with <see cref="System.Xml.XmlDocument.Load(string)" />.
        /// </summary>
        /// <param name="genericObjectToImport">The generic object from the SDK's user code library to import.</param>
        /// <exception cref="ArgumentNullException"><paramref name="genericObjectToImport"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="genericObjectToImport"/> is not of type Make package or Variable description object (maybe from another version...).</exception>
        void AddAdditionalImport(object genericObjectToImport);

        /// <summary>
        /// Calculates the hash values and generated code on disk of the source files to build.
        /// </summary>
        void PrepareBuild();

        /// <summary>
        /// Creates a new make package instance based on known and defined file extensions (<see cref="torneTec.Veos.Common.Libraries.BuilderTypes.Build.IMakePackage.DefinedMakeFileExtensions" />) 
        /// </summary>
        /// <typeparam name="TMakePackage">The type of make package that should be created.</typeparam>
        /// <returns>A make package instance.</returns>
        TMakePackage CreateNewMakePackage<TMakePackage>()
            where TMakePackage : class, IMakePackage;
    }
}
