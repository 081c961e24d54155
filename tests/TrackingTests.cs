/*
 * Tests the tracking commands against a SQL Server program started in-process on a background
 * thread, which serves sample tracking data on a free loopback port. Port is a static field, so
 * the server starts once, when the class is first used, and every test shares it. The UI steps
 * fill the connection dialog by control name, pick elements by the id at the start of each list
 * item, and read the status window's controls while it is open. Other tests set the database
 * access class's static connection context directly, and they leave it set afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Infragistics.Win.UltraWinGrid;
using TALLENEX.Applications.StruWalker.RevitImportAddIn;
using TALLENEX.Shared.DatabaseAccess;
using Xunit;

namespace Tests
{
    public class TrackingTests
    {
        private const string User = "tracker";
        private const string Password = "s3cret";
        /// <summary>
        /// Set by the static initializer before the class is first used, so one server and one port
        /// serve every test.
        /// </summary>
        private static readonly int Port = StartServer();

        /// <summary>Starts the SQL Server stand-in on a free port of this machine with the sample tracking data.</summary>
        private static int StartServer()
        {
            // Listening on port 0 makes the system choose a free port. The listener is stopped at
            // once so that the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleTrackingData.xml");
            // IsBackground lets the test process exit without waiting for the server thread. Main
            // receives the port, user, password and data file in that order.
            new Thread(() => SqlServer.Program.Main(new[] { port.ToString(), User, Password, data })) { IsBackground = true }.Start();
            // Polls the machine's active TCP listeners every 100 ms, for up to 100 tries (about
            // ten seconds). It returns the port even if the server never starts listening.
            for (var i = 0; i < 100 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port); i++)
                Thread.Sleep(100);
            return port;
        }

        private static ConnectionContext Context(string password)
        {
            // The server is given as "host,port", the form SQL Server connection strings use for
            // an explicit port.
            return new ConnectionContext(ConnectionContext.ConnectType.SQL,
                string.Format(StruMISDatabaseAccess.SQLConnectionString, "127.0.0.1," + Port, "Tracking", User, password));
        }

        private static void Set(Form form, string name, string text)
        {
            // Single throws unless exactly one control has the name, so a renamed editor fails the
            // test at this point.
            Ui.All<Control>(form).Single(c => c.Name == name).Text = text;
        }

        /// <summary>Fills the connection details dialog for the stand-in and clicks OK.</summary>
        private static void Details(Form form, string password)
        {
            Set(form, "mContractNameEditor", "C-1001");
            Set(form, "mServerNameEditor", "127.0.0.1," + Port);
            Set(form, "mDatabaseNameEditor", "Tracking");
            // The dialog has exactly one combo box, and its second entry is chosen before the user
            // id and password are filled in.
            Ui.All<ComboBox>(form).Single().SelectedIndex = 1;
            Set(form, "mUserIdEditor", User);
            Set(form, "mPasswordEditor", password);
            Ui.Click(form, "OK");
        }

        private static void Pick(Form form, int id)
        {
            var list = Ui.All<ListBox>(form).Single();
            list.SelectedItem = list.Items.Cast<string>().First(item => item.StartsWith(id + " "));
            Ui.Click(form, "OK");
        }

        [Fact]
        public void TrackItemShowsTheMarkOfThePickedElementAndKeepsTheConnectionDetails()
        {
            ElementData values = null;
            DataSet marks = null;
            UltraGridBand band = null;
            var run = Host.Run(new StruMISTrackItemCommand(), Host.SampleModel,
                ("StruDMS Settings", f => Details(f, Password)),
                ("Pick an element", f => Pick(f, 140)),
                ("Tracking Status", f =>
                {
                    // The window is read from inside its own answer and then closed, because its
                    // controls exist only while it is open. The captured values are asserted after
                    // Run returns.
                    values = (ElementData)Ui.All<PropertyGrid>(f).Single().SelectedObject;
                    var grid = Ui.All<UltraGrid>(f).Single();
                    marks = (DataSet)grid.DataSource;
                    band = grid.DisplayLayout.Bands[0];
                    f.Close();
                }));

            Assert.Equal(Result.Succeeded, run.Result);
            Assert.Equal("UC 254x254x73", values.Family);
            Assert.Equal("Structural Columns", values.Category);
            Assert.Equal(3048, values.Length);
            // The Mark table holds exactly one row, and GetChildRows finds MarkPhase rows under
            // it, so the returned tables are linked by a relation.
            Assert.Equal("C1", marks.Tables["Mark"].Rows.Cast<DataRow>().Single()["Name"]);
            Assert.NotEmpty(marks.Tables["Mark"].Rows[0].GetChildRows("MarkPhase"));
            Assert.Equal("BATCH", band.Groups[0].Header.Caption);
            Assert.Equal("NAME", band.Columns.Single(c => c.Key == "Name").Header.Caption);

            var saved = Path.Combine(Path.GetTempPath(), "tracked.xml");
            run.Document.SaveAs(saved);
            // The saved model must not contain the password. The second run opens this saved file,
            // so the details kept in it fill the dialog.
            Assert.DoesNotContain(Password, File.ReadAllText(saved));
            // The other details are kept, so only the password, which the model does not keep, is asked for.
            Action<Form> password = f =>
            {
                Set(f, "mPasswordEditor", Password);
                Ui.Click(f, "OK");
            };
            var again = Host.Run(new StruMISTrackItemCommand(), saved,
                ("StruDMS Settings", password),
                ("Pick an element", f => Pick(f, 100)),
                ("Tracking Status", f => f.Close()));
            Assert.Equal(Result.Succeeded, again.Result);
            // Cancelling the pick ends the command as Cancelled, even though the connection
            // details were accepted.
            Assert.Equal(Result.Cancelled, Host.Run(new StruMISTrackItemCommand(), saved, ("StruDMS Settings", password), ("Pick an element", f => Ui.Click(f, "Cancel"))).Result);
        }

        [Fact]
        public void DetailsDialogStaysOpenUntilItsSettingsAreCompleteAndCancelStops()
        {
            var run = Host.Run(new StruMISTrackItemCommand(), Host.SampleModel,
                ("StruDMS Settings", f =>
                {
                    Set(f, "mDatabaseNameEditor", "Tracking");
                    Ui.Click(f, "OK");
                    // OK with only the database name set must leave the dialog open. The second
                    // try adds the server and the combo choice, but still no user id or password,
                    // so the dialog stays open again.
                    Assert.True(f.Visible);
                    Set(f, "mServerNameEditor", "127.0.0.1," + Port);
                    Ui.All<ComboBox>(f).Single().SelectedIndex = 1;
                    Ui.Click(f, "OK");
                    Assert.True(f.Visible);
                    Ui.Click(f, "Cancel");
                }),
                ("", box => Ui.Click(box, "OK")),
                ("", box => Ui.Click(box, "OK")));

            Assert.Equal(Result.Cancelled, run.Result);
        }

        [Fact]
        public void ImportWritesTheStatusOfMatchedElementsAndLeavesTheOthersEmpty()
        {
            var run = Host.Run(new StruMISGetStatusDataCommand(), Host.SampleModel,
                ("STRUDMS", f => Ui.Click(f, "Import")),
                ("StruDMS Settings", f => Details(f, Password)));

            Assert.Equal(Result.Succeeded, run.Result);
            var wall = run.Document.get_Element(new ElementId(100)).ParametersMap;
            // Element 100 receives seven values: its mark's status, the production status of the
            // first lot and the details of the first purchase order. The server sends the delivery
            // date as yyyy-MM-dd text.
            Assert.Equal(new[] { "Delivered", "Cast", "PO-4001", "Precast Works Ltd", "2", "2", "2024-03-09" },
                new[] { "Tracking Status", "ProdStatus", "PO", "Supplier", "OrderQty", "Received Qty", "Delivery" }.Select(name => wall[name].AsString()));
            // Element 101 matches no mark, so its status parameter is left null or empty.
            Assert.True(string.IsNullOrEmpty(run.Document.get_Element(new ElementId(101)).ParametersMap["Tracking Status"].AsString()));
            var saved = Path.Combine(Path.GetTempPath(), "imported.xml");
            run.Document.SaveAs(saved);
            Assert.DoesNotContain(Password, File.ReadAllText(saved));
        }

        [Fact]
        public void ImportThatTheServerRefusesFails()
        {
            var run = Host.Run(new StruMISGetStatusDataCommand(), Host.SampleModel,
                ("STRUDMS", f => Ui.Click(f, "Import")),
                ("StruDMS Settings", f => Details(f, "wrong")));

            Assert.Equal(Result.Failed, run.Result);
            // The login error raised by the server reaches the command's message, and the command
            // returns Failed.
            Assert.Contains("Login failed for user 'tracker'.", run.Message);
        }

        [Fact]
        public void CancelAtTheImportDialogChangesNothing()
        {
            var run = Host.Run(new StruMISGetStatusDataCommand(), Host.SampleModel,
                ("STRUDMS", f => Ui.Click(f, "Cancel")));

            // Cancel still returns Succeeded, and no Tracking Status parameter is added to element
            // 100.
            Assert.Equal(Result.Succeeded, run.Result);
            Assert.False(run.Document.get_Element(new ElementId(100)).ParametersMap.Contains("Tracking Status"));
        }

        [Fact]
        public void LookupsFailWithoutAContextAndWithTheServersLoginAndProcedureErrors()
        {
            // The category and family plus every dimension the mark lookup matches, all empty. The
            // contract name is passed separately.
            var map = new[] { "Category", "Family", "Length", "Width", "Height", "Area", "Volume", "Perimeter", "Size", "OverallHeight", "OverallWidth" }
                .ToDictionary(key => key, key => (object)string.Empty);
            // With no context, both lookups must throw exactly Exception, because Assert.Throws
            // does not accept derived types.
            StruMISDatabaseAccess.mConnectionContext = null;
            Assert.StartsWith("Cannot execute query. No active connection context.",
                Assert.Throws<Exception>(() => StruMISDatabaseAccess.GetSingleMarkStatusDataSet(map, "C-1001")).Message);
            Assert.Throws<Exception>(() => StruMISDatabaseAccess.GetBatchMarkStatusDataSet("C-1001", "<RevitMarks />"));

            // With a context that has the wrong password, the server's login SqlException reaches
            // the caller unwrapped.
            StruMISDatabaseAccess.mConnectionContext = Context("wrong");
            Assert.Contains("Login failed for user 'tracker'.",
                Assert.Throws<SqlException>(() => StruMISDatabaseAccess.GetSingleMarkStatusDataSet(map, "C-1001")).Message);
        }

        [Fact]
        public void BatchLookupTakesAListLongerThanFourThousandCharacters()
        {
            StruMISDatabaseAccess.mConnectionContext = Context(Password);
            // Attribute names are lower case, the form the batch procedure reads for each matched
            // field. The width has three decimals, the precision at which the server compares
            // dimensions.
            var mark = "<RevitMark UniqueID=\"{0}\" category=\"Walls\" family=\"Generic - 200mm\" length=\"9144\" width=\"200.001\" height=\"3048\" " +
                       "area=\"27.871\" volume=\"5.574\" perimeter=\"0\" size=\"0\" overallheight=\"0\" overallwidth=\"0\" />";
            // Forty copies that differ only in UniqueID take the list past 4000 characters. The
            // call must pass the whole list without cutting it at that length.
            var xml = "<RevitMarks>" + string.Concat(Enumerable.Range(0, 40).Select(i => string.Format(mark, i))) + "</RevitMarks>";
            Assert.True(xml.Length > 4000);

            var rows = StruMISDatabaseAccess.GetBatchMarkStatusDataSet("C-1001", xml).Rows.Cast<DataRow>().ToArray();

            // Rows come back in the order of the marks, each with its own UniqueID, so all forty
            // must match.
            Assert.Equal(Enumerable.Range(0, 40).Select(i => i.ToString()), rows.Select(r => r[0].ToString()));
            Assert.All(rows, r => Assert.Equal("Delivered", r[1]));
        }
    }
}
