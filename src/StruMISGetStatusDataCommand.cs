/*
 * Imports status data from a StruMIS database into the open Revit model. Execute asks the user
 * whether to start, then GetOrCreateProjectParameters reads the connection settings from
 * project-information parameters, prompting when they are incomplete, and sets the static
 * connection context on StruMISDatabaseAccess. A BackgroundWorker then sends the import back onto
 * the progress form's thread. There, GetOrCreateSharedParameters binds the status parameters,
 * SetElementStatus sends an XML description of the qualifying elements to the database, and
 * AssignElementStatus writes each returned row onto its element. The two GUID maps filled by the
 * parameter helpers are shared state that later lookups depend on, so both helpers must run before
 * SetElementStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;
using TALLENEX.Shared.Geometry;
using System.Xml;
using System.IO;
using TALLENEX.Shared.DatabaseAccess;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;
using TALLENEX.Applications.StruWalker.Controls;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    /// <summary>
    /// With automatic transaction mode, Revit wraps Execute in a transaction, which lets the
    /// parameter bindings and Set calls below change the document without opening one here.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class StruMISGetStatusDataCommand : IExternalCommand
    {

        /// <summary>
        /// Shared parameter file kept beside the add-in; both helpers create it empty if it is
        /// absent and point the application at it, so the groups created in it persist between
        /// runs.
        /// </summary>
        private string ParameterFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(StruWalkerExport.AddInPath), "StruBIMSharedParameters.txt");
        /// <summary>
        /// Active UI document, assigned in Execute before any helper runs; every helper
        /// dereferences it.
        /// </summary>
        private UIDocument mRevitDocument;

        /// <summary>
        /// Categories the status parameters are bound to; any category the document does not have
        /// is skipped when the binding set is built.
        /// </summary>
        private List<BuiltInCategory> Categories = new List<BuiltInCategory>() { BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_CableTrayFitting,
            BuiltInCategory.OST_Ceilings,
            BuiltInCategory.OST_Columns,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_ConduitFitting,
            BuiltInCategory.OST_CurtainWallPanels,
            BuiltInCategory.OST_CurtainWallMullions,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_DuctFitting,
            BuiltInCategory.OST_DuctTerminal,
            BuiltInCategory.OST_DuctSystem,
            BuiltInCategory.OST_ElectricalEquipment,
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_FlexDuctCurves,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_LightingDevices,
            BuiltInCategory.OST_LightingFixtures,
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_PipingSystem,
            BuiltInCategory.OST_PlumbingFixtures,
            BuiltInCategory.OST_Ramps,
            BuiltInCategory.OST_StairsRailing,
            BuiltInCategory.OST_SpecialityEquipment,
            BuiltInCategory.OST_Sprinklers,
            BuiltInCategory.OST_Stairs,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_Walls
        };

        #region Project and Shared Parameters Helpers

        /// <summary>
        /// Scratch map that PopulateParameterMap refills for each element and SetElementStatus
        /// reads straight away; it only ever holds the current element's values.
        /// </summary>
        private Dictionary<string, object> mElementParameterMap = new Dictionary<string, object>();
        /// <summary>
        /// Status parameter name to GUID, filled by GetOrCreateSharedParameters and used by
        /// AssignElementStatus to find the parameters on each element.
        /// </summary>
        private Dictionary<string, Guid> mSharedParametersGuidMap = new Dictionary<string, Guid>();
        /// <summary>
        /// Connection-setting parameter name to GUID, filled by GetOrCreateProjectParameters;
        /// SetElementStatus also reads the contract name through it.
        /// </summary>
        private Dictionary<string, Guid> mProjectParametersGuidMap = new Dictionary<string, Guid>();

        /// <summary>
        /// Makes sure the connection-setting parameters exist on project information, collects the
        /// connection details (prompting when they are incomplete), sets
        /// StruMISDatabaseAccess.mConnectionContext and writes the details back. It returns false
        /// only when the user cancels the details dialog, which Execute turns into
        /// Result.Cancelled.
        /// </summary>
        private bool GetOrCreateProjectParameters()
        {
            // An empty file is created so that OpenSharedParameterFile has a file to open on a
            // first run.
            if (!System.IO.File.Exists(ParameterFilePath))
            {
                FileStream paramStream = System.IO.File.Create(ParameterFilePath);
                paramStream.Close();
            }

            // This setting applies to the whole application, so it stays pointed at the add-in's
            // file after the command ends.
            mRevitDocument.Application.Application.SharedParametersFilename = ParameterFilePath;

            DefinitionFile definitionFile = mRevitDocument.Application.Application.OpenSharedParameterFile();

            // A null group means the file has never held the connection-setting definitions.
            DefinitionGroup group = definitionFile.Groups[AddinStrings.StruDMSCaption];

            // New group: six text definitions are created and their GUIDs are recorded under their
            // names, which are the captions used as keys below; the final true makes each
            // definition visible.
            if (group == null)
            {
                group = definitionFile.Groups.Create(AddinStrings.StruDMSCaption);

                ExternalDefinition culture = group.Definitions.Create(AddinStrings.StruDMSContractNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[culture.Name] = culture.GUID;

                ExternalDefinition uiculture = group.Definitions.Create(AddinStrings.StruDMSServerNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[uiculture.Name] = uiculture.GUID;

                ExternalDefinition isfile = group.Definitions.Create(AddinStrings.StruDMSDatabaseNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[isfile.Name] = isfile.GUID;

                ExternalDefinition filepath = group.Definitions.Create(AddinStrings.StruDMSAuthenticationCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[filepath.Name] = filepath.GUID;

                ExternalDefinition trackingStatus = group.Definitions.Create(AddinStrings.StruDMSUserIdCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[trackingStatus.Name] = trackingStatus.GUID;

                ExternalDefinition productionStatus = group.Definitions.Create(AddinStrings.StruDMSPasswordCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[productionStatus.Name] = productionStatus.GUID;
            }
            else
            {
                // Existing group: all of its definitions are recorded, so the lookups by caption
                // below assume the group still holds all six.
                foreach (Definition definition in group.Definitions)
                {
                    ExternalDefinition externalDefinition = definition as ExternalDefinition;
                    mProjectParametersGuidMap[externalDefinition.Name] = externalDefinition.GUID;
                }
            }

            // The binding set holds only project information, so these parameters exist once per
            // project rather than on model elements.
            CategorySet categoriesets = mRevitDocument.Application.Application.Create.NewCategorySet();

            Category cat = mRevitDocument.Document.Settings.Categories[BuiltInCategory.OST_ProjectInformation];

            if (cat != null)
            {
                categoriesets.Insert(cat);
            }

            // Binding happens only when the category was found; ReInsert replaces an existing
            // binding so that a definition already bound moves to this set instead of keeping its
            // old one.
            if (categoriesets.Size > 0)
            {
                InstanceBinding definitionBinding = mRevitDocument.Application.Application.Create.NewInstanceBinding(categoriesets);

                foreach (Definition definition in group.Definitions)
                {
                    if (mRevitDocument.Document.ParameterBindings.Contains(definition))
                    {
                        mRevitDocument.Document.ParameterBindings.ReInsert(definition, definitionBinding);
                    }
                    else
                    {
                        mRevitDocument.Document.ParameterBindings.Insert(definition, definitionBinding);
                    }
                }
            }

            ProjectInfo projInfo = mRevitDocument.Document.ProjectInformation;

            // Each lookup needs its caption in the GUID map; the parameters are found on project
            // information because of the binding above.
            Parameter serverNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSServerNameCaption]);
            Parameter databaseNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSDatabaseNameCaption]);
            Parameter contractNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSContractNameCaption]);
            Parameter authenticationParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSAuthenticationCaption]);
            Parameter userIDParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSUserIdCaption]);
            Parameter passwordParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.StruDMSPasswordCaption]);

            string serverName = serverNameParameter.AsString();
            string databaseName = databaseNameParameter.AsString();
            string contractName = contractNameParameter.AsString();
            string authentication = authenticationParameter.AsString();
            string userID = userIDParameter.AsString();
            string password = passwordParameter.AsString();

            // The dialog is shown when server, database, contract or authentication is empty, or
            // when the authentication is anything other than "Windows Authentication" and the user
            // ID or password is empty, so only a complete "Windows Authentication" setup skips the
            // dialog.
            if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(databaseName) || string.IsNullOrEmpty(contractName) || string.IsNullOrEmpty(authentication) ||
                (authentication != "Windows Authentication" && (string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(password))))
            {
                using (StruDMSDetailsForm showDMSInfoForm = new StruDMSDetailsForm())
                {
                    showDMSInfoForm.ContractName = contractName;
                    showDMSInfoForm.ServerName = serverName;
                    showDMSInfoForm.DatabaseName = databaseName;
                    showDMSInfoForm.Authentication = authentication;
                    showDMSInfoForm.UserID = userID;
                    showDMSInfoForm.Password = password;

                    // Looks up the host's main window to own the dialog; Control.FromHandle gives
                    // null when that handle is not a WinForms control, so the owner passed may be
                    // null. The Process object is disposed once the handle has been read.
                    Process currentProcess = Process.GetCurrentProcess();
                    IntPtr windowHandle = currentProcess.MainWindowHandle;
                    currentProcess.Dispose();
                    System.Windows.Forms.Form windowForm = System.Windows.Forms.Control.FromHandle(windowHandle) as System.Windows.Forms.Form;

                    // The form is prefilled with the stored values, so the user only has to
                    // complete what is missing; on OK every value, blanks included, is taken from
                    // the form.
                    if (showDMSInfoForm.ShowDialog(windowForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        contractName = showDMSInfoForm.ContractName;
                        serverName = showDMSInfoForm.ServerName;
                        databaseName = showDMSInfoForm.DatabaseName;
                        authentication = showDMSInfoForm.Authentication;
                        userID = showDMSInfoForm.UserID;
                        password = showDMSInfoForm.Password;


                        // The context goes into a static field of StruMISDatabaseAccess before the
                        // import makes its database call; a Windows connection string uses only
                        // server and database, while an SQL one also takes the user ID and
                        // password.
                        if (authentication == "Windows Authentication")
                        {
                            string connectionString = String.Format(StruMISDatabaseAccess.WindowsConnectionString, serverName, databaseName);
                            StruMISDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.Windows, connectionString);
                        }
                        else
                        {
                            string connectionString = String.Format(StruMISDatabaseAccess.SQLConnectionString, serverName, databaseName, userID, password);
                            StruMISDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.SQL, connectionString);
                        }
                    }
                    else
                    {
                        // Cancelling leaves the stored parameters untouched and ends the command
                        // before any import.
                        return false;
                    }
                }
            }
            else
            {
                // Same choice as after the dialog, made with the stored values.
                if (authentication == "Windows Authentication")
                {
                    string connectionString = String.Format(StruMISDatabaseAccess.WindowsConnectionString, serverName, databaseName);
                    StruMISDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.Windows, connectionString);
                }
                else
                {
                    string connectionString = String.Format(StruMISDatabaseAccess.SQLConnectionString, serverName, databaseName, userID, password);
                    StruMISDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.SQL, connectionString);
                }
            }

            // Values from the dialog, or the unchanged stored ones, are saved back so the next run
            // can reuse them.
            serverNameParameter.Set(serverName);
            databaseNameParameter.Set(databaseName);
            contractNameParameter.Set(contractName);
            authenticationParameter.Set(authentication);
            userIDParameter.Set(userID);
            // the password is not kept in the model, so it is asked for each time
            passwordParameter.Set(string.Empty);

            // Reached only once a connection context has been set.
            return true;
        }

        /// <summary>
        /// Works like GetOrCreateProjectParameters, but for the seven status parameters under the
        /// status caption, bound as instance parameters to each category in Categories that the
        /// document has. It fills mSharedParametersGuidMap and never prompts.
        /// </summary>
        private void GetOrCreateSharedParameters()
        {
            if (!System.IO.File.Exists(ParameterFilePath))
            {
                FileStream paramStream = System.IO.File.Create(ParameterFilePath);
                paramStream.Close();
            }

            mRevitDocument.Application.Application.SharedParametersFilename = ParameterFilePath;
            
            DefinitionFile definitionFile = mRevitDocument.Application.Application.OpenSharedParameterFile();

            DefinitionGroup group = definitionFile.Groups[AddinStrings.StruDMSStatusCaption];

            if (group == null)
            {
                group = definitionFile.Groups.Create(AddinStrings.StruDMSStatusCaption);

                ExternalDefinition trackingStatus = group.Definitions.Create(AddinStrings.TrackingStatusCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[trackingStatus.Name] = trackingStatus.GUID;

                ExternalDefinition productionStatus = group.Definitions.Create(AddinStrings.ProductionStatusCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[productionStatus.Name] = productionStatus.GUID;

                ExternalDefinition supplier = group.Definitions.Create(AddinStrings.SupplierCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[supplier.Name] = supplier.GUID;

                ExternalDefinition purchaseOrder = group.Definitions.Create(AddinStrings.PurchaseOrderCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[purchaseOrder.Name] = purchaseOrder.GUID;

                ExternalDefinition orderQuantity = group.Definitions.Create(AddinStrings.OrderQuantityCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[orderQuantity.Name] = orderQuantity.GUID;

                ExternalDefinition receiveQuantity = group.Definitions.Create(AddinStrings.ReceivedQuantityCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[receiveQuantity.Name] = receiveQuantity.GUID;

                ExternalDefinition deliveryDate = group.Definitions.Create(AddinStrings.DeliveryDateCaption, ParameterType.Text, true) as ExternalDefinition;
                mSharedParametersGuidMap[deliveryDate.Name] = deliveryDate.GUID;

            }
            else
            {
                // Existing group: its definitions fill the map, so the lookups in
                // AssignElementStatus need all seven captions to be present in the group.
                foreach (Definition definition in group.Definitions)
                {
                    ExternalDefinition externalDefinition = definition as ExternalDefinition;
                    mSharedParametersGuidMap[externalDefinition.Name] = externalDefinition.GUID;
                }
            }

            CategorySet categoriesets = mRevitDocument.Application.Application.Create.NewCategorySet();

            // A built-in category the document lacks comes back null and is left out of the set.
            foreach (BuiltInCategory builtInCategory in Categories)
            {
                Category cat = mRevitDocument.Document.Settings.Categories[builtInCategory];

                if (cat != null)
                {
                    categoriesets.Insert(cat);
                }
            }

            // With no categories found, nothing is bound, get_Parameter by GUID then returns null
            // on every element, and AssignElementStatus sets nothing.
            if (categoriesets.Size > 0)
            {
                InstanceBinding definitionBinding = mRevitDocument.Application.Application.Create.NewInstanceBinding(categoriesets);

                foreach (Definition definition in group.Definitions)
                {
                    if (mRevitDocument.Document.ParameterBindings.Contains(definition))
                    {
                        mRevitDocument.Document.ParameterBindings.ReInsert(definition, definitionBinding);
                    }
                    else
                    {
                        mRevitDocument.Document.ParameterBindings.Insert(definition, definitionBinding);
                    }
                }
            }

        }

        /// <summary>
        /// Builds one XML request describing every qualifying element, sends it with the project's
        /// contract name in a single database call, and then writes each returned row onto its
        /// element. Progress is reported through mImportWorker during both passes.
        /// </summary>
        private void SetElementStatus(IList<Element> elementList)
        {
            // Aims at about 45 progress reports for this pass: 900 elements give 1800 / 90 + 1 =
            // 21, so one report every 21 elements, 42 in all. The +1 keeps the divisor at least 1
            // for short or empty lists.
            int progressMessageFreq = (elementList.Count * 2 / 90) + 1;
            int count = 0;

            // Root of the request; each qualifying element adds one RevitMark child.
            XmlDocument document = new XmlDocument();
            document.LoadXml("<RevitMarks></RevitMarks>");

            foreach (Element element in elementList)
            {
                // Only these element kinds are described; other elements are still counted for
                // progress but are not sent.
                if (element is FamilyInstance || element is Extrusion || element is Sweep ||
                    element is HostObject || element is MEPSystem || element is Rebar)
                {
                    XmlNode elementNode = document.CreateNode(XmlNodeType.Element, "RevitMark", string.Empty);

                    // Refreshes mElementParameterMap for this element; every key read below is set
                    // there, so none of the lookups can miss.
                    PopulateParameterMap(element);

                    XmlAttribute uniqueIDAttribute = document.CreateAttribute("UniqueID");
                    uniqueIDAttribute.Value = element.UniqueId;
                    elementNode.Attributes.Append(uniqueIDAttribute);

                    XmlAttribute categoryAttribute = document.CreateAttribute("category");
                    categoryAttribute.Value = mElementParameterMap["Category"].ToString();
                    elementNode.Attributes.Append(categoryAttribute);

                    XmlAttribute familyAttribute = document.CreateAttribute("family");
                    familyAttribute.Value = mElementParameterMap["Family"].ToString();
                    elementNode.Attributes.Append(familyAttribute);

                    XmlAttribute lengthAttribute = document.CreateAttribute("length");
                    lengthAttribute.Value = mElementParameterMap["Length"].ToString();
                    elementNode.Attributes.Append(lengthAttribute);

                    XmlAttribute widthAttribute = document.CreateAttribute("width");
                    widthAttribute.Value = mElementParameterMap["Width"].ToString();
                    elementNode.Attributes.Append(widthAttribute);

                    XmlAttribute heightAttribute = document.CreateAttribute("height");
                    heightAttribute.Value = mElementParameterMap["Height"].ToString(); 
                    elementNode.Attributes.Append(heightAttribute);

                    XmlAttribute areaAttribute = document.CreateAttribute("area");
                    areaAttribute.Value = mElementParameterMap["Area"].ToString();
                    elementNode.Attributes.Append(areaAttribute);

                    XmlAttribute volumeAttribute = document.CreateAttribute("volume");
                    volumeAttribute.Value = mElementParameterMap["Volume"].ToString();
                    elementNode.Attributes.Append(volumeAttribute);

                    XmlAttribute perimeterAttribute = document.CreateAttribute("perimeter");
                    perimeterAttribute.Value = mElementParameterMap["Perimeter"].ToString();
                    elementNode.Attributes.Append(perimeterAttribute);

                    XmlAttribute sizeAttribute = document.CreateAttribute("size");
                    sizeAttribute.Value = mElementParameterMap["Size"].ToString();
                    elementNode.Attributes.Append(sizeAttribute);

                    XmlAttribute overallHeightAttribute = document.CreateAttribute("overallheight");
                    overallHeightAttribute.Value = mElementParameterMap["OverallHeight"].ToString();
                    elementNode.Attributes.Append(overallHeightAttribute);

                    XmlAttribute overallWidthAttribute = document.CreateAttribute("overallwidth");
                    overallWidthAttribute.Value = mElementParameterMap["OverallWidth"].ToString();
                    elementNode.Attributes.Append(overallWidthAttribute);

                    // When the root has no children, FirstChild is null and the node goes first;
                    // each later node goes straight after that first one, so elements A, B and C
                    // end up in the order A, C, B.
                    document.DocumentElement.InsertAfter(elementNode, document.DocumentElement.FirstChild);
                }

                // Counted for every element, described or not, so progress follows the whole list.
                count++;
                if (count % progressMessageFreq == 0)
                {
                    mImportWorker.ReportProgress(1);
                }

            }

            // The contract name is read back from project information, where
            // GetOrCreateProjectParameters stored it.
            Guid contractNameGuid = mProjectParametersGuidMap[AddinStrings.StruDMSContractNameCaption];
            string contractName = mRevitDocument.Document.ProjectInformation.get_Parameter(contractNameGuid).AsString();

            // One call covers the whole model; rows are read by position, with column 0 the
            // element's UniqueID and columns 1 to 7 the status values that AssignElementStatus
            // writes.
            DataTable statusDataTable = StruMISDatabaseAccess.GetBatchMarkStatusDataSet(contractName, document.InnerXml);

            // The second pass reports every rows / 45 + 1 rows: 90 rows give 3, so 30 reports.
            progressMessageFreq = (statusDataTable.Rows.Count / 45) + 1;
            count = 0;

            foreach (DataRow statusData in statusDataTable.Rows)
            {
                string uniqueID = statusData[0].ToString();
                // Each row is matched to its element by UniqueId within the list collected for
                // this import.
                Element element = elementList.First(e=> e.UniqueId == uniqueID);

                if (element != null)
                {
                    AssignElementStatus(element, statusData);

                }

                count++;
                if (count % progressMessageFreq == 0)
                {
                    mImportWorker.ReportProgress(1);
                }
            }
        }

        /// <summary>
        /// Copies columns 1 to 7 of a status row onto the element's shared parameters in this
        /// column order: tracking status, production status, purchase order, supplier, order
        /// quantity, received quantity, delivery date, which differs from the order the definitions
        /// are created in. A value is written only when the parameter exists on the element and the
        /// column's text is non-empty; DBNull.ToString gives an empty string, so a blank or null
        /// column leaves the element's current value in place.
        /// </summary>
        private void AssignElementStatus(Element element, DataRow statusData)
        {
            // The reads below index columns 1 to 7, so rows are expected to have at least eight
            // columns.
            if (statusData != null && statusData.ItemArray.Length > 0)
            {
                // The element is fetched again from the document by its id before its parameters
                // are set.
                Element ele = mRevitDocument.Document.get_Element(element.Id);
                if (ele != null)
                {
                    //Tracking Status
                    Parameter param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.TrackingStatusCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[1].ToString()))
                    {
                        param.Set(statusData[1].ToString());
                    }

                    //Production Status
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.ProductionStatusCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[2].ToString()))
                    {
                        param.Set(statusData[2].ToString());
                    }

                    //Purchase Order
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.PurchaseOrderCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[3].ToString()))
                    {
                        param.Set(statusData[3].ToString());
                    }

                    //Supplier
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.SupplierCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[4].ToString()))
                    {
                        param.Set(statusData[4].ToString());
                    }

                    //Order Quantity
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.OrderQuantityCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[5].ToString()))
                    {
                        param.Set(statusData[5].ToString());
                    }

                    //Received Quantity
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.ReceivedQuantityCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[6].ToString()))
                    {
                        param.Set(statusData[6].ToString());
                    }

                    //Delivery Date
                    param = ele.get_Parameter(mSharedParametersGuidMap[AddinStrings.DeliveryDateCaption]);
                    if (param != null && !string.IsNullOrEmpty(statusData[7].ToString()))
                    {
                        param.Set(statusData[7].ToString());
                    }

                }
            }
        }

        /// <summary>
        /// Clears and refills the scratch map. Family holds element.Name and Category holds the
        /// category name, or an empty string when the element has none. Each other key holds a
        /// GetParameterValue result rounded to three decimals, which is 0 when the element lacks
        /// that parameter.
        /// </summary>
        private void PopulateParameterMap(Element element)
        {
            mElementParameterMap.Clear();

            mElementParameterMap["Family"] = element.Name;
            mElementParameterMap["Category"] = element.Category != null ? element.Category.Name : string.Empty;
            // Rounding example: an internal volume of 1.0 converts to 0.028316846592 and is stored
            // as 0.028.
            mElementParameterMap["Length"] = Math.Round(GetParameterValue("Length", element), 3);
            mElementParameterMap["Width"] = Math.Round(GetParameterValue("Width", element), 3);
            mElementParameterMap["Height"] = Math.Round(GetParameterValue("Height", element), 3);
            mElementParameterMap["Perimeter"] = Math.Round(GetParameterValue("Perimeter", element), 3);
            mElementParameterMap["Area"] = Math.Round(GetParameterValue("Area", element), 3);
            mElementParameterMap["Volume"] = Math.Round(GetParameterValue("Volume", element), 3);
            mElementParameterMap["Size"] = Math.Round(GetParameterValue("Size", element), 3);
            mElementParameterMap["OverallWidth"] = Math.Round(GetParameterValue("OverallWidth", element), 3);
            mElementParameterMap["OverallHeight"] = Math.Round(GetParameterValue("OverallHeight", element), 3);

        }

        /// <summary>
        /// Returns the named parameter's value as a double, converted to metric for the dimension
        /// names, or 0.0 when the element has no parameter by that name.
        /// </summary>
        private double GetParameterValue(string paramName, Element element)
        {
            if (element.ParametersMap.Contains(paramName))
            {
                Autodesk.Revit.DB.Parameter param = element.ParametersMap[paramName];
                // For Length, INSTANCE_LENGTH_PARAM is preferred, then CURVE_ELEM_LENGTH, then the
                // parameter found by name, but only after the Contains check above has passed.
                if (paramName == "Length")
                {
                    param = element.get_Parameter(BuiltInParameter.INSTANCE_LENGTH_PARAM);
                    if (param == null)
                    {
                        param = element.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                        if (param == null)
                        {
                            param = element.ParametersMap[paramName];
                        }
                    }
                }

                if (param != null)
                {
                    double limit = param.AsDouble();

                    // Lengths are converted from Revit's internal feet to millimetres by
                    // multiplying by 304.8, the millimetres in a foot: an internal value of 10
                    // returns 3048.
                    if (paramName == "Length" || paramName == "Width" || paramName == "Height" || paramName == "Perimeter"
                        || paramName == "OverallHeight" || paramName == "OverallWidth")
                    {
                        return limit * 304.8;
                    }
                    else if (paramName == "Area" )
                    {
                        // Area uses the square of the same factor, then divides by 1,000,000 to
                        // give square metres: 10 becomes 929,030.4 / 1,000,000 = 0.9290304.
                        return limit * (304.8 * 304.8) / 1000000;
                    }
                    else if (paramName == "Volume")
                    {
                        // Volume uses the cube of the factor divided by 1,000,000,000 to give
                        // cubic metres: 1 becomes 0.028316846592.
                        return limit * (304.8 * 304.8 * 304.8) / 1000000000;
                    }

                    // Any other name, such as Size, returns AsDouble unconverted.
                    return limit;
                }
            }

            return 0.0;
        }

        #endregion

        #region import helpers

        /// <summary>
        /// This method is to import the status data for the model elements; the import runs on Revit's own thread,
        /// the progress form's, as Revit's API may not be called from the worker thread
        /// </summary>
        private void ImportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Invoke blocks this worker until the progress form's message loop, running under
            // ShowDialog, has executed the delegate. An exception thrown inside the delegate comes
            // back through Invoke, ends DoWork, and reaches the completion handler as e.Error.
            System.Windows.Forms.Control.FromHandle(mProgressFormHandle).Invoke((MethodInvoker)delegate
            {
                GetOrCreateSharedParameters();
                // Status parameters are bound before the elements are collected, so they exist on
                // the elements by the time statuses are assigned.
                mImportWorker.ReportProgress(10);

                // Collects every view-independent element that is not a type; SetElementStatus
                // then filters them further by kind.
                FilteredElementCollector familyInstanceOrExtrustions = new FilteredElementCollector(mRevitDocument.Document);
                IList<Element> elements = familyInstanceOrExtrustions.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();
                SetElementStatus(elements);
            });
        }

        /// <summary>
        /// This method handles the updating of the progress bar and is a method of the background worker used for importing the status data
        /// </summary>
        private void ImportWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The cast assumes the handle belongs to the CommandProgressForm created in Execute;
            // the reported value goes straight to UpdateProgress.
            CommandProgressForm updateForm = System.Windows.Forms.Control.FromHandle(mProgressFormHandle) as CommandProgressForm;
            updateForm.UpdateProgress(e.ProgressPercentage);
        }

        /// <summary>
        /// This method handles the finishing of the progress bar and is a method of the background worker used for importing the status data
        /// </summary>
        private void ImportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Invoke may hand on an exception of the import wrapped in a TargetInvocationException
            mImportError = e.Error is System.Reflection.TargetInvocationException ? e.Error.InnerException : e.Error;
            // Setting DialogResult and closing the form ends ShowDialog in Execute, which then
            // checks mImportError.
            CommandProgressForm showUpdateForm = System.Windows.Forms.Control.FromHandle(mProgressFormHandle) as CommandProgressForm;
            showUpdateForm.DialogResult = System.Windows.Forms.DialogResult.OK;
            showUpdateForm.Close();
        }

        /// <summary>
        /// Progress form handle, set in Execute before the worker starts; every handler finds the
        /// form through it with Control.FromHandle.
        /// </summary>
        private IntPtr mProgressFormHandle = IntPtr.Zero;

        /// <summary>
        /// Set by the completion handler, unwrapped from TargetInvocationException, and rethrown by
        /// Execute once the dialog closes.
        /// </summary>
        private Exception mImportError = null;

        /// <summary>
        /// Created with the command object; Execute attaches its handlers each time an import
        /// starts.
        /// </summary>
        private BackgroundWorker mImportWorker = new BackgroundWorker();

        #endregion


        /// <summary>
        /// Revit entry point; shows a TaskDialog with two command links, and only the start link
        /// runs the import.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TaskDialog mainDialog = new TaskDialog(AddinStrings.StruDMSCaption);
            mainDialog.MainIcon = TaskDialogIcon.TaskDialogIconNone;
            mainDialog.MainInstruction = AddinStrings.ImportStruMISDataCaption;
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, AddinStrings.StartImportCaption);
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, AddinStrings.CancelCaption);
            
            TaskDialogResult actionType = mainDialog.Show();

            try
            {
                // The cancel link or a closed dialog falls through to Succeeded with nothing
                // changed.
                if (actionType == TaskDialogResult.CommandLink1)
                {
                    mRevitDocument = commandData.Application.ActiveUIDocument;

                    // Connection setup must come first because it fills mProjectParametersGuidMap,
                    // which SetElementStatus reads for the contract name.
                    if (!GetOrCreateProjectParameters())
                    {
                        return Result.Cancelled;
                    }

                    mImportWorker.WorkerReportsProgress = true;
                    mImportWorker.DoWork += new DoWorkEventHandler(ImportWorker_DoWork);
                    mImportWorker.ProgressChanged += new ProgressChangedEventHandler(ImportWorker_ProgressChanged);
                    mImportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImportWorker_RunWorkerCompleted);

                    using (CommandProgressForm showCommandProgressForm = new CommandProgressForm(AddinStrings.StruMISProgressFormCaption))
                    {
                        // The project's length, area and volume format options are stored in
                        // static fields of StruWalkerExport before the import starts.
                        ProjectUnit ProjectUnitPreference = mRevitDocument.Document.ProjectUnit;

                        StruWalkerExport.ProjectLengthUnitType = ProjectUnitPreference.get_FormatOptions(UnitType.UT_Length);
                        StruWalkerExport.ProjectAreaUnitType = ProjectUnitPreference.get_FormatOptions(UnitType.UT_Area);
                        StruWalkerExport.ProjectVolumeUnitType = ProjectUnitPreference.get_FormatOptions(UnitType.UT_Volume);

                        //remember handle for form update answer
                        mProgressFormHandle = showCommandProgressForm.Handle;

                        // The handle must be read before the worker starts because DoWork uses it
                        // at once; reading Handle also creates the form's window handle.
                        mImportWorker.RunWorkerAsync();

                        showCommandProgressForm.Cursor = Cursors.WaitCursor;
                        // Blocks until the completion handler closes the form; its message loop is
                        // what runs the invoked import and the progress updates.
                        showCommandProgressForm.ShowDialog();
                        showCommandProgressForm.Cursor = Cursors.Default;
                    }

                    if (mImportError != null)
                    {
                        // Rethrown on the command's thread so the catch blocks below turn it into
                        // a result.
                        throw mImportError;
                    }
                }

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException opCancelEx)
            {
                // A Revit cancellation, including one raised during the import and rethrown above,
                // gives Cancelled.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                // Any other failure puts its text in message, which Revit shows with the Failed
                // result.
                message = ex.Message;
                return Result.Failed;
            }
        }
    }
}
