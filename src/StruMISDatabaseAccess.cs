/*
 * Fetches mark status data from SQL Server by calling stored procedures through the shared
 * connection context, which callers must set before calling either method. The single-element
 * method reads fixed keys from an element's parameter map, sends them as stored procedure
 * parameters, then names the five result tables and links them into a parent-child chain. The
 * batch method passes a contract name and one XML string and returns a single table as it comes
 * back. Both methods throw when no connection context is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ACDBA = TALLENEX.Shared.DatabaseAccess;
using SQL = TALLENEX.Shared.DatabaseAccess.SQL;
using System.Data;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    public class StruMISDatabaseAccess
    {
        #region Variables And Constants
        /// <summary>
        /// Stored procedure names: the first is used for one element, the second for many elements
        /// described in XML.
        /// </summary>
        static private readonly string StoredProcGetItemMarkStatus = "p_revit_getMark";
        static private readonly string StoredProcGetItemMarkBatchStatus = "p_revit_getMarkBatch";
        /// <summary>
        /// Format templates whose placeholders are filled in order: {0} server, {1} database, and
        /// for the SQL login form {2} user and {3} password. The first form uses Windows
        /// authentication instead of a user and password.
        /// </summary>
        public static readonly string WindowsConnectionString = "Server={0};Database={1};Trusted_Connection=True;";
        public static readonly string SQLConnectionString = "Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False;";

        /// <summary>
        /// Static and shared by every call in this class. It must be assigned before either query
        /// method runs, or the method throws with the no-connection message.
        /// </summary>
        public static ACDBA.ConnectionContext mConnectionContext = null;
        #endregion Variables And Constants
        /// <summary>
        /// Return the Item Mark data related to the element information passed in
        /// </summary>
        /// <param name="elementParameterMap"></param>
        /// <param name="contractName"></param>
        /// <returns></returns>
        public static DataSet GetSingleMarkStatusDataSet(Dictionary<string, object> elementParameterMap, string contractName)
        {
            if (String.IsNullOrEmpty(StoredProcGetItemMarkStatus))
                throw new Exception(AddinStrings.GetMarkStatusSPNotFoundError);

            // With no context, control skips the query block and reaches the throw at the end of
            // the method.
            if (mConnectionContext!= null)
            {
                DataSet dataSet = null;

                // The using block disposes the command wrapper once Execute returns, so all
                // parameters must be added before Execute inside this block.
                using (SQL sql = new SQL(mConnectionContext, CommandType.StoredProcedure, StoredProcGetItemMarkStatus))
                {
                    // Contract name is sent as NVarChar(50), so a longer value is cut to 50
                    // characters when sent.
                    System.Data.SqlClient.SqlParameter sdb_ContractName = new System.Data.SqlClient.SqlParameter("@ContractName", System.Data.SqlDbType.NVarChar, 50);
                    sdb_ContractName.Direction = System.Data.ParameterDirection.Input;
                    sdb_ContractName.Value = contractName;
                    sql.Add(sdb_ContractName);

                    // Every element key read below (Category, Family, Length, Width, Height, Area,
                    // Volume, Perimeter, Size, OverallHeight, OverallWidth) must be present in the
                    // map, or the Dictionary indexer throws KeyNotFoundException before the
                    // procedure runs. Values go in as plain objects, each sent as NVarChar(255).
                    System.Data.SqlClient.SqlParameter sdb_Category = new System.Data.SqlClient.SqlParameter("@Category", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Category.Direction = System.Data.ParameterDirection.Input;
                    sdb_Category.Value = elementParameterMap["Category"];
                    sql.Add(sdb_Category);

                    System.Data.SqlClient.SqlParameter sdb_Family = new System.Data.SqlClient.SqlParameter("@Family", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Family.Direction = System.Data.ParameterDirection.Input;
                    sdb_Family.Value = elementParameterMap["Family"];
                    sql.Add(sdb_Family);

                    System.Data.SqlClient.SqlParameter sdb_Length = new System.Data.SqlClient.SqlParameter("@Length", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Length.Direction = System.Data.ParameterDirection.Input;
                    sdb_Length.Value = elementParameterMap["Length"];
                    sql.Add(sdb_Length);

                    System.Data.SqlClient.SqlParameter sdb_Width = new System.Data.SqlClient.SqlParameter("@Width", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Width.Direction = System.Data.ParameterDirection.Input;
                    sdb_Width.Value = elementParameterMap["Width"];
                    sql.Add(sdb_Width);

                    System.Data.SqlClient.SqlParameter sdb_Height = new System.Data.SqlClient.SqlParameter("@Height", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Height.Direction = System.Data.ParameterDirection.Input;
                    sdb_Height.Value = elementParameterMap["Height"];
                    sql.Add(sdb_Height);

                    System.Data.SqlClient.SqlParameter sdb_Area = new System.Data.SqlClient.SqlParameter("@Area", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Area.Direction = System.Data.ParameterDirection.Input;
                    sdb_Area.Value = elementParameterMap["Area"];
                    sql.Add(sdb_Area);

                    System.Data.SqlClient.SqlParameter sdb_Volume = new System.Data.SqlClient.SqlParameter("@Volume", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Volume.Direction = System.Data.ParameterDirection.Input;
                    sdb_Volume.Value = elementParameterMap["Volume"];
                    sql.Add(sdb_Volume);

                    System.Data.SqlClient.SqlParameter sdb_Perimeter = new System.Data.SqlClient.SqlParameter("@Perimeter", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Perimeter.Direction = System.Data.ParameterDirection.Input;
                    sdb_Perimeter.Value = elementParameterMap["Perimeter"];
                    sql.Add(sdb_Perimeter);

                    System.Data.SqlClient.SqlParameter sdb_Size = new System.Data.SqlClient.SqlParameter("@Size", System.Data.SqlDbType.NVarChar, 255);
                    sdb_Size.Direction = System.Data.ParameterDirection.Input;
                    sdb_Size.Value = elementParameterMap["Size"];
                    sql.Add(sdb_Size);

                    System.Data.SqlClient.SqlParameter sdb_OverallHeight = new System.Data.SqlClient.SqlParameter("@OverallHeight", System.Data.SqlDbType.NVarChar, 255);
                    sdb_OverallHeight.Direction = System.Data.ParameterDirection.Input;
                    sdb_OverallHeight.Value = elementParameterMap["OverallHeight"];
                    sql.Add(sdb_OverallHeight);

                    System.Data.SqlClient.SqlParameter sdb_OverallWidth = new System.Data.SqlClient.SqlParameter("@OverallWidth", System.Data.SqlDbType.NVarChar, 255);
                    sdb_OverallWidth.Direction = System.Data.ParameterDirection.Input;
                    sdb_OverallWidth.Value = elementParameterMap["OverallWidth"];
                    sql.Add(sdb_OverallWidth);

                    // The as cast yields null when Execute returns anything other than a DataSet,
                    // and the naming and relation steps are then skipped.
                    dataSet = sql.Execute(SQL.ResultType.DataSet) as DataSet;
                }

                if (dataSet != null)
                {
                    //Name the tables so that later code can find them by name.
                    dataSet.Tables[0].TableName = "Mark";
                    // Naming depends on the procedure returning its tables in this order, and at
                    // least five tables are needed, or the Tables indexer throws.
                    dataSet.Tables[1].TableName = "MarkPhase";
                    dataSet.Tables[2].TableName = "MarkPhaseLot";
                    dataSet.Tables[3].TableName = "MarkPhaseLotItem";
                    dataSet.Tables[4].TableName = "MarkPhaseLotItemPurchaseOrder";

                    // Parent Table Indexes.
                    // 0 = Mark
                    // 1 = Mark.MarkPhase
                    // 2 = Mark.MarkPhase.MarkPhaseLot
                    // 3 = Mark.MarkPhase.MarkPhaseLot.MarkPhaseLotItem
                    // 4 = Mark.MarkPhase.MarkPhaseLot.MarkPhaseLotItem.MarkPhaseLotItemPurchaseOrder

                    dataSet.Relations.Add("MarkPhase",
                                          dataSet.Tables[0].Columns["MarkID"],
                                          dataSet.Tables[1].Columns["MarkID"],
                                          false);

                    // Each relation links a level to the one above through the parent's ID column,
                    // so code can walk from a mark down to purchase orders with GetChildRows.
                    // Passing false adds no unique or foreign key constraints, so duplicate parent
                    // IDs or child rows with no matching parent do not cause an error. Each named
                    // column must exist in both tables.
                    dataSet.Relations.Add("MarkPhaseLot",
                                          dataSet.Tables[1].Columns["ContractMarkPhaseID"],
                                          dataSet.Tables[2].Columns["ContractMarkPhaseID"],
                                          false);

                    dataSet.Relations.Add("MarkPhaseLotItem",
                                          dataSet.Tables[2].Columns["ContractMarkPhaseLotID"],
                                          dataSet.Tables[3].Columns["ContractMarkPhaseLotID"],
                                          false);

                    dataSet.Relations.Add("MarkPhaseLotItemPurchaseOrder",
                                          dataSet.Tables[3].Columns["ContractMarkPhaseLotItemID"],
                                          dataSet.Tables[4].Columns["ContractMarkPhaseLotItemID"],
                                          false);
                }

                // This can be null when Execute returned no DataSet.
                return dataSet;
            }

            throw new Exception(AddinStrings.NoConnectionContextError);
        }

        /// <summary>
        /// Return the Item Mark data related to the elements described in the XML passed in
        /// </summary>
        /// <param name="contractName"></param>
        /// <param name="xmlParameters"></param>
        /// <returns></returns>
        public static DataTable GetBatchMarkStatusDataSet(string contractName, string xmlParameters)
        {
            if (String.IsNullOrEmpty(StoredProcGetItemMarkBatchStatus))
                throw new Exception(AddinStrings.GetMarkStatusSPNotFoundError);

            // Batch form: one call covers many elements described in the XML string instead of one
            // parameter map. The table is returned unnamed and without relations.
            if (mConnectionContext != null)
            {
                DataTable dataTable = null;

                using (SQL sql = new SQL(mConnectionContext, CommandType.StoredProcedure, StoredProcGetItemMarkBatchStatus))
                {
                    System.Data.SqlClient.SqlParameter sdb_ContractName = new System.Data.SqlClient.SqlParameter("@ContractName", System.Data.SqlDbType.NVarChar, 50);
                    sdb_ContractName.Direction = System.Data.ParameterDirection.Input;
                    sdb_ContractName.Value = contractName;
                    sql.Add(sdb_ContractName);

                    // No size is given here, so the parameter size comes from the XML string's
                    // length rather than a fixed cap.
                    System.Data.SqlClient.SqlParameter sdb_XML = new System.Data.SqlClient.SqlParameter("@XML", System.Data.SqlDbType.NVarChar);
                    sdb_XML.Direction = System.Data.ParameterDirection.Input;
                    sdb_XML.Value = xmlParameters;
                    sql.Add(sdb_XML);

                    // Null when Execute returns anything other than a DataTable. The caller
                    // receives that null unchanged.
                    dataTable = sql.Execute(SQL.ResultType.DataTable) as DataTable;
                }

                return dataTable;
            }

            // Reached only when no connection context has been set.
            throw new Exception(AddinStrings.NoConnectionContextError);
        }
    }
}
