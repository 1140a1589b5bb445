/*
 * Declares the D-PDU API enum values and C struct layouts that the program exchanges with the
 * vendor's library by pointer. The structs use C#'s default sequential layout, so field order, the
 * 4-byte enums and the pointer-sized fields together fix every offset. A field moved or resized
 * would make the library and this code read different bytes.
 */
using System.Runtime.InteropServices;

// The D-PDU API (ISO 22900-2) types that the program passes to the vendor's library, with the
// standard's values and layouts. The library fills most of their fields.
#pragma warning disable 0649
internal enum E_PDU_ERROR : uint
{
	PDU_STATUS_NOERROR = 0x00000000,
	PDU_ERR_FCT_FAILED = 0x00000001,
	PDU_ERR_EVENT_QUEUE_EMPTY = 0x00000071
}

internal enum E_PDU_OBJT : uint
{
	PDU_OBJT_IO_CTRL = 0x8023,
	PDU_OBJT_COMPARAM = 0x8024,
	PDU_OBJT_RESOURCE = 0x8026
}

internal enum E_PDU_EVT_DATA : uint
{
	PDU_EVT_DATA_AVAILABLE = 0x0801,
	PDU_EVT_DATA_LOST = 0x0802
}

internal enum E_PDU_ERR_EVT : uint
{
}

internal enum E_PDU_IT : uint
{
	PDU_IT_IO_UNUM32 = 0x1000,
	PDU_IT_PARAM = 0x1200,
	PDU_IT_RESULT = 0x1300,
	PDU_IT_STATUS = 0x1301,
	PDU_IT_UNIQUE_RESP_ID_TABLE = 0x1700
}

internal enum E_PDU_STATUS : uint
{
	PDU_COPST_FINISHED = 0x8012,
	PDU_COPST_CANCELLED = 0x8013
}

/// <summary>
/// Every *_ITEM struct here starts with ItemType, so a pointer to any of them can be read as
/// PDU_ITEM to learn which struct it is before casting.
/// </summary>
internal struct PDU_ITEM
{
	internal E_PDU_IT ItemType;
}

internal unsafe struct PDU_MODULE_DATA
{
	internal uint ModuleTypeId;
	internal uint hMod;
	internal sbyte* pVendorModuleName;
	internal sbyte* pVendorAdditionalInfo;
	internal E_PDU_STATUS ModuleStatus;
}

internal unsafe struct PDU_MODULE_ITEM
{
	internal E_PDU_IT ItemType;
	/// <summary>
	/// NumEntries counts the PDU_MODULE_DATA records that pModuleData points to; Form1 walks them
	/// by index.
	/// </summary>
	internal uint NumEntries;
	internal PDU_MODULE_DATA* pModuleData;
}

internal unsafe struct PDU_PARAM_ITEM
{
	internal E_PDU_IT ItemType;
	internal uint ComParamId;
	internal uint ComParamDataType;
	internal uint ComParamClass;
	internal void* pComParamData;
}

internal unsafe struct PDU_ECU_UNIQUE_RESP_DATA
{
	internal uint UniqueRespIdentifier;
	internal uint NumParamItems;
	internal PDU_PARAM_ITEM* pParams;
}

internal unsafe struct PDU_UNIQUE_RESP_ID_TABLE_ITEM
{
	internal E_PDU_IT ItemType;
	internal uint NumEntries;
	internal PDU_ECU_UNIQUE_RESP_DATA* pUniqueData;
}

internal unsafe struct PDU_FLAG_DATA
{
	/// <summary>
	/// NumFlagBytes gives how many bytes pFlagData points to.
	/// </summary>
	internal uint NumFlagBytes;
	internal byte* pFlagData;
}

internal unsafe struct PDU_EXP_RESP_DATA
{
	internal uint ResponseType;
	internal uint AcceptanceId;
	internal uint NumMaskPatternBytes;
	internal byte* pMaskData;
	internal byte* pPatternData;
	internal uint NumUniqueRespIds;
	internal uint* pUniqueRespIds;
}

internal unsafe struct PDU_COP_CTRL_DATA
{
	internal uint Time;
	internal int NumSendCycles;
	internal int NumReceiveCycles;
	internal uint TempParamUpdate;
	internal PDU_FLAG_DATA TxFlag;
	internal uint NumPossibleExpectedResponses;
	internal PDU_EXP_RESP_DATA* pExpectedResponseArray;
}

internal unsafe struct PDU_EVENT_ITEM
{
	internal E_PDU_IT ItemType;
	internal uint hCop;
	internal void* pCoPTag;
	internal uint Timestamp;
	/// <summary>
	/// What pData points to depends on ItemType; the struct gives it no type.
	/// </summary>
	internal void* pData;
}

internal unsafe struct PDU_RESULT_DATA
{
	internal PDU_FLAG_DATA RxFlag;
	internal uint UniqueRespIdentifier;
	internal uint AcceptanceId;
	internal PDU_FLAG_DATA TimestampFlags;
	internal uint TxMsgDoneTimestamp;
	internal uint StartMsgTimestamp;
	internal void* pExtraInfo;
	internal uint NumDataBytes;
	internal byte* pDataBytes;
}

internal unsafe struct PDU_DATA_ITEM
{
	internal E_PDU_IT ItemType;
	internal void* pData;
}

internal enum T_PerformanceTestType
{
	Serial,
	Buffered,
	Cyclic
}
