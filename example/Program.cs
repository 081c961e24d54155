// Does Revit's part for the add-in: opens a model file, runs one command class by name, saves the model.
using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Example
{
    internal static class Program
    {
        private const string AddInFileName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.dll";
        private const string AvailabilityClassName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.LorviViaCommandAvailability";

        /// <summary>
        /// Example.exe model.xml command-class-full-name output.xml: opens the model, checks the command's
        /// availability, runs the command and, when it succeeded, saves the model to output.xml.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: mono Example.exe <model.xml> <command class full name> <output model.xml>");
                return 2;
            }

            var application = new UIApplication();
            var document = application.OpenAndActivateDocument(args[0]);

            // Revit loads the add-in assembly its manifest names and creates the classes the buttons name.
            var addIn = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AddInFileName));
            var availability = (IExternalCommandAvailability)addIn.CreateInstance(AvailabilityClassName);
            if (!availability.IsCommandAvailable(application, new CategorySet()))
            {
                Console.WriteLine("The command is not available for this document.");
                return 1;
            }

            var command = (IExternalCommand)addIn.CreateInstance(args[1]);
            if (command == null)
            {
                Console.WriteLine("No command class " + args[1] + " in " + AddInFileName + ".");
                return 2;
            }

            var message = string.Empty;
            var result = command.Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet());
            Console.WriteLine("Result: " + result);
            Console.WriteLine("Message: " + message);

            if (result == Result.Succeeded)
            {
                document.Document.SaveAs(args[2]);
                Console.WriteLine("Saved " + args[2]);
            }
            return result == Result.Succeeded ? 0 : 1;
        }
    }
}
