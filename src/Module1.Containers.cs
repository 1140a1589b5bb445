internal partial class Module1
{
	// Vectors (_Vector_val): first +0, last +8, end +16; the empty allocator is at +0.

	internal unsafe static std.uv** leu(std.zq* v) => (std.uv**)v;

	internal unsafe static std.uv** kvs(std.zq* v) => (std.uv**)((byte*)v + 8);

	internal unsafe static std.uv** kvr(std.zq* v) => (std.uv**)((byte*)v + 16);

	internal unsafe static std.uv** oxj(std.zq* v) => Module1.kvr(v);

	internal unsafe static std.zr* les(std.aba* p) => (std.zr*)p;

	internal unsafe static void lut(std.uv* f, std.uv* l, std.zr* al)
	{
	}

	internal unsafe static std.zq* luu(std.zq* v, std.zr* al)
	{
		*(long*)v = 0L;
		*(long*)((byte*)v + 8) = 0L;
		*(long*)((byte*)v + 16) = 0L;
		return v;
	}

	internal unsafe static void luy(std.uw* f, std.uw* l, std.zv* al)
	{
	}

	internal unsafe static std.uw** kws(std.zu* v) => (std.uw**)((byte*)v + 8);

	internal unsafe static std.uw** kwr(std.zu* v) => (std.uw**)((byte*)v + 16);

	internal unsafe static void** kxs(std.zy* v) => (void**)((byte*)v + 8);

	internal unsafe static void** kxr(std.zy* v) => (void**)((byte*)v + 16);

	internal unsafe static void** kys(std.aac* v) => (void**)((byte*)v + 8);

	internal unsafe static void** kyr(std.aac* v) => (void**)((byte*)v + 16);

	internal unsafe static void** kzs(std.aag* v) => (void**)((byte*)v + 8);

	internal unsafe static void** kzr(std.aag* v) => (void**)((byte*)v + 16);

	internal unsafe static void** las(std.aak* v) => (void**)((byte*)v + 8);

	internal unsafe static void** lar(std.aak* v) => (void**)((byte*)v + 16);

	internal unsafe static void** lbs(std.aao* v) => (void**)((byte*)v + 8);

	internal unsafe static void** lbr(std.aao* v) => (void**)((byte*)v + 16);

	internal unsafe static void** lcu(std.aas* v) => (void**)((byte*)v + 8);

	internal unsafe static void** lct(std.aas* v) => (void**)((byte*)v + 16);

	// Hash-map lists (_List_val): head +0, size +8; node next +0, prev +8, value +16.

	// ~list body (clear) of every list: frees each element node (the values are trivial) and links
	// the head to itself. keu ignores the node size below 4096, so one 24-B node free serves all.
	private unsafe static void ClearList(void* list)
	{
		long head = *(long*)list;
		for (long node = *(long*)head; node != head; )
		{
			long next = *(long*)node;
			Module1.FreeListNodesHz((std.hz*)list, (std.hx*)node);
			node = next;
		}
		*(long*)head = head;
		*(long*)(head + 8) = head;
		*(long*)((byte*)list + 8) = 0L;
	}

	internal unsafe static ulong* kwe(std.xz* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void luv(void* al, std.zs* n) => Module1.DeallocateNodesIl((std.il*)al, (std.hx*)n, 1UL);

	internal unsafe static void kwh(std.wq* l) => Module1.ClearList(l);

	internal unsafe static std.xy* lus(std.xy* p) => p;

	internal unsafe static std.vd* lfb(std.vd* it, long node, std.zs** list)
	{
		*(long*)it = node;
		return it;
	}

	internal unsafe static std.zs** luw(std.zs** p) => p;

	// The head's value is never constructed, so a 24-B list node serves as the head.
	internal unsafe static std.xj* lux(std.xj* l, std.yb* al) => (std.xj*)Module1.ConstructListHz((std.hz*)l);

	internal unsafe static std.uk* ley(std.uk* it)
	{
		*(long*)it = *(long*)(*(long*)it);
		return it;
	}

	internal unsafe static ulong* ldk(std.za* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ktw(std.xf* l) => Module1.ClearList(l);

	internal unsafe static std.xe* lul(std.xe* p) => p;

	internal unsafe static std.ua* ldj(std.ua* it, long node, void* list)
	{
		*(long*)it = node;
		return it;
	}

	internal unsafe static void* luc(void* p) => p;

	// find: a walk of the element list (+8 in the _Hash) for the node whose int key matches.
	internal unsafe static std.ua* kuc(std.wa* h, std.ua* it, int* key)
	{
		long head = *(long*)((byte*)h + 8);
		long node = *(long*)head;
		while (node != head && *(int*)(node + 16) != *key)
		{
			node = *(long*)node;
		}
		*(long*)it = node;
		return it;
	}

	internal unsafe static ulong* kxe(std.yd* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void kxh(std.ws* l) => Module1.ClearList(l);

	internal unsafe static std.yc* lur(std.yc* p) => p;

	internal unsafe static ulong* kye(std.yh* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void kyh(std.wu* l) => Module1.ClearList(l);

	internal unsafe static std.yg* luq(std.yg* p) => p;

	internal unsafe static ulong* kze(std.yl* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void kzh(std.ww* l) => Module1.ClearList(l);

	internal unsafe static std.yk* lup(std.yk* p) => p;

	internal unsafe static ulong* lae(std.yp* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void lah(std.wy* l) => Module1.ClearList(l);

	internal unsafe static std.yo* luo(std.yo* p) => p;

	internal unsafe static ulong* lbe(std.yt* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void lbh(std.xa* l) => Module1.ClearList(l);

	internal unsafe static std.ys* lun(std.ys* p) => p;

	internal unsafe static ulong* lcg(std.yx* l) => (ulong*)((byte*)l + 8);

	internal unsafe static void ktm(std.xc* l) => Module1.ClearList(l);

	internal unsafe static std.yw* lum(std.yw* p) => p;

	// stdext::hash_map _Hash: traits +0, _List +8, _Vec +24.

	// ~_Hash: the bucket vector first, then the list with its head.
	private unsafe static void DestroyHash(void* h)
	{
		Module1.TidyIntPtrVector((std.wp*)((byte*)h + 24));
		Module1.ClearList((byte*)h + 8);
		Module1.FreeListHz((std.hz*)((byte*)h + 8));
	}

	internal unsafe static void kku(std.wa* h) => Module1.DestroyHash(h);

	internal unsafe static void kle(std.wc* h) => Module1.DestroyHash(h);

	internal unsafe static void knj(std.we* h) => Module1.DestroyHash(h);

	internal unsafe static void knm(std.wg* h) => Module1.DestroyHash(h);

	internal unsafe static void knp(std.wi* h) => Module1.DestroyHash(h);

	internal unsafe static void kns(std.wk* h) => Module1.DestroyHash(h);

	internal unsafe static void knv(std.wm* h) => Module1.DestroyHash(h);

	internal unsafe static void kny(std.wo* h) => Module1.DestroyHash(h);

	// _Max_buckets follows the 1-byte hash_compare::comp.
	internal unsafe static float* lfj(stdext.zt* t) => (float*)((byte*)t + 4);

	// std::map<std::string,V> _Tree: head +0, size +8; node left +0, parent +8, right +16,
	// color +24, isnil +25, pair<const string,V> +32. V is undeclared and taken as 8 B; keu
	// ignores the size below 4096.
	private const ulong StringMapNodeBytes = 72UL;

	// _Erase: right subtrees by recursion, the left spine in the loop.
	private unsafe static void EraseStringMapNodes(long node)
	{
		while (*(byte*)(node + 25) == 0)
		{
			Module1.EraseStringMapNodes(*(long*)(node + 16));
			long left = *(long*)node;
			std.hv* key = (std.hv*)(node + 32);
			if (Module1.kaq(key))
			{
				Module1.DeallocateChars(Module1.GetCharAllocator((std.hm*)key), *(sbyte**)key, *(ulong*)((byte*)key + 24) + 1UL);
			}
			Module1.keu((void*)node, StringMapNodeBytes);
			node = left;
		}
	}

	internal unsafe static void kpn(std.xi* t)
	{
		long head = *(long*)t;
		Module1.EraseStringMapNodes(*(long*)(head + 8));
		*(long*)head = head;
		*(long*)(head + 8) = head;
		*(long*)(head + 16) = head;
		*(long*)((byte*)t + 8) = 0L;
	}

	internal unsafe static void* ldx(std.aax* p) => p;

	internal unsafe static std.zh* ldy(std.aax* p) => (std.zh*)p;

	internal unsafe static std.zf* ldz(void* p) => (std.zf*)p;

	internal unsafe static std.xh* lea(std.us* it) => (std.xh*)(*(long*)it + 32L);

	internal unsafe static std.us* leb(std.us* it, std.ze* n, std.zf* t)
	{
		*(long*)it = (long)n;
		return it;
	}

	internal unsafe static void lec(std.zg* t, long node) => Module1.keu((void*)node, StringMapNodeBytes);

	internal unsafe static std.zg* led(std.zg* t, std.zh* cmp)
	{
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

	internal unsafe static std.zf* lsj(std.zf* p) => p;

	internal unsafe static std.xh* ltn(std.xh* p) => p;

	// _Find: lower bound from the root, then head unless the bound's key equals key.
	internal unsafe static std.ze* lug(std.xi* t, std.dy* key)
	{
		long head = *(long*)t;
		long bound = head;
		long node = *(long*)(head + 8);
		while (*(byte*)(node + 25) == 0)
		{
			if (Module1.luh((std.dy*)(node + 32), key))
			{
				node = *(long*)(node + 16);
			}
			else
			{
				bound = node;
				node = *(long*)node;
			}
		}
		if (bound == head || Module1.luh(key, (std.dy*)(bound + 32)))
		{
			bound = head;
		}
		return (std.ze*)bound;
	}
}
