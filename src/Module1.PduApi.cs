using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// The D-PDU API layer: loads the vendor's library at run time, calls its PDU* functions through
/// the pointers that GetProcAddress returns, keeps the handles of the one module and logical link
/// in use, and unloads it. Failures go to the Log tab with the API's error code.
/// </summary>
internal partial class Module1
{
	internal const uint PDU_HANDLE_UNDEF = 0xFFFFFFFE;

	internal delegate E_PDU_ERROR PduFunction();
	internal unsafe delegate E_PDU_ERROR PduConstructFunction(sbyte* OptionStr, void* pAPITag);
	internal unsafe delegate E_PDU_ERROR PduItemFunction(void* pItem);
	internal delegate E_PDU_ERROR PduModuleFunction(uint hMod);
	internal delegate E_PDU_ERROR PduLinkFunction(uint hMod, uint hCLL);
	internal unsafe delegate E_PDU_ERROR PduLinkItemFunction(uint hMod, uint hCLL, void* pItem);
	internal unsafe delegate E_PDU_ERROR PduObjectIdFunction(E_PDU_OBJT pduObjectType, sbyte* pShortname, uint* pPduObjectId);
	internal unsafe delegate E_PDU_ERROR PduCreateLinkFunction(uint hMod, void* pRscData, uint resourceId, void* pCllTag, uint* phCLL, void* pCllCreateFlag);
	internal unsafe delegate E_PDU_ERROR PduGetComParamFunction(uint hMod, uint hCLL, uint ParamId, PDU_PARAM_ITEM** pParamItem);
	internal unsafe delegate E_PDU_ERROR PduStartComPrimitiveFunction(uint hMod, uint hCLL, uint CoPType, uint CoPDataSize, byte* pCoPData, PDU_COP_CTRL_DATA* pCopCtrlData, void* pCoPTag, uint* phCoP);
	internal unsafe delegate E_PDU_ERROR PduIoCtlFunction(uint hMod, uint hCLL, uint IoCtlCommandId, PDU_DATA_ITEM* pInputData, PDU_DATA_ITEM** pOutputData);
	internal unsafe delegate void PduEventCallback(E_PDU_EVT_DATA eventType, uint hMod, uint hCLL, void* pCllTag, void* pAPITag);

	// Each field is bound to the library's export of the same name by LoadPduApiLibrary.
#pragma warning disable 0649
	internal static PduConstructFunction PDUConstruct;
	internal static PduFunction PDUDestruct;
	internal static PduItemFunction PDUGetModuleIds, PDUDestroyItem;
	internal static PduModuleFunction PDUModuleConnect, PDUModuleDisconnect;
	internal static PduObjectIdFunction PDUGetObjectId;
	internal static PduCreateLinkFunction PDUCreateComLogicalLink;
	internal static PduLinkFunction PDUDestroyComLogicalLink, PDUConnect, PDUDisconnect;
	internal static PduLinkItemFunction PDUGetUniqueRespIdTable, PDUSetUniqueRespIdTable, PDURegisterEventCallback, PDUSetComParam, PDUGetEventItem;
	internal static PduGetComParamFunction PDUGetComParam;
	internal static PduStartComPrimitiveFunction PDUStartComPrimitive;
	internal static PduIoCtlFunction PDUIoCtl;
#pragma warning restore 0649

	internal unsafe static void* g_hLibrary;
	internal static uint g_hMod = PDU_HANDLE_UNDEF;
	internal static uint g_hCLL = PDU_HANDLE_UNDEF;
	internal static bool g_constructed;
	internal static bool g_moduleConnected;
	internal static bool g_linkConnected;
	internal unsafe static void* g_MonitoringMessageEvent;
	internal static T_PerformanceTestType m_performanceTestType;
	private unsafe static readonly PduEventCallback g_monitoringCallback = Module1.MonitoringCallback;

