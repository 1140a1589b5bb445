/*
 * Low-level helpers for native containers: allocation sizing and release, vector teardown, map and
 * list node cleanup, iterator comparison and value access, string helpers, and a few pass-throughs
 * to the PDU API and Win32. Much of it works on raw memory. Iterators and shared pointers are
 * compared by their first 8 bytes, and vectors are handled as first, last and end pointers with
 * 8-byte elements. Each Tidy routine orphans iterators, destroys elements, frees the array and
 * then zeroes the pointers, in that order. The only shared state is the static fields
 * g_timeoutFactor and g_moduleDescription.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
        /// <summary>
        /// GetStringBegin uses this to turn the string value pointer into the pointer handed to
        /// ConstructStringIterator. The value comes back unchanged.
        /// </summary>
        internal static unsafe std.hv* UnfancyPointer(std.hv* _Val) {
            std.hv* result = _Val;
            return result;
        }
        /// <summary>
        /// Requests of 4096 bytes or more go to AllocateManuallyVectorAligned and smaller nonzero ones go to @new. Zero bytes
        /// returns null without allocating, so a null result for size zero is not a failure.
        /// </summary>
        internal static unsafe void* AllocateBytes(ulong _Bytes) {
            void* result;
            // The 4096 test comes before the zero test, so a request of exactly 4096 bytes takes
            // the aligned path and a request of 4095 goes to @new.
            if (_Bytes >= 4096UL)
            {
                result = AllocateManuallyVectorAligned(_Bytes);
            }
            else if (_Bytes != 0L)
            {
                result = @new(_Bytes);
            }
            else
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// GetMappedValueAllocator only returns its argument, so ConstructEventItemListVal is the only step here that
        /// acts on the pair.
        /// </summary>
        internal static unsafe std.iv* ConstructEventItemListPair(std.iv* pair, std._Zero_then_variadic_args_t tag) {
            GetMappedValueAllocator((std.iu*)pair);
            ConstructEventItemListVal((std.it*)pair);
            return pair;
        }
        /// <summary>
        /// GetFlatMapAllocator returns its argument unchanged, so only ConstructFlatMapListVal acts
        /// on the pair. The tag argument is never read, and the same pointer is returned so the
        /// call can be chained.
        /// </summary>
        internal static unsafe std.ik* ConstructFlatMapListPair(std.ik* pair, std._Zero_then_variadic_args_t tag) {
            GetFlatMapAllocator((std.il*)pair);
            ConstructFlatMapListVal((std.hy*)pair);
            return pair;
        }
        /// <summary>
        /// Returns its argument unchanged, so callers get back the same PDU_EVENT_ITEM** they
        /// passed in.
        /// </summary>
        internal static unsafe PDU_EVENT_ITEM** ForwardEventItemPointer(PDU_EVENT_ITEM** _Val) {
            PDU_EVENT_ITEM** result = _Val;
            return result;
        }
        internal static unsafe void DestroyEventItemPointer(std.iu* allocator, PDU_EVENT_ITEM** _Ptr) {
        }
        /// <summary>
        /// Returns its argument unchanged. It does the same as MoveMappedValue.
        /// </summary>
        internal static unsafe std.ij** ForwardMappedValue(std.ij** _Val) {
            std.ij** result = _Val;
            return result;
        }
        internal static unsafe void ConstructMappedValue(std.iu* allocator, std.ij** _Ptr, std.ij** value) {
            *(long*)@new(8UL, (void*)_Ptr) = *(long*)MoveMappedValue(value);
        }
        internal static unsafe std.hx** ForwardFlatMapPointer(std.hx** _Val) {
            std.hx** result = _Val;
            return result;
        }
        /// <summary>
        /// Same 8-byte copy as ConstructMappedValue, but for flat-map pointers. MoveFlatMapPointer
        /// returns value unchanged, and the allocator argument is not read.
        /// </summary>
        internal static unsafe void ConstructFlatMapPointer(std.il* allocator, std.hx** _Ptr, std.hx** value) {
            *(long*)@new(8UL, (void*)_Ptr) = *(long*)MoveFlatMapPointer(value);
        }
        /// <summary>
        /// Turns an element count into a byte count at 24 bytes per element. If the product would
        /// not fit in a ulong, the result is clamped to ulong.MaxValue so it cannot wrap to a small
        /// number. Example: a count of 2 gives 48, and a count of 768614336404564651 gives
        /// ulong.MaxValue.
        /// </summary>
        internal static ulong SaturatingAllocationSize(ulong _Count) {
            ulong result;
            ulong size;
            // maxCount is ulong.MaxValue / 24 rounded down. 24 × 768614336404564650 =
            // 18446744073709551600 still fits, and one more element would not.
            ulong maxCount = 768614336404564650UL;
            size = _Count * 24UL;
            // The product is computed first and may wrap. This check then replaces any wrapped
            // value, so only counts above maxCount are clamped.
            if (maxCount < _Count)
            {
                size = ulong.MaxValue;
            }
            result = size;
            return result;
        }
        /// <summary>
        /// Frees _Count × 24 bytes, which matches the 24-byte element size used by
        /// SaturatingAllocationSize. For example, 3 elements release 72 bytes. The allocator
        /// argument is not read.
        /// </summary>
        internal static unsafe void DeallocateMappedValues(std.iu* allocator, std.ij* _Ptr, ulong _Count) {
            DeallocateBytes((void*)_Ptr, _Count * 24UL);
        }
        /// <summary>
        /// Returns the allocator pointer unchanged. ConstructEventItemListPair calls it only for
        /// form.
        /// </summary>
        internal static unsafe std.iu* GetMappedValueAllocator(std.iu* allocator) {
            return allocator;
        }
        /// <summary>
        /// Uses the same 24-bytes-per-element size as DeallocateMappedValues, so _Count must be the
        /// count used when the block was allocated.
        /// </summary>
        internal static unsafe void DeallocateFlatMapPointers(std.il* allocator, std.hx* _Ptr, ulong _Count) {
            DeallocateBytes((void*)_Ptr, _Count * 24UL);
        }
        /// <summary>
        /// Returns its argument unchanged. GetPairAllocator reaches the same pointer by casting
        /// through GetFirstOfPair.
        /// </summary>
        internal static unsafe std.il* GetFlatMapAllocator(std.il* allocator) {
            return allocator;
        }
        [SpecialName]
        internal static unsafe boost.exception_detail.fj* AssignCloneBase(boost.exception_detail.fj* target, boost.exception_detail.fj* x) {
            *(long*)target = *(long*)x;
            // Only the first 8 bytes of x have been copied into target when AddRefRefCountPtr runs. The rest of
            // target keeps its previous contents.
            AddRefRefCountPtr(target);
            return target;
        }
        /// <summary>
        /// Returns the string pointer unchanged.
        /// </summary>
        internal static unsafe std.ig* GetStringReference(std.ig* text) {
            return text;
        }
        /// <summary>
        /// GetPairAllocator only reinterprets the pair pointer, and GetAllocatorMaxSize ignores its
        /// argument. The result is therefore 768614336404564650 for any pair.
        /// </summary>
        internal static unsafe ulong GetMaxPairCount(std.fg* pair) {
            ulong result = GetAllocatorMaxSize(GetPairAllocator((std.hz*)pair));
            return result;
        }
        internal static unsafe std.hv._Bxty* GetBuffer(std.hv._Bxty* buffer) {
            return buffer;
        }
        /// <summary>
        /// Returns a fixed limit, the largest count of 24-byte elements whose byte size fits in a
        /// ulong. It is the same constant that SaturatingAllocationSize uses as its clamp
        /// threshold.
        /// </summary>
        internal static unsafe ulong GetAllocatorMaxSize(std.il* allocator)
        {
            ulong result = 768614336404564650UL;
            return result;
        }
        /// <summary>
        /// GetFirstOfPair is a pointer cast, so the allocator address is the address of the pair
        /// itself.
        /// </summary>
        internal static unsafe std.il* GetPairAllocator(std.hz* pair) {
            std.il* result = GetFirstOfPair((std.ik*)pair);
            return result;
        }
        internal static unsafe std.il* GetFirstOfPair(std.ik* pair) => (std.il*)pair;
        /// <summary>
        /// Returns its argument unchanged. The same pattern repeats in the forward and move helpers
        /// that follow.
        /// </summary>
        internal static unsafe ulong* ForwardULong(ulong* _Arg) {
            ulong* result = _Arg;
            return result;
        }
        internal static unsafe E_PDU_ERR_EVT* ForwardErrorEvent(E_PDU_ERR_EVT* _Arg) {
            E_PDU_ERR_EVT* result = _Arg;
            return result;
        }
        internal static unsafe E_PDU_ERR_EVT* MoveErrorEvent(E_PDU_ERR_EVT* _Arg) {
            E_PDU_ERR_EVT* result = _Arg;
            return result;
        }
        internal static unsafe std.fe* ForwardStringValue(std.fe* _Arg) {
            std.fe* result = _Arg;
            return result;
        }
        internal static unsafe std.ig* ForwardString(std.ig* _Arg) {
            std.ig* result = _Arg;
            return result;
        }
        /// <summary>
        /// ForwardString's result is discarded, and _Val1 is not stored anywhere. Only
        /// ConstructStringVal initialises the pair, and the tag argument is never read.
        /// </summary>
        internal static unsafe std.hq* ConstructStringPair(std.hq* pair, std._One_then_variadic_args_t tag, std.ig* _Val1) {
            ForwardString(_Val1);
            ConstructStringVal((std.hv*)pair);
            return pair;
        }
        internal static unsafe void DestroyFlatMapPointer(std.il* allocator, std.hx** _Ptr) {
        }
        internal static unsafe void CompareStringKeys(std.ig* _Left, std.ig* _Right, std.co comparer) {
            ForwardAllocator(_Right);
        }
        /// <summary>
        /// Returns the argument-list pointer unchanged.
        /// </summary>
        internal static unsafe sbyte** ForwardArgumentList(sbyte** _Arg) {
            sbyte** result = _Arg;
            return result;
        }
        internal static unsafe void DestroyMappedValue(std.iu* allocator, std.ij** _Ptr) {
        }
        internal static unsafe std.ij** MoveMappedValue(std.ij** _Arg) {
            std.ij** result = _Arg;
            return result;
        }
        internal static unsafe std.hx** MoveFlatMapPointer(std.hx** _Arg) {
            std.hx** result = _Arg;
            return result;
        }
        /// <summary>
        /// Bounds-checked copy that returns 0 on success or the error code it also writes to errno.
        /// Example: a destination of 8 bytes and a source of 16 bytes zeroes all 8 destination
        /// bytes, sets errno to 34 and returns 34. A source size of 0 returns 0 without looking at
        /// either pointer.
        /// </summary>
        internal unsafe static int SafeMemoryCopy(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
        {
            int result;
            // An empty copy succeeds even when both pointers are null, because no other check is
            // reached.
            if (_SourceSize == 0L)
            {
                result = 0;
            }
            else
            {
                int destinationValid;
                int sourceCheck;
                int sizeCheck;
                int destinationCheck;
                if (_Destination != null)
                {
                    destinationValid = 1;
                }
                else
                {
                    destinationValid = 0;
                }
                destinationCheck = destinationValid;
                // A null destination is rejected before anything is written, with code 22 both
                // returned and stored in errno.
                if (destinationCheck == 0)
                {
                    *_errno() = 22;
                    _invalid_parameter_noinfo();
                    result = 22;
                }
                else if (_Source == null || _DestinationSize < _SourceSize)
                {
                    // The destination is zero-filled across its full declared size before the
                    // reason for the failure is known. A caller therefore sees a cleared buffer
                    // instead of stale data after either a null-source failure or a
                    // too-small-destination failure.
                    memset(_Destination, 0, _DestinationSize);
                    int sourceValid;
                    if (_Source != null)
                    {
                        sourceValid = 1;
                    }
                    else
                    {
                        sourceValid = 0;
                    }
                    sourceCheck = sourceValid;
                    // A null source returns 22, after the zero-fill above has already happened.
                    if (sourceCheck == 0)
                    {
                        *_errno() = 22;
                        _invalid_parameter_noinfo();
                        result = 22;
                    }
                    else
                    {
                        int sizeValid;
                        if (_DestinationSize >= _SourceSize)
                        {
                            sizeValid = 1;
                        }
                        else
                        {
                            sizeValid = 0;
                        }
                        sizeCheck = sizeValid;
                        // A destination smaller than the source returns 34 and copies nothing,
                        // leaving only the zeroed buffer.
                        if (sizeCheck == 0)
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
                    // This is reached only when both pointers are non-null and the destination is
                    // at least _SourceSize bytes. Exactly _SourceSize bytes are copied.
                    memcpy(_Destination, _Source, _SourceSize);
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Passes every argument unchanged to the Win32 FormatMessageW. It returns the number of
        /// characters written, or 0 on failure as Win32 defines it, with lpBuffer holding UTF-16
        /// text.
        /// </summary>
        internal unsafe static uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
        {
            return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
        }

        /// <summary>
        /// memcmp compares the bytes as unsigned values. The result is negative, zero or positive
        /// by the first differing byte, and a _Count of 0 returns 0.
        /// </summary>
        internal unsafe static int CompareChars(sbyte* _First1, sbyte* _First2, ulong _Count)
        {
            return memcmp((void*)_First1, (void*)_First2, _Count);
        }

        /// <summary>
        /// Searches only the first _Count bytes. memchr converts *_Ch to an unsigned byte, so a
        /// negative sbyte such as -1 matches the byte 0xFF. Returns null when there is no match.
        /// </summary>
        internal unsafe static sbyte* FindChar(sbyte* _First, ulong _Count, sbyte* _Ch)
        {
            return (sbyte*)memchr((void*)_First, *_Ch, _Count);
        }

        /// <summary>
        /// Returns null for any iterator and does not read _It.
        /// </summary>
        internal unsafe static std._Container_base0* GetContainer(std._Iterator_base0* _It)
        {
            std._Container_base0* result = null;
            return result;
        }

        internal unsafe static std.eh* PassRefcntPointer(std.eh* pointer)
        {
            return pointer;
        }

        /// <summary>
        /// The map is reinterpreted as a std.xi and emptied through ClearStringMap, so both types
        /// must share the same layout at this address.
        /// </summary>
        internal unsafe static void DestroyModuleHashMap(std.vy* map)
        {
            ClearStringMap((std.xi*)map);
        }

        /// <summary>
        /// Stores the factor in the static g_timeoutFactor, which GetTimeoutFactor reads back. One
        /// value is shared by all callers.
        /// </summary>
        internal static void SetTimeoutFactor(uint timeoutfactor)
        {
            g_timeoutFactor = timeoutfactor;
        }

        /// <summary>
        /// Returns the value last stored by SetTimeoutFactor, or the field's initial value if it
        /// has not been called.
        /// </summary>
        internal static uint GetTimeoutFactor()
        {
            uint result = g_timeoutFactor;
            return result;
        }

        /// <summary>
        /// The wrapper is reinterpreted as a native _RTL_CRITICAL_SECTION and handed to
        /// DeleteCriticalSection. After this call the section must not be entered again.
        /// </summary>
        internal unsafe static void DestroyCriticalSection(PduApiFunctionsWrapper.CriticalSection* section)
        {
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        }

        /// <summary>
        /// A pointer cast only. The wrapper's storage is used directly as the native critical
        /// section.
        /// </summary>
        internal unsafe static _RTL_CRITICAL_SECTION* GetNativeCriticalSection(PduApiFunctionsWrapper.CriticalSection* _Cs)
        {
            _RTL_CRITICAL_SECTION* result = (_RTL_CRITICAL_SECTION*)_Cs;
            return result;
        }

        /// <summary>
        /// Each of the stdext destroy wrappers below reinterprets the hash container as its
        /// underlying std type and delegates to that type's destroy routine, so the two layouts
        /// must match.
        /// </summary>
        internal unsafe static void DestroyModuleMap(stdext.vz* map)
        {
            DestroyModuleMapHash((std.wa*)map);
        }

        internal unsafe static void DestroyModuleMapBase(stdext.wb* map)
        {
            DestroyModuleMapBaseHash((std.wc*)map);
        }

        internal unsafe static CModuleDescription* GetModuleDescription()
        {
            // Returns the pointer held in the static field g_moduleDescription, so all callers share one object.
            CModuleDescription* result = g_moduleDescription;
            return result;
        }

        /// <summary>
        /// Forwards to CallPduGetEventItem with a fixed fourth argument of false. The E_PDU_ERROR
        /// from that call is returned as is.
        /// </summary>
        internal unsafe static E_PDU_ERROR GetEventItem(uint hMod, int hCLL, PDU_EVENT_ITEM** pEventItem)
        {
            return CallPduGetEventItem(hMod, hCLL, pEventItem, false);
        }

        /// <summary>
        /// Forwards to CallPduGetObjectId with a fixed false fourth argument. The object id is
        /// written through pPduObjectId by that call.
        /// </summary>
        internal unsafe static E_PDU_ERROR GetObjectId(E_PDU_OBJT pduObjectType, sbyte* pShortname, uint* pPduObjectId)
        {
            return CallPduGetObjectId(pduObjectType, pShortname, pPduObjectId, false);
        }

        internal unsafe static void DestroyListA(stdext.wd* this_ptr)
        {
            DestroyListAHash((std.we*)this_ptr);
        }

        internal unsafe static void DestroySharedPointerA(stdext.wf* this_ptr)
        {
            DestroySharedPointerAHash((std.wg*)this_ptr);
        }

        internal unsafe static void DestroySharedPointerB(stdext.wh* this_ptr)
        {
            DestroySharedPointerBHash((std.wi*)this_ptr);
        }

        internal unsafe static void DestroyFlatMap(stdext.wj* this_ptr)
        {
            DestroyFlatMapHash((std.wk*)this_ptr);
        }

        internal unsafe static void DestroyListB(stdext.wl* this_ptr)
        {
            DestroyListBHash((std.wm*)this_ptr);
        }

        internal unsafe static void DestroySharedPointerC(stdext.wn* this_ptr)
        {
            DestroySharedPointerCHash((std.wo*)this_ptr);
        }

        /// <summary>
        /// The vector destroy wrappers below each delegate to the matching Tidy routine, which
        /// frees the storage and zeroes the pointers.
        /// </summary>
        internal unsafe static void DestroyIntPtrVector(std.wp* this_ptr)
        {
            TidyIntPtrVector(this_ptr);
        }

        internal unsafe static void DestroyJobVector(std.wr* this_ptr)
        {
            TidyJobVector(this_ptr);
        }

        internal unsafe static void DestroyStatisticVector(std.wt* this_ptr)
        {
            TidyStatisticVector(this_ptr);
        }

        internal unsafe static void DestroyServiceAssignmentVector(std.wv* this_ptr)
        {
            TidyServiceAssignmentVector(this_ptr);
        }

        internal unsafe static void DestroyNotificationEventVector(std.wx* this_ptr)
        {
            TidyNotificationEventVector(this_ptr);
        }

        internal unsafe static void DestroyNotificationTypeVector(std.wz* this_ptr)
        {
            TidyNotificationTypeVector(this_ptr);
        }

        internal unsafe static void DestroyApcObjectVector(std.xb* this_ptr)
        {
            TidyApcObjectVector(this_ptr);
        }

        internal unsafe static void DestroyServiceAssignmentHandleVector(std.xd* this_ptr)
        {
            TidyServiceAssignmentHandleVector(this_ptr);
        }

        /// <summary>
        /// Negation of SharedPointersEqual, so two shared pointers differ exactly when their stored
        /// addresses differ.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool SharedPointersDiffer(std.ub* left, std.ub* _Right)
        {
            return !SharedPointersEqual(left, _Right);
        }

        /// <summary>
        /// Compares only the first 8 bytes of each shared pointer, which is the stored address. Two
        /// pointers to the same object are equal whatever else they hold.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool SharedPointersEqual(std.ub* left, std.ub* _Right) => *(long*)left == *(long*)_Right;

        /// <summary>
        /// Reads the first 8 bytes as an address and adds 16. For example, a stored address of 4096
        /// yields 4112, the location of the payload inside the pointed-to block.
        /// </summary>
        internal unsafe static std.xe* GetSharedPointerPayload(std.ub* pointer) => (std.xe*)(*(long*)pointer + 16L);

        /// <summary>
        /// LowerBoundModuleId fills the caller's iterator, and that iterator is returned. No
        /// equality check against _Keyval happens here, so callers must test the key themselves if
        /// they need an exact match.
        /// </summary>
        internal unsafe static std.ua* FindModuleByKey(std.wa* map, std.ua* iterator, int* _Keyval) {
            LowerBoundModuleId(map, iterator, _Keyval);
            std.ua* result = iterator;
            return result;
        }

        /// <summary>
        /// Negation of StringMapIteratorsEqual, which compares the first 8 bytes of each iterator.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool StringMapIteratorsDiffer(std.us* left, std.us* _Right)
        {
            return !StringMapIteratorsEqual(left, _Right);
        }

        /// <summary>
        /// Dereferences the iterator through GetStringMapIterator, then passes the result through
        /// ToConstIterator.
        /// </summary>
        internal unsafe static std.xh* GetStringMapConstIterator(std.xg* iterator) {
            std.xh* result = ToConstIterator(GetStringMapIterator(iterator));
            return result;
        }

        /// <summary>
        /// Builds the end iterator from the head of the tree. The node pointer is read from the
        /// first 8 bytes of the head, and the tree value address is supplied as the owning
        /// container.
        /// </summary>
        internal unsafe static std.xg* GetStringMapEnd(std.xi* map, std.xg* iterator) {
            std.zf* head = GetStringMapHead((std.zg*)map);
            ConstructStringMapIterator(iterator, *(std.ze**)head, AddressOfStringMapTreeVal(head));
            std.xg* result = iterator;
            return result;
        }

        /// <summary>
        /// Relies on GetStringSize, so the string must already be constructed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IsStringEmpty(std.dy* text)
        {
            // A string counts as empty exactly when GetStringSize reports zero.
            return GetStringSize(text) == 0UL;
        }

        /// <summary>
        /// The begin iterator is built from the string's data pointer, with the string value itself
        /// recorded as the owning container.
        /// </summary>
        internal unsafe static std.tw* GetStringBegin(std.dy* text, std.tw* iterator) {
            std.hv* data = UnfancyPointer(GetStringVal((std.hm*)text));
            ConstructStringIterator(iterator, UnfancyChars(GetStringPointer(data)), (std._Container_base0*)data);
            std.tw* result = iterator;
            return result;
        }

        /// <summary>
        /// The replacement length is found by scanning _Ptr for its terminating zero, so _Ptr must
        /// be null-terminated. The length is converted and passed to the five-argument
        /// ReplaceString overload.
        /// </summary>
        internal unsafe static std.dy* ReplaceString(std.dy* text, ulong _Off, ulong _N0, sbyte* _Ptr) {
            std.dy* result = ReplaceString(text, _Off, _N0, _Ptr, ConvertSize(CharTraitsLength(_Ptr)));
            return result;
        }

        /// <summary>
        /// Delegates entirely to ConstructStringFromChars and returns the string pointer it yields.
        /// </summary>
        internal unsafe static std.dy* AssignString(std.dy* text, sbyte* _Ptr) {
            std.dy* result = ConstructStringFromChars(text, _Ptr);
            return result;
        }

        /// <summary>
        /// Each Clear routine below reinterprets the map as its node-list type and erases every
        /// node through the matching Erase helper.
        /// </summary>
        internal unsafe static void ClearIntPtrMap(std.xj* map)
        {
            EraseIntPtrMapNodes((std.xz*)map);
        }

        internal unsafe static void ClearModuleDescriptionMap(std.xk* map)
        {
            EraseModuleDescriptionNodes((std.yd*)map);
        }

        internal unsafe static void ClearModuleMap(std.xl* map)
        {
            EraseModuleNodes((std.yh*)map);
        }

        internal unsafe static void ClearChannelMap(std.xm* map)
        {
            EraseChannelNodes((std.yl*)map);
        }

        internal unsafe static void ClearMessageEventMap(std.xn* map)
        {
            EraseMessageEventNodes((std.yp*)map);
        }

        internal unsafe static void ClearPinChannelMap(std.xo* map)
        {
            ErasePinChannelNodes((std.yt*)map);
        }

        internal unsafe static void ClearResourceStatusMap(std.xp* map)
        {
            EraseResourceStatusNodes((std.yx*)map);
        }

        internal unsafe static void ClearModuleIdMap(std.xq* map)
        {
            EraseModuleIdNodes((std.za*)map);
        }

        /// <summary>
        /// Converts through PointerToStringMapValue. GetStringMapConstIterator uses this to produce
        /// its result.
        /// </summary>
        internal unsafe static std.xh* ToConstIterator(std.xh* _Val)
        {
            std.xh* result = PointerToStringMapValue(_Val);
            return result;
        }

        /// <summary>
        /// Frees the vector's storage and resets it to the empty state. Once the first pointer is
        /// zero, a second call skips the guarded block and does nothing.
        /// </summary>
        internal unsafe static void TidyIntPtrVector(std.wp* vector) {
            // Outstanding iterators are orphaned before the elements are destroyed, so none of
            // them is left pointing into freed memory.
            OrphanIntPtrVector((std.zq*)vector);
            // A zero first pointer means no storage was ever allocated, so there is nothing to
            // destroy or free.
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange(vector, *GetIntPtrVectorFirst((std.zq*)vector), *(std.uv**)GetIntPtrVectorLast((std.zq*)vector));
                // The capacity is computed from the end and first pointers. It must therefore be
                // read before the three pointers are zeroed, or the deallocation would be given a
                // count of 0.
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), *GetIntPtrVectorFirst((std.zq*)vector), GetIntPtrVectorCapacity(vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetIntPtrVectorLast((std.zq*)vector) = 0;
                *(long*)GetIntPtrVectorEnd((std.zq*)vector) = 0;
            }
        }

        /// <summary>
        /// Equal exactly when the first 8 bytes, the node pointers, match.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IntPtrMapIteratorsEqual(std.vk* left, std.vk* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        /// <summary>
        /// Reads the iterator's value through DereferenceIntPtrMapIterator, then converts it with
        /// PointerToIntPtrMapValue.
        /// </summary>
        internal unsafe static std.xy* GetIntPtrMapValue(std.vd* iterator)
        {
            std.xy* result = GetSharedResourceStatusPointer(DereferenceIntPtrMapIterator(iterator));
            return result;
        }

        /// <summary>
        /// Frees the node chain that starts at the list's stored node pointer.
        /// </summary>
        internal unsafe static void EraseIntPtrMapNodes(std.xz* map)
        {
            FreeIntPtrNode(map, *GetIntPtrNodePointer(map));
        }

        internal unsafe static void DestroyIntPtrMapValue(std.wq* value)
        {
            ClearIntPtrList(value);
        }

        /// <summary>
        /// Reads the element count from the list's size slot as a 64-bit integer and returns it as
        /// ulong.
        /// </summary>
        internal unsafe static ulong GetIntPtrMapSize(std.wq* map) {
            ulong result = (ulong)(*(long*)GetIntPtrListSizeSlot((std.xz*)map));
            return result;
        }

        /// <summary>
        /// Follows the same orphan, destroy, deallocate and zero sequence as TidyIntPtrVector. The
        /// storage is freed with the IntPtr allocator and capacity helpers, so job elements are
        /// assumed to be 8 bytes each.
        /// </summary>
        internal unsafe static void TidyJobVector(std.wr* vector) {
            OrphanJobVector((std.zu*)vector);
            if (*(long*)GetJobVectorFirst((std.zu*)vector) != 0L)
            {
                DestroyJobRange(vector, *GetJobVectorFirst((std.zu*)vector), *(std.uw**)GetJobVectorLast((std.zu*)vector));
                DeallocateIntPtrArray((std.zr*)GetJobVectorAllocator((std.zu*)vector), (std.uv*)(*(long*)GetJobVectorFirst((std.zu*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetJobVectorFirst((std.zu*)vector) = 0;
                *(long*)GetJobVectorLast((std.zu*)vector) = 0;
                *(long*)GetJobVectorEnd((std.zu*)vector) = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ModuleDescriptionIteratorsEqual(std.vl* left, std.vl* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        /// <summary>
        /// Fetches the value through the generic GetIteratorValue, then converts it with
        /// PointerToModuleDescriptionMapValue. The other Get*Value methods follow this same
        /// pattern.
        /// </summary>
        internal unsafe static std.yc* GetModuleDescriptionValue(std.ve* iterator)
        {
            std.yc* result = GetSharedModuleDescription((std.yc*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        /// <summary>
        /// Frees the list starting at the node pointer read from the head. The other Erase*Nodes
        /// routines share this code and this list layout.
        /// </summary>
        internal unsafe static void EraseModuleDescriptionNodes(std.yd* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyModuleDescriptionValue(std.ws* value)
        {
            ClearModuleDescriptionList(value);
        }

        /// <summary>
        /// Reads the 64-bit count from the list's size slot. The other Get*MapSize methods do the
        /// same for their types.
        /// </summary>
        internal unsafe static ulong GetModuleDescriptionMapSize(std.ws* map) {
            ulong result = (ulong)(*(long*)GetModuleDescriptionListSizeSlot((std.yd*)map));
            return result;
        }

        /// <summary>
        /// First pointer, allocator and capacity come from the IntPtr vector helpers, while the
        /// last and end slots come from the statistic accessors. The two vector types must
        /// therefore share the same pointer layout.
        /// </summary>
        internal unsafe static void TidyStatisticVector(std.wt* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetStatisticVectorLast((std.zy*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetStatisticVectorLast((std.zy*)vector) = 0;
                *(long*)GetStatisticVectorEnd((std.zy*)vector) = 0;
            }
        }

        /// <summary>
        /// Like the other *IteratorsEqual methods, this compares only the first 8 bytes of each
        /// iterator.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ModuleIteratorsEqual(std.vm* left, std.vm* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        internal unsafe static std.yg* GetModuleValue(std.vf* iterator)
        {
            std.yg* result = GetSharedModule((std.yg*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        internal unsafe static void EraseModuleNodes(std.yh* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyModuleValue(std.wu* value)
        {
            ClearModuleList(value);
        }

        internal unsafe static ulong GetModuleMapSize(std.wu* map) {
            ulong result = (ulong)(*(long*)GetModuleListSizeSlot((std.yh*)map));
            return result;
        }

        /// <summary>
        /// Same teardown as TidyStatisticVector, using the service-assignment accessors for the
        /// last and end slots.
        /// </summary>
        internal unsafe static void TidyServiceAssignmentVector(std.wv* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetServiceAssignmentVectorLast((std.aac*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetServiceAssignmentVectorLast((std.aac*)vector) = 0;
                *(long*)GetServiceAssignmentVectorEnd((std.aac*)vector) = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ChannelIteratorsEqual(std.vn* left, std.vn* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        internal unsafe static std.yk* GetChannelValue(std.vg* iterator)
        {
            std.yk* result = GetSharedChannel((std.yk*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        internal unsafe static void EraseChannelNodes(std.yl* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyChannelValue(std.ww* value)
        {
            ClearChannelList(value);
        }

        internal unsafe static ulong GetChannelMapSize(std.ww* map) {
            ulong result = (ulong)(*(long*)GetChannelListSizeSlot((std.yl*)map));
            return result;
        }

        /// <summary>
        /// Same teardown, with the notification-event last and end accessors. The capacity is still
        /// read through the IntPtr end accessor.
        /// </summary>
        internal unsafe static void TidyNotificationEventVector(std.wx* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetNotificationEventVectorLast((std.aag*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetNotificationEventVectorLast((std.aag*)vector) = 0;
                *(long*)GetNotificationEventVectorEnd((std.aag*)vector) = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool MessageEventIteratorsEqual(std.vo* left, std.vo* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        internal unsafe static std.yo* GetMessageEventValue(std.vh* iterator)
        {
            std.yo* result = GetSharedMessageEvent((std.yo*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        internal unsafe static void EraseMessageEventNodes(std.yp* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyMessageEventValue(std.wy* value)
        {
            ClearMessageEventList(value);
        }

        internal unsafe static ulong GetMessageEventMapSize(std.wy* map) {
            ulong result = (ulong)(*(long*)GetMessageEventListSizeSlot((std.yp*)map));
            return result;
        }

        /// <summary>
        /// Same teardown, with the notification-type last and end accessors.
        /// </summary>
        internal unsafe static void TidyNotificationTypeVector(std.wz* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetNotificationTypeVectorLast((std.aak*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetNotificationTypeVectorLast((std.aak*)vector) = 0;
                *(long*)GetNotificationTypeVectorEnd((std.aak*)vector) = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool PinChannelIteratorsEqual(std.vp* left, std.vp* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        internal unsafe static std.ys* GetPinChannelValue(std.vi* iterator)
        {
            std.ys* result = GetSharedPinChannel((std.ys*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        internal unsafe static void ErasePinChannelNodes(std.yt* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyPinChannelValue(std.xa* value)
        {
            ClearPinChannelList(value);
        }

        internal unsafe static ulong GetPinChannelMapSize(std.xa* map) {
            ulong result = (ulong)(*(long*)GetPinChannelListSizeSlot((std.yt*)map));
            return result;
        }

        /// <summary>
        /// Same teardown, with the APC-object last and end accessors.
        /// </summary>
        internal unsafe static void TidyApcObjectVector(std.xb* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetApcObjectVectorLast((std.aao*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetApcObjectVectorLast((std.aao*)vector) = 0;
                *(long*)GetApcObjectVectorEnd((std.aao*)vector) = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ResourceStatusIteratorsEqual(std.vq* left, std.vq* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        internal unsafe static std.yw* GetResourceStatusValue(std.vj* iterator)
        {
            std.yw* result = GetSharedResourceStatus((std.yw*)GetIteratorValue((std.fd*)iterator));
            return result;
        }

        internal unsafe static void EraseResourceStatusNodes(std.yx* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyResourceStatusValue(std.xc* value)
        {
            ClearResourceStatusList(value);
        }

        internal unsafe static ulong GetResourceStatusMapSize(std.xc* map) {
            ulong result = (ulong)(*(long*)GetResourceStatusListSizeSlot((std.yx*)map));
            return result;
        }

        /// <summary>
        /// Same teardown, with the service-assignment-handle last and end accessors.
        /// </summary>
        internal unsafe static void TidyServiceAssignmentHandleVector(std.xd* vector) {
            OrphanIntPtrVector((std.zq*)vector);
            if (*(long*)GetIntPtrVectorFirst((std.zq*)vector) != 0L)
            {
                DestroyIntPtrRange((std.wp*)vector, (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), (std.uv*)(*(long*)GetServiceAssignmentHandleVectorLast((std.aas*)vector)));
                DeallocateIntPtrArray(GetIntPtrVectorAllocator((std.zq*)vector), (std.uv*)(*(long*)GetIntPtrVectorFirst((std.zq*)vector)), GetIntPtrVectorCapacity((std.wp*)vector));
                *(long*)GetIntPtrVectorFirst((std.zq*)vector) = 0;
                *(long*)GetServiceAssignmentHandleVectorLast((std.aas*)vector) = 0;
                *(long*)GetServiceAssignmentHandleVectorEnd((std.aas*)vector) = 0;
            }
        }

        /// <summary>
        /// Treats the iterator like a shared pointer: its first 8 bytes are read as a node address,
        /// and the value is taken 16 bytes past it before conversion by PointerToModuleIdMapValue.
        /// </summary>
        internal unsafe static std.xe* GetModuleIdValue(std.ua* iterator)
        {
            std.xe* result = GetSharedString(GetSharedPointerPayload((std.ub*)iterator));
            return result;
        }

        internal unsafe static void EraseModuleIdNodes(std.za* map)
        {
            FreeListNodesHz((std.hz*)map, (std.hx*)(*(long*)GetListHeadHz((std.hz*)map)));
        }

        internal unsafe static void DestroyModuleIdValue(std.xf* value)
        {
            ClearModuleIdList(value);
        }

        internal unsafe static ulong GetModuleIdMapSize(std.xf* map) {
            ulong result = (ulong)(*(long*)GetModuleIdListSizeSlot((std.za*)map));
            return result;
        }

        /// <summary>
        /// Builds the begin iterator from the node pointer stored at the list head. The list's data
        /// address is recorded as the owning container.
        /// </summary>
        internal unsafe static std.ua* GetModuleIdBegin(std.xf* map, std.ua* iterator) {
            ConstructModuleIdListIterator(iterator, *(long*)GetListHeadHz((std.hz*)map), AddressOfModuleIdListVal(GetListDataHz((std.hz*)map)));
            std.ua* result = iterator;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool StringMapIteratorsEqual(std.us* left, std.us* _Right)
        {
            return *(long*)left == *(long*)_Right;
        }

        /// <summary>
        /// Dereferences the iterator and returns the value pointer it yields.
        /// </summary>
        internal unsafe static std.xh* GetStringMapIterator(std.xg* iterator)
        {
            std.xh* result = DereferenceStringMapIterator((std.us*)iterator);
            return result;
        }

        /// <summary>
        /// Delegates to the const-iterator constructor and returns the same iterator pointer so the
        /// call can be chained.
        /// </summary>
        internal unsafe static std.xg* ConstructStringMapIterator(std.xg* iterator, std.ze* _Pnode, std.zf* _Plist) {
            ConstructStringMapConstIterator((std.us*)iterator, _Pnode, _Plist);
            return iterator;
        }

        /// <summary>
        /// The head comes from the second member of the comparer-and-tree pair. The comparer is the
        /// first member, as GetStringMapComparer shows.
        /// </summary>
        internal unsafe static std.zf* GetStringMapHead(std.zg* pair)
        {
            std.zf* result = GetStringMapTreeVal(GetSecondOfStringMapPair((std.aax*)pair));
            return result;
        }

        internal unsafe static std.zh* GetStringMapComparer(std.zg* pair)
        {
            std.zh* result = GetFirstOfStringMapPair((std.aax*)pair);
            return result;
        }

        /// <summary>
        /// Frees the head node. Its address is read from the first 8 bytes at the tree's head slot.
        /// </summary>
        internal unsafe static void DestroyStringMapTree(std.zg* tree)
        {
            FreeStringMapHeadNode(tree, *(long*)GetStringMapHead(tree));
        }

        /// <summary>
        /// The iterator pairs the node found for _Keyval with the tree value as its owner. Whether
        /// a missing key yields the end node depends on FindStringMapNode.
        /// </summary>
        internal unsafe static std.xg* FindInStringMap(std.xi* map, std.xg* iterator, std.dy* _Keyval) {
            ConstructStringMapIterator(iterator, FindStringMapNode(map, _Keyval), AddressOfStringMapTreeVal(GetStringMapHead((std.zg*)map)));
            std.xg* result = iterator;
            return result;
        }

        /// <summary>
        /// Initialises the tree with _Parg and returns the map pointer for chaining.
        /// </summary>
        internal unsafe static std.xi* ConstructStringMap(std.xi* map, std.zh* _Parg) {
            ConstructStringMapTree((std.zg*)map, _Parg);
            return map;
        }

        /// <summary>
        /// Each Pass* method returns the map unchanged. The hash-map versions also ignore their
        /// predicate argument.
        /// </summary>
        internal unsafe static std.yb* PassIntPtrMap(std.yb* map)
        {
            return map;
        }

        internal unsafe static stdext.ya* PassIntPtrHashMap(stdext.ya* map, std.uc _Pred)
        {
            return map;
        }

        internal unsafe static std.yf* PassModuleDescriptionMap(std.yf* map)
        {
            return map;
        }

        internal unsafe static stdext.ye* PassModuleDescriptionHashMap(stdext.ye* map, std.ud _Pred)
        {
            return map;
        }

        internal unsafe static std.yj* PassModuleMap(std.yj* map)
        {
            return map;
        }

        internal unsafe static stdext.yi* PassModuleHashMap(stdext.yi* map, std.ue _Pred)
        {
            return map;
        }

        internal unsafe static std.yn* PassResourceStatusMap(std.yn* map)
        {
            return map;
        }

        internal unsafe static stdext.ym* PassResourceStatusHashMap(stdext.ym* map, std.uf _Pred)
        {
            return map;
        }

        internal unsafe static std.yr* PassPinChannelMap(std.yr* map)
        {
            return map;
        }

        internal unsafe static stdext.yq* PassPinChannelHashMap(stdext.yq* map, std.ug _Pred)
        {
            return map;
        }

        internal unsafe static std.yv* PassMessageEventMap(std.yv* map)
        {
            return map;
        }

        internal unsafe static stdext.yu* PassMessageEventHashMap(stdext.yu* map, std.uh _Pred)
        {
            return map;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool LessStringKey(std.zh* comparer, std.dy* _Left, std.dy* _Right)
        {
            // The comparer argument is not used, and the ordering comes from StringLess alone.
            bool result = StringLess(_Left, _Right);
            return result;
        }

        internal unsafe static std.yz* PassChannelMap(std.yz* map)
        {
            return map;
        }

        internal unsafe static stdext.yy* PassChannelHashMap(stdext.yy* map, std.ui _Pred)
        {
            return map;
        }

        internal unsafe static std.zd* PassNameIndexMap(std.zd* map)
        {
            return map;
        }

        internal unsafe static stdext.zc* PassNameIndexHashMap(stdext.zc* map, std.uj _Pred)
        {
            return map;
        }

        /// <summary>
        /// Delegates to ConstructStringConstIterator and returns the same iterator pointer so it
        /// can be chained.
        /// </summary>
        internal unsafe static std.tw* ConstructStringIterator(std.tw* iterator, sbyte* _Parg, std._Container_base0* _Pstring) {
            ConstructStringConstIterator((std.aaz*)iterator, _Parg, _Pstring);
            return iterator;
        }

        /// <summary>
        /// Copies or moves allocator state from _Al into the pair's character allocator through
        /// PropagateAllocatorOnMove.
        /// </summary>
        internal unsafe static void ConstructStringStorage(std.hm* pair, std.ig* _Al) {
            PropagateAllocatorOnMove(GetCharAllocator(pair), _Al);
        }

        /// <summary>
        /// The const allocator lookup result is discarded. The method returns the caller-supplied
        /// allocator pointer unchanged.
        /// </summary>
        internal unsafe static std.ig* GetStringAllocator(std.dy* text, std.ig* allocator) {
            GetCharAllocatorConst((std.hm*)text);
            std.ig* result = allocator;
            return result;
        }

        /// <summary>
        /// Each GetShared* method converts its argument with the matching PointerTo*MapValue helper
        /// and returns that result.
        /// </summary>
        internal unsafe static std.xe* GetSharedString(std.xe* _Val)
        {
            std.xe* result = PointerToModuleIdMapValue(_Val);
            return result;
        }

        internal unsafe static std.yw* GetSharedResourceStatus(std.yw* _Val)
        {
            std.yw* result = PointerToResourceStatusMapValue(_Val);
            return result;
        }

        internal unsafe static std.ys* GetSharedPinChannel(std.ys* _Val)
        {
            std.ys* result = PointerToPinChannelMapValue(_Val);
            return result;
        }

        internal unsafe static std.yo* GetSharedMessageEvent(std.yo* _Val)
        {
            std.yo* result = PointerToMessageEventMapValue(_Val);
            return result;
        }

        internal unsafe static std.yk* GetSharedChannel(std.yk* _Val)
        {
            std.yk* result = PointerToChannelMapValue(_Val);
            return result;
        }

        internal unsafe static std.yg* GetSharedModule(std.yg* _Val)
        {
            std.yg* result = PointerToModuleMapValue(_Val);
            return result;
        }

        internal unsafe static std.yc* GetSharedModuleDescription(std.yc* _Val)
        {
            std.yc* result = PointerToModuleDescriptionMapValue(_Val);
            return result;
        }

        internal unsafe static std.xy* GetSharedResourceStatusPointer(std.xy* _Val)
        {
            std.xy* result = PointerToIntPtrMapValue(_Val);
            return result;
        }

        /// <summary>
        /// The vector value's address is reinterpreted as the slot holding the first-element
        /// pointer, so the first pointer is the value's leading field.
        /// </summary>
        internal unsafe static std.uv** GetIntPtrVectorFirst(std.zq* vector) => (std.uv**)GetIntPtrVectorVal(vector);

        /// <summary>
        /// The allocator is the first member of the compressed pair at the vector's address.
        /// </summary>
        internal unsafe static std.zr* GetIntPtrVectorAllocator(std.zq* vector)
        {
            std.zr* result = GetFirstOfIntPtrVectorPair((std.aba*)vector);
            return result;
        }

        /// <summary>
        /// Orphans all iterators registered against the vector value. TidyIntPtrVector calls this
        /// before freeing anything.
        /// </summary>
        internal unsafe static void OrphanIntPtrVector(std.zq* vector)
        {
            OrphanAllBase0((std._Container_base0*)GetIntPtrVectorVal(vector));
        }

        /// <summary>
        /// Destroys the elements in the range from _First up to _Last using the vector's allocator.
        /// It does not free the array itself.
        /// </summary>
        internal unsafe static void DestroyIntPtrRange(std.wp* vector, std.uv* _First, std.uv* _Last)
        {
            DestroyIntPtrElements(_First, _Last, GetIntPtrVectorAllocator((std.zq*)vector));
        }

        /// <summary>
        /// The byte distance from first to end is shifted right by 3, converting bytes to 8-byte
        /// elements. Example: first 4096 and end 4160 give 64 &gt;&gt; 3 = 8 elements.
        /// </summary>
        internal unsafe static ulong GetIntPtrVectorCapacity(std.wp* vector) {
            ulong result = (ulong)(*(long*)GetIntPtrVectorEndConst((std.zq*)vector) - *(long*)GetIntPtrVectorFirst((std.zq*)vector) >> 3);
            return result;
        }

        internal unsafe static std.wp* ConstructIntPtrVector(std.wp* vector, std.zr* _Al)
        {
            ConstructIntPtrVectorVal((std.zq*)vector, _Al);
            return vector;
        }

        /// <summary>
        /// Frees _Count × 8 bytes, which matches the element count from GetIntPtrVectorCapacity.
        /// The allocator argument is not read.
        /// </summary>
        internal unsafe static void DeallocateIntPtrArray(std.zr* _Al, std.uv* _Ptr, ulong _Count) {
            DeallocateBytes((void*)_Ptr, _Count * 8UL);
        }

        /// <summary>
        /// Negation of IteratorsEqual on the generic iterator layout.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IntPtrTreeIteratorsDiffer(std.uk* left, std.uk* _Right)
        {
            return !IteratorsEqual((std.fd*)left, (std.fd*)_Right);
        }

        /// <summary>
        /// Advances the iterator in place and returns the same pointer, so the caller's iterator is
        /// modified.
        /// </summary>
        internal unsafe static std.uv* IncrementIntPtrIterator(std.uv* iterator)
        {
            IncrementUncheckedIntPtrIterator((std.uk*)iterator);
            std.uv* result = iterator;
            return result;
        }

        /// <summary>
        /// Reads the iterator's value and reinterprets it as std.xy*.
        /// </summary>
        internal unsafe static std.xy* DereferenceIntPtrIterator(std.uv* iterator)
        {
            std.xy* result = (std.xy*)GetIteratorValue((std.fd*)iterator);
            return result;
        }

        internal unsafe static std.xy* DereferenceIntPtrMapIterator(std.vd* iterator)
        {
            std.xy* result = (std.xy*)GetIteratorValue((std.fd*)iterator);
            return result;
        }

        /// <summary>
        /// The list data address is reinterpreted as the slot holding the first node pointer.
        /// </summary>
        internal unsafe static std.zs** GetIntPtrNodePointer(std.xz* handle) => (std.zs**)GetListDataHz((std.hz*)handle);

        /// <summary>
        /// Frees the head node using the list's node allocator.
        /// </summary>
        internal unsafe static void FreeIntPtrNode(std.xz* handle, std.zs* _Pnode)
        {
            FreeIntPtrHeadNode(GetNodeAllocatorHz((std.hz*)handle), _Pnode);
        }

        /// <summary>
        /// Builds an iterator from the stored node pointer, with the list value's address recorded
        /// as the owning container.
        /// </summary>
        internal unsafe static std.vd* GetIntPtrNodeIterator(std.wq* handle, std.vd* iterator) {
            ConstructIntPtrListIterator(iterator, *(long*)GetIntPtrNodePointer((std.xz*)handle), AddressOfIntPtrListVal((std.zs**)GetListDataHz((std.hz*)handle)));
            std.vd* result = iterator;
            return result;
        }

        /// <summary>
        /// Constructs the list in place with _Al and returns the same pointer for chaining.
        /// </summary>
        internal unsafe static std.wq* ConstructIntPtrNodeHandle(std.wq* handle, std.yb* _Al)
        {
            ConstructIntPtrList((std.xj*)handle, _Al);
            return handle;
        }

        /// <summary>
        /// Returns the float pointer that GetMaxBucketSize yields for _Px, reinterpreted as
        /// stdext.zt.
        /// </summary>
        internal unsafe static float* GetLoadFactor(std.wo* _Px)
        {
            float* result = GetMaxBucketSize((stdext.zt*)_Px);
            return result;
        }

        /// <summary>
        /// Uses the IntPtr first-slot accessor, so job vectors share the same leading first-pointer
        /// layout.
        /// </summary>
        internal unsafe static std.uw** GetJobVectorFirst(std.zu* vector) => (std.uw**)GetIntPtrVectorFirst((std.zq*)vector);

        internal unsafe static std.zv* GetJobVectorAllocator(std.zu* vector)
        {
            std.zv* result = (std.zv*)GetIntPtrVectorAllocator((std.zq*)vector);
            return result;
        }

        /// <summary>
        /// GetIntPtrVectorFirst returns the vector value's own address, so this orphans the same
        /// container that OrphanIntPtrVector would.
        /// </summary>
        internal unsafe static void OrphanJobVector(std.zu* vector)
        {
            OrphanAllBase0((std._Container_base0*)GetIntPtrVectorFirst((std.zq*)vector));
        }

        /// <summary>
        /// Destroys the job elements in the range from _First up to _Last with the job allocator,
        /// which is the IntPtr allocator reinterpreted. The storage itself stays allocated.
        /// </summary>
        internal unsafe static void DestroyJobRange(std.wr* vector, std.uw* _First, std.uw* _Last)
        {
            DestroyJobElements(_First, _Last, GetJobVectorAllocator((std.zu*)vector));
        }
}
