/*
 * Provides the native-runtime helpers that a mixed managed and unmanaged Windows program calls.
 * They are static methods on Module1 that work on raw struct pointers: checked byte copying,
 * overflow-checked arithmetic that reports failure as an HRESULT, and constructors, copies and
 * destructors for string, list, handle, time, variant and reference-count objects. Most methods
 * receive the object as `self` and read or write its first 8-byte word directly, so struct layout
 * is fixed by the offsets used here, such as a node value at +16 and an ATL string header 24 bytes
 * before its characters. Wrappers cast `self` to an inner type and forward, so one call walks a
 * chain down to the method that does the work. Main runs the Windows Forms message loop.
 * MonitoringCallback only signals a shared event handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Copies _SourceSize bytes and returns 0, or returns an error code that is also written to
	/// errno. A zero-length request succeeds before any pointer is checked, so null pointers are
	/// accepted when _SourceSize is 0. On a null source or a destination that is too small, all
	/// _DestinationSize bytes are zeroed before the error is reported, so the caller never sees a
	/// half-written buffer. Example: destination 4 bytes, source 8 bytes gives 4 zeroed bytes and a
	/// return of 34.
	/// </summary>
	internal unsafe static int MemcpySecure(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		int result;
		if (_SourceSize == 0UL)
		{
			result = 0;
		}
		else
		{
			int hasDestination;
			if (_Destination != null)
			{
				hasDestination = 1;
			}
			else
			{
				hasDestination = 0;
			}
			int sizeFits;
			int destinationCheck = hasDestination;
			// A null destination cannot be zeroed, so this case reports 22 without touching
			// memory.
			if (destinationCheck == 0)
			{
				*_errno() = 22;
				_invalid_parameter_noinfo();
				result = 22;
			}
			else if (_Source == null || _DestinationSize < _SourceSize)
			{
				memset(_Destination, 0, _DestinationSize);
				int hasSource;
				if (_Source != null)
				{
					hasSource = 1;
				}
				else
				{
					hasSource = 0;
				}
				int sourceCheck = hasSource;
				if (sourceCheck == 0)
				{
					*_errno() = 22;
					_invalid_parameter_noinfo();
					result = 22;
				}
				else
				{
					int fitsFlag;
					if (_DestinationSize >= _SourceSize)
					{
						fitsFlag = 1;
					}
					else
					{
						fitsFlag = 0;
					}
					sizeFits = fitsFlag;
					// The source is known to be non-null here, so the failure is the size check:
					// errno and the result become 34.
					if (sizeFits == 0)
					{
						*_errno() = 34;
						_invalid_parameter_noinfo();
						result = 34;
					}
					else
					{
						result = 22;
					}
				}
			}
			else
			{
				// This is the only copying path: both pointers are non-null and the capacity is at
				// least the source length. memcpy does not define behaviour for overlapping
				// ranges.
				memcpy(_Destination, _Source, _SourceSize);
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Values that are zero or negative as a signed int pass through unchanged, which covers 0 and
	/// codes that already carry the failure bit. A positive code keeps its low 16 bits and gains
	/// 0x70000 and the top bit. Example: 5 becomes 0x80070005.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint code;
		if ((int)x <= 0)
		{
			code = x;
		}
		else
		{
			code = ((x & 65535U) | 458752U) | 2147483648U;
		}
		int result = (int)code;
		return result;
	}

	/// <summary>
	/// Placement form: ignores _Size and returns _Where, so the caller builds an object in memory
	/// it already owns, as ConstructCharPointer does.
	/// </summary>
	internal static unsafe void* @new(ulong _Size, void* _Where)
	{
		void* result = _Where;
		return result;
	}

	internal static long LongLongMax()
	{
		long result = 9223372036854775807L;
		return result;
	}

	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* self)
	{
		Module1.__ExceptionPtrDestroy((void*)self);
	}

	/// <summary>
	/// Copies the exception reference held by _Rhs into self and returns self so that assignments
	/// can chain.
	/// </summary>
	[SpecialName]
	internal unsafe static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
	{
		Module1.__ExceptionPtrCopy((void*)self, (void*)_Rhs);
		return self;
	}

	/// <summary>
	/// Uses strlen, so _First must be zero-terminated; the terminator is not counted.
	/// </summary>
	internal unsafe static ulong CharTraitsLength(sbyte* _First)
	{
		ulong result = Module1.strlen(_First);
		return result;
	}

	/// <summary>
	/// Uses memcpy, so the two ranges must not overlap; CharTraitsMove uses memmove for ranges that
	/// may overlap.
	/// </summary>
	internal unsafe static sbyte* CharTraitsCopy(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		sbyte* result = (sbyte*)Module1.memcpy((void*)_First1, (void*)_First2, _Count);
		return result;
	}

	internal unsafe static sbyte* CharTraitsMove(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		sbyte* result = (sbyte*)Module1.memmove((void*)_First1, (void*)_First2, _Count);
		return result;
	}

	internal unsafe static void CharTraitsAssign(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Empty: in this mode iterators are neither tracked nor orphaned, so OrphanStringIterators and
	/// ConstructIteratorCj reach no-ops.
	/// </summary>
	internal unsafe static void OrphanAllBase0(std._Container_base0* self)
	{
	}

	internal unsafe static void AdoptBase0(std._Iterator_base0* self, void* parent)
	{
	}

	/// <summary>
	/// Clears self's first word, its proxy pointer, instead of taking other's, so a copied
	/// container never shares iterator tracking with its source. other is not read.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Container_base12* CopyContainerBase12(std._Container_base12* self, std._Container_base12* other)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// With a null parent the iterator is left as it was. Otherwise the iterator stores the proxy
	/// pointer read from the parent's first word.
	/// </summary>
	internal unsafe static void AdoptBase12(std._Iterator_base12* self, std._Container_base12* _Parent)
	{
		if (_Parent == null)
		{
		}
		else
		{
			std._Container_proxy* ptr = (std._Container_proxy*)(*(long*)_Parent);
			*(long*)self = (long)ptr;
		}
	}

	/// <summary>
	/// Identity because each element is one byte; AllocateChars passes the result on as the byte
	/// count.
	/// </summary>
	internal static ulong GetSizeOfCount(ulong _Count)
	{
		ulong result = _Count;
		return result;
	}

	internal static ulong ConvertSize(ulong _Len)
	{
		ulong result = _Len;
		return result;
	}

	/// <summary>
	/// Exception destructors form a chain in which each casts self to its base and forwards, so
	/// every path ends in DestroyException.
	/// </summary>
	internal unsafe static void DestroyRuntimeError(std.runtime_error* self)
	{
		Module1.DestroyException((std.exception*)self);
	}

	internal unsafe static void DestroyBadCast(std.bad_cast* self)
	{
		Module1.DestroyException((std.exception*)self);
	}

	internal unsafe static void DestroySystemErrorBase(std._System_error* self)
	{
		Module1.DestroyRuntimeError((std.runtime_error*)self);
	}

	internal unsafe static void DestroySystemError(std.system_error* self)
	{
		Module1.DestroySystemErrorBase((std._System_error*)self);
	}

	/// <summary>
	/// Destruction runs down the chain system_error, _System_error and runtime_error, and ends in
	/// DestroyException.
	/// </summary>
	internal unsafe static void DestroyIosFailure(std.ios_base.failure* self)
	{
		Module1.DestroySystemError((std.system_error*)self);
	}

	/// <summary>
	/// Assignment that copies nothing and returns self.
	/// </summary>
	[SpecialName]
	internal unsafe static std.eh* AssignEh(std.eh* self, std.eh* other)
	{
		return self;
	}

	/// <summary>
	/// Multiplies in 64 bits so the true product is known. Above uint.MaxValue it returns the
	/// overflow HRESULT and leaves *piResult unwritten. Example: 65536 × 65536 = 4294967296 fails;
	/// 65535 × 65537 = 4294967295 fits.
	/// </summary>
	internal unsafe static int UIntMultiply(uint* piResult, uint iLeft, uint iRight)
	{
		int result;
		ulong product = (ulong)iLeft * (ulong)iRight;
		if (product > 4294967295UL)
		{
			result = Module1.HRESULT_FROM_WIN32(534U);
		}
		else
		{
			*piResult = (uint)product;
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Raises with zero arguments and a null argument pointer.
	/// </summary>
	internal unsafe static void AtlRaiseException(uint dwExceptionCode, uint dwExceptionFlags)
	{
		Module1.RaiseException(dwExceptionCode, dwExceptionFlags, 0U, 0L);
	}

	/// <summary>
	/// Stores the HRESULT in the object's first 4 bytes.
	/// </summary>
	internal unsafe static ATL.CAtlException* ConstructAtlException(ATL.CAtlException* self, int hr)
	{
		*(int*)self = hr;
		return self;
	}

	/// <summary>
	/// Only zeroes the 40-byte object. InitCriticalSection must run before the section is used, and
	/// TermCriticalSection must run before the memory is released, because DestructCriticalSection
	/// does nothing.
	/// </summary>
	internal unsafe static ATL.CComCriticalSection* ConstructCriticalSection(ATL.CComCriticalSection* self)
	{
		Module1.memset((void*)self, 0, 40UL);
		return self;
	}

	internal unsafe static void DestructCriticalSection(ATL.CComCriticalSection* self)
	{
	}

	internal unsafe static int InitCriticalSection(ATL.CComCriticalSection* self)
	{
		int hr = 0;
		// A zero return from InitializeCriticalSectionEx means failure, and the last Win32 error is then converted to an
		// HRESULT.
		if (Module1.InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)self, 0U, 0U) == 0)
		{
			hr = Module1.HRESULT_FROM_WIN32(Module1.GetLastError());
		}
		int result = hr;
		return result;
	}

	/// <summary>
	/// Deletes the section and always returns 0.
	/// </summary>
	internal unsafe static int TermCriticalSection(ATL.CComCriticalSection* self)
	{
		Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
		int result = 0;
		return result;
	}

	[SpecialName]
	internal unsafe static ATL.ei* AssignComPtrEi(ATL.ei* self, ATL.ei* lp)
	{
		// Passes the raw interface pointer read from lp's first word.
		Module1.AssignComPtr((ATL.gi*)self, *(long*)lp);
		return self;
	}

	[SpecialName]
	internal unsafe static ATL.en* AssignComPtrEn(ATL.en* self, ATL.en* lp)
	{
		Module1.ConstructComPtrEo((ATL.eo*)self, (IUnknown*)(*(long*)lp));
		return self;
	}

	internal unsafe static void DestructComPtrEo(ATL.eo* self)
	{
		Module1.DestructComPtrBase((ATL.gg*)self);
	}

	[SpecialName]
	internal unsafe static ATL.CComBSTR* AssignBstr(ATL.CComBSTR* self, ATL.CComBSTR* src)
	{
		*(long*)self = (long)Module1.CopyBstr(src);
		// A non-null source that yields a null copy means the allocation failed. That case passes
		// the same value to AtlThrow as ThrowOutOfMemory.
		if (!Module1.BstrIsNull(src) && Module1.BstrIsNull(self))
		{
			Module1.AtlThrow(-2147024882);
		}
		ATL.CComBSTR* result = self;
		return result;
	}

	/// <summary>
	/// Returns a new BSTR that the caller owns, or null when the source is null. The copy uses
	/// SysAllocStringByteLen with the source's byte length, so it has the same length, including
	/// any embedded zero bytes.
	/// </summary>
	internal unsafe static char* CopyBstr(ATL.CComBSTR* self)
	{
		void* result;
		if (Module1.BstrIsNull(self))
		{
			result = null;
		}
		else if (*(long*)self != 0L)
		{
			result = (void*)Module1.SysAllocStringByteLen(*(long*)self, Module1.SysStringByteLen(*(long*)self));
		}
		else
		{
			result = (void*)Module1.SysAllocStringByteLen(0L, 0U);
		}
		return (char*)result;
	}

	/// <summary>
	/// A zero first word means no string is held.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BstrIsNull(ATL.CComBSTR* self)
	{
		int isNull;
		if (*(long*)self == 0L)
		{
			isNull = 1;
		}
		else
		{
			isNull = 0;
		}
		bool result = isNull != 0;
		return result;
	}

	/// <summary>
	/// The type field is set to 0 (VT_EMPTY) before InternalCopyVariant runs, so the target never looks like it
	/// holds an old value.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CComVariant* CopyVariant(ATL.CComVariant* self, ATL.CComVariant* varSrc)
	{
		*(short*)self = 0;
		Module1.InternalCopyVariant(self, (tagVARIANT*)varSrc);
		return self;
	}

	/// <summary>
	/// Returns the HRESULT from VariantCopy, treating self as a plain tagVARIANT.
	/// </summary>
	internal unsafe static int CopyVariantFrom(ATL.CComVariant* self, tagVARIANT* pSrc)
	{
		int result = Module1.VariantCopy((tagVARIANT*)self, pSrc);
		return result;
	}

	/// <summary>
	/// Moves ownership: self's word is cleared, then h is detached (its word set to 0) and its
	/// handle is stored in self.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CHandle* CopyHandle(ATL.CHandle* self, ATL.CHandle* h)
	{
		*(long*)self = 0L;
		Module1.AttachHandle(self, Module1.DetachHandle(h));
		return self;
	}

	internal unsafe static void AttachHandle(ATL.CHandle* self, void* h)
	{
		*(long*)self = (long)h;
	}

	/// <summary>
	/// Returns the stored handle and zeroes self, so self no longer holds it.
	/// </summary>
	internal unsafe static void* DetachHandle(ATL.CHandle* self)
	{
		void* result;
		void* ptr = (void*)(*(long*)self);
		*(long*)self = 0L;
		result = ptr;
		return result;
	}

	internal unsafe static ATL.CAtlReleaseManagedClassFactories* ConstructReleaseManagedClassFactories(ATL.CAtlReleaseManagedClassFactories* self)
	{
		return self;
	}

	internal unsafe static void SetNilStringManager(ATL.CNilStringData* self, ATL.IAtlStringMgr* pMgr)
	{
		*(long*)self = (long)pMgr;
	}

	/// <summary>
	/// The manager object is its own interface pointer, so the address is returned unchanged.
	/// </summary>
	internal unsafe static ATL.IAtlStringMgr* GetStringManager(ATL.CAtlStringMgr* self)
	{
		ATL.IAtlStringMgr* result = (ATL.IAtlStringMgr*)self;
		return result;
	}

	internal unsafe static void DestructStringManager(ATL.CAtlStringMgr* self)
	{
	}

	/// <summary>
	/// Calls GetStringManagerInstance only for its effect and discards the result, so the shared
	/// manager exists once this initializer has run.
	/// </summary>
	internal unsafe static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* ConstructStringManagerInitializer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* self)
	{
		Module1.GetStringManagerInstance();
		return self;
	}

	/// <summary>
	/// Copies s into unmanaged ANSI memory and keeps that pointer in self's first word.
	/// GetNetToStdStringValue returns the pointer, which stays valid until DestructNetToStdString
	/// frees it with FreeHGlobal.
	/// </summary>
	internal unsafe static MarshalNetToStdString* ConstructNetToStdString(MarshalNetToStdString* self, string s)
	{
		IntPtr intPtr = Marshal.StringToHGlobalAnsi(s);
		*(long*)self = (long)intPtr.ToPointer();
		return self;
	}

	internal unsafe static void DestructNetToStdString(MarshalNetToStdString* self)
	{
		Marshal.FreeHGlobal(new IntPtr((void*)(*(long*)self)));
	}

	internal unsafe static sbyte* GetNetToStdStringValue(MarshalNetToStdString* self)
	{
		sbyte* result = (sbyte*)(*(long*)self);
		return result;
	}

	internal unsafe static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* self, long time)
	{
		*(long*)self = time;
		return self;
	}

	internal unsafe static long GetTimeSpan(ATL.CTimeSpan* self)
	{
		long result = *(long*)self;
		return result;
	}

	/// <summary>
	/// _time64 with a null output argument returns the current time, which ConstructTime then
	/// stores.
	/// </summary>
	internal unsafe static ATL.CTime* ConstructCurrentTime(ATL.CTime* self)
	{
		Module1.ConstructTime(self, Module1._time64(0L));
		ATL.CTime* result = self;
		return result;
	}

	internal unsafe static ATL.CTime* ConstructTime(ATL.CTime* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static ATL.CTime* ConstructTime(ATL.CTime* self, long time)
	{
		*(long*)self = time;
		return self;
	}

	[SpecialName]
	internal unsafe static ATL.CFileTimeSpan* CopyFileTimeSpan(ATL.CFileTimeSpan* self, ATL.CFileTimeSpan* span)
	{
		*(long*)self = *(long*)span;
		return self;
	}

	/// <summary>
	/// Atomically adds _Value to *_Tgt and returns the value it held before the add. The memory
	/// order picks the Interlocked variant: relaxed uses no fence, consume and acquire use acquire,
	/// release uses release, and acq_rel and seq_cst use the full barrier. Any other order value
	/// adds nothing and returns 0.
	/// </summary>
	internal unsafe static uint AtomicApply4(uint* _Tgt, uint _Value, std.memory_order _Order)
	{
		uint result;
		std.memory_order memory_order = _Order;
		switch (memory_order)
		{
		case std.memory_order.memory_order_relaxed:
			result = Module1.InterlockedExchangeAddNoFence(_Tgt, _Value);
			break;
		case std.memory_order.memory_order_consume:
		case std.memory_order.memory_order_acquire:
			result = Module1.InterlockedExchangeAddAcquire(_Tgt, _Value);
			break;
		case std.memory_order.memory_order_release:
			result = Module1.InterlockedExchangeAddRelease(_Tgt, _Value);
			break;
		case std.memory_order.memory_order_acq_rel:
		case std.memory_order.memory_order_seq_cst:
			result = Module1.InterlockedExchangeAdd(_Tgt, _Value);
			break;
		default:
			result = 0U;
			break;
		}
		return result;
	}

	/// <summary>
	/// Reinterprets int as uint so two's-complement wrapping applies; adding -1 (0xFFFFFFFF)
	/// decrements.
	/// </summary>
	internal unsafe static int AtomicApplyInt(std._Atomic_int* _Atom, int _Value, std.memory_order _Order)
	{
		int result = (int)Module1.AtomicApply4((uint*)_Atom, (uint)_Value, _Order);
		return result;
	}

	internal unsafe static int AtomicApply(std._Atomic_int* atom, int value, std.memory_order order)
	{
		int result = Module1.AtomicApplyInt(atom, value, order);
		return result;
	}

	/// <summary>
	/// Relaxed increment by 1; the previous count is discarded.
	/// </summary>
	internal unsafe static void IncrementAtomicCount(std.fb* pw)
	{
		Module1.AtomicApply((std._Atomic_int*)pw, 1, std.memory_order.memory_order_relaxed);
	}

	/// <summary>
	/// Copies r's block pointer. If it is non-null, the 32-bit counter at offset 8 of that block is
	/// incremented; a null r gives a null self and touches no counter.
	/// </summary>
	[SpecialName]
	internal unsafe static boost.detail.shared_count* CopySharedCount(boost.detail.shared_count* self, boost.detail.shared_count* r)
	{
		*(long*)self = *(long*)r;
		if (*(long*)self != 0L)
		{
			Module1.IncrementAtomicCount((std.fb*)(*(long*)self + 8L));
		}
		return self;
	}

	/// <summary>
	/// Same as CopySharedCount, but increments the counter at offset 12 of the block.
	/// </summary>
	[SpecialName]
	internal unsafe static boost.detail.weak_count* CopyWeakCount(boost.detail.weak_count* self, boost.detail.weak_count* r)
	{
		*(long*)self = *(long*)r;
		if (*(long*)self != 0L)
		{
			Module1.IncrementAtomicCount((std.fb*)(*(long*)self + 12L));
		}
		return self;
	}

	internal unsafe static void DestructBadWeakPtr(boost.bad_weak_ptr* self)
	{
		Module1.DestroyException((std.exception*)self);
	}

	/// <summary>
	/// STAThread is required by Windows Forms. Visual styles and the text-rendering default are set
	/// before the form is created, because they must precede any window creation. Run blocks until
	/// the form closes; args is unused and the result is always 0.
	/// </summary>
	[STAThread]
	internal static int Main(string[] args)
	{
		int result = 0;
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new TalsaVia.Form1());
		result = 0;
		return result;
	}

	/// <summary>
	/// Ignores every argument and only signals g_MonitoringMessageEvent, so a waiting thread wakes
	/// for any event type and must read the details itself.
	/// </summary>
	internal unsafe static void MonitoringCallback(E_PDU_EVT_DATA eventType, uint hMod, uint hCLL, void* pCllTag, void* pAPITag)
	{
		Module1.SetEvent(Module1.g_MonitoringMessageEvent);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.fd* self, std.fd* _Right)
	{
		int differ;
		if (!Module1.IteratorsEqual(self, _Right))
		{
			differ = 1;
		}
		else
		{
			differ = 0;
		}
		bool result = differ != 0;
		return result;
	}

	/// <summary>
	/// A node's value is stored 16 bytes past the node address held in the iterator's first word.
	/// </summary>
	internal unsafe static std.fe* GetIteratorValue(std.fd* self)
	{
		std.fe* result = (std.fe*)((void*)(*(long*)self + 16L));
		return result;
	}

	internal unsafe static std.ff* ConstructListFf(std.ff* self)
	{
		Module1.ConstructListHh((std.hh*)self);
		return self;
	}

	/// <summary>
	/// Reads the stored element count as an unsigned value.
	/// </summary>
	internal unsafe static ulong GetListSize(std.fg* self)
	{
		ulong result = (ulong)(*(long*)Module1.GetListSizeSlot((std.hz*)self));
		return result;
	}

	/// <summary>
	/// The end iterator wraps the head node, read from the first word of the list data, together
	/// with the list pointer.
	/// </summary>
	internal unsafe static std.fh* GetListEnd(std.fg* self, std.fh* iterator)
	{
		Module1.ConstructListIteratorFh(iterator, *Module1.GetListHeadHz((std.hz*)self), Module1.UnfancyListData(Module1.GetListDataHz((std.hz*)self)));
		std.fh* result = iterator;
		return result;
	}

	internal unsafe static std.fg* ConstructListFg(std.fg* self)
	{
		Module1.ConstructListHi((std.hi*)self);
		return self;
	}

	internal unsafe static boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.fj* self)
	{
		boost.exception_detail.error_info_container* result = (boost.exception_detail.error_info_container*)(*(long*)self);
		return result;
	}

	/// <summary>
	/// Copying goes through ResetRefCountPtr, so self's old container is released and x's container
	/// gains a reference.
	/// </summary>
	internal unsafe static boost.exception_detail.fj* CopyRefCountPtr(boost.exception_detail.fj* self, boost.exception_detail.fj* x)
	{
		Module1.ResetRefCountPtr(self, (boost.exception_detail.error_info_container*)(*(long*)x));
		boost.exception_detail.fj* result = self;
		return result;
	}

	internal unsafe static void DestructRefCountPtr(boost.exception_detail.fj* self)
	{
		Module1.ReleaseRefCountPtr(self);
	}

	/// <summary>
	/// Starts empty with a null container pointer.
	/// </summary>
	internal unsafe static boost.exception_detail.fj* ConstructRefCountPtr(boost.exception_detail.fj* self)
	{
		*(long*)self = 0L;
		return self;
	}

	[SpecialName]
	internal unsafe static ATL.fa* CopyAtlString(ATL.fa* self, ATL.fa* strSrc)
	{
		Module1.CopyAtlStringFk((ATL.fk*)self, (ATL.fk*)strSrc);
		return self;
	}

	internal unsafe static ATL.eo* ConstructComPtrEo(ATL.eo* self, IUnknown* lp)
	{
		Module1.ConstructComPtrBase((ATL.gg*)self, lp);
		return self;
	}

	/// <summary>
	/// Resolves to either inline or heap characters, as decided in GetStringPointer.
	/// </summary>
	internal unsafe static sbyte* GetStringChars(std.dy* self)
	{
		sbyte* result = Module1.GetStringPointer(Module1.GetStringVal((std.hm*)self));
		return result;
	}

	internal unsafe static void DestructListHh(std.hh* self)
	{
		Module1.FreeListHw((std.hw*)self);
	}

	internal unsafe static void DestructListHi(std.hi* self)
	{
		Module1.FreeListHz((std.hz*)self);
	}

	internal unsafe static void DestructStringHm(std.hm* self)
	{
		Module1.DestructStringHq((std.hq*)self);
	}

	internal unsafe static void DestructStringHq(std.hq* self)
	{
		Module1.DestructStringVal((std.hv*)self);
	}

	internal unsafe static void DestructStringVal(std.hv* self)
	{
		Module1.DestructStringBuffer((std.hv._Bxty*)self);
	}

	/// <summary>
	/// Hands the head node to FreeNodeIu through the list's node allocator.
	/// </summary>
	internal unsafe static void FreeListHw(std.hw* self)
	{
		Module1.FreeListNodesHw(self, *Module1.GetListHeadHw(self));
	}

	internal unsafe static std.hh* ConstructListHh(std.hh* self)
	{
		Module1.ConstructListHw((std.hw*)self);
		return self;
	}

	/// <summary>
	/// Compares only the node pointers in the first words; the owning lists are not compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsEqual(std.fd* self, std.fd* _Right)
	{
		int equal;
		if (*(long*)self == *(long*)_Right)
		{
			equal = 1;
		}
		else
		{
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}

	internal unsafe static std.fh* ConstructListIteratorFh(std.fh* self, std.hx* _Pnode, std.hy* _Plist)
	{
		Module1.ConstructListIterator((std.fd*)self, _Pnode, _Plist);
		return self;
	}

	/// <summary>
	/// The head pointer is the first field of the list data, so a cast yields its address.
	/// </summary>
	internal unsafe static std.hx** GetListHeadHz(std.hz* self)
	{
		std.hx** result = (std.hx**)Module1.GetListDataHz(self);
		return result;
	}

	internal unsafe static std.hy* GetListDataHz(std.hz* self)
	{
		std.hy* result = Module1.GetListDataIk((std.ik*)self);
		return result;
	}

	internal unsafe static void FreeListHz(std.hz* self)
	{
		Module1.FreeListNodesHz(self, *Module1.GetListHeadHz(self));
	}

	internal unsafe static std.hi* ConstructListHi(std.hi* self)
	{
		Module1.ConstructListHz((std.hz*)self);
		return self;
	}

	internal unsafe static void DestructListFf(std.ff* self)
	{
		Module1.ClearListFf(self);
	}

	internal unsafe static void DestructListFg(std.fg* self)
	{
		Module1.ClearListFg(self);
	}

	/// <summary>
	/// Unchecked form: passes a null list pointer, so no owner is recorded.
	/// </summary>
	internal unsafe static std.ia* GetUncheckedListEnd(std.fg* self, std.ia* iterator)
	{
		Module1.ConstructUncheckedListIterator(iterator, *Module1.GetListHeadHz((std.hz*)self), (std.hy*)null);
		std.ia* result = iterator;
		return result;
	}

	internal unsafe static void ResetRefCountPtr(boost.exception_detail.fj* self, boost.exception_detail.error_info_container* px)
	{
		// The current pointer goes to ReleaseRefCountPtr before it is overwritten, and AddRefRefCountPtr then sees the new
		// pointer.
		Module1.ReleaseRefCountPtr(self);
		*(long*)self = (long)px;
		Module1.AddRefRefCountPtr(self);
	}

	/// <summary>
	/// Finds the data header from the character pointer and releases it.
	/// </summary>
	internal unsafe static void DestructAtlString(ATL.fk* self)
	{
		ATL.CStringData* pData = Module1.GetStringData(self);
		Module1.ReleaseStringData(pData);
	}

	/// <summary>
	/// Clones the source's data header and points self at the clone's characters.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.fk* CopyAtlStringFk(ATL.fk* self, ATL.fk* strSrc)
	{
		Module1.AttachStringData(self, Module1.CloneStringData(Module1.GetStringData(strSrc)));
		return self;
	}

	internal unsafe static void DestructStringBuffer(std.hv._Bxty* self)
	{
	}

	internal unsafe static sbyte* GetStringPointer(std.hv* self)
	{
		sbyte* ptr = (sbyte*)self;
		// When LargeStringEngaged is true, the first word of self holds a pointer to the characters. Otherwise
		// the characters are stored inside the object at self.
		if (Module1.LargeStringEngaged(self))
		{
			ptr = Module1.UnfancyChars((sbyte*)(*(long*)self));
		}
		sbyte* result = ptr;
		return result;
	}

	internal unsafe static sbyte* GetStringPointerConst(std.hv* self)
	{
		sbyte* ptr = (sbyte*)self;
		if (Module1.LargeStringEngaged(self))
		{
			ptr = Module1.UnfancyChars((sbyte*)(*(long*)self));
		}
		sbyte* result = ptr;
		return result;
	}

	/// <summary>
	/// The allocator holds no state, so there is nothing to copy.
	/// </summary>
	internal unsafe static std.ig* CopyCharAllocator(std.ig* self, std.ig* _Al)
	{
		std.ig* result = self;
		return result;
	}

	internal unsafe static std.hv* GetStringVal(std.hm* self)
	{
		std.hv* result = Module1.GetStringValHq((std.hq*)self);
		return result;
	}

	internal unsafe static std.hv* GetStringValConst(std.hm* self)
	{
		std.hv* result = Module1.GetStringValHqConst((std.hq*)self);
		return result;
	}

	internal unsafe static std.ig* GetCharAllocator(std.hm* self)
	{
		std.ig* result = Module1.GetAllocatorHq((std.hq*)self);
		return result;
	}

	internal unsafe static std.ig* GetCharAllocatorConst(std.hm* self)
	{
		std.ig* result = Module1.GetAllocatorHqConst((std.hq*)self);
		return result;
	}

	internal unsafe static void OrphanStringIterators(std.hm* self)
	{
		Module1.OrphanAllBase0((std._Container_base0*)Module1.GetStringValConst(self));
	}

	internal unsafe static void CopyStringAllocator(std.hm* self, std.ig* _Al)
	{
		Module1.PropagateAllocator(Module1.GetCharAllocatorConst(self), _Al);
	}

	/// <summary>
	/// Constructs the allocator, then the string value, both at self's address.
	/// </summary>
	internal unsafe static std.hm* ConstructString(std.hm* self)
	{
		std._Zero_then_variadic_args_t _Zero_then_variadic_args = default(std._Zero_then_variadic_args_t);
		Module1.ConstructStringHq((std.hq*)self, _Zero_then_variadic_args);
		return self;
	}

	/// <summary>
	/// Returns a pointer to the larger value, and _Left on a tie: 3 and 3 gives _Left, 2 and 5
	/// gives _Right.
	/// </summary>
	internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Left) < (ulong)(*(long*)_Right))
		{
			result = _Right;
		}
		else
		{
			result = _Left;
		}
		ulong* ptr = result;
		return result;
	}

	/// <summary>
	/// Measures _Ptr with strlen, then assigns that many characters.
	/// </summary>
	internal unsafe static std.dy* ConstructStringFromChars(std.dy* self, sbyte* _Ptr)
	{
		std.dy* result = Module1.AssignString(self, _Ptr, Module1.ConvertSize(Module1.CharTraitsLength(_Ptr)));
		return result;
	}

	internal unsafe static void TakeStringContents(std.dy* self, std.dy* _Right, std.co tag)
	{
		std.hv* rightVal = Module1.GetStringValConst((std.hm*)_Right);
		byte* source;
		// target and source are the 32-byte representations of self and _Right. If _Right held a
		// heap pointer, self now holds the same pointer.
		byte* target = (byte*)Module1.UnfancyPointer(Module1.GetStringValConst((std.hm*)self));
		source = (byte*)Module1.UnfancyPointer(rightVal);
		// The 32-byte representation is copied as raw bytes with no per-field handling, and then
		// _Right is passed to TidyInitString.
		Module1.memcpy((void*)target, (void*)source, 32UL);
		Module1.TidyInitString(_Right);
	}

	/// <summary>
	/// The byte count equals the character count.
	/// </summary>
	internal unsafe static sbyte* AllocateChars(std.ig* self, ulong _Count)
	{
		sbyte* result = (sbyte*)Module1.AllocateBytes(Module1.GetSizeOfCount(_Count));
		return result;
	}

	internal unsafe static void DeallocateChars(std.ig* self, sbyte* _Ptr, ulong _Count)
	{
		Module1.DeallocateBytes((void*)_Ptr, _Count);
	}

	internal unsafe static std.ij** GetListHeadHw(std.hw* self)
	{
		std.ij** result = (std.ij**)Module1.GetListDataHw(self);
		return result;
	}

	internal unsafe static void FreeListNodesHw(std.hw* self, std.ij* _Pnode)
	{
		Module1.FreeNodeIu(Module1.GetNodeAllocatorHw(self), _Pnode);
	}

	/// <summary>
	/// Builds the allocator and list pair, then gets a head node with both arguments zero and
	/// stores it as the head.
	/// </summary>
	internal unsafe static std.hw* ConstructListHw(std.hw* self)
	{
		std._Zero_then_variadic_args_t _Zero_then_variadic_args = default(std._Zero_then_variadic_args_t);
		Module1.ConstructEventItemListPair((std.iv*)self, _Zero_then_variadic_args);
		*(long*)Module1.GetListHeadHw(self) = (long)Module1.BuyListHeadHw(self);
		return self;
	}

	internal unsafe static std.hy* GetListDataIk(std.ik* self)
	{
		std.hy* result = (std.hy*)self;
		return result;
	}

	internal unsafe static std.ia* ConstructUncheckedListIterator(std.ia* self, std.hx* _Pnode, std.hy* _Plist)
	{
		Module1.ConstructIteratorCj((std.cj*)self, _Pnode, _Plist);
		return self;
	}

	internal unsafe static std.fd* ConstructListIterator(std.fd* self, std.hx* _Pnode, std.hy* _Plist)
	{
		Module1.ConstructIteratorCj((std.cj*)self, _Pnode, _Plist);
		return self;
	}

	internal unsafe static std.hy* GetListDataHzConst(std.hz* self)
	{
		std.hy* result = Module1.GetListDataIkConst((std.ik*)self);
		return result;
	}

	internal unsafe static std.il* GetNodeAllocatorHz(std.hz* self)
	{
		std.il* result = Module1.GetNodeAllocatorIk((std.ik*)self);
		return result;
	}

	internal unsafe static void FreeListNodesHz(std.hz* self, std.hx* _Pnode)
	{
		Module1.FreeNodeIl(Module1.GetNodeAllocatorHz(self), _Pnode);
	}

	/// <summary>
	/// Same pattern as ConstructListHw for the other list type: the pair is built first, then the
	/// head node is stored.
	/// </summary>
	internal unsafe static std.hz* ConstructListHz(std.hz* self)
	{
		std._Zero_then_variadic_args_t _Zero_then_variadic_args = default(std._Zero_then_variadic_args_t);
		Module1.ConstructFlatMapListPair((std.ik*)self, _Zero_then_variadic_args);
		*(long*)Module1.GetListHeadHz(self) = (long)Module1.BuyListHeadHz(self);
		return self;
	}

	/// <summary>
	/// The string keeps a pointer to its characters, and its header sits 24 bytes before them.
	/// Example: characters at 0x1018 give a header at 0x1000.
	/// </summary>
	internal unsafe static ATL.CStringData* GetStringData(ATL.fk* self)
	{
		ATL.CStringData* result = (ATL.CStringData*)(*(long*)self - 24L);
		return result;
	}

	internal unsafe static void AttachStringData(ATL.fk* self, ATL.CStringData* pData)
	{
		*(long*)self = (long)Module1.GetStringDataChars(pData);
	}

	internal unsafe static std.hv* GetStringValHq(std.hq* self)
	{
		std.hv* result = (std.hv*)self;
		return result;
	}

	internal unsafe static std.hv* GetStringValHqConst(std.hq* self)
	{
		std.hv* result = (std.hv*)self;
		return result;
	}

	internal unsafe static std.ig* GetAllocatorHq(std.hq* self)
	{
		std.ig* result = (std.ig*)self;
		return result;
	}

	internal unsafe static std.ig* GetAllocatorHqConst(std.hq* self)
	{
		std.ig* result = (std.ig*)self;
		return result;
	}

	/// <summary>
	/// Reports no size limit.
	/// </summary>
	internal unsafe static ulong GetAllocatorMaxSize(std.ig* allocator)
	{
		ulong result = ulong.MaxValue;
		return result;
	}

	internal unsafe static std.it* GetListDataHw(std.hw* self)
	{
		std.it* result = Module1.GetListDataIv((std.iv*)self);
		return result;
	}

	internal unsafe static std.iu* GetNodeAllocatorHw(std.hw* self)
	{
		std.iu* result = Module1.GetNodeAllocatorIv((std.iv*)self);
		return result;
	}

	internal unsafe static std.ij* BuyListHeadHw(std.hw* self)
	{
		std.ij* result = Module1.BuyListNodeHw(self, 0L, 0L);
		return result;
	}

	internal unsafe static std.hy* GetListDataIkConst(std.ik* self)
	{
		std.hy* result = (std.hy*)self;
		return result;
	}

	internal unsafe static std.il* GetNodeAllocatorIk(std.ik* self)
	{
		std.il* result = (std.il*)self;
		return result;
	}

	/// <summary>
	/// Stores the node pointer in the first word, then calls AdoptBase0, which is a no-op.
	/// </summary>
	internal unsafe static std.cj* ConstructIteratorCj(std.cj* self, std.hx* _Pnode, std.hy* _Plist)
	{
		*(long*)self = (long)_Pnode;
		Module1.AdoptBase0((std._Iterator_base0*)self, _Plist);
		return self;
	}

	internal unsafe static std.hx* BuyListHeadHz(std.hz* self)
	{
		std.hx* result = Module1.BuyListNodeHz(self, 0L, 0L);
		return result;
	}

	/// <summary>
	/// Throws through AtlThrow with the same value that AssignBstr uses when a copy fails.
	/// </summary>
	internal static void ThrowOutOfMemory()
	{
		Module1.AtlThrow(-2147024882);
	}

	/// <summary>
	/// Counts are in 2-byte characters. Example: nChars 5 and nDestLen 10 copy 10 bytes into a
	/// 20-byte buffer. The MemcpySecure result is discarded, and a destination that is too small is
	/// zeroed.
	/// </summary>
	internal unsafe static void CopyChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
	{
		Module1.MemcpySecure((void*)pchDest, nDestLen * 2UL, (void*)pchSrc, (ulong)nChars * 2UL);
	}

	internal unsafe static std.it* GetListDataIv(std.iv* self)
	{
		std.it* result = (std.it*)self;
		return result;
	}

	internal unsafe static std.iu* GetNodeAllocatorIv(std.iv* self)
	{
		std.iu* result = (std.iu*)self;
		return result;
	}

	/// <summary>
	/// The allocation size comes from SaturatingAllocationSize, while DeallocateNodesIu frees
	/// _Count × 24 bytes, so each node is 24 bytes: 3 nodes are 72 bytes.
	/// </summary>
	internal unsafe static std.ij* AllocateNodesIu(std.iu* self, ulong _Count)
	{
		std.ij* result = (std.ij*)Module1.AllocateBytes(Module1.SaturatingAllocationSize(_Count));
		return result;
	}

	internal unsafe static void DeallocateNodesIu(std.iu* self, std.ij* _Ptr, ulong _Count)
	{
		Module1.DeallocateBytes((void*)_Ptr, _Count * 24UL);
	}

	internal unsafe static std.hx* AllocateNodesIl(std.il* self, ulong _Count)
	{
		std.hx* result = (std.hx*)Module1.AllocateBytes(Module1.SaturatingAllocationSize(_Count));
		return result;
	}

	internal unsafe static void DeallocateNodesIl(std.il* self, std.hx* _Ptr, ulong _Count)
	{
		Module1.DeallocateBytes((void*)_Ptr, _Count * 24UL);
	}

	/// <summary>
	/// Returns a pointer to the smaller value, and _Left on a tie.
	/// </summary>
	internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Right) < (ulong)(*(long*)_Left))
		{
			result = _Right;
		}
		else
		{
			result = _Left;
		}
		ulong* ptr = result;
		return result;
	}

	/// <summary>
	/// Compares the headroom above tLeft with tRight before adding. Example: MaxValue-1 plus 2 has
	/// headroom 1 &lt; 2, so it fails and *ptResult is unchanged.
	/// </summary>
	internal unsafe static int ULongAdd(ulong* ptResult, ulong tLeft, ulong tRight)
	{
		int result;
		if (ulong.MaxValue - tLeft < tRight)
		{
			result = Module1.HRESULT_FROM_WIN32(534U);
		}
		else
		{
			*(long*)ptResult = (long)(tLeft + tRight);
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Trace category constructors ignore the name and do nothing.
	/// </summary>
	internal unsafe static ATL.iy* ConstructTraceCategoryIy(ATL.iy* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ja* ConstructTraceCategoryJa(ATL.ja* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jc* ConstructTraceCategoryJc(ATL.jc* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.je* ConstructTraceCategoryJe(ATL.je* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jg* ConstructTraceCategoryJg(ATL.jg* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ji* ConstructTraceCategoryJi(ATL.ji* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jk* ConstructTraceCategoryJk(ATL.jk* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jm* ConstructTraceCategoryJm(ATL.jm* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jo* ConstructTraceCategoryJo(ATL.jo* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jq* ConstructTraceCategoryJq(ATL.jq* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.js* ConstructTraceCategoryJs(ATL.js* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ju* ConstructTraceCategoryJu(ATL.ju* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jw* ConstructTraceCategoryJw(ATL.jw* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.jy* ConstructTraceCategoryJy(ATL.jy* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ka* ConstructTraceCategoryKa(ATL.ka* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.kc* ConstructTraceCategoryKc(ATL.kc* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ke* ConstructTraceCategoryKe(ATL.ke* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.kg* ConstructTraceCategoryKg(ATL.kg* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ki* ConstructTraceCategoryKi(ATL.ki* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.kk* ConstructTraceCategoryKk(ATL.kk* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.km* ConstructTraceCategoryKm(ATL.km* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.ko* ConstructTraceCategoryKo(ATL.ko* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static ATL.kq* ConstructTraceCategoryKq(ATL.kq* self, char* pszCategoryName)
	{
		return self;
	}

	internal unsafe static void DestructGd(ATL.gd* self)
	{
		Module1.FreeGd(self);
	}

	/// <summary>
	/// A zero left operand is handled first, which avoids dividing by zero, and gives 0. Otherwise
	/// MaxValue / tLeft &lt; tRight detects overflow before multiplying. Example: 2^32 × 2^32 gives
	/// a quotient of 2^32-1 &lt; 2^32, so it fails.
	/// </summary>
	internal unsafe static int ULongMultiply(ulong* ptResult, ulong tLeft, ulong tRight)
	{
		int result;
		if (tLeft == 0UL)
		{
			*(long*)ptResult = 0L;
			result = 0;
		}
		else if (ulong.MaxValue / tLeft < tRight)
		{
			result = Module1.HRESULT_FROM_WIN32(534U);
		}
		else
		{
			*(long*)ptResult = (long)(tLeft * tRight);
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Headroom check for positive operands: 2147483640 + 10 has headroom 7 &lt; 10, so it returns
	/// the overflow HRESULT.
	/// </summary>
	internal unsafe static int IntAdd(int* ptResult, int tLeft, int tRight)
	{
		int result;
		if (2147483647 - tLeft < tRight)
		{
			result = Module1.HRESULT_FROM_WIN32(534U);
		}
		else
		{
			*ptResult = tLeft + tRight;
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Rounds n up to a multiple of nAlign; the mask is only correct when nAlign is a power of two.
	/// Example: n=13, nAlign=8 gives 20 &amp; ~7 = 16, and n=16 stays 16.
	/// </summary>
	internal static int AlignUp(int n, uint nAlign)
	{
		int result = n + ((int)nAlign - 1) & ~((int)nAlign - 1);
		return result;
	}

	/// <summary>
	/// Same headroom check as ULongAdd, for 32 bits.
	/// </summary>
	internal unsafe static int UIntAdd(uint* ptResult, uint tLeft, uint tRight)
	{
		int result;
		if (uint.MaxValue - tLeft < tRight)
		{
			result = Module1.HRESULT_FROM_WIN32(534U);
		}
		else
		{
			*(int*)ptResult = (int)(tLeft + tRight);
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Identity, because these pointers are plain addresses.
	/// </summary>
	internal unsafe static std.hy* UnfancyListData(std.hy* _Val)
	{
		std.hy* result = _Val;
		return result;
	}

	internal unsafe static std.fe* ForwardValue(std.fe* _Arg)
	{
		std.fe* result = _Arg;
		return result;
	}

	internal unsafe static sbyte* UnfancyChars(sbyte* _Ptr)
	{
		sbyte* result = _Ptr;
		return result;
	}

	internal unsafe static std.dy* AddressOfString(std.dy* _Val)
	{
		std.dy* result = _Val;
		return result;
	}

	internal unsafe static std.dy* ForwardString(std.dy* _Arg)
	{
		std.dy* result = _Arg;
		return result;
	}

	internal unsafe static std.ig* ForwardAllocator(std.ig* _Arg)
	{
		std.ig* result = _Arg;
		return result;
	}

	internal unsafe static std.hm* ConstructStringWithAllocator(std.hm* self, std.ig* _Al)
	{
		std._One_then_variadic_args_t _One_then_variadic_args = default(std._One_then_variadic_args_t);
		Module1.ConstructStringPair((std.hq*)self, _One_then_variadic_args, Module1.ForwardAllocator(_Al));
		return self;
	}

	internal unsafe static std.fe* AddressOfValue(std.fe* _Val)
	{
		std.fe* result = _Val;
		return result;
	}

	/// <summary>
	/// Empty, so freeing a node runs no per-value cleanup.
	/// </summary>
	internal unsafe static void DestroyNodeValue(std.il* allocator, std.fe* _Ptr)
	{
	}

	/// <summary>
	/// Passes a default tag to the propagation call for copies.
	/// </summary>
	internal unsafe static void PropagateAllocator(std.ig* _Left, std.ig* _Right)
	{
		std.co _IProof = default(std.co);
		Module1.PropagateAllocatorOnCopy(_Left, _Right, _IProof);
	}

	internal unsafe static std.hq* ConstructStringHq(std.hq* self, std._Zero_then_variadic_args_t tag)
	{
		Module1.ConstructCharAllocator((std.ig*)self);
		Module1.ConstructStringVal((std.hv*)self);
		return self;
	}

	internal unsafe static sbyte** UnfancyCharPointer(sbyte** _Val)
	{
		sbyte** result = _Val;
		return result;
	}

	internal unsafe static void DestroyCharPointer(std.ig* allocator, sbyte** _Ptr)
	{
	}

	/// <summary>
	/// Writes the 8-byte pointer taken from value into _Ptr through placement new.
	/// DestroyCharPointer is empty because a raw pointer needs no cleanup.
	/// </summary>
	internal unsafe static void ConstructCharPointer(std.ig* allocator, sbyte** _Ptr, sbyte** value)
	{
		*(long*)Module1.@new(8UL, _Ptr) = *(long*)Module1.ForwardArgumentList(value);
	}
}
