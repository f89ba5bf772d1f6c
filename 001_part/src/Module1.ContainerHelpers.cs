/*
 * Provides pointer-level helpers over native container, iterator, allocator, guard and optional
 * layouts, treating each object as raw memory rather than as a managed value. Most helpers do one
 * of three things: return their argument unchanged, reinterpret a pointer as another type at the
 * same address, or copy one 8-byte value between objects. The Reserve overloads compare a
 * requested capacity against a fixed limit and call a separate routine before the growth routine
 * when the limit is exceeded. ConstructIterator, MakeIterator and Begin store an address in the
 * first 8 bytes of an iterator, and IsEqual and IsNotEqual compare those stored addresses. No
 * fields are kept between calls, so any ordering comes from the caller pairing construction with
 * release, as ConstructGuard and ReleaseGuard need.
 */
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Reinterprets self as nlohmann.aqq* at the same address with no offset adjustment, so the
    /// result is only meaningful when the aqq part starts at byte 0 of aea. The other AsBase
    /// overloads below, along with AsFirstBase and AsSecondBase, follow the same zero-offset
    /// pattern.
    /// </summary>
    internal static unsafe nlohmann.aqq* AsBase(std.aea* self)
    {
        return (nlohmann.aqq*)self;
    }

    /// <summary>
    /// Checks the requested capacity against MaxSize(aol), which is 192153584101141162. A request
    /// of 192153584101141163 takes the branch and calls puc first, and pud is reached afterwards
    /// only if puc returns. A request equal to the limit goes straight to pud. The check must stay
    /// ahead of the growth call, or an oversized request would reach pud unchecked.
    /// </summary>
    internal static unsafe void Reserve(std.aol* self, ulong _Newcapacity)
    {
        if (_Newcapacity > MaxSize(self))
        {
            puc();
        }
        pud(self, _Newcapacity);
    }

    /// <summary>
    /// Same check-then-grow order as the aol overload, using MaxSize(aqg) = 109802048057794950 as
    /// the limit, puf for the over-limit case and pug for the growth.
    /// </summary>
    internal static unsafe void Reserve(std.aqg* self, ulong _Newcapacity)
    {
        if (_Newcapacity > MaxSize(self))
        {
            puf();
        }
        pug(self, _Newcapacity);
    }

    /// <summary>
    /// Writes the address of _Where into the first 8 bytes of result and returns result, so the
    /// call can be nested directly in an expression. A null _Where yields an iterator holding 0.
    /// The 8-byte write assumes 8-byte pointers.
    /// </summary>
    internal static unsafe std.aqj* MakeIterator(std.aqn* self, std.aqj* result, std.bjy* _Where)
    {
        *(long*)result = (long)_Where;
        return result;
    }

    /// <summary>
    /// Passes the same address twice, once viewed as blw and once as bya, matching AsFirstBase and
    /// AsSecondBase. Both of those return self unchanged, so qlm sees both views starting at byte 0
    /// of bim.
    /// </summary>
    internal static unsafe void Tidy(std.bim* self)
    {
        qlm((std.blw*)self, (std.bya*)self);
    }

    /// <summary>
    /// Same store as the aqn overload, but it records a bka node address into a bxa iterator.
    /// </summary>
    internal static unsafe std.bxa* MakeIterator(std.ask* self, std.bxa* result, std.bka* _Where)
    {
        *(long*)result = (long)_Where;
        return result;
    }

    internal static unsafe int* AddressOf(int* _Val)
    {
        return _Val;
    }

    internal static unsafe std.xp* AsBase(std.ahy* self)
    {
        return (std.xp*)self;
    }

    /// <summary>
    /// Check-then-grow order with MaxSize(ais) = 4611686018427387903 as the limit, put for the
    /// over-limit case and puu for the growth.
    /// </summary>
    internal static unsafe void Reserve(std.ais* self, ulong _Newcapacity)
    {
        if (_Newcapacity > MaxSize(self))
        {
            put();
        }
        puu(self, _Newcapacity);
    }

    internal static unsafe std.bci* GetSelf(std.bci* self)
    {
        return self;
    }

    /// <summary>
    /// Reads the first 8 bytes of self as a csLanguage address. An object whose first 8 bytes are
    /// zero yields null.
    /// </summary>
    internal static unsafe csLanguage* GetPointer(std.avw* self)
    {
        return *(csLanguage**)self;
    }

    /// <summary>
    /// Takes its limit from ssm(self) rather than from a MaxSize overload, then keeps the same
    /// order: ssk when the request exceeds that value, and ssj for the growth.
    /// </summary>
    internal static unsafe void Reserve(std.auc* self, ulong _Newcapacity)
    {
        if (_Newcapacity > ssm(self))
        {
            ssk();
        }
        ssj(self, _Newcapacity);
    }

    /// <summary>
    /// Tests only the first byte of self. A nonzero byte calls pwo and a zero byte does nothing.
    /// This method does not clear the byte itself, so a second call sees whatever pwo left there.
    /// </summary>
    internal static unsafe void Reset(boost.optional_detail.bxd* self)
    {
        if (*(byte*)self != 0)
        {
            pwo(self);
        }
    }

    /// <summary>
    /// Check-then-grow order with MaxSize(aud) = 576460752303423487, puy for the over-limit case
    /// and puz for the growth.
    /// </summary>
    internal static unsafe void Reserve(std.aud* self, ulong _Newcapacity)
    {
        if (_Newcapacity > MaxSize(self))
        {
            puy();
        }
        puz(self, _Newcapacity);
    }

    /// <summary>
    /// Has an empty body, so calling it leaves the memory at self exactly as it was.
    /// </summary>
    internal static unsafe void Destroy(std.btl* self)
    {
    }

    /// <summary>
    /// Zeroes the first 8 bytes of self, so a later read of that field sees null until an address
    /// is stored there. Returns self so construction can be chained.
    /// </summary>
    internal static unsafe std._Container_base12* InitContainerBase(std._Container_base12* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Stores only the node address in the first 8 bytes of self. The container is not recorded in
    /// the iterator, so the iterator's entire state is that one address.
    /// </summary>
    internal static unsafe std.aqj* ConstructIterator(std.aqj* self, std.bjy* node, std.bjz* container)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe std.bxa* ConstructIterator(std.bxa* self, std.bka* node, std.bkb* container)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe std.bii* ConstructIterator(std.bii* self, std.bjy* node, std.bjz* container)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe std.bxq* ConstructIterator(std.bxq* self, std.bka* node, std.bkb* container)
    {
        *(long*)self = (long)node;
        return self;
    }

    /// <summary>
    /// Has an empty body, so the pointer is not released by this call.
    /// </summary>
    internal static unsafe void Deallocate(boost.bpz* self, void* pointer)
    {
    }

    /// <summary>
    /// Copies the first 8 bytes of self into result. The iterator then holds whatever address self
    /// stores first, and a zero there gives an iterator holding 0.
    /// </summary>
    internal static unsafe std.nw* Begin(std.alt* self, std.nw* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe std.nc* Begin(std.alx* self, std.nc* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Returns a fixed limit that does not depend on the state of self. Several types return this
    /// identical number: amd, amo, aya, aym, asi and biz.
    /// </summary>
    internal static unsafe ulong MaxSize(std.amd* self)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe ulong MaxSize(std.ajj* self)
    {
        return 1152921504606846975UL;
    }

    internal static unsafe ulong MaxSize(std.amo* self)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe std.nx* Begin(std.amq* self, std.nx* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// The same value, 1537228672809129301, is also returned by MaxSize(ayr).
    /// </summary>
    internal static unsafe ulong MaxSize(std.amr* self)
    {
        return 1537228672809129301UL;
    }

    internal static unsafe ulong MaxSize(std.amz* self)
    {
        return 288230376151711743UL;
    }

    internal static unsafe ulong MaxSize(std.anf* self)
    {
        return 209622091746699450UL;
    }

    internal static unsafe ulong MaxSize(std.ang* self)
    {
        return 1152921504606846975UL;
    }

    internal static unsafe ulong MaxSize(std.aeu* self)
    {
        return 576460752303423487UL;
    }

    internal static unsafe ulong MaxSize(std.aet* self)
    {
        return 461168601842738790UL;
    }

    internal static unsafe ulong MaxSize(std.aes* self)
    {
        return 4611686018427387903UL;
    }

    internal static unsafe std.bad* AsBase(std.aoc* self)
    {
        return (std.bad*)self;
    }

    internal static unsafe std.azt* AsBase(std.aod* self)
    {
        return (std.azt*)self;
    }

    internal static unsafe std.ban* AsBase(std.aog* self)
    {
        return (std.ban*)self;
    }

    /// <summary>
    /// This constant is the limit that Reserve(aol) checks before calling pud.
    /// </summary>
    internal static unsafe ulong MaxSize(std.aol* self)
    {
        return 192153584101141162UL;
    }

    /// <summary>
    /// This constant is the limit that Reserve(aqg) checks before calling pug.
    /// </summary>
    internal static unsafe ulong MaxSize(std.aqg* self)
    {
        return 109802048057794950UL;
    }

    internal static unsafe std.ny* Begin(std.aqn* self, std.ny* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Both AsFirstBase and AsSecondBase return self at the same address, which is how Tidy can
    /// hand both views to qlm.
    /// </summary>
    internal static unsafe std.blw* AsFirstBase(std.bim* self)
    {
        return (std.blw*)self;
    }

    internal static unsafe std.bya* AsSecondBase(std.bim* self)
    {
        return (std.bya*)self;
    }

    /// <summary>
    /// Delegates the whole insertion to qmi. Any duplicate or failure handling therefore belongs to
    /// qmi, not to this method.
    /// </summary>
    internal static unsafe void Add(std.arv* self, boost.bimaps.relation.biq* _Val)
    {
        qmi(self, _Val);
    }

    /// <summary>
    /// Reads the float stored at byte 0 of self. MaxLoadFactorRef(agc) returns the address of this
    /// same float, so a write through that pointer changes what this method reads next.
    /// </summary>
    internal static unsafe float MaxLoadFactor(std.agc* self)
    {
        return *(float*)self;
    }

    internal static unsafe ulong MaxSize(std.ask* self)
    {
        return 768614336404564650UL;
    }

    internal static unsafe std.no* Begin(std.ask* self, std.no* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// This constant is the limit that Reserve(ais) checks before calling puu.
    /// </summary>
    internal static unsafe ulong MaxSize(std.ais* self)
    {
        return 4611686018427387903UL;
    }

    /// <summary>
    /// Uses the same first-byte test as Reset on this type: pwo runs only when the byte is nonzero,
    /// and the byte is not cleared here.
    /// </summary>
    internal static unsafe void Destroy(boost.optional_detail.bxd* self)
    {
        if (*(byte*)self != 0)
        {
            pwo(self);
        }
    }

    /// <summary>
    /// This constant is the limit that Reserve(aud) checks before calling puz.
    /// </summary>
    internal static unsafe ulong MaxSize(std.aud* self)
    {
        return 576460752303423487UL;
    }

    /// <summary>
    /// Reads the 8-byte target that ConstructGuard stored and reinterprets its bits as ulong. A
    /// nonzero target is handed to pws and a zero target skips it. Storing 0 into the guard before
    /// release is therefore enough to make release do nothing.
    /// </summary>
    internal static unsafe void ReleaseGuard(std.agc._Clear_guard* self)
    {
        var _Target_ = (ulong)*(long*)self;
        if (_Target_ != 0UL)
        {
            pws(_Target_);
        }
    }

    /// <summary>
    /// Records the target address in the first 8 bytes of the guard. This must happen before
    /// ReleaseGuard, which reads that field. A null target makes the later release skip pws.
    /// </summary>
    internal static unsafe std.agc._Clear_guard* ConstructGuard(std.agc._Clear_guard* self, std.agc* _Target_)
    {
        *(long*)self = (long)_Target_;
        return self;
    }

    internal static unsafe ulong MaxSize(std.aya* allocator)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe ulong MaxSize(std.ayc* allocator)
    {
        return 1152921504606846975UL;
    }

    internal static unsafe ulong MaxSize(std.aym* allocator)
    {
        return 2305843009213693951UL;
    }

    /// <summary>
    /// Compares the 8-byte values stored at the start of each iterator. The ternary yields 1 when
    /// they are equal and 0 otherwise, so comparing with 0 means the two iterators hold different
    /// addresses. The U1 attribute marshals the bool as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqual(std.no* self, std.no* _Right)
    {
        return unchecked((uint)(*(long*)self == *(long*)_Right ? 1 : 0)) == 0;
    }

    /// <summary>
    /// Uses the same stored-address comparison as IsNotEqual, but tests for a nonzero result
    /// instead.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(std.no* self, std.no* _Right)
    {
        return unchecked((uint)(*(long*)self == *(long*)_Right ? 1 : 0)) != 0;
    }

    /// <summary>
    /// Reads the address stored in self and adds 16 bytes. For example, a stored 0x1000 gives
    /// 0x1010. A stored 0 gives address 16, which is not null, so a null test on the result cannot
    /// detect an empty iterator.
    /// </summary>
    internal static unsafe int* GetValuePointer(std.no* self)
    {
        return (int*)(*(long*)self + 16L);
    }

    internal static unsafe ulong MaxSize(std.ayr* allocator)
    {
        return 1537228672809129301UL;
    }

    internal static unsafe ulong MaxSize(std.ayt* allocator)
    {
        return 288230376151711743UL;
    }

    internal static unsafe ulong MaxSize(std.ayz* allocator)
    {
        return 209622091746699450UL;
    }

    internal static unsafe ulong MaxSize(std.azb* allocator)
    {
        return 1152921504606846975UL;
    }

    internal static unsafe ulong MaxSize(std.azu* allocator)
    {
        return 576460752303423487UL;
    }

    internal static unsafe ulong MaxSize(std.azw* allocator)
    {
        return 461168601842738790UL;
    }

    internal static unsafe ulong MaxSize(std.azy* allocator)
    {
        return 4611686018427387903UL;
    }

    internal static unsafe std.bad* AsBase(std.bpb* self)
    {
        return (std.bad*)self;
    }

    internal static unsafe std.azt* AsBase(std.bpc* self)
    {
        return (std.azt*)self;
    }

    internal static unsafe std.ban* AsBase(std.bpd* self)
    {
        return (std.ban*)self;
    }

    internal static unsafe std.bys* AsBase(std.bdb* self)
    {
        return (std.bys*)self;
    }

    internal static unsafe ulong MaxSize(std.bap* allocator)
    {
        return 192153584101141162UL;
    }

    internal static unsafe ulong MaxSize(std.bbd* allocator)
    {
        return 109802048057794950UL;
    }

    internal static unsafe std.bya* AsBase(std.byt* self)
    {
        return (std.bya*)self;
    }

    /// <summary>
    /// Returns a fixed limit that does not depend on self. The value is the same as MaxSize(amd).
    /// </summary>
    internal static unsafe ulong MaxSize(std.asi* self)
    {
        return 2305843009213693951UL;
    }

    /// <summary>
    /// Returns the address of the float at byte 0, the same value that MaxLoadFactor(agc) reads.
    /// </summary>
    internal static unsafe float* MaxLoadFactorRef(std.agc* self)
    {
        return (float*)self;
    }

    internal static unsafe ulong MaxSize(std.bcd* allocator)
    {
        return 768614336404564650UL;
    }

    internal static unsafe ulong MaxSize(std.bci* allocator)
    {
        return 4611686018427387903UL;
    }

    internal static unsafe ulong MaxSize(std.aue* allocator)
    {
        return 576460752303423487UL;
    }

    internal static unsafe std.bys* AsBase(std.bzd* self)
    {
        return (std.bys*)self;
    }

    internal static unsafe std.biz* AsBase(std.biy* self)
    {
        return (std.biz*)self;
    }

    internal static unsafe ulong MaxSize(std.biz* allocator)
    {
        return 2305843009213693951UL;
    }

    /// <summary>
    /// Same shape as the agc overload: the float sits at byte 0 of axy and is returned by address.
    /// </summary>
    internal static unsafe float* MaxLoadFactorRef(std.axy* self)
    {
        return (float*)self;
    }

    /// <summary>
    /// GetLocale and GetAddress both return self unchanged, only typed differently, so the two
    /// results are always the same address.
    /// </summary>
    internal static unsafe std.locale* GetLocale(boost.optional_detail.bzg* self)
    {
        return (std.locale*)self;
    }

    internal static unsafe void* GetAddress(boost.optional_detail.bzg* self)
    {
        return (void*)self;
    }

    internal static unsafe void Destroy(std.bkb* self)
    {
    }

    /// <summary>
    /// Returns its argument unchanged. All the Forward, ForwardValue, Move, Identity and AddressOf
    /// overloads in this class work the same way: they never dereference or copy, and the caller
    /// gets back the very address it passed in.
    /// </summary>
    internal static unsafe std.aea* Forward(std.aea* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aha* Forward(std.aha* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ahy* Forward(std.ahy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ahb* Forward(std.ahb* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes nothing into self and returns it unchanged. Every ConstructAllocator overload here is
    /// shaped this way.
    /// </summary>
    internal static unsafe std.axl* ConstructAllocator(std.axl* self, std.axn* other)
    {
        return self;
    }

    internal static unsafe std.axu* ConstructAllocator(std.axu* self, std.axw* other)
    {
        return self;
    }

    internal static unsafe std.ayo* ConstructAllocator(std.ayo* self, std.ayp* other)
    {
        return self;
    }

    internal static unsafe std.bbf* ConstructAllocator(std.bbf* self, std.bbg* other)
    {
        return self;
    }

    internal static unsafe std.bcd* ConstructAllocator(std.bcd* self, std.axq* other)
    {
        return self;
    }

    /// <summary>
    /// Returns an int rather than a bool: 1 when the two pointed-to values are equal and 0
    /// otherwise. Both pointers are dereferenced.
    /// </summary>
    internal static unsafe int ElementsEqual(int* pElement1, int* pElement2)
    {
        return *pElement1 == *pElement2 ? 1 : 0;
    }

    /// <summary>
    /// Returns qsf's result unchanged. The U1 attribute marshals it as a single byte, and whatever
    /// is written to result is up to qsf.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryParseUuid(std.xq* arg, boost.uuids.uuid* result)
    {
        return qsf(arg, result);
    }

    internal static unsafe void Destroy(cs.sv* self)
    {
    }

    /// <summary>
    /// Identity returns t unchanged, like the Forward overloads.
    /// </summary>
    internal static unsafe t_Objs* Identity(t_Objs* t)
    {
        return t;
    }

    internal static unsafe boost.uuids.uuid* Identity(boost.uuids.uuid* t)
    {
        return t;
    }

    internal static unsafe std.aqj* Forward(std.aqj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.xp* Forward(std.xp* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The hash value comes entirely from oef applied to the key.
    /// </summary>
    internal static unsafe ulong Hash(std.bbb* self, std.xp* _Keyval)
    {
        return oef(_Keyval);
    }

    internal static unsafe e_UserRight* Forward(e_UserRight* _Arg)
    {
        return _Arg;
    }

    internal static unsafe t_Objs* Forward(t_Objs* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The hash value comes entirely from sql applied to the key.
    /// </summary>
    internal static unsafe ulong Hash(std.axy* self, int* _Keyval)
    {
        return sql(_Keyval);
    }

    /// <summary>
    /// Unlike Forward, this dereferences one level and returns the address stored at _It, so _It
    /// itself must point to readable memory.
    /// </summary>
    internal static unsafe double* GetUnwrapped(double** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Subtracts the two stored addresses and shifts right by 3 to divide the byte difference by 8.
    /// For example, a first address of 0x1000 and a last address of 0x1028 give 40 bytes, which is
    /// 5. A last address below the first gives a negative count.
    /// </summary>
    internal static unsafe long Distance(double** _First, double** _Last)
    {
        return (*(long*)_Last - *(long*)_First) >> 3;
    }

    internal static unsafe double* GetUnwrappedN(double** _It, long _Off)
    {
        return *_It;
    }

    /// <summary>
    /// Copies the 8-byte value pointed to by value into self. The tag parameter only selects this
    /// overload.
    /// </summary>
    internal static unsafe std.axc* ConstructCompressedPair(std.axc* self, std._Zero_then_variadic_args_t tag, csEdge** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe csVector* Forward(csVector* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* Forward(float* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Has an empty body, so the elements between _First and _Last are left untouched. The same
    /// holds for every DestroyRange overload in this class.
    /// </summary>
    internal static unsafe void DestroyRange(std.amx* _First, std.amx* _Last)
    {
    }

    internal static unsafe std.nt* Forward(std.nt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyRange(std.auf* _First, std.auf* _Last)
    {
    }

    internal static unsafe std.nu* Forward(std.nu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyRange(std.aky* _First, std.aky* _Last)
    {
    }

    internal static unsafe std.nv* Forward(std.nv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* Forward(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Move returns the same address it was given; nothing is moved or cleared.
    /// </summary>
    internal static unsafe int* Move(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe cColdFormedStiffener* AddressOf(cColdFormedStiffener* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Reads the address held by _Right, then zeroes _Right, then stores the read address into
    /// self, so afterwards only self holds it. Reading first keeps the case self == _Right correct:
    /// the value read is p, the zero write is then overwritten by p, and the result is still p.
    /// </summary>
    internal static unsafe std.lk* MoveConstruct(std.lk* self, std.lk* _Right)
    {
        var pointer = *(ll**)_Right;
        *(long*)_Right = 0L;
        *(long*)self = (long)pointer;
        return self;
    }

    internal static unsafe t_DBSection* AddressOf(t_DBSection* _Val)
    {
        return _Val;
    }

    internal static unsafe t_DBSecDraft_Section* AddressOf(t_DBSecDraft_Section* _Val)
    {
        return _Val;
    }

    internal static unsafe t_DBSectionDesignParam_Steel* AddressOf(t_DBSectionDesignParam_Steel* _Val)
    {
        return _Val;
    }

    internal static unsafe csLanguage.ModuleType* Forward(csLanguage.ModuleType* _Arg)
    {
        return _Arg;
    }

    internal static unsafe csLanguage* AddressOf(csLanguage* _Val)
    {
        return _Val;
    }

    internal static unsafe std.awl* Forward(std.awl* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mm* Forward(std.mm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awn* Forward(std.awn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mn* Forward(std.mn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awp* Forward(std.awp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mo* Forward(std.mo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awr* Forward(std.awr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mp* Forward(std.mp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe SecDrafter_PlateSegmentDB* Forward(SecDrafter_PlateSegmentDB* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awt* Forward(std.awt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mq* Forward(std.mq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awv* Forward(std.awv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mr* Forward(std.mr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.awx* Forward(std.awx* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ms* Forward(std.ms* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ly* Forward(std.ly* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.axf* Forward(std.axf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mt* Forward(std.mt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.axn* ConstructAllocator(std.axn* self, std.axl* other)
    {
        return self;
    }

    /// <summary>
    /// Passes the pointer to delete with a fixed byte count of 16. The allocator argument _Al plays
    /// no part in the result.
    /// </summary>
    internal static unsafe void Deallocate(std.bod* _Al, std._Container_proxy* _Ptr)
    {
        delete((void*)_Ptr, 16UL);
    }

    internal static unsafe std.axq* Forward(std.axq* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the pointer unchanged; there is no dereference here, unlike GetUnwrapped and
    /// ToRawPointer.
    /// </summary>
    internal static unsafe std._Container_proxy* ToAddress(std._Container_proxy* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.axw* ConstructAllocator(std.axw* self, std.axu* other)
    {
        return self;
    }

    internal static unsafe std.aya* Forward(std.aya* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bfr** Forward(std.bfr** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bfr* GetUnwrapped(std.bfr** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Returns the address stored at _Val, exactly as GetUnwrapped(bfr**) does.
    /// </summary>
    internal static unsafe std.bfr* ToRawPointer(std.bfr** _Val)
    {
        return *_Val;
    }

    internal static unsafe std.mc* Forward(std.mc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ayc* Forward(std.ayc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mc** Forward(std.mc** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mc** Move(std.mc** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mc* GetUnwrapped(std.mc** _It)
    {
        return *_It;
    }

    internal static unsafe std.aym* Forward(std.aym* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aiv** Forward(std.aiv** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aiv* GetUnwrapped(std.aiv** _It)
    {
        return *_It;
    }

    internal static unsafe std.aiv* ToRawPointer(std.aiv** _Val)
    {
        return *_Val;
    }

    internal static unsafe std.ayp* ConstructAllocator(std.ayp* self, std.ayo* other)
    {
        return self;
    }

    internal static unsafe std.ayr* Forward(std.ayr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe apiObjInf** Forward(apiObjInf** _Arg)
    {
        return _Arg;
    }

    internal static unsafe apiObjInf* GetUnwrapped(apiObjInf** _It)
    {
        return *_It;
    }

    internal static unsafe apiObjInf* ToRawPointer(apiObjInf** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Reads the count as a long and reinterprets its bits as ulong for qva, so the value is
    /// carried over unchanged. For example, a count of 4 results in qva(_Al, 4).
    /// </summary>
    internal static unsafe csVector* Allocate(std.bgg* _Al, ulong* _Count)
    {
        return qva(_Al, (ulong)*(long*)_Count);
    }

    internal static unsafe csVector* GetUnwrapped(csVector** _It)
    {
        return *_It;
    }

    internal static unsafe std.ayt* Forward(std.ayt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.any** Forward(std.any** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.any* GetUnwrapped(std.any** _It)
    {
        return *_It;
    }

    internal static unsafe std.ayz* Forward(std.ayz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe cTutorialEvent** Forward(cTutorialEvent** _Arg)
    {
        return _Arg;
    }

    internal static unsafe cTutorialEvent* GetUnwrapped(cTutorialEvent** _It)
    {
        return *_It;
    }

    internal static unsafe std.azb* Forward(std.azb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe boost.uuids.uuid** Forward(boost.uuids.uuid** _Arg)
    {
        return _Arg;
    }

    internal static unsafe boost.uuids.uuid* GetUnwrapped(boost.uuids.uuid** _It)
    {
        return *_It;
    }

    internal static unsafe boost.uuids.uuid* ToRawPointer(boost.uuids.uuid** _Val)
    {
        return *_Val;
    }

    internal static unsafe std.azu* Forward(std.azu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aob** Forward(std.aob** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aob** Move(std.aob** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aob* GetUnwrapped(std.aob** _It)
    {
        return *_It;
    }

    internal static unsafe std.azw* Forward(std.azw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aev** Forward(std.aev** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aev** Move(std.aev** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aev* GetUnwrapped(std.aev** _It)
    {
        return *_It;
    }

    internal static unsafe e_UserRight** Forward(e_UserRight** _Arg)
    {
        return _Arg;
    }

    internal static unsafe e_UserRight* GetUnwrapped(e_UserRight** _It)
    {
        return *_It;
    }

    internal static unsafe e_UserRight* ToRawPointer(e_UserRight** _Val)
    {
        return *_Val;
    }

    internal static unsafe std.azy* Forward(std.azy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe e_UserRight** Move(e_UserRight** _Arg)
    {
        return _Arg;
    }

    internal static unsafe e_UserRight** ForwardValue(e_UserRight** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bac* Forward(std.bac* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees with a fixed size of 32 bytes. Deallocate for bah also uses 32, and the one for bam
    /// uses 96.
    /// </summary>
    internal static unsafe void Deallocate(std.bac* _Al, std.bpn* _Ptr)
    {
        delete((void*)_Ptr, 32UL);
    }

    internal static unsafe std.bah* Forward(std.bah* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Deallocate(std.bah* _Al, std.bpo* _Ptr)
    {
        delete((void*)_Ptr, 32UL);
    }

    internal static unsafe std.bam* Forward(std.bam* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Deallocate(std.bam* _Al, std.bpp* _Ptr)
    {
        delete((void*)_Ptr, 96UL);
    }

    internal static unsafe std.bap* Forward(std.bap* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bho** Forward(std.bho** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bho* GetUnwrapped(std.bho** _It)
    {
        return *_It;
    }

    internal static unsafe std.bbd* Forward(std.bbd* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DenormalizedUserData** Forward(DenormalizedUserData** _Arg)
    {
        return _Arg;
    }

    internal static unsafe DenormalizedUserData* GetUnwrapped(DenormalizedUserData** _It)
    {
        return *_It;
    }

    internal static unsafe std.bbg* ConstructAllocator(std.bbg* self, std.bbf* other)
    {
        return self;
    }

    internal static unsafe std.axq* ConstructAllocator(std.axq* self, std.bcd* other)
    {
        return self;
    }

    internal static unsafe std.bci* Forward(std.bci* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float** Forward(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe float** Move(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* GetUnwrapped(float** _It)
    {
        return *_It;
    }

    internal static unsafe float* ToRawPointer(float** _Val)
    {
        return *_Val;
    }

    internal static unsafe ulong* Forward(ulong* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bcm* Forward(std.bcm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe cs.sv** Forward(cs.sv** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.aue* Forward(std.aue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.xp** Forward(std.xp** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.xp* GetUnwrapped(std.xp** _It)
    {
        return *_It;
    }

    internal static unsafe int* GetUnwrapped(int** _It)
    {
        return *_It;
    }

    internal static unsafe int** Forward(int** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the address stored at _It, the same result as GetUnwrapped(int**).
    /// </summary>
    internal static unsafe int* Dereference(int** _It)
    {
        return *_It;
    }

    internal static unsafe std.xp* Move(std.xp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.mf* ToAddress(std.mf* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.mh* ToAddress(std.mh* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.bdw** AddressOf(std.bdw** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bdw** Forward(std.bdw** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Has an empty body. The same is true of every Destroy overload that takes a double pointer in
    /// this class, so the pointed-to address is neither read nor released.
    /// </summary>
    internal static unsafe void Destroy(std.bdw** _Obj)
    {
    }

    internal static unsafe std.bdu** AddressOf(std.bdu** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bdu** Forward(std.bdu** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bdu** _Obj)
    {
    }

    internal static unsafe std.bds** AddressOf(std.bds** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bds** Forward(std.bds** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bds** _Obj)
    {
    }

    internal static unsafe std.bdq** AddressOf(std.bdq** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bdq** Forward(std.bdq** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bdq** _Obj)
    {
    }

    internal static unsafe std.aus** AddressOf(std.aus** _Val)
    {
        return _Val;
    }

    internal static unsafe std.aus** Forward(std.aus** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.aus** _Obj)
    {
    }

    internal static unsafe std.bem** AddressOf(std.bem** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bem** Forward(std.bem** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bem** _Obj)
    {
    }

    internal static unsafe std.beo** AddressOf(std.beo** _Val)
    {
        return _Val;
    }

    internal static unsafe std.beo** Forward(std.beo** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.beo** _Obj)
    {
    }

    internal static unsafe std.bdo** AddressOf(std.bdo** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bdo** Forward(std.bdo** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bdo** _Obj)
    {
    }

    internal static unsafe std.bdm** AddressOf(std.bdm** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bdm** Forward(std.bdm** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bdm** _Obj)
    {
    }

    internal static unsafe std.auu** AddressOf(std.auu** _Val)
    {
        return _Val;
    }

    internal static unsafe std.auu** Forward(std.auu** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.auu** _Obj)
    {
    }

    internal static unsafe std.axn* Forward(std.axn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bjg** _Obj)
    {
    }

    internal static unsafe std.axw* Forward(std.axw* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees with a fixed size of 24 bytes. The ayo and bcd Deallocate overloads also use 24.
    /// </summary>
    internal static unsafe void Deallocate(std.axu* _Al, std.bji* _Ptr)
    {
        delete((void*)_Ptr, 24UL);
    }

    internal static unsafe void Destroy(std.bji** _Obj)
    {
    }

    internal static unsafe std.mc* ToAddress(std.mc* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.ayp* Forward(std.ayp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Deallocate(std.ayo* _Al, std.bjo* _Ptr)
    {
        delete((void*)_Ptr, 24UL);
    }

    internal static unsafe void Destroy(std.bjo** _Obj)
    {
    }

    internal static unsafe std.any* ToAddress(std.any* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Hands _Ptr to twq. Each DeleteObject overload routes to its own routine: twq, tyh, tyf, qnu
    /// and tyq.
    /// </summary>
    internal static unsafe void DeleteObject(std.ayt* deleter, std.any* _Ptr)
    {
        twq(_Ptr);
    }

    internal static unsafe cTutorialEvent* ToAddress(cTutorialEvent* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DeleteObject(std.ayz* deleter, cTutorialEvent* _Ptr)
    {
        tyh(_Ptr);
    }

    internal static unsafe std.aev* ToAddress(std.aev* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DeleteObject(std.azw* deleter, std.aev* _Ptr)
    {
        tyf(_Ptr);
    }

    internal static unsafe std.bho* ToAddress(std.bho* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DeleteObject(std.bap* deleter, std.bho* _Ptr)
    {
        qnu(_Ptr);
    }

    internal static unsafe DenormalizedUserData* ToAddress(DenormalizedUserData* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DeleteObject(std.bbd* deleter, DenormalizedUserData* _Ptr)
    {
        tyq(_Ptr);
    }

    internal static unsafe std.bbg* Forward(std.bbg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.bjy** _Obj)
    {
    }

    internal static unsafe void Deallocate(std.bcd* _Al, std.bka* _Ptr)
    {
        delete((void*)_Ptr, 24UL);
    }

    internal static unsafe void Destroy(std.bka** _Obj)
    {
    }

    internal static unsafe ll** Forward(ll** _Arg)
    {
        return _Arg;
    }

    internal static unsafe float** ForwardValue(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe double** Forward(double** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int** Move(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyRange(std.nb** _First, std.nb** _Last)
    {
    }

    internal static unsafe void DestroyRange(std.nc** _First, std.nc** _Last)
    {
    }

    internal static unsafe void DestroyRange(std.nf** _First, std.nf** _Last)
    {
    }

    /// <summary>
    /// Copies the 8-byte address from value into _Obj. Unlike MoveConstruct, the source keeps its
    /// address, so afterwards both locations hold it.
    /// </summary>
    internal static unsafe void ConstructPointer(std.bpn** _Obj, std.bpn** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe void ConstructPointer(std.bpo** _Obj, std.bpo** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe void ConstructPointer(std.bpp** _Obj, std.bpp** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe void DestroyRange(std.nm** _First, std.nm** _Last)
    {
    }

    internal static unsafe void DestroyRange(std.no** _First, std.no** _Last)
    {
    }

    internal static unsafe csLanguage** Forward(csLanguage** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bjg** AddressOf(std.bjg** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bjg** Forward(std.bjg** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bji** AddressOf(std.bji** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bji** Forward(std.bji** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bjo** AddressOf(std.bjo** _Val)
    {
        return _Val;
    }

    internal static unsafe std.bjo** Forward(std.bjo** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bjy** AddressOf(std.bjy** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Like the other Forward overloads, returns _Arg as it was passed; it is the last of the
    /// pass-through helpers.
    /// </summary>
    internal static unsafe std.bjy** Forward(std.bjy** _Arg)
    {
        return _Arg;
    }
}
