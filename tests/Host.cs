using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Tests
{
    /// <summary>
    /// Does Revit's part in the tests: opens a model and runs a command on it, answering its windows.
    /// </summary>
    internal static class Host
    {
        public static readonly string SampleModel = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleModel.xml");

        public static (Result Result, string Message, Document Document) Run(IExternalCommand command, string model,
            params (string Title, Action<Form> Answer)[] steps)
        {
            var application = new UIApplication();
            Document document = null;
            var message = string.Empty;
            // Revit opens the model and runs the command on its own thread.
            var result = Ui.Run(() =>
            {
                document = application.OpenAndActivateDocument(model).Document;
                return command.Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet());
            }, steps);
            return (result, message, document);
        }

        /// <summary>Answers the save dialog with the given path.</summary>
        public static void SaveAs(Form dialog, string path)
        {
            Ui.All<ComboBox>(dialog).First(box => box.Text.EndsWith(".bswx")).Text = path;
            Ui.Click(dialog, "Save");
        }
    }
}
