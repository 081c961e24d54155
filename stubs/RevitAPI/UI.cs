// Stands in for the Revit API (RevitAPIUI.dll): the UI application, commands, task dialogs, the ribbon and selection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>The result of a command.</summary>
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    /// <summary>A command Revit runs.</summary>
    public interface IExternalCommand
    {
        /// <summary>Runs the command.</summary>
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>An application Revit starts and shuts down.</summary>
    public interface IExternalApplication
    {
        /// <summary>Called when Revit starts.</summary>
        Result OnStartup(UIControlledApplication application);

        /// <summary>Called when Revit shuts down.</summary>
        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>Tells whether a command is available.</summary>
    public interface IExternalCommandAvailability
    {
        /// <summary>True when the command is available.</summary>
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    /// <summary>What a command is given.</summary>
    public class ExternalCommandData
    {
        /// <summary>The UI application.</summary>
        public UIApplication Application { get; set; }
    }

    /// <summary>The UI application.</summary>
    public class UIApplication
    {
        /// <summary>The application.</summary>
        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();

        /// <summary>The active document, or null.</summary>
        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>Opens a model file and makes it the active document.</summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(this, new Document(fileName));
            return ActiveUIDocument;
        }
    }

    /// <summary>A document open in the UI.</summary>
    public class UIDocument
    {
        internal UIDocument(UIApplication application, Document document)
        {
            Application = application;
            Document = document;
            Selection = new Selection.Selection(document);
        }

        /// <summary>The UI application.</summary>
        public UIApplication Application { get; }

        /// <summary>The document.</summary>
        public Document Document { get; }

        /// <summary>The selection.</summary>
        public Selection.Selection Selection { get; }
    }

    /// <summary>Task dialog icons.</summary>
    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconInformation }

    /// <summary>Command link ids.</summary>
    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2, CommandLink3, CommandLink4 }

    /// <summary>Task dialog results.</summary>
    public enum TaskDialogResult { Close = 8, CommandLink1 = 1001, CommandLink2, CommandLink3, CommandLink4 }

    /// <summary>A dialog with a main instruction and command links.</summary>
    public class TaskDialog
    {
        private readonly string mTitle;
        private readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> mLinks = new List<KeyValuePair<TaskDialogCommandLinkId, string>>();

        /// <summary>Makes a dialog with that title.</summary>
        public TaskDialog(string title) { mTitle = title; }

        /// <summary>The main instruction.</summary>
        public string MainInstruction { get; set; }

        /// <summary>The main icon.</summary>
        public TaskDialogIcon MainIcon { get; set; }

        /// <summary>Adds a command link.</summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) =>
            mLinks.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent));

        /// <summary>Shows a form with the main instruction and a button per link; returns the link clicked, or Close.</summary>
        public TaskDialogResult Show()
        {
            var result = TaskDialogResult.Close;
            using (var form = new Form { Text = mTitle, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, StartPosition = FormStartPosition.CenterScreen })
            {
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                panel.Controls.Add(new Label { Text = MainInstruction, AutoSize = true });
                foreach (var link in mLinks)
                {
                    var id = link.Key;
                    var button = new Button { Text = link.Value, Width = 320 };
                    button.Click += (sender, e) =>
                    {
                        result = (TaskDialogResult)id;
                        form.Close();
                    };
                    panel.Controls.Add(button);
                }
                form.Controls.Add(panel);
                form.ShowDialog();
            }
            return result;
        }
    }

    /// <summary>The application as given to OnStartup.</summary>
    public class UIControlledApplication
    {
        /// <summary>Adds a ribbon panel.</summary>
        public RibbonPanel CreateRibbonPanel(string panelName) => new RibbonPanel();
    }

    /// <summary>A ribbon panel.</summary>
    public class RibbonPanel
    {
        /// <summary>Adds a push button.</summary>
        public PushButton AddItem(PushButtonData itemData) => new PushButton();
    }

    /// <summary>What a push button is made from.</summary>
    public class PushButtonData
    {
        /// <summary>Makes the data of a button that runs a command class of an assembly.</summary>
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
        }

        /// <summary>The availability class name.</summary>
        public string AvailabilityClassName { get; set; }
    }

    /// <summary>A push button on a ribbon panel.</summary>
    public class PushButton
    {
        /// <summary>The tooltip.</summary>
        public string ToolTip { get; set; }

        /// <summary>The large image.</summary>
        public ImageSource LargeImage { get; set; }

        /// <summary>The small image.</summary>
        public ImageSource Image { get; set; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>Kinds of objects to pick.</summary>
    public enum ObjectType { Element }

    /// <summary>The selection of a document.</summary>
    public class Selection
    {
        private readonly Document mDocument;

        internal Selection(Document document) { mDocument = document; }

        /// <summary>The selected elements.</summary>
        public ElementSet Elements { get; } = new ElementSet();

        /// <summary>Lets the user pick one element; throws OperationCanceledException when cancelled.</summary>
        public Reference PickObject(ObjectType objectType) => Pick(false)[0];

        /// <summary>Lets the user pick elements; throws OperationCanceledException when cancelled.</summary>
        public IList<Reference> PickObjects(ObjectType objectType) => Pick(true);

        private IList<Reference> Pick(bool several)
        {
            var elements = new FilteredElementCollector(mDocument).WhereElementIsNotElementType().ToElements().Where(e => !(e is ProjectInfo)).ToList();
            using (var form = new Form { Text = several ? "Pick elements" : "Pick an element", ClientSize = new System.Drawing.Size(420, 360), StartPosition = FormStartPosition.CenterScreen })
            {
                var list = new ListBox { Dock = DockStyle.Fill, SelectionMode = several ? SelectionMode.MultiExtended : SelectionMode.One };
                foreach (var element in elements)
                    list.Items.Add(string.Format("{0} {1} ({2})", element.Id.IntegerValue, element.Name, element.Category?.Name));
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || (!several && list.SelectedIndices.Count == 0))
                    throw new Exceptions.OperationCanceledException();
                return list.SelectedIndices.Cast<int>().Select(i => new Reference(elements[i])).ToList();
            }
        }
    }
}
