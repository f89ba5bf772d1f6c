/*
 * Helper routines work on raw native memory through unsafe pointers. Most holder types keep a
 * single pointer in their first 8 bytes. Paired helpers read that word, either testing it for zero
 * or returning it cast to the holder's element type, so a zero test and the matching accessor
 * always agree. Other helpers exchange, copy or swap such words, free blocks of fixed sizes, and
 * compute byte counts with an overflow guard before allocating. Handle holders pass their stored
 * word to a cleanup routine only when it is nonzero. Deleting helpers run a teardown call first
 * and free storage only when bit 0 of their flags is set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using boost;
using boost.assign_detail;
using boost.bimaps.relation;
using boost.optional_detail;
using boost.uuids;
using co;
using co.__l2;
using cppcliHelper;
using std;


internal partial class Module1
{
	/// <summary>
	/// Reads the first 64-bit word of holder and returns it as a Builder pointer. holder itself
	/// must point to readable memory. The word is not checked, so a zero word comes back as a null
	/// pointer.
	/// </summary>
	internal unsafe static cDPSSection.Builder* orm(mj* holder)
	{
		return (cDPSSection.Builder*)(*(long*)holder);
	}

	/// <summary>
	/// Returns _Ptr unchanged, with no read or write through it. The other single-argument helpers
	/// that return their argument work the same way.
	/// </summary>
	internal unsafe static mf* orn(mf* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static mh* oro(mh* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static mi* orq(mi* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ort(mi* _Left, void* __unnamed001)
	{
		// Returns true only when the word stored at _Left is zero. The second argument is never
		// read, so any value, including null, gives the same answer.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Reads the same word that ort tests, so the result here is null exactly when ort returns true
	/// for the same holder.
	/// </summary>
	internal unsafe static cDPSSection* oru(mi* holder)
	{
		return (cDPSSection*)(*(long*)holder);
	}

	internal unsafe static mh* orv(mh* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ory(mh* _Left, void* __unnamed001)
	{
		// Zero test for the mh holder. It pairs with orz, which returns the same word cast to the
		// neck type.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static t_DBSecDraft_Hot_Rolled_Neck* orz(mh* holder)
	{
		return (t_DBSecDraft_Hot_Rolled_Neck*)(*(long*)holder);
	}

	internal unsafe static mg* osa(mg* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osd(mg* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ose(mf* _Left, void* __unnamed001)
	{
		// Zero test for mf. It pairs with osf, which reads the same first word as a stiffener
		// pointer.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static t_DBSecDraft_Design_Stiffener* osf(mf* holder)
	{
		return (t_DBSecDraft_Design_Stiffener*)(*(long*)holder);
	}

	internal unsafe static me* osg(me* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osi(me* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static Intermediate_Stiffener* osj(me* holder)
	{
		return (Intermediate_Stiffener*)(*(long*)holder);
	}

	internal unsafe static mc* osk(mc* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osn(md* _Left, void* __unnamed001)
	{
		// Zero test for md. It pairs with oso, which reads the same word as an Edge_Stiffener
		// pointer.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static Edge_Stiffener* oso(md* holder)
	{
		return (Edge_Stiffener*)(*(long*)holder);
	}

	internal unsafe static mb* osp(mb* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool oss(mb* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static ma* ost(ma* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osw(ma* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osx(lz* _Left, void* __unnamed001)
	{
		// Zero test for lz. It pairs with osy, which returns the stored word as a plate segment
		// pointer.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static cDPSPlateSegment* osy(lz* holder)
	{
		return (cDPSPlateSegment*)(*(long*)holder);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool osz(ly* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static csPoly* ota(ly* holder)
	{
		return (csPoly*)(*(long*)holder);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool otb(lx* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static csEdge* otc(lx* holder)
	{
		return (csEdge*)(*(long*)holder);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool otd(lr* _Left, void* __unnamed001)
	{
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static csMatrix* ote(lr* holder)
	{
		return (csMatrix*)(*(long*)holder);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool otf(ln* _Left, void* __unnamed001)
	{
		// Zero test for ln. It pairs with otg, which returns the same word as a csVector pointer.
		return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
	}

	internal unsafe static csVector* otg(ln* holder)
	{
		return (csVector*)(*(long*)holder);
	}

	internal unsafe static aur* oth(aur* _Val)
	{
		return _Val;
	}

	internal unsafe static aji* oti(aji* _Arg)
	{
		return _Arg;
	}

	internal unsafe static mf* otp(mf* _Arg)
	{
		return _Arg;
	}

	internal unsafe static aut* oty(aut* _Val)
	{
		return _Val;
	}

	internal unsafe static md* oub(md* _Arg)
	{
		return _Arg;
	}

	internal unsafe static lx* ouj(lx* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boc* oum(boc* _Val)
	{
		return _Val;
	}

	internal unsafe static ly* ouo(ly* _Arg)
	{
		return _Arg;
	}

	internal unsafe static bod* oux(bod* self, axq* other)
	{
		return self;
	}

	/// <summary>
	/// Exchanges in a new value and returns the old one. If *_Val held A and *_New_val held B, then
	/// afterwards *_Val holds B, *_New_val still holds B, and the result is A. The old word must be
	/// read before the write, otherwise A is lost and the call returns B.
	/// </summary>
	internal unsafe static _Container_proxy* ouy(_Container_proxy** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (_Container_proxy*)result;
	}

	internal unsafe static void ouz(bod* _Al, _Container_proxy* _Ptr)
	{
		// Frees a 16-byte block at _Ptr. The allocator argument is not used. The 16-byte size
		// matches the per-element size that pkj uses when it allocates _Container_proxy storage.
		delete((void*)_Ptr, 16UL);
	}

	internal unsafe static mc* ovg(mc* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static ayc* ovi(ayc* _Arg)
	{
		return _Arg;
	}

	internal unsafe static mc* ovj(mc** _Val, void** _New_val)
	{
		// Uses the same exchange pattern as ouy, applied to an mc pointer slot.
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (mc*)result;
	}

	internal unsafe static boe* ovt(boe* _Val)
	{
		return _Val;
	}

	internal unsafe static azu* owc(azu* _Arg)
	{
		return _Arg;
	}

	internal unsafe static aob* owd(aob** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (aob*)result;
	}

	internal unsafe static azw* owh(azw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static aev* owi(aev** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (aev*)result;
	}

	internal unsafe static azy* owm(azy* _Arg)
	{
		return _Arg;
	}

	internal unsafe static e_UserRight* own(e_UserRight** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (e_UserRight*)result;
	}

	internal unsafe static yz* oxe(yz* _Arg)
	{
		return _Arg;
	}

	internal unsafe static bod* oxg(bod* self, arz* other)
	{
		return self;
	}

	/// <summary>
	/// The range and the allocator are both ignored, so the call has no effect. The other empty
	/// range helpers in this class behave the same way.
	/// </summary>
	internal unsafe static void oxj(float* _First, float* _Last, bci* _Al)
	{
	}

	internal unsafe static ais* oxl(ais* _Val)
	{
		return _Val;
	}

	internal unsafe static bci* oxm(bci* _Arg)
	{
		return _Arg;
	}

	internal unsafe static float* oxn(float** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (float*)result;
	}

	internal unsafe static ass* oxt(ass* _Arg)
	{
		return _Arg;
	}

	internal unsafe static boo* oxz(boo* _Val)
	{
		return _Val;
	}

	internal unsafe static avh* oye(avh* _Arg)
	{
		return _Arg;
	}

	internal unsafe static aqk* oyf(aqk* _Val)
	{
		return _Val;
	}

	internal unsafe static cDPSPlateSegment* oyg(cDPSPlateSegment* _Val)
	{
		return _Val;
	}

	internal unsafe static SecDrafter_PlateSegmentDB* oyh(SecDrafter_PlateSegmentDB* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies the 8-byte pointer from _Src into _Obj. _Src is left unchanged, so both slots hold
	/// the same pointer afterwards. The other two-pointer copy helpers follow this pattern.
	/// </summary>
	internal unsafe static void oyl(bdw** _Obj, bdw** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void oyn(awl* _Al, bdw* _Ptr)
	{
		// Frees a 32-byte block. pom and poo also size their elements at 32 bytes.
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void oyo(bdu** _Obj, bdu** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void oyq(awn* _Al, bdu* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void oyr(bds** _Obj, bds** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void oyt(awp* _Al, bds* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void oyu(bdq** _Obj, bdq** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void oyw(awr* _Al, bdq* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void oyx(aus** _Obj, aus** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void oyz(awt* _Al, aus* _Ptr)
	{
		// Frees 192 bytes, the same element size that pbe multiplies by.
		delete((void*)_Ptr, 192UL);
	}

	internal unsafe static void oza(bem** _Obj, bem** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void ozc(bel* _Al, bem* _Ptr)
	{
		// Frees 72 bytes, the same element size that pbf multiplies by.
		delete((void*)_Ptr, 72UL);
	}

	internal unsafe static void oze(beo** _Obj, beo** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void ozg(ben* _Al, beo* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void ozh(bdo** _Obj, bdo** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void ozj(awv* _Al, bdo* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void ozk(bdm** _Obj, bdm** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void ozl(awx* _Al, bdm* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void ozm(double* _First, double* _Last, bew* _Al)
	{
	}

	internal unsafe static void ozn(auu** _Obj, auu** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void ozp(axf* _Al, auu* _Ptr)
	{
		delete((void*)_Ptr, 32UL);
	}

	internal unsafe static void ozq(nb* _First, nb* _Last)
	{
	}

	internal unsafe static void ozs(axl* _Al, bjg* _Ptr)
	{
		// Frees 56 bytes, the same element size that pct multiplies by.
		delete((void*)_Ptr, 56UL);
	}

	internal unsafe static axp* ozt(axp* _Val)
	{
		return _Val;
	}

	internal unsafe static void ozu(nc* _First, nc* _Last)
	{
	}

	internal unsafe static void ozw(axu* _Al, bji* _Ptr)
	{
		delete((void*)_Ptr, 24UL);
	}

	internal unsafe static void ozx(bfr* _First, bfr* _Last, aya* _Al)
	{
	}

	internal unsafe static void ozz(aiv* _First, aiv* _Last, aym* _Al)
	{
	}

	internal unsafe static void paa(nf* _First, nf* _Last)
	{
	}

	internal unsafe static void pac(ayo* _Al, bjo* _Ptr)
	{
		delete((void*)_Ptr, 24UL);
	}

	internal unsafe static void pad(apiObjInf* _First, apiObjInf* _Last, ayr* _Al)
	{
	}

	internal unsafe static void pae(csVector* _First, csVector* _Last, bgg* _Al)
	{
	}

	internal unsafe static void pah(uuid* _First, uuid* _Last, azb* _Al)
	{
	}

	internal unsafe static void pai(aob* _First, aob* _Last, azu* _Al)
	{
	}

	internal unsafe static void pak(e_UserRight* _First, e_UserRight* _Last, azy* _Al)
	{
	}

	internal unsafe static baa* pal(baa* _Val)
	{
		return _Val;
	}

	internal unsafe static baf* pam(baf* _Val)
	{
		return _Val;
	}

	internal unsafe static bak* pan(bak* _Val)
	{
		return _Val;
	}

	internal unsafe static void paq(nm* _First, nm* _Last)
	{
	}

	internal unsafe static void pas(bbf* _Al, bjy* _Ptr)
	{
		delete((void*)_Ptr, 72UL);
	}

	internal unsafe static void pat(bdd* __unnamed000, bde* _Ptr)
	{
		// Passes _Ptr to ppe as a bim pointer. The first argument is ignored. pem and pfm make the
		// same call.
		ppe((bim*)_Ptr);
	}

	internal unsafe static void pau(bda* __unnamed000, bdb* _Ptr)
	{
		// Passes _Ptr to pub. pen and pos make the same call.
		pub(_Ptr);
	}

	internal unsafe static void paw(ulong* _First, ulong* _Last)
	{
	}

	internal unsafe static void pax(ulong* _Obj, ulong* _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void pay(no* _First, no* _Last)
	{
	}

	internal unsafe static void pba(bcd* _Al, bka* _Ptr)
	{
		delete((void*)_Ptr, 24UL);
	}

	internal unsafe static void pbb(ll** _Left, ll** _Right)
	{
		// temp keeps the left word before it is overwritten. With Left=A and Right=B, the result
		// is Left=B and Right=A. Without temp, both slots would end up holding B.
		ll* temp = (ll*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)temp;
	}

	internal unsafe static void pbc(float** _Left, float** _Right)
	{
		// Uses the same three-step swap as pbb, applied to float pointers.
		float* temp = (float*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)temp;
	}

	/// <summary>
	/// Converts an element count to a byte count, calling thu when the product could overflow 64
	/// bits.
	/// </summary>
	internal static ulong pbe(ulong _Count)
	{
		// The limit is the largest count whose product with 192 still fits in a ulong:
		// 96076792050570581 × 192 = 18446744073709551552, which is below 18446744073709551615. One
		// more element would wrap around.
		if (_Count > 96076792050570581UL)
		{
			thu();
		}
		// After the check, this multiplication cannot overflow. For example, a count of 10 gives
		// 1920 bytes.
		return _Count * 192UL;
	}

	internal static ulong pbf(ulong _Count)
	{
		if (_Count > 256204778801521550UL)
		{
			thu();
		}
		// The limit 256204778801521550 is chosen so that multiplying by 72 stays within 64 bits,
		// following the same scheme as pbe.
		return _Count * 72UL;
	}

	internal unsafe static nb* pbh(nb** _It)
	{
		// Reads the element pointer stored in the iterator's first word.
		return (nb*)(*(long*)_It);
	}

	internal unsafe static void pbk(int** _Obj)
	{
	}

	internal unsafe static bkv* pbl(bkv* self, axq* other)
	{
		return self;
	}

	internal unsafe static void pbm(axq* __unnamed000, int* _Ptr)
	{
	}

	internal unsafe static nc* pbo(nc** _It)
	{
		return (nc*)(*(long*)_It);
	}

	internal unsafe static nf* pbs(nf** _It)
	{
		return (nf*)(*(long*)_It);
	}

	internal unsafe static nm* pbz(nm** _It)
	{
		return (nm*)(*(long*)_It);
	}

	internal unsafe static void pcd(biq** _Obj)
	{
	}

	internal unsafe static blz* pce(blz* self, arz* other)
	{
		return self;
	}

	internal unsafe static void pcf(arz* __unnamed000, biq* _Ptr)
	{
	}

	internal unsafe static no* pch(no** _It)
	{
		return (no*)(*(long*)_It);
	}

	internal unsafe static void pck(csLanguage** _Left, csLanguage** _Right)
	{
		csLanguage* ptr = (csLanguage*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)ptr;
	}

	internal unsafe static xp* pcl(xp** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (xp*)result;
	}

	internal unsafe static void pcm(bjg** _Obj, bjg** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void pcn(bji** _Obj, bji** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void pco(bjo** _Obj, bjo** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static void pcp(bjy** _Obj, bjy** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal unsafe static blw* pcq(blw* _Val)
	{
		return _Val;
	}

	internal unsafe static biq* pcr(biq* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void pcs(bka** _Obj, bka** _Src)
	{
		*(long*)_Obj = *(long*)_Src;
	}

	internal static ulong pct(ulong _Count)
	{
		if (_Count > 329406144173384850UL)
		{
			thu();
		}
		return _Count * 56UL;
	}

	internal static ulong pcu(ulong _Count)
	{
		if (_Count > 209622091746699450UL)
		{
			thu();
		}
		return _Count * 88UL;
	}

	internal static ulong pcv(ulong _Count)
	{
		if (_Count > 288230376151711743UL)
		{
			// 288230376151711743 is 2^58 − 1. Times 64, that gives 2^64 − 64, the largest product
			// that still fits.
			thu();
		}
		return _Count * 64UL;
	}

	internal unsafe static biq* pcw(biq* value)
	{
		return value;
	}

	internal unsafe static void pcx(bmb* __unnamed000, biq* _Ptr)
	{
	}

	internal unsafe static xx* pdd(xx* self)
	{
		// Forwards self to pph and returns self, so the call can be used within a larger
		// expression.
		pph((arv*)self);
		return self;
	}

	internal unsafe static xx* pdd(xx* self, xx* other)
	{
		// Passes both self and other to pph, then returns self.
		pph((arv*)self, (arv*)other);
		return self;
	}

	[SpecialName]
	internal unsafe static nr* peh(nr* self, nr* other)
	{
		// other is not read, so self comes back unchanged.
		return self;
	}

	[SpecialName]
	internal unsafe static ash* pel(ash* self, ash* other)
	{
		return self;
	}

	internal unsafe static void* pem(bde* self, uint flags)
	{
		// The teardown in ppe runs first. The storage is freed afterwards only when bit 0 of flags
		// is set. With flags=1, the object is torn down and its 16 bytes are released. With
		// flags=0, only ppe runs. Either way, the same pointer value is returned.
		ppe((bim*)self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 16UL);
		}
		return self;
	}

	internal unsafe static void* pen(bdb* self, uint flags)
	{
		// Follows the same order as pem, but calls pub and frees a 24-byte block when bit 0 is
		// set.
		pub(self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 24UL);
		}
		return self;
	}

	internal unsafe static void pfa(bqr* self)
	{
		// The first byte acts as a flag. pwo runs only when that byte is nonzero, so a zero byte
		// makes the call do nothing.
		if (*(byte*)self != 0)
		{
			pwo((bxd*)self);
		}
	}

	internal unsafe static void pfm(bde* self)
	{
		ppe((bim*)self);
	}

	internal unsafe static void pfs(bqt* self)
	{
	}

	internal unsafe static void pfv(bqu* self)
	{
	}

	internal unsafe static void pgg(brb* self)
	{
	}

	internal unsafe static void pgj(bre* self)
	{
	}

	internal unsafe static void pgm(brf* self)
	{
	}

	internal unsafe static void pgo(brl* self)
	{
		// Reads the holder's first word as a handle. A zero handle skips szn, so calling this on
		// an empty holder has no effect. The remaining handle holders below follow this pattern,
		// each with its own routine.
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			szn(handle);
		}
	}

	internal unsafe static void pgp(brm* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			swh(handle);
		}
	}

	internal unsafe static void pgq(brn* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			oex(handle);
		}
	}

	internal unsafe static int* pgr(int* _Val)
	{
		return _Val;
	}

	internal unsafe static void pgs(brv* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			odz(handle);
		}
	}

	internal unsafe static void pgv(brx* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			odo(handle);
		}
	}

	internal unsafe static void phf(bsb* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			odb(handle);
		}
	}

	internal unsafe static void phg(bsc* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocy(handle);
		}
	}

	internal unsafe static void phh(bsd* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocv(handle);
		}
	}

	internal unsafe static void phi(bsg* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocs(handle);
		}
	}

	internal unsafe static void phj(bsh* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocp(handle);
		}
	}

	internal unsafe static void phk(bsi* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocm(handle);
		}
	}

	internal unsafe static void phl(bsj* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			ocd(handle);
		}
	}

	internal unsafe static void phm(bsk* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			obw(handle);
		}
	}

	internal unsafe static void phn(bsl* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			obt(handle);
		}
	}

	internal unsafe static void pho(bsm* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			obq(handle);
		}
	}

	internal unsafe static void php(bsn* self)
	{
		ulong handle = (ulong)(*(long*)self);
		if (handle != 0UL)
		{
			obi(handle);
		}
	}

	internal unsafe static void phq(bso* self)
	{
		ulong handle = (ulong)(*(long*)self);
		// Unlike the other handle holders, this one treats a nonzero word as a pointer and frees
		// 16 bytes there directly.
		if (handle != 0UL)
		{
			delete((void*)handle, 16UL);
		}
	}

	/// <summary>
	/// Clears the stored word to zero. A zero test on this holder would then report empty.
	/// </summary>
	internal unsafe static _Basic_container_proxy_ptr12* phs(_Basic_container_proxy_ptr12* self)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Stores _Ptr_ as the holder's first word and returns self. The pointer is not checked, so
	/// null is stored as-is.
	/// </summary>
	internal unsafe static btm* pjf(btm* self, csEdge* _Ptr_)
	{
		*(long*)self = (long)_Ptr_;
		return self;
	}

	internal unsafe static void pjg(btr* self)
	{
		psm((bts*)self);
	}

	internal unsafe static _Container_proxy* pkj(bod* self, ulong _Count)
	{
		// 1152921504606846975 is 2^60 − 1, so the 16-byte product can reach at most 2^64 − 16
		// without wrapping.
		if (_Count > 1152921504606846975UL)
		{
			thu();
		}
		ulong bytes = _Count * 16UL;
		void* result;
		// A count of 0 returns null without allocating. For example, 10 elements make 160 bytes,
		// which go through @new. 300 elements make 4800 bytes, which reach the 4096-byte threshold
		// and go through thm.
		if (bytes == 0UL)
		{
			result = null;
		}
		else if (bytes >= 4096UL)
		{
			result = thm(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (_Container_proxy*)result;
	}

	internal unsafe static csVector* pkk(bdy* holder)
	{
		return (csVector*)(*(long*)holder);
	}

	internal unsafe static csMatrix* pkl(bdz* holder)
	{
		return (csMatrix*)(*(long*)holder);
	}

	internal unsafe static cDPSPlateSegment* pkm(bea* holder)
	{
		return (cDPSPlateSegment*)(*(long*)holder);
	}

	internal unsafe static cDPSSection.Builder* pkn(beb* holder)
	{
		return (cDPSSection.Builder*)(*(long*)holder);
	}

	internal unsafe static bed* pkp(bed* self)
	{
		return self;
	}

	internal unsafe static cDPSSection* pkr(auk* holder)
	{
		return (cDPSSection*)(*(long*)holder);
	}

	internal unsafe static t_DBSecDraft_Hot_Rolled_Neck* pkt(aul* holder)
	{
		return (t_DBSecDraft_Hot_Rolled_Neck*)(*(long*)holder);
	}

	internal unsafe static t_DBSectionDesignParam_Steel* pkv(aum* holder)
	{
		return (t_DBSectionDesignParam_Steel*)(*(long*)holder);
	}

	internal unsafe static Intermediate_Stiffener* pkx(aun* holder)
	{
		return (Intermediate_Stiffener*)(*(long*)holder);
	}

	internal unsafe static ll* pky(lk* holder)
	{
		return (ll*)(*(long*)holder);
	}

	internal unsafe static cColdFormedStiffener* pla(ake* holder)
	{
		return (cColdFormedStiffener*)(*(long*)holder);
	}

	internal unsafe static t_DBSecDraft_Section* plc(auo* holder)
	{
		return (t_DBSecDraft_Section*)(*(long*)holder);
	}

	internal unsafe static t_DBSection* ple(aup* holder)
	{
		return (t_DBSection*)(*(long*)holder);
	}

	internal unsafe static ais* plg(ajl* holder)
	{
		return (ais*)(*(long*)holder);
	}

	internal unsafe static t_DBSecDraft_Design_Stiffener* plm(aje* holder)
	{
		return (t_DBSecDraft_Design_Stiffener*)(*(long*)holder);
	}

	internal unsafe static Edge_Stiffener* ply(ajb* holder)
	{
		return (Edge_Stiffener*)(*(long*)holder);
	}

	internal unsafe static csEdge* pmi(aiy* holder)
	{
		return (csEdge*)(*(long*)holder);
	}

	internal unsafe static nv* pmj(nv* self, akx* _Cont)
	{
		*(long*)self = (long)_Cont;
		return self;
	}

	internal unsafe static double* pmk(aky* holder)
	{
		return (double*)(*(long*)holder);
	}

	internal unsafe static nu* pml(nu* self, ait* _Cont)
	{
		*(long*)self = (long)_Cont;
		return self;
	}

	internal unsafe static int* pmm(auf* holder)
	{
		return (int*)(*(long*)holder);
	}

	internal unsafe static nt* pmn(nt* self, amw* _Cont)
	{
		*(long*)self = (long)_Cont;
		return self;
	}

	internal unsafe static bew* pmp(bew* self)
	{
		return self;
	}

	internal unsafe static csVector* pmq(amx* holder)
	{
		return (csVector*)(*(long*)holder);
	}

	internal unsafe static csPolygonEdge* pmt(ain* holder)
	{
		return (csPolygonEdge*)(*(long*)holder);
	}

	internal unsafe static void pni(amd* self, ulong _Newcapacity)
	{
		// Compares the requested capacity with the limit from psu. A larger request first calls
		// pss, and pst is then called with the requested capacity. The other capacity helpers
		// below follow the same pattern with their own limit, handler and setter.
		if (_Newcapacity > psu(self))
		{
			pss();
		}
		pst(self, _Newcapacity);
	}

	internal unsafe static void pnk(ajj* self, ulong _Newcapacity)
	{
		if (_Newcapacity > psx(self))
		{
			psv();
		}
		psw(self, _Newcapacity);
	}

	internal unsafe static ayc* ogb(ayc* self)
	{
		return self;
	}

	internal unsafe static void pnm(amo* self, ulong _Newcapacity)
	{
		if (_Newcapacity > pta(self))
		{
			psy();
		}
		psz(self, _Newcapacity);
	}

	internal unsafe static void pns(amr* self, ulong _Newcapacity)
	{
		if (_Newcapacity > pte(self))
		{
			ptc();
		}
		ptd(self, _Newcapacity);
	}

	internal unsafe static SyrirexFolderData* pnt(ahb* self)
	{
		// Reinterprets the same address as SyrirexFolderData. No data is converted or copied.
		return (SyrirexFolderData*)self;
	}

	internal unsafe static SyrirexModelData* pnu(aha* self)
	{
		return (SyrirexModelData*)self;
	}

	internal unsafe static bgg* pnx(bgg* self)
	{
		return self;
	}

	internal unsafe static void pnz(amz* self, ulong _Newcapacity)
	{
		if (_Newcapacity > pth(self))
		{
			ptf();
		}
		ptg(self, _Newcapacity);
	}

	internal unsafe static void poc(anf* self, ulong _Newcapacity)
	{
		if (_Newcapacity > ptk(self))
		{
			pti();
		}
		ptj(self, _Newcapacity);
	}

	internal unsafe static void poe(ang* self, ulong _Newcapacity)
	{
		if (_Newcapacity > ptn(self))
		{
			ptl();
		}
		ptm(self, _Newcapacity);
	}

	internal unsafe static void pog(aeu* self, ulong _Newcapacity)
	{
		if (_Newcapacity > ptq(self))
		{
			pto();
		}
		ptp(self, _Newcapacity);
	}

	internal unsafe static void poi(aet* self, ulong _Newcapacity)
	{
		if (_Newcapacity > ptu(self))
		{
			pts();
		}
		ptt(self, _Newcapacity);
	}

	internal unsafe static void pok(aes* self, ulong _Newcapacity)
	{
		if (_Newcapacity > ptx(self))
		{
			ptv();
		}
		ptw(self, _Newcapacity);
	}

	internal unsafe static bad* pol(aoc* self, bad* value)
	{
		// self is ignored and value is returned as-is.
		return value;
	}

	internal unsafe static bpn* pom(bac* self, ulong _Count)
	{
		// 576460752303423487 is 2^59 − 1. Times 32, that gives 2^64 − 32, which keeps the product
		// within 64 bits. The empty and size-threshold paths below work as in pkj.
		if (_Count > 576460752303423487UL)
		{
			thu();
		}
		ulong bytes = _Count * 32UL;
		void* result;
		if (bytes == 0UL)
		{
			result = null;
		}
		else if (bytes >= 4096UL)
		{
			result = thm(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (bpn*)result;
	}

	internal unsafe static azt* pon(aod* self, azt* value)
	{
		return value;
	}

	internal unsafe static bpo* poo(bah* self, ulong _Count)
	{
		if (_Count > 576460752303423487UL)
		{
			thu();
		}
		ulong bytes = _Count * 32UL;
		void* result;
		if (bytes == 0UL)
		{
			result = null;
		}
		else if (bytes >= 4096UL)
		{
			result = thm(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (bpo*)result;
	}

	internal unsafe static ban* pop(aog* self, ban* value)
	{
		return value;
	}

	internal unsafe static bpp* poq(bam* self, ulong _Count)
	{
		// The limit is twice pbe's limit, so multiplying by 96 gives the same maximum of
		// 18446744073709551552 bytes.
		if (_Count > 192153584101141162UL)
		{
			thu();
		}
		ulong bytes = _Count * 96UL;
		void* result;
		if (bytes == 0UL)
		{
			result = null;
		}
		else if (bytes >= 4096UL)
		{
			result = thm(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (bpp*)result;
	}

	internal unsafe static void pos(bdb* self)
	{
		// Makes the same pub call as pau and pen, but never frees the storage.
		pub(self);
	}
}
