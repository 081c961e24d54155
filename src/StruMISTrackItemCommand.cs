/*
 * Connects the active Revit project to a database and then opens an item-tracking form for one
 * element the user picks. Execute stores the UI document, then calls GetOrCreateProjectParameters,
 * which binds a group of text parameters to the Project Information element. That method reads the
 * server, database, contract, authentication and user values stored there, asks for any missing
 * ones in a dialog, and builds the static connection context from them. Only after that does
 * Execute record the project's unit formats, ask for a pick and open StruMISTrackItemForm with the
 * picked element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using TALLENEX.Shared.Geometry;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

using TALLENEX.Applications.StruWalker.Controls;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    [Transaction(TransactionMode.Automatic)]
    [Journaling(JournalingMode.UsingCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class StruMISTrackItemCommand : IExternalCommand
    {
        #region Member Variables
        /// <summary>
        /// Set at the start of each Execute call; GetOrCreateProjectParameters reads it, so it must
        /// be assigned before that method runs.
        /// </summary>
        private UIDocument mRevitDocument = null;
        /// <summary>
        /// The shared parameter file sits in the same folder as the add-in assembly, and the path
        /// is worked out when the command object is created.
        /// </summary>
        private string ParameterFilePath = Path.Combine(Path.GetDirectoryName(StruWalkerExport.AddInPath), "StruBIMSharedParameters.txt");
        /// <summary>
        /// Maps each definition name to its GUID so parameters can be read by GUID rather than by
        /// name. Entries are overwritten by name and never removed.
        /// </summary>
        private Dictionary<string, Guid> mProjectParametersGuidMap = new Dictionary<string, Guid>();
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns false only when the user cancels the details dialog. Otherwise it leaves the
        /// parameters bound and saved and sets StruMISDatabaseAccess.mConnectionContext. With
        /// TransactionMode.Automatic, the binding changes and Set calls below run inside the
        /// transaction Revit opens around Execute.
        /// </summary>
        private bool GetOrCreateProjectParameters()
        {
            //
            //  Create the Project Parameters...
            //
            #region Manage Project Parameters
            if (false == File.Exists(ParameterFilePath))
            {
                // An empty file is enough for OpenSharedParameterFile to succeed. The stream is
                // closed at once so Revit can open the file itself.
                FileStream fs = File.Create(ParameterFilePath);
                fs.Close();
            }

            // This changes the shared parameter file for the whole Revit session, not only for
            // this document.
            mRevitDocument.Application.Application.SharedParametersFilename = ParameterFilePath;
            DefinitionFile parameterDefinition = mRevitDocument.Application.Application.OpenSharedParameterFile();

            //
            //  Look for the group...
            //
            DefinitionGroup dmsGroup = parameterDefinition.Groups[AddinStrings.StruDMSCaption];

            //
            //  If the group is not there, create all the parameters...
            //
            if (null == dmsGroup)
            {
                // The six definitions are created in the same pass that fills the name-to-GUID
                // map, so the lookups further down find every caption they use.
                dmsGroup = parameterDefinition.Groups.Create(AddinStrings.StruDMSCaption);
                //
                //  Make all the reporting parameters...
                //
                ExternalDefinition contractDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSContractNameCaption, ParameterType.Text, true) as ExternalDefinition;
                // The third argument to Create makes the parameter visible. Each GUID is recorded
                // under the definition's name, which equals the caption passed in.
                this.mProjectParametersGuidMap[contractDefinition.Name] = contractDefinition.GUID;
                ExternalDefinition serverDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSServerNameCaption, ParameterType.Text, true) as ExternalDefinition;
                this.mProjectParametersGuidMap[serverDefinition.Name] = serverDefinition.GUID;
                ExternalDefinition databaseDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSDatabaseNameCaption, ParameterType.Text, true) as ExternalDefinition;
                this.mProjectParametersGuidMap[databaseDefinition.Name] = databaseDefinition.GUID;
                ExternalDefinition authenticationDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSAuthenticationCaption, ParameterType.Text, true) as ExternalDefinition;
                this.mProjectParametersGuidMap[authenticationDefinition.Name] = authenticationDefinition.GUID;
                ExternalDefinition userIDDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSUserIdCaption, ParameterType.Text , true) as ExternalDefinition;
                this.mProjectParametersGuidMap[userIDDefinition.Name] = userIDDefinition.GUID;
                ExternalDefinition passwordDefinition = dmsGroup.Definitions.Create(AddinStrings.StruDMSPasswordCaption, ParameterType.Text, true) as ExternalDefinition;
                this.mProjectParametersGuidMap[passwordDefinition.Name] = passwordDefinition.GUID;
            }
            //
            //  If the group exists, then get the ParameterId...
            //
            else
            {
                // The group already exists, so the map is rebuilt from the definitions it holds.
                // If any of the six captions is missing, a dictionary lookup below throws
                // KeyNotFoundException, which Execute turns into Result.Failed.
                foreach (Definition def in dmsGroup.Definitions)
                {
                    ExternalDefinition extDef = def as ExternalDefinition;
                    this.mProjectParametersGuidMap[extDef.Name] = extDef.GUID;
                }
            }

            CategorySet MarkingsCategories = mRevitDocument.Application.Application.Create.NewCategorySet();
            // Only the Project Information category is used, so the parameters end up on the
            // single ProjectInfo element read further down.
            Category markingsCategory = mRevitDocument.Document.Settings.Categories[BuiltInCategory.OST_ProjectInformation];

            if (null != markingsCategory)
            {
                MarkingsCategories.Insert(markingsCategory);
            }

            //
            //  Attach parameters to the item types that we are going to need them on...
            //
            if (MarkingsCategories.Size > 0)
            {
                // A single instance binding is shared by every definition in the group. ReInsert
                // replaces a binding the document already has, and Insert adds a new one.
                InstanceBinding instanceBinding = mRevitDocument.Application.Application.Create.NewInstanceBinding(MarkingsCategories);

                foreach (Definition def in dmsGroup.Definitions)
                {
                    if (mRevitDocument.Document.ParameterBindings.Contains(def))
                        mRevitDocument.Document.ParameterBindings.ReInsert(def, instanceBinding);
                    else
                        mRevitDocument.Document.ParameterBindings.Insert(def, instanceBinding);
                }
            }

            //
            //  Get the parameters and set the values...
            //
            ProjectInfo projectInfo = this.mRevitDocument.Document.ProjectInformation;
            // Each lookup uses the GUID stored in the map, so renaming a parameter in the model
            // does not break the read.
            Parameter serverParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSServerNameCaption]);
            Parameter databaseParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSDatabaseNameCaption]);
            Parameter contractParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSContractNameCaption]);
            Parameter authenticationParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSAuthenticationCaption]);
            Parameter userIDParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSUserIdCaption]);
            Parameter passwordParameter = projectInfo.get_Parameter(this.mProjectParametersGuidMap[AddinStrings.StruDMSPasswordCaption]);

            //
            //  Get the current values in the parameters...
            //
            String tempServerName = serverParameter.AsString();
            String tempDatabaseName = databaseParameter.AsString();
            String tempContractName = contractParameter.AsString();
            String tempAuthentication = authenticationParameter.AsString();
            String tempUserID = userIDParameter.AsString();
            String tempPassword = passwordParameter.AsString();

            //
            //  If any of the parameters are empty, or SQL Server sign-in lacks its user ID or password, show the information form for the user to enter the data...
            //
            if (String.IsNullOrEmpty(tempServerName) || String.IsNullOrEmpty(tempDatabaseName) || String.IsNullOrEmpty(tempContractName) || String.IsNullOrEmpty(tempAuthentication) ||
                (tempAuthentication != "Windows Authentication" && (String.IsNullOrEmpty(tempUserID) || String.IsNullOrEmpty(tempPassword))))
            {
                // The form is disposed when the block ends, after its values have been copied out.
                using (StruDMSDetailsForm frmDMSDetails = new StruDMSDetailsForm())
                {
                    //
                    //  Set the values for inital display (if any)...
                    //
                    frmDMSDetails.ContractName = tempContractName;
                    frmDMSDetails.ServerName = tempServerName;
                    frmDMSDetails.DatabaseName = tempDatabaseName;
                    frmDMSDetails.Authentication = tempAuthentication;
                    frmDMSDetails.UserID = tempUserID;
                    frmDMSDetails.Password = tempPassword;

                    // The Revit main window handle is used as the dialog owner. If no WinForms
                    // control owns that handle, Control.FromHandle gives null and the dialog opens
                    // without an explicit owner. Disposing the Process object first leaves the
                    // handle value itself usable.
                    Process proc = Process.GetCurrentProcess();
                    IntPtr procHandle = proc.MainWindowHandle;
                    proc.Dispose();
                    Form form = Control.FromHandle(procHandle) as Form;

                    if (DialogResult.OK == frmDMSDetails.ShowDialog(form))
                    {
                        tempContractName = frmDMSDetails.ContractName;
                        tempServerName = frmDMSDetails.ServerName;
                        tempDatabaseName = frmDMSDetails.DatabaseName;
                        tempAuthentication = frmDMSDetails.Authentication;
                        tempUserID = frmDMSDetails.UserID;
                        tempPassword = frmDMSDetails.Password;

                        #region Bug 2267 - Open the DMS Database
                        // The exact string "Windows Authentication" chooses the Windows connection
                        // type. Any other value is treated as SQL sign-in with a user ID and
                        // password.
                        if (tempAuthentication == "Windows Authentication")
                        {
                            // Server and database are passed to string.Format as arguments 0 and
                            // 1. The SQL branch adds user ID and password as arguments 2 and 3.
                            string windowsConnectionString = string.Format(StruMISDatabaseAccess.WindowsConnectionString, tempServerName, tempDatabaseName);

                            // This replaces the shared static context. The form opened later in
                            // Execute runs after it has been set.
                            StruMISDatabaseAccess.mConnectionContext = new TALLENEX.Shared.DatabaseAccess.ConnectionContext(TALLENEX.Shared.DatabaseAccess.ConnectionContext.ConnectType.Windows, windowsConnectionString);
                        }
                        else
                        {
                            string sqlConnectionString = string.Format(StruMISDatabaseAccess.SQLConnectionString, tempServerName, tempDatabaseName, tempUserID, tempPassword);

                            StruMISDatabaseAccess.mConnectionContext = new TALLENEX.Shared.DatabaseAccess.ConnectionContext(TALLENEX.Shared.DatabaseAccess.ConnectionContext.ConnectType.SQL, sqlConnectionString);
                        }
                        #endregion
                    }
                    else
                    {
                        //
                        // User doesn't want to go ahead if cancelled...
                        //
                        return false;
                    }
                }
            }
            else
            {
                #region Bug 2267 - Open the DMS Database
                // These are the same connection steps as in the dialog branch, but they use the
                // values already stored in the model.
                if (tempAuthentication == "Windows Authentication")
                {
                    string windowsConnectionString = string.Format(StruMISDatabaseAccess.WindowsConnectionString, tempServerName, tempDatabaseName);

                    StruMISDatabaseAccess.mConnectionContext = new TALLENEX.Shared.DatabaseAccess.ConnectionContext(TALLENEX.Shared.DatabaseAccess.ConnectionContext.ConnectType.Windows, windowsConnectionString);
                }
                else
                {
                    string sqlConnectionString = string.Format(StruMISDatabaseAccess.SQLConnectionString, tempServerName, tempDatabaseName, tempUserID, tempPassword);

                    StruMISDatabaseAccess.mConnectionContext = new TALLENEX.Shared.DatabaseAccess.ConnectionContext(TALLENEX.Shared.DatabaseAccess.ConnectionContext.ConnectType.SQL, sqlConnectionString);
                }
                #endregion
            }

            //
            //  Update the values in the parameters; the password is not kept in the model, so it is asked for each time...
            //
            serverParameter.Set(tempServerName);
            databaseParameter.Set(tempDatabaseName);
            contractParameter.Set(tempContractName);
            authenticationParameter.Set(tempAuthentication);
            userIDParameter.Set(tempUserID);
            // This overwrites whatever password was stored, even one just typed into the dialog.
            // The connection context built above still holds it.
            passwordParameter.Set(String.Empty);
            #endregion

            // Reaching this line means the parameters are saved and the connection context is
            // ready.
            return true;
        }
        #endregion

        #region IExternalCommand Members
        /// <summary>
        /// Returns Cancelled when the user cancels the dialog or the pick. Any other exception is
        /// returned as Failed with its message.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                //
                //  reset the revit document...
                //
                this.mRevitDocument = commandData.Application.ActiveUIDocument;

                // Everything after this line relies on the parameter map and the connection
                // context that this call sets up.
                if (false == GetOrCreateProjectParameters())
                {
                    return Result.Cancelled;
                }

                // The length, area and volume format options are stored in static fields on
                // StruWalkerExport so other code can read them without this document.
                ProjectUnit projectUnits = this.mRevitDocument.Document.ProjectUnit;
                StruWalkerExport.ProjectLengthUnitType = projectUnits.get_FormatOptions(UnitType.UT_Length);
                StruWalkerExport.ProjectAreaUnitType = projectUnits.get_FormatOptions(UnitType.UT_Area);
                StruWalkerExport.ProjectVolumeUnitType = projectUnits.get_FormatOptions(UnitType.UT_Volume);

                // Clearing the current selection before the pick ensures no earlier selection is
                // carried into the prompt.
                this.mRevitDocument.Selection.Elements.Clear();

                // PickObject blocks until one element is chosen. Pressing Esc throws
                // OperationCanceledException, which is caught below.
                Reference reference = this.mRevitDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element);

                Element selectedElement = reference.Element;

                Guid contractGuid = this.mProjectParametersGuidMap[AddinStrings.StruDMSContractNameCaption];

                // The form receives the document, the picked element and the GUID under which the
                // contract name parameter is stored.
                using (StruMISTrackItemForm dataForm = new StruMISTrackItemForm(this.mRevitDocument.Document, selectedElement, contractGuid))
                {
                    Process proc = Process.GetCurrentProcess();
                    IntPtr procHandle = proc.MainWindowHandle;
                    proc.Dispose();
                    Form form = Control.FromHandle(procHandle) as Form;

                    // The dialog result is not checked, so closing the form in any way still
                    // returns Succeeded.
                    dataForm.ShowDialog(form);
                }

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                // On Result.Failed, Revit shows this message to the user.
                message = ex.Message;
                return Result.Failed;
            }
        }
        #endregion
    }
}
