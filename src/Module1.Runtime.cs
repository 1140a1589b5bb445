/*
 * Backs Module1's native helpers with managed equivalents. @new and the aligned allocator share
 * the AllocHGlobal heap. COM pointers are counted through IUnknown slots and ATL string blocks
 * through a header field, and release goes through a vtable slot read by index. ReplaceString
 * edits a byte string with inline storage in place or regrows it. The string code relies on one
 * layout: buffer pointer or inline characters at offset 0, size at 16 and capacity at 24.
 * DeallocateBytes tells aligned blocks from plain ones only by the byte count it is given.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The runtime underneath Module1's low-level helpers: CRT, Win32 and OLE functions, the heap,
/// atomics, and the ATL, std::exception, boost, std::string and std::list members the helpers call.
/// </summary>
internal partial class Module1
{
	internal static uint g_timeoutFactor;

	internal unsafe static CModuleDescription* g_moduleDescription;

	/// <summary>
	/// Sizes are ulong, the 64-bit size_t, so these signatures fit only a 64-bit process, as the
	/// x64 decorated names below also do.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* memcpy(void* _Dst, void* _Src, ulong _Size);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* memmove(void* _Dst, void* _Src, ulong _Size);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* memset(void* _Dst, int _Val, ulong _Size);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe int memcmp(void* _Buf1, void* _Buf2, ulong _Size);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* memchr(void* _Buf, int _Val, ulong _MaxCount);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe ulong strlen(sbyte* _Str);
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe int* _errno();
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void _invalid_parameter_noinfo();
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe long _time64(long _Time);
	// msvcp140 exports these two under their C++ (x64) decorated names.
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__ExceptionPtrCopy@@YAXPEAXPEBX@Z")] internal static extern unsafe void __ExceptionPtrCopy(void* _Dest, void* _Src);
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__ExceptionPtrDestroy@@YAXPEAX@Z")] internal static extern unsafe void __ExceptionPtrDestroy(void* _Ptr);
	[DllImport("kernel32.dll")] internal static extern unsafe int SetEvent(void* hEvent);
	[DllImport("kernel32.dll")] internal static extern unsafe void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, uint nNumberOfArguments, long lpArguments);
	[DllImport("kernel32.dll")] internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
	[DllImport("kernel32.dll", SetLastError = true)] internal static extern unsafe uint FormatMessageW(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments);
	[DllImport("oleaut32.dll")] internal static extern unsafe char* SysAllocStringByteLen(long psz, uint len);
	[DllImport("oleaut32.dll")] internal static extern unsafe uint SysStringByteLen(long bstr);
	[DllImport("oleaut32.dll")] internal static extern unsafe int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc);

	// The runtime may overwrite the thread's last error between two P/Invoke calls, so this reads
	// the value that the last SetLastError import (InitializeCriticalSectionEx) saved.
	internal static uint GetLastError() => (uint)Marshal.GetLastWin32Error();

	// ::operator new; @new, AllocateManuallyVectorAligned and DeallocateBytes share this one heap.
	internal unsafe static void* @new(ulong _Size) => (void*)Marshal.AllocHGlobal((IntPtr)(long)_Size);

	internal unsafe static void* AllocateManuallyVectorAligned(ulong _Bytes)
	{
		// 39 = room for the 8-byte back pointer plus 31 bytes of slack for 32-byte alignment.
		ulong blockSize = _Bytes + 39UL;
		// A sum that wrapped past ulong's maximum is smaller than _Bytes, so an oversized request
		// throws instead of allocating a tiny block.
		if (blockSize <= _Bytes)
		{
			throw new OutOfMemoryException();
		}
		void* raw = Module1.@new(blockSize);
		void* result = (void*)(((ulong)raw + 39UL) & ~31UL);
		*((void**)result - 1) = raw;
		return result;
	}

	internal unsafe static void DeallocateBytes(void* _Ptr, ulong _Bytes)
	{
		if (_Bytes >= 4096UL)
		{
			_Ptr = *((void**)_Ptr - 1);
		}
		Marshal.FreeHGlobal((IntPtr)_Ptr);
	}

	// Interlocked.Add is a full fence, so it serves all four memory orders.
	internal unsafe static uint InterlockedExchangeAdd(uint* _Tgt, uint _Value) => (uint)(Interlocked.Add(ref *(int*)_Tgt, (int)_Value) - (int)_Value);

	/// <summary>
	/// Like InterlockedExchangeAdd above, these return the value before the add: Interlocked.Add
	/// yields the new value and _Value is subtracted back. Example: *_Tgt 5 and _Value 3 store 8
	/// and return 5; sums past 2^32 wrap.
	/// </summary>
	internal unsafe static uint InterlockedExchangeAddNoFence(uint* _Tgt, uint _Value) => Module1.InterlockedExchangeAdd(_Tgt, _Value);

	internal unsafe static uint InterlockedExchangeAddAcquire(uint* _Tgt, uint _Value) => Module1.InterlockedExchangeAdd(_Tgt, _Value);

	internal unsafe static uint InterlockedExchangeAddRelease(uint* _Tgt, uint _Value) => Module1.InterlockedExchangeAdd(_Tgt, _Value);

	[DllImport("kernel32.dll", SetLastError = true)] internal static extern unsafe int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* lpCriticalSection, uint dwSpinCount, uint Flags);

	internal static void AtlThrow(int hr) => throw new COMException(null, hr);

	internal unsafe static void InternalCopyVariant(ATL.CComVariant* self, tagVARIANT* pSrc)
	{
		int hr = Module1.CopyVariantFrom(self, pSrc);
		// A negative HRESULT is a failure; the variant is then set to type 10 (VT_ERROR) with the
		// HRESULT in its field at offset 8 before the throw.
		if (hr < 0)
		{
			*(short*)self = 10;
			*(int*)((byte*)self + 8L) = hr;
			Module1.AtlThrow(hr);
		}
	}

	/// <summary>
	/// Characters start right after the 24-byte header, whose manager pointer is at 0, length at 8
	/// and reference count at 16.
	/// </summary>
	internal unsafe static void* GetStringDataChars(ATL.CStringData* self) => (byte*)self + 24L;

	/// <summary>
	/// Drops one reference; once the count at offset 16 is zero or below, vtable slot 1 of the
	/// manager stored at offset 0 receives the block.
	/// </summary>
	internal unsafe static void ReleaseStringData(ATL.CStringData* self)
	{
		if (Interlocked.Decrement(ref *(int*)((byte*)self + 16L)) <= 0)
		{
			void* pStringMgr = *(void**)self;
			((delegate* unmanaged[Thiscall]<void*, ATL.CStringData*, void>)(*(void***)pStringMgr)[1])(pStringMgr, self);
		}
	}

	/// <summary>
	/// Shares the block when possible, else copies it. Vtable slot 4 of the current manager gives
	/// the manager for the clone, and the count is bumped and pData returned only when that is the
	/// same manager and the count is not negative. Otherwise slot 0 of the new manager is called
	/// with nDataLength and 2, and nDataLength + 1 characters are copied so the NUL comes along: 5
	/// characters copy 6.
	/// </summary>
	internal unsafe static ATL.CStringData* CloneStringData(ATL.CStringData* pData)
	{
		ATL.CStringData* result;
		void* pStringMgr = *(void**)pData;
		void* pNewStringMgr = ((delegate* unmanaged[Thiscall]<void*, void*>)(*(void***)pStringMgr)[4])(pStringMgr);
		int nDataLength = *(int*)((byte*)pData + 8L);
		// A negative reference count marks locked data, which is never shared.
		if (*(int*)((byte*)pData + 16L) >= 0 && pNewStringMgr == pStringMgr)
		{
			Interlocked.Increment(ref *(int*)((byte*)pData + 16L));
			result = pData;
		}
		else
		{
			result = ((delegate* unmanaged[Thiscall]<void*, int, int, ATL.CStringData*>)(*(void***)pNewStringMgr)[0])(pNewStringMgr, nDataLength, 2);
			if (result == null)
			{
				Module1.ThrowOutOfMemory();
			}
			*(int*)((byte*)result + 8L) = nDataLength;
			Module1.CopyChars((char*)Module1.GetStringDataChars(result), (ulong)(nDataLength + 1), (char*)Module1.GetStringDataChars(pData), nDataLength + 1);
		}
		return result;
	}

	// No process-wide string manager is kept, and the only caller ignores the result.
	internal unsafe static ATL.IAtlStringMgr* GetStringManagerInstance() => null;

	internal unsafe static void FreeGd(ATL.gd* self)
	{
	}

	/// <summary>
	/// Calls IUnknown slot 2 (Release) on the pointer in the first field when it is not null; the
	/// field keeps its value.
	/// </summary>
	internal unsafe static void DestructComPtrBase(ATL.gg* self)
	{
		IUnknown* p = *(IUnknown**)self;
		if (p != null)
		{
			((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)p)[2])(p);
		}
	}

	internal unsafe static void AssignComPtr(ATL.gi* self, long lp)
	{
		// An equal pointer is skipped, so self-assignment makes no AddRef or Release.
		if (*(long*)self != lp)
		{
			// Like CComPtr(lp).Swap(*this): AddRef and store the new pointer, then release the old.
			long old = *(long*)self;
			Module1.ConstructComPtrBase((ATL.gg*)self, (IUnknown*)lp);
			Module1.DestructComPtrBase((ATL.gg*)&old);
		}
	}

	/// <summary>
	/// Stores lp and calls IUnknown slot 1 (AddRef) on it when not null, so the field owns one
	/// reference for DestructComPtrBase to give back.
	/// </summary>
	internal unsafe static ATL.gg* ConstructComPtrBase(ATL.gg* self, IUnknown* lp)
	{
		*(IUnknown**)self = lp;
		if (lp != null)
		{
			((delegate* unmanaged[Stdcall]<IUnknown*, uint>)(*(void***)lp)[1])(lp);
		}
		return self;
	}

	/// <summary>
	/// The message pointer is at offset 8 and the ownership flag at 16; zeroing both after the free
	/// makes a second call free nothing.
	/// </summary>
	internal unsafe static void DestroyException(std.exception* self)
	{
		// _DoFree marks a _What copied onto the heap that @new uses.
		if (*((byte*)self + 16L) != 0)
		{
			Marshal.FreeHGlobal((IntPtr)(*(void**)((byte*)self + 8L)));
		}
		*(long*)((byte*)self + 8L) = 0L;
		*((byte*)self + 16L) = 0;
	}

	/// <summary>
	/// Calls vtable slot 4 of the object in the first field; a nonzero byte result clears the field
	/// so the pointer is not used again.
	/// </summary>
	internal unsafe static void ReleaseRefCountPtr(boost.exception_detail.fj* self)
	{
		void* px = *(void**)self;
		if (px != null && ((delegate* unmanaged[Thiscall]<void*, byte>)(*(void***)px)[4])(px) != 0)
		{
			*(long*)self = 0L;
		}
	}

	internal unsafe static void AddRefRefCountPtr(boost.exception_detail.fj* self)
	{
		void* px = *(void**)self;
		if (px != null)
		{
			((delegate* unmanaged[Thiscall]<void*, void>)(*(void***)px)[3])(px);
		}
	}

	// assign(ptr, count) is replace(0, size(), ptr, count): the same in-place and growth rules.
	internal unsafe static std.dy* AssignString(std.dy* self, sbyte* _Ptr, ulong _Count) => Module1.ReplaceString(self, 0UL, Module1.GetStringSize(self), _Ptr, _Count);

	/// <summary>
	/// A capacity of 16 or more at offset 24 means the characters are in a separate buffer whose
	/// pointer is at offset 0. Up to 15 means they sit in the 16-byte inline area there, leaving a
	/// byte for the NUL.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LargeStringEngaged(std.hv* self) => *(ulong*)((byte*)self + 24L) >= 16UL;

	/// <summary>
	/// Empty inline state: size 0, capacity 15 and a NUL in the first inline byte, so
	/// LargeStringEngaged reports no buffer to free.
	/// </summary>
	internal unsafe static void TidyInitString(std.dy* self)
	{
		*(ulong*)((byte*)self + 16L) = 0UL;
		*(ulong*)((byte*)self + 24L) = 15UL;
		*(sbyte*)self = 0;
	}

	internal unsafe static void PropagateAllocatorOnCopy(std.ig* _Left, std.ig* _Right, std.co tag)
	{
	}

	internal unsafe static std.hv* ConstructStringVal(std.hv* self)
	{
		*(ulong*)((byte*)self + 16L) = 0UL;
		*(ulong*)((byte*)self + 24L) = 0UL;
		return self;
	}

	internal unsafe static std.ig* ConstructCharAllocator(std.ig* self) => self;

	internal unsafe static ulong GetStringSize(std.dy* self) => *(ulong*)((byte*)self + 16L);

	/// <summary>
	/// Replaces _N0 characters at _Off with _Count from _Ptr, keeping the NUL, by one of three
	/// paths: shrinking or same length in place, growing within capacity in place, or growing past
	/// it into a new buffer.
	/// </summary>
	internal unsafe static std.dy* ReplaceString(std.dy* self, ulong _Off, ulong _N0, sbyte* _Ptr, ulong _Count)
	{
		std.hv* data = Module1.GetStringVal((std.hm*)self);
		ulong oldSize = *(ulong*)((byte*)data + 16L);
		ulong oldCapacity = *(ulong*)((byte*)data + 24L);
		if (_Off > oldSize)
		{
			throw new ArgumentOutOfRangeException("_Off", "invalid string position");
		}
		// _N0 is clamped to what follows _Off: "abcdef" with _Off 2 and _N0 10 replaces 4
		// characters and leaves a suffix of just the NUL (6 - 4 - 2 + 1 = 1).
		if (_N0 > oldSize - _Off)
		{
			_N0 = oldSize - _Off;
		}
		// The suffix includes the terminating NUL.
		ulong suffixSize = oldSize - _N0 - _Off + 1UL;
		sbyte* oldPtr = Module1.GetStringPointer(data);
		sbyte* insertAt = oldPtr + _Off;
		sbyte* suffixAt = insertAt + _N0;
		if (_Count <= _N0)
		{
			// The new characters are placed before the suffix moves back, while _Ptr still holds them.
			Module1.CharTraitsMove(insertAt, _Ptr, _Count);
			Module1.CharTraitsMove(insertAt + _Count, suffixAt, suffixSize);
			*(ulong*)((byte*)data + 16L) = oldSize - (_N0 - _Count);
		}
		else if (_Count - _N0 <= oldCapacity - oldSize)
		{
			ulong growth = _Count - _N0;
			// _Ptr may lie in this string: its part from suffixAt on moves with the suffix.
			ulong unshifted = _Count;
			// Example: "abcdef" with capacity 15, replacing "b" (_Off 1, _N0 1) with the string's
			// own "def" (_Ptr = oldPtr + 3, _Count 3). Growth is 2 and _Ptr is past suffixAt, so
			// unshifted is 0. The suffix "cdef" plus NUL moves to oldPtr + 4, "def" now starts at
			// oldPtr + 5, and copying from there gives "adefcdef".
			if (_Ptr <= oldPtr + oldSize && _Ptr + _Count > suffixAt)
			{
				unshifted = (_Ptr >= suffixAt) ? 0UL : (ulong)(suffixAt - _Ptr);
			}
			Module1.CharTraitsMove(suffixAt + growth, suffixAt, suffixSize);
			Module1.CharTraitsMove(insertAt, _Ptr, unshifted);
			Module1.CharTraitsCopy(insertAt + unshifted, _Ptr + growth + unshifted, _Count - unshifted);
			*(ulong*)((byte*)data + 16L) = oldSize + growth;
		}
		else
		{
			ulong newSize = oldSize - _N0 + _Count;
			// Capacity becomes the larger of newSize rounded up to 16n - 1 and 1.5 times the old:
			// capacity 15 growing to size 30 gives max(30 | 15 = 31, 22) = 31, a 32-byte buffer
			// with the NUL.
			ulong newCapacity = Math.Max(newSize | 15UL, oldCapacity + oldCapacity / 2UL);
			sbyte* newPtr = Module1.AllocateChars(Module1.GetCharAllocator((std.hm*)self), newCapacity + 1UL);
			// All three copies read the old buffer, where _Ptr may point, before it is freed; an
			// inline buffer is never freed.
			Module1.CharTraitsCopy(newPtr, oldPtr, _Off);
			Module1.CharTraitsCopy(newPtr + _Off, _Ptr, _Count);
			Module1.CharTraitsCopy(newPtr + _Off + _Count, suffixAt, suffixSize);
			if (Module1.LargeStringEngaged(data))
			{
				Module1.DeallocateChars(Module1.GetCharAllocator((std.hm*)self), oldPtr, oldCapacity + 1UL);
			}
			*(sbyte**)data = newPtr;
			*(ulong*)((byte*)data + 16L) = newSize;
			*(ulong*)((byte*)data + 24L) = newCapacity;
		}
		return self;
	}

	internal unsafe static std.aaz* ConstructStringConstIterator(std.aaz* self, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal unsafe static void PropagateAllocatorOnMove(std.ig* _Left, std.ig* _Right)
	{
	}

	/// <summary>
	/// The shared prefix decides; on a tie the shorter string is less, so "ab" &lt; "abc" but not
	/// the reverse.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringLess(std.dy* _Left, std.dy* _Right)
	{
		ulong leftSize = Module1.GetStringSize(_Left);
		ulong rightSize = Module1.GetStringSize(_Right);
		int ans = Module1.CompareChars(Module1.GetStringChars(_Left), Module1.GetStringChars(_Right), Math.Min(leftSize, rightSize));
		bool result = ans < 0 || (ans == 0 && leftSize < rightSize);
		return result;
	}

	internal unsafe static ulong* GetListSizeSlot(std.hz* self) => (ulong*)((byte*)self + 8L);

	internal unsafe static void ClearListFf(std.ff* self) => Module1.ClearList(self);

	internal unsafe static void ClearListFg(std.fg* self) => Module1.ClearList(self);

	// Both lists share one layout, so list A's head is bought as list B's.
	internal unsafe static std.ij* BuyListNodeHw(std.hw* self, long _Next, long _Prev) => (std.ij*)Module1.BuyListNodeHz((std.hz*)self, _Next, _Prev);

	/// <summary>
	/// Allocates one node with its next link at offset 0 and previous link at 8; a zero _Next makes
	/// it point to itself both ways, the shape of an empty circular list's head.
	/// </summary>
	internal unsafe static std.hx* BuyListNodeHz(std.hz* self, long _Next, long _Prev)
	{
		std.hx* result = Module1.AllocateNodesIl(Module1.GetNodeAllocatorHz(self), 1UL);
		if (_Next == 0L)
		{
			_Next = (long)result;
			_Prev = (long)result;
		}
		*(long*)result = _Next;
		*(long*)((byte*)result + 8L) = _Prev;
		return result;
	}

	internal unsafe static void FreeNodeIu(std.iu* _Al, std.ij* _Pnode) => Module1.DeallocateNodesIu(_Al, _Pnode, 1UL);

	internal unsafe static void FreeNodeIl(std.il* _Al, std.hx* _Pnode) => Module1.DeallocateNodesIl(_Al, _Pnode, 1UL);

	internal unsafe static std.it* ConstructEventItemListVal(std.it* self)
	{
		*(long*)self = 0L;
		*(ulong*)((byte*)self + 8L) = 0UL;
		return self;
	}

	internal unsafe static std.hy* ConstructFlatMapListVal(std.hy* self)
	{
		*(long*)self = 0L;
		*(ulong*)((byte*)self + 8L) = 0UL;
		return self;
	}
}
