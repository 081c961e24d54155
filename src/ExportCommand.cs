using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn {

 #region Revit Commands
  /// <summary>
  /// Implementation of add-in command. The IExtearnalCommand object 
  /// this class implements allows this class to be executed by a Revit command 
  /// assigned to a button on the toolbar. 
  /// </summary>
  /// <remarks> The command can be made to run in either a read or read-write mode. The default 
  /// is read-write mode, but the desired mode can be set be expliciting the TransactionAttribute 
  /// on the class. In addition, the Regeneration attribute can be manipulated to specify when 
  /// the Revit document should be regenerated either Manually (when the user requests it), 
  /// or always after the execute function is called. This Regeneration attribute also only 
  /// has an effect when the command is configured with read write permissions.
  /// </remarks>
  [Transaction(TransactionMode.ReadOnly)]
  [Regeneration(RegenerationOption.Automatic)]
  [Journaling(JournalingMode.NoCommandData)]
  public class ExportCommand : IExternalCommand {
      UIDocument mRevitDocument;
      #region IExternalCommandExecute
      public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
          // Cache the active document so the form and the selection steps below all work on the
          // same one.
          mRevitDocument = commandData.Application.ActiveUIDocument;
          // Clear any earlier selection so the form sees only what this run selects: nothing for a
          // whole export, or just the picked elements for a selection export.
          mRevitDocument.Selection.Elements.Clear();

          TaskDialog mainDialog = new TaskDialog("StruWalker");
          mainDialog.MainIcon = TaskDialogIcon.TaskDialogIconInformation;
          mainDialog.MainInstruction = AddinStrings.ExportStruWalkerCaption;
          mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, AddinStrings.StartExportCaption);
          mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, AddinStrings.StartExportWithSelectionCaption);
          mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, AddinStrings.CancelCaption);

          // Cancel, or closing the dialog, matches neither case below and returns Succeeded
          // without exporting.
          TaskDialogResult result = mainDialog.Show();

          try {
              switch (result) {
                  case TaskDialogResult.CommandLink1: {
                      // The unit formats are stored in static fields of StruWalkerExport and are
                      // set before the form opens, so an export always uses this document's units
                      // and never those left over from an earlier run.
                      ProjectUnit projectUnits = mRevitDocument.Document.ProjectUnit;
                      StruWalkerExport.ProjectLengthUnitType = projectUnits.get_FormatOptions(UnitType.UT_Length);
                      StruWalkerExport.ProjectAreaUnitType = projectUnits.get_FormatOptions(UnitType.UT_Area);
                      StruWalkerExport.ProjectVolumeUnitType = projectUnits.get_FormatOptions(UnitType.UT_Volume);
                      using (StruWalkerExportForm exportForm = new StruWalkerExportForm(mRevitDocument)) {
                          exportForm.ShowDialog();
                      }
                      break;
                  }
                  case TaskDialogResult.CommandLink2: {
                      // If the user presses Escape while picking, this throws
                      // OperationCanceledException, which is caught below and returns Cancelled.
                      IList<Reference> pickedRefs = mRevitDocument.Selection.PickObjects(ObjectType.Element);

                      // Copy the picked references into the document selection, which is what the
                      // form is given.
                      foreach (Reference reference in pickedRefs) {
                          mRevitDocument.Selection.Elements.Add(reference.Element);
                      }

                      ProjectUnit projectUnits = mRevitDocument.Document.ProjectUnit;
                      StruWalkerExport.ProjectLengthUnitType = projectUnits.get_FormatOptions(UnitType.UT_Length);
                      StruWalkerExport.ProjectAreaUnitType = projectUnits.get_FormatOptions(UnitType.UT_Area);
                      StruWalkerExport.ProjectVolumeUnitType = projectUnits.get_FormatOptions(UnitType.UT_Volume);

                      using (StruWalkerExportForm exportForm = new StruWalkerExportForm(mRevitDocument)) {
                          exportForm.ShowDialog();
                      }
                      break;
                  }
              }

              return Result.Succeeded;
          } catch (Autodesk.Revit.Exceptions.OperationCanceledException) {
              return Result.Cancelled;
          } catch (Exception ex) {
              // Revit shows this message when the command fails; it includes the exception type
              // and stack trace.
              message = ex.GetType().Name + "  " + ex.Message + "  " + ex.StackTrace;
              return Result.Failed;
          }
      }
      #endregion
  }
  #endregion
}
