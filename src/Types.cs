// The native types of the standard library, ATL and boost that Module1's low-level helpers
// point at. They hold no managed members: the helpers read and write them by byte offset.

namespace std
{
	/// <summary>
	/// The members take the values 0 to 5 in the order written, because none is given a value:
	/// memory_order_relaxed is 0 and memory_order_seq_cst is 5. The underlying type is int, so a
	/// field of this type is four bytes wide.
	/// </summary>
	internal enum memory_order { memory_order_relaxed, memory_order_consume, memory_order_acquire, memory_order_release, memory_order_acq_rel, memory_order_seq_cst }
	/// <summary>
	/// This struct and every struct after it declare no field, so sizeof gives 1 for each. Adding n
	/// to a pointer of one of these types therefore moves it by exactly n bytes.
	/// </summary>
	internal struct _Atomic_int { }
	internal struct _Container_base0 { }
	internal struct _Container_base12 { }
	internal struct _Container_proxy { }
	internal struct _Iterator_base0 { }
	internal struct _Iterator_base12 { }
	internal struct _One_then_variadic_args_t { }
	internal struct _System_error { }
	internal struct _Zero_then_variadic_args_t { }
	/// <summary>
	/// These short names carry no layout of their own. A pointer of one of these types only marks
	/// what it points at, and it needs a cast before it can be passed where a pointer to another of
	/// these types is expected.
	/// </summary>
	internal struct aac { }
	internal struct aag { }
	internal struct aak { }
	internal struct aao { }
	internal struct aas { }
	internal struct aax { }
	internal struct aaz { }
	internal struct aba { }
	internal struct abe { }
	internal struct bad_cast { }
	internal struct cj { }
	internal struct co { }
	internal struct dy { }
	internal struct eh { }
	internal struct exception { }
	internal struct exception_ptr { }
	internal struct fb { }
	internal struct fd { }
	internal struct fe { }
	internal struct ff { }
	internal struct fg { }
	internal struct fh { }
	internal struct hh { }
	internal struct hi { }
	internal struct hm { }
	internal struct hq { }
	/// <summary>
	/// _Bxty is a nested type and is written std.hv._Bxty. A nested type is not an instance field,
	/// so it adds nothing to hv, which stays empty.
	/// </summary>
	internal struct hv { internal struct _Bxty { } }
	internal struct hw { }
	internal struct hx { }
	internal struct hy { }
	internal struct hz { }
	internal struct ia { }
	internal struct ig { }
	/// <summary>
	/// failure is nested inside ios_base, which gives the name std.ios_base.failure, the same
	/// nesting as the C++ name std::ios_base::failure.
	/// </summary>
	internal struct ios_base { internal struct failure { } }
	internal struct ij { }
	internal struct ik { }
	internal struct il { }
	internal struct it { }
	internal struct iu { }
	internal struct iv { }
	internal struct runtime_error { }
	internal struct system_error { }
	internal struct tw { }
	internal struct ua { }
	internal struct ub { }
	internal struct uc { }
	internal struct ud { }
	internal struct ue { }
	internal struct uf { }
	internal struct ug { }
	internal struct uh { }
	internal struct ui { }
	internal struct uj { }
	internal struct uk { }
	internal struct us { }
	internal struct uv { }
	internal struct uw { }
	internal struct vd { }
	internal struct ve { }
	internal struct vf { }
	internal struct vg { }
	internal struct vh { }
	internal struct vi { }
	internal struct vj { }
	internal struct vk { }
	internal struct vl { }
	internal struct vm { }
	internal struct vn { }
	internal struct vo { }
	internal struct vp { }
	internal struct vq { }
	internal struct vy { }
	internal struct wa { }
	internal struct wc { }
	internal struct we { }
	internal struct wg { }
	internal struct wi { }
	internal struct wk { }
	internal struct wm { }
	internal struct wo { }
	internal struct wp { }
	internal struct wq { }
	internal struct wr { }
	internal struct ws { }
	internal struct wt { }
	internal struct wu { }
	internal struct wv { }
	internal struct ww { }
	internal struct wx { }
	internal struct wy { }
	internal struct wz { }
	internal struct xa { }
	internal struct xb { }
	internal struct xc { }
	internal struct xd { }
	internal struct xe { }
	internal struct xf { }
	internal struct xg { }
	internal struct xh { }
	internal struct xi { }
	internal struct xj { }
	internal struct xk { }
	internal struct xl { }
	internal struct xm { }
	internal struct xn { }
	internal struct xo { }
	internal struct xp { }
	internal struct xq { }
	internal struct xy { }
	internal struct xz { }
	internal struct yb { }
	internal struct yc { }
	internal struct yd { }
	internal struct yf { }
	internal struct yg { }
	internal struct yh { }
	internal struct yj { }
	internal struct yk { }
	internal struct yl { }
	internal struct yn { }
	internal struct yo { }
	internal struct yp { }
	internal struct yr { }
	internal struct ys { }
	internal struct yt { }
	internal struct yv { }
	internal struct yw { }
	internal struct yx { }
	internal struct yz { }
	internal struct za { }
	internal struct zd { }
	internal struct ze { }
	internal struct zf { }
	internal struct zg { }
	internal struct zh { }
	internal struct zq { }
	internal struct zr { }
	internal struct zs { }
	internal struct zu { }
	internal struct zv { }
	internal struct zy { }
}

