/*
 * Builds the simulation system described by the XML file named in the first argument, printing the
 * default compiler TSM, each build error, the final state and the files each built VPU produced.
 */
namespace torneTec.Veos.Common.Components.SystemBuilder.Example
{
    using System;

    /// <summary>
    /// Loads the system file given as argument, builds it and prints the files made.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var factory = new SystemBuilder();
            Console.WriteLine("Default TSM: " + factory.DefaultTsm?.TsmString);
            var system = factory.CreateSimulationSystemBuilder(args[0]);
            // System-level errors are raised with a null sender, so the name part is empty for
            // them.
            system.GenerationError += (sender, exception) => Console.WriteLine("Error in " + (sender as IVpuBuilder)?.Name + ": " + exception.Message);
            Console.WriteLine("State: " + system.BuildSynchronous());
            foreach (var vpu in system.LastBuildResult.BuiltVpus)
            {
                Console.WriteLine(string.Join(Environment.NewLine + "  ", vpu.ModuleFile, vpu.SymbolTableFile, vpu.GeneratedVariableDescriptionFile, vpu.GeneratedMetaDataFile));
            }
        }
    }
}
