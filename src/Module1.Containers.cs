internal partial class Module1
{
	// Vectors (_Vector_val): first +0, last +8, end +16; the empty allocator is at +0.

	internal unsafe static std.uv** GetIntPtrVectorVal(std.zq* v) => (std.uv**)v;

	/// <summary>
	/// The one-past-the-last-element pointer is at +8. The Tidy methods read it as the end of the
	/// live range before they destroy elements.
	/// </summary>
	internal unsafe static std.uv** GetIntPtrVectorLast(std.zq* v) => (std.uv**)((byte*)v + 8);

	internal unsafe static std.uv** GetIntPtrVectorEnd(std.zq* v) => (std.uv**)((byte*)v + 16);

	/// <summary>
	/// Const and non-const access return the same +16 slot. GetIntPtrVectorCapacity reads it as the
	/// end of capacity.
	/// </summary>
	internal unsafe static std.uv** GetIntPtrVectorEndConst(std.zq* v) => Module1.GetIntPtrVectorEnd(v);

	/// <summary>
	/// The allocator occupies offset 0, so the pair's address and the allocator's address are the
	/// same.
	/// </summary>
	internal unsafe static std.zr* GetFirstOfIntPtrVectorPair(std.aba* p) => (std.zr*)p;

	/// <summary>
	/// The body is empty, so destroying a range runs no code. The block itself is released only
	/// through DeallocateIntPtrArray.
	/// </summary>
	internal unsafe static void DestroyIntPtrElements(std.uv* f, std.uv* l, std.zr* al)
	{
	}

	/// <summary>
	/// With all three words zero the vector is empty. The Tidy methods test a zero first pointer to
	/// skip deallocation.
	/// </summary>
	internal unsafe static std.zq* ConstructIntPtrVectorVal(std.zq* v, std.zr* al)
	{
		*(long*)v = 0L;
		*(long*)((byte*)v + 8) = 0L;
		*(long*)((byte*)v + 16) = 0L;
		return v;
	}

	internal unsafe static void DestroyJobElements(std.uw* f, std.uw* l, std.zv* al)
	{
	}

	/// <summary>
	/// Job vectors use the same +8 and +16 layout as the pointer vector. TidyJobVector reads its
	/// first pointer through GetIntPtrVectorFirst.
	/// </summary>
	internal unsafe static std.uw** GetJobVectorLast(std.zu* v) => (std.uw**)((byte*)v + 8);

	internal unsafe static std.uw** GetJobVectorEnd(std.zu* v) => (std.uw**)((byte*)v + 16);

	/// <summary>
	/// The Statistic, ServiceAssignment, NotificationEvent, NotificationType, ApcObject and
	/// ServiceAssignmentHandle accessors below all repeat the +8 and +16 slots of the shared vector
	/// layout.
	/// </summary>
	internal unsafe static void** GetStatisticVectorLast(std.zy* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetStatisticVectorEnd(std.zy* v) => (void**)((byte*)v + 16);

	internal unsafe static void** GetServiceAssignmentVectorLast(std.aac* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetServiceAssignmentVectorEnd(std.aac* v) => (void**)((byte*)v + 16);

	internal unsafe static void** GetNotificationEventVectorLast(std.aag* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetNotificationEventVectorEnd(std.aag* v) => (void**)((byte*)v + 16);

	internal unsafe static void** GetNotificationTypeVectorLast(std.aak* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetNotificationTypeVectorEnd(std.aak* v) => (void**)((byte*)v + 16);

	internal unsafe static void** GetApcObjectVectorLast(std.aao* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetApcObjectVectorEnd(std.aao* v) => (void**)((byte*)v + 16);

	internal unsafe static void** GetServiceAssignmentHandleVectorLast(std.aas* v) => (void**)((byte*)v + 8);

	internal unsafe static void** GetServiceAssignmentHandleVectorEnd(std.aas* v) => (void**)((byte*)v + 16);

	// Hash-map lists (_List_val): head +0, size +8; node next +0, prev +8, value +16.

	// ~list body (clear) of every list: frees each element node (the values are trivial) and links
	// the head to itself. DeallocateBytes ignores the node size below 4096, so one 24-B node free serves all.
	private unsafe static void ClearList(void* list)
	{
		long head = *(long*)list;
		// The walk starts at the head's next pointer. For an empty list that is the head itself,
		// so the loop body runs zero times.
		for (long node = *(long*)head; node != head; )
		{
			// The next link is read before the node is freed, because after FreeListNodesHz the
			// node's memory can no longer be read.
			long next = *(long*)node;
			Module1.FreeListNodesHz((std.hz*)list, (std.hx*)node);
			node = next;
		}
		*(long*)head = head;
		*(long*)(head + 8) = head;
		*(long*)((byte*)list + 8) = 0L;
	}

	/// <summary>
	/// The element count sits at +8. The Get*MapSize methods read this slot.
	/// </summary>
	internal unsafe static ulong* GetIntPtrListSizeSlot(std.xz* l) => (ulong*)((byte*)l + 8);

	/// <summary>
	/// The count of 1 frees exactly one node.
	/// </summary>
	internal unsafe static void FreeIntPtrHeadNode(void* al, std.zs* n) => Module1.DeallocateNodesIl((std.il*)al, (std.hx*)n, 1UL);

	internal unsafe static void ClearIntPtrList(std.wq* l) => Module1.ClearList(l);

	internal unsafe static std.xy* PointerToIntPtrMapValue(std.xy* p) => p;

	/// <summary>
	/// The list argument is ignored. The iterator is a single word holding the node pointer.
	/// </summary>
	internal unsafe static std.vd* ConstructIntPtrListIterator(std.vd* it, long node, std.zs** list)
	{
		*(long*)it = node;
		return it;
	}

	internal unsafe static std.zs** AddressOfIntPtrListVal(std.zs** p) => p;

	// The head's value is never constructed, so a 24-B list node serves as the head.
	internal unsafe static std.xj* ConstructIntPtrList(std.xj* l, std.yb* al) => (std.xj*)Module1.ConstructListHz((std.hz*)l);

	/// <summary>
	/// The iterator advances by loading the next link stored at offset 0 of the current node.
	/// </summary>
	internal unsafe static std.uk* IncrementUncheckedIntPtrIterator(std.uk* it)
	{
		*(long*)it = *(long*)(*(long*)it);
		return it;
	}

	internal unsafe static ulong* GetModuleIdListSizeSlot(std.za* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearModuleIdList(std.xf* l) => Module1.ClearList(l);

	internal unsafe static std.xe* PointerToModuleIdMapValue(std.xe* p) => p;

	internal unsafe static std.ua* ConstructModuleIdListIterator(std.ua* it, long node, void* list)
	{
		*(long*)it = node;
		return it;
	}

	internal unsafe static void* AddressOfModuleIdListVal(void* p) => p;

	// find: a walk of the element list (+8 in the _Hash) for the node whose int key matches.
	internal unsafe static std.ua* LowerBoundModuleId(std.wa* h, std.ua* it, int* key)
	{
		// The list sits at +8 in the hash, and its first word is the head node.
		long head = *(long*)((byte*)h + 8);
		long node = *(long*)head;
		// Keys are compared as ints at node+16. A missing key stops the walk at the head, so the
		// iterator then equals the list's end.
		while (node != head && *(int*)(node + 16) != *key)
		{
			node = *(long*)node;
		}
		*(long*)it = node;
		return it;
	}

	internal unsafe static ulong* GetModuleDescriptionListSizeSlot(std.yd* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearModuleDescriptionList(std.ws* l) => Module1.ClearList(l);

	internal unsafe static std.yc* PointerToModuleDescriptionMapValue(std.yc* p) => p;

	internal unsafe static ulong* GetModuleListSizeSlot(std.yh* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearModuleList(std.wu* l) => Module1.ClearList(l);

	internal unsafe static std.yg* PointerToModuleMapValue(std.yg* p) => p;

	internal unsafe static ulong* GetChannelListSizeSlot(std.yl* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearChannelList(std.ww* l) => Module1.ClearList(l);

	internal unsafe static std.yk* PointerToChannelMapValue(std.yk* p) => p;

	internal unsafe static ulong* GetMessageEventListSizeSlot(std.yp* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearMessageEventList(std.wy* l) => Module1.ClearList(l);

	internal unsafe static std.yo* PointerToMessageEventMapValue(std.yo* p) => p;

	internal unsafe static ulong* GetPinChannelListSizeSlot(std.yt* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearPinChannelList(std.xa* l) => Module1.ClearList(l);

	internal unsafe static std.ys* PointerToPinChannelMapValue(std.ys* p) => p;

	internal unsafe static ulong* GetResourceStatusListSizeSlot(std.yx* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ClearResourceStatusList(std.xc* l) => Module1.ClearList(l);

	internal unsafe static std.yw* PointerToResourceStatusMapValue(std.yw* p) => p;

	// stdext::hash_map _Hash: traits +0, _List +8, _Vec +24.

	// ~_Hash: the bucket vector first, then the list with its head.
	private unsafe static void DestroyHash(void* h)
	{
		// ClearList walks the list starting at its head. FreeListHz therefore has to come last,
		// after the walk is done.
		Module1.TidyIntPtrVector((std.wp*)((byte*)h + 24));
		Module1.ClearList((byte*)h + 8);
		Module1.FreeListHz((std.hz*)((byte*)h + 8));
	}

	/// <summary>
	/// All eight hash-map destroy wrappers that follow funnel into DestroyHash, because they share
	/// the same layout.
	/// </summary>
	internal unsafe static void DestroyModuleMapHash(std.wa* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroyModuleMapBaseHash(std.wc* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroyListAHash(std.we* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroySharedPointerAHash(std.wg* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroySharedPointerBHash(std.wi* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroyFlatMapHash(std.wk* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroyListBHash(std.wm* h) => Module1.DestroyHash(h);

	internal unsafe static void DestroySharedPointerCHash(std.wo* h) => Module1.DestroyHash(h);

	// _Max_buckets follows the 1-byte hash_compare::comp.
	internal unsafe static float* GetMaxBucketSize(stdext.zt* t) => (float*)((byte*)t + 4);

	// std::map<std::string,V> _Tree: head +0, size +8; node left +0, parent +8, right +16,
	// color +24, isnil +25, pair<const string,V> +32. V is undeclared and taken as 8 B; DeallocateBytes
	// ignores the size below 4096.
	private const ulong StringMapNodeBytes = 72UL;

	// _Erase: right subtrees by recursion, the left spine in the loop.
	private unsafe static void EraseStringMapNodes(long node)
	{
		// The loop stops at a node whose isnil byte is nonzero. That is the head sentinel, which
		// also stands for an empty subtree.
		while (*(byte*)(node + 25) == 0)
		{
			// The right subtree is erased first. This node's left link is saved before the node is
			// freed.
			Module1.EraseStringMapNodes(*(long*)(node + 16));
			long left = *(long*)node;
			std.hv* key = (std.hv*)(node + 32);
			// Only a heap-held key buffer is freed. Its size is the capacity word at key+24 plus 1
			// for the terminator.
			if (Module1.LargeStringEngaged(key))
			{
				Module1.DeallocateChars(Module1.GetCharAllocator((std.hm*)key), *(sbyte**)key, *(ulong*)((byte*)key + 24) + 1UL);
			}
			// Every node, including the head, is freed with the same 72 bytes it was allocated
			// with.
			Module1.DeallocateBytes((void*)node, StringMapNodeBytes);
			node = left;
		}
	}

	internal unsafe static void ClearStringMap(std.xi* t)
	{
		long head = *(long*)t;
		// The root is the head's parent link at +8, so erasing starts there. The head itself is
		// not freed.
		Module1.EraseStringMapNodes(*(long*)(head + 8));
		*(long*)head = head;
		*(long*)(head + 8) = head;
		*(long*)(head + 16) = head;
		*(long*)((byte*)t + 8) = 0L;
	}

	internal unsafe static void* GetSecondOfStringMapPair(std.aax* p) => p;

	internal unsafe static std.zh* GetFirstOfStringMapPair(std.aax* p) => (std.zh*)p;

	internal unsafe static std.zf* GetStringMapTreeVal(void* p) => (std.zf*)p;

	/// <summary>
	/// The value pair starts 32 bytes into the node, after the links, color and isnil.
	/// </summary>
	internal unsafe static std.xh* DereferenceStringMapIterator(std.us* it) => (std.xh*)(*(long*)it + 32L);

	internal unsafe static std.us* ConstructStringMapConstIterator(std.us* it, std.ze* n, std.zf* t)
	{
		*(long*)it = (long)n;
		return it;
	}

	internal unsafe static void FreeStringMapHeadNode(std.zg* t, long node) => Module1.DeallocateBytes((void*)node, StringMapNodeBytes);

	internal unsafe static std.zg* ConstructStringMapTree(std.zg* t, std.zh* cmp)
	{
		// The head node is allocated with the element node size so that FreeStringMapHeadNode can
		// free it with the same size.
		long head = (long)Module1.AllocateBytes(StringMapNodeBytes);
		*(long*)head = head;
		*(long*)(head + 8) = head;
		*(long*)(head + 16) = head;
		*(byte*)(head + 24) = 1;
		*(byte*)(head + 25) = 1;
		*(long*)t = head;
		*(long*)((byte*)t + 8) = 0L;
		return t;
	}

	internal unsafe static std.zf* AddressOfStringMapTreeVal(std.zf* p) => p;

	internal unsafe static std.xh* PointerToStringMapValue(std.xh* p) => p;

	// _Find: lower bound from the root, then head unless the bound's key equals key.
	internal unsafe static std.ze* FindStringMapNode(std.xi* t, std.dy* key)
	{
		long head = *(long*)t;
		long bound = head;
		long node = *(long*)(head + 8);
		// Going right when the node's key is less than key, and left otherwise, leaves bound on
		// the first key that is not less than key.
		while (*(byte*)(node + 25) == 0)
		{
			if (Module1.StringLess((std.dy*)(node + 32), key))
			{
				node = *(long*)(node + 16);
			}
			else
			{
				bound = node;
				node = *(long*)node;
			}
		}
		// Example: with keys "a" and "c", searching "b" ends with bound "c". Because "b" < "c" the
		// result is the head, meaning not found. Searching "c" returns the "c" node.
		if (bound == head || Module1.StringLess(key, (std.dy*)(bound + 32)))
		{
			bound = head;
		}
		// Returning the head means not found. GetStringMapEnd builds its iterator from the same
		// head, so a comparison with it detects a miss.
		return (std.ze*)bound;
	}
}