namespace stdext
{
	/// <summary>
	/// These types sit in their own namespace, so their full names begin with stdext and never
	/// collide with the std names above.
	/// </summary>
	internal struct vz { }
	internal struct wb { }
	internal struct wd { }
	internal struct wf { }
	internal struct wh { }
	internal struct wj { }
	internal struct wl { }
	internal struct wn { }
	internal struct ya { }
	internal struct ye { }
	internal struct yi { }
	internal struct ym { }
	internal struct yq { }
	internal struct yu { }
	internal struct yy { }
	internal struct zc { }
	internal struct zt { }
}

namespace ATL
{
	/// <summary>
	/// Like everything in this file these are internal, so only this assembly can name them in
	/// code.
	/// </summary>
	internal struct CAtlException { }
	internal struct CAtlReleaseManagedClassFactories { }
	internal struct CAtlStringMgr { }
	internal struct CComBSTR { }
	internal struct CComCriticalSection { }
	internal struct CComVariant { }
	internal struct CFileTimeSpan { }
	internal struct CHandle { }
	internal struct CNilStringData { }
	internal struct CStringData { }
	internal struct CTime { }
	internal struct CTimeSpan { }
	internal struct IAtlStringMgr { }
	internal struct ei { }
	internal struct en { }
	internal struct eo { }
	internal struct fa { }
	internal struct fk { }
	internal struct gd { }
	internal struct gg { }
	internal struct gi { }
	internal struct iy { }
	internal struct ja { }
	internal struct jc { }
	internal struct je { }
	internal struct jg { }
	internal struct ji { }
	internal struct jk { }
	internal struct jm { }
	internal struct jo { }
	internal struct jq { }
	internal struct js { }
	internal struct ju { }
	internal struct jw { }
	internal struct jy { }
	internal struct ka { }
	internal struct kc { }
	internal struct ke { }
	internal struct kg { }
	internal struct ki { }
	internal struct kk { }
	internal struct km { }
	internal struct ko { }
	internal struct kq { }
	namespace ATLImplementationDetails
	{
		/// <summary>
		/// Because this namespace is nested, the full name is
		/// ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer. Code inside namespace ATL
		/// can shorten it to ATLImplementationDetails.CAtlStringMgrStaticInitializer.
		/// </summary>
		internal struct CAtlStringMgrStaticInitializer { }
	}
}

namespace boost
{
	internal struct bad_weak_ptr { }
	namespace detail
	{
		/// <summary>
		/// The nested namespaces make these boost.detail.shared_count and boost.detail.weak_count.
		/// </summary>
		internal struct shared_count { }
		internal struct weak_count { }
	}
	namespace exception_detail
	{
		/// <summary>
		/// Under exception_detail the full names are boost.exception_detail.error_info_container
		/// and boost.exception_detail.fj.
		/// </summary>
		internal struct error_info_container { }
		internal struct fj { }
	}
}

/// <summary>
/// These six types are in the global namespace, so code anywhere can reach them by bare name. The
/// exception is when a namespace closer to the code declares the same name, which then hides the
/// global one.
/// </summary>
internal struct IUnknown { }
internal struct tagVARIANT { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct MarshalNetToStdString { }
internal struct CModuleDescription { }
/// <summary>
/// CriticalSection is nested, so it is named PduApiFunctionsWrapper.CriticalSection and is separate
/// from the global _RTL_CRITICAL_SECTION.
/// </summary>
internal struct PduApiFunctionsWrapper { internal struct CriticalSection { } }