	[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi, BestFitMapping = false)]
	internal unsafe static extern void* LoadLibraryA(string lpLibFileName);

	[DllImport("kernel32.dll", CharSet = CharSet.Ansi, BestFitMapping = false)]
	internal unsafe static extern void* GetProcAddress(void* hModule, string lpProcName);

	[DllImport("kernel32.dll")]
	internal unsafe static extern int FreeLibrary(void* hLibModule);

	[DllImport("kernel32.dll")]
	internal unsafe static extern void* CreateEventA(void* lpEventAttributes, int bManualReset, int bInitialState, sbyte* lpName);

	[DllImport("kernel32.dll")]
	internal unsafe static extern uint WaitForSingleObject(void* hHandle, uint dwMilliseconds);

	/// <summary>
	/// Writes "what failed: error 0x.." to the Log tab when status is an error, and returns status.
	/// </summary>
	internal unsafe static E_PDU_ERROR LogPduError(E_PDU_ERROR status, string what)
	{
		if (status != E_PDU_ERROR.PDU_STATUS_NOERROR)
		{
			long message;
			Module1.ConstructNetToStdString((MarshalNetToStdString*)&message, what + " failed: error 0x" + ((uint)status).ToString("X"));
			TalsaVia.Form1.AddErrorText(Module1.GetNetToStdStringValue((MarshalNetToStdString*)&message));
			Module1.DestructNetToStdString((MarshalNetToStdString*)&message);
		}
		return status;
	}

	/// <summary>
	/// Loads the library at path, after releasing any library loaded before, and binds every PDU*
	/// function. A file that is not a D-PDU API library fails here.
	/// </summary>
	internal unsafe static E_PDU_ERROR LoadPduApiLibrary(string path)
	{
		Module1.UnloadPduApiLibrary();
		g_hLibrary = Module1.LoadLibraryA(path);
		if (g_hLibrary == null)
		{
			return Module1.LogPduError(E_PDU_ERROR.PDU_ERR_FCT_FAILED, "Load D-PDU API library '" + path + "' (Win32 error " + Marshal.GetLastWin32Error() + ")");
		}
		foreach (FieldInfo field in typeof(Module1).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (field.Name.StartsWith("PDU") && typeof(Delegate).IsAssignableFrom(field.FieldType))
			{
				void* function = Module1.GetProcAddress(g_hLibrary, field.Name);
				if (function == null)
				{
					Module1.UnloadPduApiLibrary();
					return Module1.LogPduError(E_PDU_ERROR.PDU_ERR_FCT_FAILED, "Load D-PDU API library '" + path + "' (no " + field.Name + ")");
				}
				field.SetValue(null, Marshal.GetDelegateForFunctionPointer((IntPtr)function, field.FieldType));
			}
		}
		return E_PDU_ERROR.PDU_STATUS_NOERROR;
	}

	/// <summary>
	/// Destructs the API if it is constructed and frees the library. Does nothing when no library
	/// is loaded.
	/// </summary>
	internal unsafe static E_PDU_ERROR UnloadPduApiLibrary()
	{
		if (g_hLibrary == null)
		{
			return E_PDU_ERROR.PDU_STATUS_NOERROR;
		}
		Module1.DestructPduApi();
		int freed = Module1.FreeLibrary(g_hLibrary);
		g_hLibrary = null;
		return Module1.LogPduError(freed != 0 ? E_PDU_ERROR.PDU_STATUS_NOERROR : E_PDU_ERROR.PDU_ERR_FCT_FAILED, "Unload D-PDU API library");
	}

	internal unsafe static E_PDU_ERROR ConstructPduApi()
	{
		E_PDU_ERROR status = Module1.LogPduError(PDUConstruct(null, null), "PDUConstruct");
		g_constructed = status == E_PDU_ERROR.PDU_STATUS_NOERROR;
		return status;
	}

	/// <summary>
	/// Destructs the API, which also releases its modules and links. Does nothing when it is not
	/// constructed.
	/// </summary>
	internal static E_PDU_ERROR DestructPduApi()
	{
		if (!g_constructed)
		{
			return E_PDU_ERROR.PDU_STATUS_NOERROR;
		}
		g_constructed = g_moduleConnected = g_linkConnected = false;
		g_hMod = g_hCLL = PDU_HANDLE_UNDEF;
		return Module1.LogPduError(PDUDestruct(), "PDUDestruct");
	}

	/// <summary>
	/// Sets g_hMod to the module whose vendor module name is moduleName.
	/// </summary>
	internal unsafe static E_PDU_ERROR FindModule(string moduleName)
	{
		PDU_MODULE_ITEM* modules;
		E_PDU_ERROR status = Module1.LogPduError(PDUGetModuleIds(&modules), "PDUGetModuleIds");
		if (status != E_PDU_ERROR.PDU_STATUS_NOERROR)
		{
			return status;
		}
		g_hMod = PDU_HANDLE_UNDEF;
		for (uint i = 0; i < modules->NumEntries; i++)
		{
			if (new string(modules->pModuleData[i].pVendorModuleName) == moduleName)
			{
				g_hMod = modules->pModuleData[i].hMod;
			}
		}
		PDUDestroyItem(modules);
		return Module1.LogPduError(g_hMod != PDU_HANDLE_UNDEF ? E_PDU_ERROR.PDU_STATUS_NOERROR : E_PDU_ERROR.PDU_ERR_FCT_FAILED, "Find module " + moduleName);
	}

	internal static E_PDU_ERROR ConnectModule(uint hMod)
	{
		E_PDU_ERROR status = Module1.LogPduError(PDUModuleConnect(hMod), "PDUModuleConnect");
		g_moduleConnected = status == E_PDU_ERROR.PDU_STATUS_NOERROR;
		return status;
	}

	/// <summary>
	/// Disconnects and destroys the logical link and disconnects the module, each only if it is
	/// there. Runs after every test, also after one that failed or never started.
	/// </summary>
	internal static void DisconnectModule(uint hMod, int channels, long reserved)
	{
		Module1.DisconnectLink();
		Module1.DestroyLink();
		Module1.ModuleDisconnect(hMod);
	}

	internal static E_PDU_ERROR ModuleDisconnect(uint hMod)
	{
		if (!g_moduleConnected)
		{
			return E_PDU_ERROR.PDU_STATUS_NOERROR;
		}
		g_moduleConnected = false;
		return Module1.LogPduError(PDUModuleDisconnect(hMod), "PDUModuleDisconnect");
	}

	internal unsafe static E_PDU_ERROR GetObjectId(E_PDU_OBJT pduObjectType, string shortName, uint* pPduObjectId)
	{
		long name;
		Module1.ConstructNetToStdString((MarshalNetToStdString*)&name, shortName);
		E_PDU_ERROR status = Module1.GetObjectId(pduObjectType, Module1.GetNetToStdStringValue((MarshalNetToStdString*)&name), pPduObjectId);
		Module1.DestructNetToStdString((MarshalNetToStdString*)&name);
		return Module1.LogPduError(status, "PDUGetObjectId(" + shortName + ")");
	}

	internal unsafe static E_PDU_ERROR CallPduGetObjectId(E_PDU_OBJT pduObjectType, sbyte* pShortname, uint* pPduObjectId, bool logError)
	{
		E_PDU_ERROR status = PDUGetObjectId(pduObjectType, pShortname, pPduObjectId);
		return logError ? Module1.LogPduError(status, "PDUGetObjectId") : status;
	}

	/// <summary>
	/// An empty event queue is no error, so GetEventItem passes logError false.
	/// </summary>
	internal unsafe static E_PDU_ERROR CallPduGetEventItem(uint hMod, int hCLL, PDU_EVENT_ITEM** pEventItem, bool logError)
	{
		E_PDU_ERROR status = PDUGetEventItem(hMod, (uint)hCLL, pEventItem);
		return logError ? Module1.LogPduError(status, "PDUGetEventItem") : status;
	}

	internal unsafe static E_PDU_ERROR CreateLink(uint resourceId)
	{
		uint hCLL;
		E_PDU_ERROR status = Module1.LogPduError(PDUCreateComLogicalLink(g_hMod, null, resourceId, null, &hCLL, null), "PDUCreateComLogicalLink");
		if (status == E_PDU_ERROR.PDU_STATUS_NOERROR)
		{
			g_hCLL = hCLL;
		}
		return status;
	}

	internal static E_PDU_ERROR DestroyLink()
	{
		if (g_hCLL == PDU_HANDLE_UNDEF)
		{
			return E_PDU_ERROR.PDU_STATUS_NOERROR;
		}
		uint hCLL = g_hCLL;
		g_hCLL = PDU_HANDLE_UNDEF;
		return Module1.LogPduError(PDUDestroyComLogicalLink(g_hMod, hCLL), "PDUDestroyComLogicalLink");
	}

	internal static E_PDU_ERROR ConnectLink()
	{
		E_PDU_ERROR status = Module1.LogPduError(PDUConnect(g_hMod, g_hCLL), "PDUConnect");
		g_linkConnected = status == E_PDU_ERROR.PDU_STATUS_NOERROR;
		return status;
	}

	internal static E_PDU_ERROR DisconnectLink()
	{
		if (!g_linkConnected)
		{
			return E_PDU_ERROR.PDU_STATUS_NOERROR;
		}
		g_linkConnected = false;
		return Module1.LogPduError(PDUDisconnect(g_hMod, g_hCLL), "PDUDisconnect");
	}

	/// <summary>
	/// Sets the request id and the USDT response id of the link's first unique response id entry,
	/// as the library reported the table.
	/// </summary>
	internal unsafe static E_PDU_ERROR SetCanIds(PDU_UNIQUE_RESP_ID_TABLE_ITEM* table, uint requestIdParam, uint responseIdParam, uint requestId, uint responseId)
	{
		PDU_ECU_UNIQUE_RESP_DATA* entry = table->pUniqueData;
		for (uint i = 0; table->NumEntries > 0 && i < entry->NumParamItems; i++)
		{
			if (entry->pParams[i].ComParamId == requestIdParam)
			{
				*(uint*)entry->pParams[i].pComParamData = requestId;
			}
			else if (entry->pParams[i].ComParamId == responseIdParam)
			{
				*(uint*)entry->pParams[i].pComParamData = responseId;
			}
		}
		return Module1.LogPduError(PDUSetUniqueRespIdTable(g_hMod, g_hCLL, table), "PDUSetUniqueRespIdTable");
	}

	/// <summary>
	/// Registers MonitoringCallback for the link; it signals g_MonitoringMessageEvent.
	/// </summary>
	internal unsafe static E_PDU_ERROR RegisterMonitoringCallback()
	{
		if (g_MonitoringMessageEvent == null)
		{
			g_MonitoringMessageEvent = Module1.CreateEventA(null, 0, 0, null);
		}
		return Module1.LogPduError(PDURegisterEventCallback(g_hMod, g_hCLL, (void*)Marshal.GetFunctionPointerForDelegate(g_monitoringCallback)), "PDURegisterEventCallback");
	}

	/// <summary>
	/// Switches the Ethernet pin of the connected module on (1) or off (0) by IOCTL. Returns
	/// whether the library accepted it; false without a call when no library is loaded.
	/// </summary>
	internal unsafe static bool ethernet(int state)
	{
		uint ioCtlId;
		uint value = (uint)state;
		PDU_DATA_ITEM input;
		input.ItemType = E_PDU_IT.PDU_IT_IO_UNUM32;
		input.pData = &value;
		return g_hLibrary != null
			&& Module1.GetObjectId(E_PDU_OBJT.PDU_OBJT_IO_CTRL, "PDU_IOCTL_SET_ETH_SWITCH_STATE", &ioCtlId) == E_PDU_ERROR.PDU_STATUS_NOERROR
			&& Module1.LogPduError(PDUIoCtl(g_hMod, PDU_HANDLE_UNDEF, ioCtlId, &input, null), "PDUIoCtl(PDU_IOCTL_SET_ETH_SWITCH_STATE)") == E_PDU_ERROR.PDU_STATUS_NOERROR;
	}

	/// <summary>
	/// Starts one send-and-receive ComPrimitive of request that the library sends sendCycles times.
	/// </summary>
	internal unsafe static E_PDU_ERROR StartRequest(byte[] request, int sendCycles)
	{
		PDU_COP_CTRL_DATA control = default(PDU_COP_CTRL_DATA);
		control.NumSendCycles = sendCycles;
		control.NumReceiveCycles = sendCycles;
		uint hCoP;
		fixed (byte* data = request)
		{
			return Module1.LogPduError(PDUStartComPrimitive(g_hMod, g_hCLL, 0x8004U, (uint)request.Length, data, &control, null, &hCoP), "PDUStartComPrimitive");
		}
	}

	/// <summary>
	/// Exchanges request with the ECU cycles times in the way m_performanceTestType names and
	/// returns the number of responses that were missing or not equal to expected.
	/// </summary>
	internal static int RunPerformanceTest(byte[] request, byte[] expected, int cycles, BackgroundWorker worker)
	{
		int good = 0;
		int finished = 0;
		int started = 0;
		if (m_performanceTestType == T_PerformanceTestType.Cyclic)
		{
			started = Module1.StartRequest(request, cycles) == E_PDU_ERROR.PDU_STATUS_NOERROR ? 1 : 0;
		}
		else
		{
			while (started < cycles && !worker.CancellationPending && Module1.StartRequest(request, 1) == E_PDU_ERROR.PDU_STATUS_NOERROR)
			{
				started++;
				if (m_performanceTestType == T_PerformanceTestType.Serial)
				{
					Module1.CollectResponses(expected, started, ref good, ref finished, worker);
				}
			}
		}
		Module1.CollectResponses(expected, started, ref good, ref finished, worker);
		return cycles - good;
	}

	/// <summary>
	/// Fetches event items until target ComPrimitives have finished, counting the responses equal
	/// to expected. Two seconds without an event ends the wait.
	/// </summary>
	internal unsafe static void CollectResponses(byte[] expected, int target, ref int good, ref int finished, BackgroundWorker worker)
	{
		PDU_EVENT_ITEM* item;
		while (finished < target && !worker.CancellationPending)
		{
			if (Module1.GetEventItem(g_hMod, (int)g_hCLL, &item) != E_PDU_ERROR.PDU_STATUS_NOERROR)
			{
				if (Module1.WaitForSingleObject(g_MonitoringMessageEvent, 2000U) != 0)
				{
					return;
				}
				continue;
			}
			if (item->ItemType == E_PDU_IT.PDU_IT_RESULT)
			{
				PDU_RESULT_DATA* result = (PDU_RESULT_DATA*)item->pData;
				int same = result->NumDataBytes == expected.Length ? 1 : 0;
				for (int i = 0; same != 0 && i < expected.Length; i++)
				{
					same = result->pDataBytes[i] == expected[i] ? 1 : 0;
				}
				good += same;
			}
			else if (item->ItemType == E_PDU_IT.PDU_IT_STATUS && (*(E_PDU_STATUS*)item->pData == E_PDU_STATUS.PDU_COPST_FINISHED || *(E_PDU_STATUS*)item->pData == E_PDU_STATUS.PDU_COPST_CANCELLED))
			{
				finished++;
			}
			PDUDestroyItem(item);
		}
	}
}
