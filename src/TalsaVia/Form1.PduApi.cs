/*
 * Drives the D-PDU API from the form: listing modules, bringing up a module and a CAN logical link
 * in numbered steps, running a timed request and response loop on a BackgroundWorker, and tearing
 * it all down. Each step's status goes through ReportProgress with its step number, and a false
 * result stops the chain with the failing step's status as the return value. Setup runs InitPduApi
 * and then InitProtocol, and DeinitPduApi undoes both in reverse order. One Stopwatch times the
 * span between calls to GetLastTimeSpan.
 */
namespace TalsaVia
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;

    public partial class Form1
    {
        private readonly Stopwatch m_stepTimer = new Stopwatch();

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            errorTextBox = LogMessagesTbx;
            l_Iam_Start = true;
        }

        private void ReleaseResources()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Returns the time since the last call as text and starts timing the next step;
        /// p_startOnly only starts timing.
        /// </summary>
        private string GetLastTimeSpan(bool p_startOnly)
        {
            // Elapsed is read before Restart so the span ends at this call; 12.3456 ms becomes
            // "12.346 ms".
            double milliseconds = m_stepTimer.Elapsed.TotalMilliseconds;
            m_stepTimer.Restart();
            return p_startOnly ? null : milliseconds.ToString("0.000") + " ms";
        }

        /// <summary>
        /// Lists in "Module name" the modules that the chosen library reports.
        /// </summary>
        private unsafe void refreshAvailableModules()
        {
            // Cleared first, so a failed listing leaves the box empty.
            ModuleNameCbx.Items.Clear();
            PDU_MODULE_ITEM* modules;
            // && stops at the first failure, so modules is read and destroyed only when all three
            // calls succeeded.
            if (Module1.LoadPduApiLibrary(DllPathTbx.Text) == E_PDU_ERROR.PDU_STATUS_NOERROR
                && Module1.ConstructPduApi() == E_PDU_ERROR.PDU_STATUS_NOERROR
                && Module1.LogPduError(Module1.PDUGetModuleIds(&modules), "PDUGetModuleIds") == E_PDU_ERROR.PDU_STATUS_NOERROR)
            {
                for (uint i = 0; i < modules->NumEntries; i++)
                {
                    // new string copies the characters, so the names stay valid after the item is
                    // destroyed.
                    ModuleNameCbx.Items.Add(new string(modules->pModuleData[i].pVendorModuleName));
                }
                Module1.PDUDestroyItem(modules);
            }
            // Runs on every path, including when loading failed.
            Module1.UnloadPduApiLibrary();
            if (ModuleNameCbx.Items.Count > 0)
            {
                ModuleNameCbx.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Steps 0 to 3: loads the library, constructs the API, finds the chosen module and
        /// connects it.
        /// </summary>
        private E_PDU_ERROR InitPduApi(BackgroundWorker runningWorker, DoWorkEventArgs e, uint p_channels)
        {
            if (e != null)
            {
                // 0 is neither -1 nor -2, the values DeinitPduApi treats as an ended run.
                e.Result = 0;
            }
            GetLastTimeSpan(true);
            E_PDU_ERROR status = Module1.LoadPduApiLibrary(DllPathTbx.Text);
            if (!ReportProgress(runningWorker, status, 0, e))
            {
                return status;
            }
            status = Module1.ConstructPduApi();
            if (!ReportProgress(runningWorker, status, 1, e))
            {
                return status;
            }
            status = Module1.FindModule(m_moduleName);
            if (!ReportProgress(runningWorker, status, 2, e))
            {
                return status;
            }
            status = Module1.ConnectModule(Module1.g_hMod);
            // m_initialized is set only here, after steps 0 to 2 succeeded, and holds step 3's
            // outcome; an earlier failure returns and leaves it unchanged.
            m_initialized = ReportProgress(runningWorker, status, 3, e);
            return status;
        }

        /// <summary>
        /// Steps 4 to 15: creates the logical link on the chosen resource, sets its CAN ids,
        /// registers the callback, reads and sets CP_Br and connects the link.
        /// </summary>
        private unsafe E_PDU_ERROR InitProtocol(BackgroundWorker runningWorker, DoWorkEventArgs e, int p_channels, string p_protocol)
        {
            uint resourceId, requestIdParam, uudtIdParam, usdtIdParam, baudrateParam;
            // Both start null so the cleanup below frees only the items that steps 9 and 13
            // actually obtained.
            PDU_UNIQUE_RESP_ID_TABLE_ITEM* table = null;
            PDU_PARAM_ITEM* baudrate = null;
            E_PDU_ERROR status;
            // Each step assigns status inside its condition, so when the chain stops, status holds
            // the failing step's code. Step 10 uses the table from step 9, and step 14 sends back
            // the CP_Br item read in step 13 unchanged.
            if (ReportProgress(runningWorker, status = Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_RESOURCE, p_protocol, &resourceId), 4, e)
                && ReportProgress(runningWorker, status = Module1.CreateLink(resourceId), 5, e)
                && ReportProgress(runningWorker, status = Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanPhysReqId", &requestIdParam), 6, e)
                && ReportProgress(runningWorker, status = Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanRespUUDTId", &uudtIdParam), 7, e)
                && ReportProgress(runningWorker, status = Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanRespUSDTId", &usdtIdParam), 8, e)
                && ReportProgress(runningWorker, status = Module1.LogPduError(Module1.PDUGetUniqueRespIdTable(Module1.g_hMod, Module1.g_hCLL, &table), "PDUGetUniqueRespIdTable"), 9, e)
                && ReportProgress(runningWorker, status = Module1.SetCanIds(table, requestIdParam, usdtIdParam, (uint)PerfRequestIdUpDn.Value, (uint)PerfResponseIdUpDn.Value), 10, e)
                && ReportProgress(runningWorker, status = Module1.RegisterMonitoringCallback(), 11, e)
                && ReportProgress(runningWorker, status = Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_Br", &baudrateParam), 12, e)
                && ReportProgress(runningWorker, status = Module1.LogPduError(Module1.PDUGetComParam(Module1.g_hMod, Module1.g_hCLL, baudrateParam, &baudrate), "PDUGetComParam(CP_Br)"), 13, e)
                && ReportProgress(runningWorker, status = Module1.LogPduError(Module1.PDUSetComParam(Module1.g_hMod, Module1.g_hCLL, baudrate), "PDUSetComParam(CP_Br)"), 14, e))
            {
                ReportProgress(runningWorker, status = Module1.ConnectLink(), 15, e);
            }
            // The two items are freed on success and failure alike, after their last use in steps
            // 10 and 14.
            if (table != null)
            {
                Module1.PDUDestroyItem(table);
            }
            if (baudrate != null)
            {
                Module1.PDUDestroyItem(baudrate);
            }
            return status;
        }

        /// <summary>
        /// Steps 16 to 20: undoes InitProtocol and InitPduApi unless the run already ended.
        /// </summary>
        private E_PDU_ERROR DeinitPduApi(BackgroundWorker runningWorker, DoWorkEventArgs e, uint p_channels)
        {
            E_PDU_ERROR status = E_PDU_ERROR.PDU_STATUS_NOERROR;
            // After a failed or stopped step the run ends there; the completed handler cleans up.
            if ((e == null || !(e.Result.Equals(-1) || e.Result.Equals(-2)))
                && ReportProgress(runningWorker, status = Module1.DisconnectLink(), 16, e)
                && ReportProgress(runningWorker, status = Module1.DestroyLink(), 17, e)
                && ReportProgress(runningWorker, status = Module1.ModuleDisconnect(Module1.g_hMod), 18, e)
                && ReportProgress(runningWorker, status = Module1.DestructPduApi(), 19, e))
            {
                ReportProgress(runningWorker, status = Module1.UnloadPduApiLibrary(), 20, e);
            }
            // Cleared on every path, including when teardown stopped early.
            m_initialized = false;
            return status;
        }

        private void startPerformanceTest()
        {
            l_PerformanceRunning = true;
            // Each item is unchecked and its text cut to what follows the last "|| ": "x ||
            // Connect" becomes "Connect", and text without the marker stays as it is.
            for (int i = 0; i < PerfTestList.Items.Count; i++)
            {
                PerfTestList.Items[i].Checked = false;
                int separator = PerfTestList.Items[i].Text.LastIndexOf("|| ");
                if (separator >= 0)
                {
                    PerfTestList.Items[i].Text = PerfTestList.Items[i].Text.Substring(separator + 3);
                }
            }
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy.
            doPerformanceTestThread.RunWorkerAsync();
        }

        /// <summary>
        /// Sets up the API and the link (step 15), exchanges "Request Message" "Cycles" times and
        /// reports the wrong or missing responses (step 90) and the time taken (step 91), then
        /// releases the API (step 20).
        /// </summary>
        private void DoPerformanceTest(object sender, DoWorkEventArgs e)
        {
            // Setup runs with a null worker; its steps still go through ReportProgress, and the
            // combined result is reported again as step 15 with the worker.
            E_PDU_ERROR status = InitPduApi(null, e, 1u);
            if (status == E_PDU_ERROR.PDU_STATUS_NOERROR)
            {
                status = InitProtocol(null, e, 1, m_Protocol);
            }
            // Only a full setup starts the exchange; on failure the code goes straight to
            // teardown.
            if (ReportProgress(doPerformanceTestThread, status, 15, e))
            {
                byte[] request = ParseHexMessage(PerfRequestMsgTbx.Text);
                byte[] expected = ParseHexMessage(PerfResponseMsgTbx.Text);
                // The stopwatch is restarted just before the loop, so the next GetLastTimeSpan
                // call measures the loop alone.
                GetLastTimeSpan(true);
                int errors = Module1.RunPerformanceTest(request, expected, (int)PerfCyclesUpDn.Value, doPerformanceTestThread);
                // Progress 90 means no wrong or missing responses and 190 means some, with the
                // count passed as text in the user state.
                doPerformanceTestThread.ReportProgress(errors == 0 ? 90 : 190, errors.ToString());
                ReportProgress(doPerformanceTestThread, E_PDU_ERROR.PDU_STATUS_NOERROR, 91, e);
            }
            // Passing null for e makes teardown run even after a failed setup; its status is
            // reported as step 20.
            ReportProgress(doPerformanceTestThread, DeinitPduApi(null, null, 1u), 20, e);
        }

        /// <summary>
        /// Reads hex bytes such as "0x1A 0x86".
        /// </summary>
        private static byte[] ParseHexMessage(string p_text)
        {
            // Splits on spaces and commas, dropping empty pieces, and reads each piece in base 16,
            // where Convert.ToByte accepts an optional 0x prefix. "0x1A, 0x86" gives {0x1A, 0x86}
            // and an empty box gives no bytes. A piece that is not hex throws FormatException, and
            // one above FF throws OverflowException.
            return p_text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).ToArray();
        }
    }
}
