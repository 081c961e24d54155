// Stands in for the Revit API (RevitAPI.dll): the application services and creation methods, attributes and exceptions.
using System;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The application.</summary>
    public class Application
    {
        /// <summary>The path of the shared parameter file.</summary>
        public string SharedParametersFilename { get; set; }

        /// <summary>Creation methods.</summary>
        public Creation.Application Create { get; } = new Creation.Application();

        /// <summary>The shared parameter file, or null when the file does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;
    }
}

namespace Autodesk.Revit.Creation
{
    /// <summary>Creation methods of the application.</summary>
    public class Application
    {
        /// <summary>New geometry options.</summary>
        public Options NewGeometryOptions() => new Options();

        /// <summary>A new empty category set.</summary>
        public CategorySet NewCategorySet() => new CategorySet();

        /// <summary>A new binding to the instances of those categories.</summary>
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
    }
}

namespace Autodesk.Revit.Attributes
{
    /// <summary>Transaction modes.</summary>
    public enum TransactionMode { Automatic, Manual, ReadOnly }

    /// <summary>Regeneration options.</summary>
    public enum RegenerationOption { Automatic, Manual }

    /// <summary>Journaling modes.</summary>
    public enum JournalingMode { UsingCommandData, NoCommandData }

    /// <summary>The transaction mode of a command.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>Makes the attribute.</summary>
        public TransactionAttribute(TransactionMode mode) { }
    }

    /// <summary>The regeneration option of a command.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        /// <summary>Makes the attribute.</summary>
        public RegenerationAttribute(RegenerationOption option) { }
    }

    /// <summary>The journaling mode of a command.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        /// <summary>Makes the attribute.</summary>
        public JournalingAttribute(JournalingMode mode) { }
    }
}

namespace Autodesk.Revit.Exceptions
{
    /// <summary>Thrown when the user cancels an operation, such as picking with Escape.</summary>
    public class OperationCanceledException : Exception
    {
        /// <summary>Makes the exception.</summary>
        public OperationCanceledException() : base("The user cancelled the operation.") { }
    }
}
