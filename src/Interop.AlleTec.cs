  /// <summary>
  /// Runtime-callable wrapper over a registered COM coclass. The GUID must match the registered
  /// class ID, or creating an instance with new fails.
  /// </summary>
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
  [System.Runtime.InteropServices.GuidAttribute("60E4FA8F-0562-4EB8-B396-B56FDECB1DA1")]
  public class ExerciserPortAccess : IExerciserPortAccess, AgtPCIE.AgtPCIEControl {
    
    /// <summary>
    /// DispIds are hexadecimal in disguise: 1610743808 is 0x60020000, and later members count up
    /// from it. Change one only together with the type library.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    public virtual extern void RegWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int size, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// RegRead hands back the register contents as a signed 32-bit int. A value with bit 31 set,
    /// such as 0x80000000, arrives as -2147483648, so use unchecked((uint)x) to show it unsigned.
    /// Its DispId works out to 0x60020001.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    public virtual extern int RegRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int size);
    
    /// <summary>
    /// pCount is a ref parameter, so C# requires it to be assigned before the call, and whatever
    /// the component leaves in it is visible afterwards. psaMemoryData is out, so any array the
    /// variable held before is dropped and replaced by the one the call returns. An address above
    /// 0x7FFFFFFF must be passed as unchecked((int)addr); for example 0xF0000000 becomes
    /// -268435456.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743810)]
    public virtual extern void MemRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Unlike MemRead there is no count coming back: numBytes is the only size given. The array
    /// goes by ref, so after the call the caller's variable may refer to a different array than the
    /// one passed in. Keep a separate reference if the original buffer is still needed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743811)]
    public virtual extern void MemWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] ref System.Array psaMemoryData);
    
    /// <summary>
    /// Same write shape as MemWrite, but fpgaId and offset take the place of the single address.
    /// The DispId is 0x60020004, and the array is again passed by ref, so the caller's variable can
    /// come back changed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743812)]
    public virtual extern void FpgaBlockWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] ref System.Array psaMemoryData);
    
    /// <summary>
    /// Read counterpart of FpgaBlockWrite. numBytes states the request, pCount goes in and comes
    /// back, and the array is returned through out. Check pCount and the returned array's Length
    /// after the call rather than assuming either equals numBytes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743813)]
    public virtual extern void FpgaBlockRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Here numVectors counts entries of fifoWidth each. The size of the returned array follows
    /// from both, not from numVectors alone.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743814)]
    public virtual extern void FpgaFifoRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int fifoWidth, [System.Runtime.InteropServices.In] int numVectors, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Both strings are marshalled as BSTRs that the marshaller allocates and frees for this call.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743815)]
    public virtual extern void SWPackageInstall([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string package, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string licenseKey);
    
    /// <summary>
    /// The int result is the COM method's retval. Because PreserveSig is not set, the HRESULT never
    /// reaches the caller: a failing one is raised as an exception mapped from it before any value
    /// is returned. A null package string is marshalled as a null BSTR.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743816)]
    public virtual extern int SWPackageCheck([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string package);
    
    /// <summary>
    /// The BSTR result is turned into a managed string and its native copy is released by the
    /// marshaller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743817)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    public virtual extern string LastErrorGet([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// The DispId is 0x6002000B, although this member is declared right after LastErrorGet
    /// (0x60020009). The value 0x6002000A belongs to FPGAInfoGet, declared further down. Late-bound
    /// dispatch uses the number, so this order does not change which member is called by DispId.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743819)]
    public virtual extern int ProbeBoardIDRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// modeVal goes out as a plain int, and which values are accepted is decided on the component
    /// side. A failing HRESULT is the only signal of a rejected value, because nothing is returned.
    /// ProbeBoardModeRead is the matching read, with DispId 0x6002000D against this one's
    /// 0x6002000C.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743820)]
    public virtual extern void ProbeBoardModeWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int modeVal);
    
    /// <summary>
    /// The mode comes back as a signed int, so the same bit-31 caveat as RegRead applies when
    /// comparing it with hex constants.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743821)]
    public virtual extern int ProbeBoardModeRead([System.Runtime.InteropServices.In] int portHandle);

    /// <summary>
    /// info is an AgtPCIE enum value that selects the item to read for FPGA number fpgaNum, so one
    /// method covers several queries. Its DispId 0x6002000A lies between LastErrorGet and
    /// ProbeBoardIDRead even though it is declared after ProbeBoardModeRead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743818)]
    public virtual extern int FPGAInfoGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaNum, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEFPGAInfo info);
    
    /// <summary>
    /// Same selector pattern as FPGAInfoGet, but without an FPGA number: the enum value info and
    /// the handle alone determine the result. The DispId is 0x6002000E.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743822)]
    public virtual extern int ModuleInfoGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEModuleInfo info);
    
    /// <summary>
    /// prop selects the probe-board property returned. ProbeBoardWrite takes the same enum type
    /// plus a value, so the two form a get/set pair keyed by EPCIEProbeBoard.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743823)]
    public virtual extern int ProbeBoardRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEProbeBoard prop);
    
    /// <summary>
    /// This is the highest DispId in the class, 0x60020010. With no return value, a failure shows
    /// up only as an exception raised from the HRESULT.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743824)]
    public virtual extern void ProbeBoardWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEProbeBoard prop, [System.Runtime.InteropServices.In] int val);
  }
  
  /// <summary>
  /// Dual interface. The order in which members are declared fixes their vtable slots, so
  /// reordering, inserting or removing a member breaks early-bound calls even when the DispIds are
  /// right.
  /// </summary>
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.GuidAttribute("371B9037-599B-4614-B2BE-BDBFB3863BF4")]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
  public interface IExerciserPortAccess {
    
    /// <summary>
    /// In a dual interface the first three vtable slots belong to IUnknown and the next four to
    /// IDispatch, so this first-declared member takes slot 7. val is a plain int, so an all-ones
    /// value is written as unchecked((int)0xFFFFFFFF), which is -1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
    void RegWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int size, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// This member occupies slot 8, directly after RegWrite. The int return is the retval of the
    /// COM method, and since the interface does not set PreserveSig, a failing HRESULT is thrown
    /// instead of being returned.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
    int RegRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int size);
    
    /// <summary>
    /// Same in/out count plus callee-allocated SAFEARRAY contract as on the class.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743810)]
    void MemRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// numBytes is the only size passed; no count comes back. The array is passed by ref, so reread
    /// the caller's variable after the call instead of assuming it still holds the buffer that was
    /// sent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743811)]
    void MemWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int address, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] ref System.Array psaMemoryData);
    
    /// <summary>
    /// The argument order portHandle, fpgaId, offset, numBytes, array must match the component's
    /// method exactly. Swapping two int parameters still compiles but sends the values to the wrong
    /// places.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743812)]
    void FpgaBlockWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] ref System.Array psaMemoryData);
    
    /// <summary>
    /// Read counterpart of FpgaBlockWrite, sitting in the slot after it. pCount must be assigned
    /// before the call because it is ref, and the array comes back through out.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743813)]
    void FpgaBlockRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Compared with FpgaBlockRead, fifoWidth is inserted before the count argument, and the count
    /// is numVectors rather than numBytes. Code switching between the two reads must therefore
    /// change the argument positions, not only the method name.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743814)]
    void FpgaFifoRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaId, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int fifoWidth, [System.Runtime.InteropServices.In] int numVectors, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Both arguments are managed strings converted to BSTRs for the duration of the call. A null
    /// string becomes a null BSTR rather than an empty one, and the component may treat those two
    /// cases differently.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743815)]
    void SWPackageInstall([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string package, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string licenseKey);
    
    /// <summary>
    /// The int result is the retval of the COM method. A failing HRESULT raises an exception, so a
    /// returned value always comes from a successful call.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743816)]
    int SWPackageCheck([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string package);
    
    /// <summary>
    /// The BSTR result becomes a managed string. If the component returns a null BSTR the result is
    /// null, so check it before calling string members on it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743817)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    string LastErrorGet([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// This member is declared in the slot after LastErrorGet, even though the DispId between them,
    /// 0x6002000A, belongs to FPGAInfoGet further down. Keep this declaration order, because
    /// early-bound calls go by slot.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743819)]
    int ProbeBoardIDRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// modeVal travels as a plain int, and nothing is returned. Any rejection by the component
    /// arrives as an exception from the HRESULT.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743820)]
    void ProbeBoardModeWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int modeVal);
    
    /// <summary>
    /// Read partner of ProbeBoardModeWrite, in the slot just after it. The mode is returned as a
    /// signed int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743821)]
    int ProbeBoardModeRead([System.Runtime.InteropServices.In] int portHandle);

    /// <summary>
    /// FPGAInfoGet is declared after ProbeBoardModeRead, so its vtable slot comes after that member
    /// although its DispId 0x6002000A is lower. Late-bound calls by DispId and early-bound calls by
    /// slot therefore reach it through different numbers, and both must match the component.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743818)]
    int FPGAInfoGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int fpgaNum, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEFPGAInfo info);
    
    /// <summary>
    /// Enum selector as in FPGAInfoGet, minus the FPGA number. Its slot follows FPGAInfoGet and its
    /// DispId is 0x6002000E.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743822)]
    int ModuleInfoGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEModuleInfo info);
    
    /// <summary>
    /// prop is an EPCIEProbeBoard value choosing what is read. ProbeBoardWrite takes the same enum
    /// type, so the pair shares one key set.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743823)]
    int ProbeBoardRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEProbeBoard prop);
    
    /// <summary>
    /// This is the last slot of the interface. Appending a new member after it keeps every earlier
    /// slot intact, whereas inserting a member anywhere above shifts the slots of all members that
    /// follow.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743824)]
    void ProbeBoardWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] AgtPCIE.EPCIEProbeBoard prop, [System.Runtime.InteropServices.In] int val);
  }
  
  /// <summary>
  /// Wrapper for the exerciser coclass. ComSourceInterfaces lets .NET code hook the COM event
  /// source through generated event members.
  /// </summary>
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.ComSourceInterfacesAttribute("AlleTec.IAlleTecExerciserEvents\0\0")]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.GuidAttribute("D750E687-E969-4FA8-9E61-9A668D51D65D")]
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
  public class PcieExerciser : IPortController, AgtPCIE.AgtPCIEExerciser, IPcieExerciser {
    /// <summary>
    /// Attaching a handler hooks this wrapper to the COM event source named by ComSourceInterfaces.
    /// Handlers receive portHandle, offset, value, mask and lostEvents in the order laid out by
    /// ExerciserErrorHandler, the delegate declared at the end.
    /// </summary>
    public virtual extern event ExerciserErrorHandler ConfigSpaceChanged;
    /// <summary>
    /// Hooked the same way as ConfigSpaceChanged, through the event interface named in
    /// ComSourceInterfaces, but with its own delegate type LaneSkewChangedHandler.
    /// </summary>
    public virtual extern event LaneSkewChangedHandler LaneSkewChanged;
    /// <summary>
    /// Subscribed through the same event source as the two events above. Its delegate type is
    /// TriggerOutStatusChangedHandler, and the runtime supplies the add and remove accessors
    /// because the event is extern.
    /// </summary>
    public virtual extern event TriggerOutStatusChangedHandler TriggerOutStatusChanged;

    
    /// <summary>
    /// Members take the handle of the port they act on. They follow the same DispId and signature
    /// rules as ExerciserPortAccess.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743843)]
    public virtual extern void Run([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Counterpart of Run, with DispId 0x60020024 against Run's 0x60020023. It takes only the
    /// handle and returns nothing, so the caller learns of a failure only through an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743844)]
    public virtual extern void Stop([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Positions here are an offset and a length, not an address and numBytes as in MemRead. pCount
    /// still travels both ways, and psaData comes back through out, replacing whatever the variable
    /// held.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743845)]
    public virtual extern void DataMemRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int length, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaData);
    
    /// <summary>
    /// Write partner of DataMemRead. psaData goes by ref, so the caller's variable may refer to a
    /// different array afterwards.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743846)]
    public virtual extern void DataMemWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int length, [System.Runtime.InteropServices.In] ref System.Array psaData);
    
    /// <summary>
    /// Two independent out-array pairs: values with pCount and masks with pCount2. Each count
    /// describes its own array, so do not assume they are equal.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743847)]
    public virtual extern void ConfReadAll([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaValueData, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount2, out System.Array psaMaskData);
    
    /// <summary>
    /// Reads one mask value at offset and returns it as a signed int. ConfReadAll returns masks in
    /// bulk through psaMaskData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743848)]
    public virtual extern int ConfRegMaskRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset);
    
    /// <summary>
    /// Write partner of ConfRegMaskRead, with DispId 0x60020029. val is a signed int, so mask bits
    /// including bit 31 are passed with unchecked((int)...).
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743849)]
    public virtual extern void ConfRegMaskWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// Returns the value at offset. Its mask counterpart is ConfRegMaskRead, and ConfReadAll
    /// returns all values at once through psaValueData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743850)]
    public virtual extern int ConfRegRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset);
    
    /// <summary>
    /// DispId 0x6002002B. After it the numbering jumps to 0x60020030 for SiCompMemDWGet; each
    /// member keeps its own value, and none is derived from its position.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743851)]
    public virtual extern void ConfRegWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// dwNum indexes dwords, not bytes. A byte offset of 16 is dwNum 4.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743856)]
    public virtual extern int SiCompMemDWGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int dwNum);
    
    /// <summary>
    /// numBytes is a byte count, unlike the dword index used by SiCompMemDWGet.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743857)]
    public virtual extern void SiCompMemGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// Takes only the handle and returns nothing, with DispId 0x60020032. Failures surface as
    /// exceptions.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743858)]
    public virtual extern void SiDefaultSet([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Returns one dword as a signed int for index dwNum; its DispId is 0x60020034. Values with bit
    /// 31 set read back negative.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743860)]
    public virtual extern int SiReqMemDWGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int dwNum);
    
    /// <summary>
    /// Same shape as SiCompMemGet: numBytes asks for an amount, pCount goes in and out, and the
    /// array comes back through out. Check the returned array's Length instead of assuming
    /// numBytes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743861)]
    public virtual extern void SiReqMemGet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref int pCount, out System.Array psaMemoryData);
    
    /// <summary>
    /// dwNum indexes dwords, not bytes, matching SiReqMemDWGet.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743862)]
    public virtual extern void SiReqMemDWSet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int dwNum, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// The SAFEARRAY is passed by reference. numBytes should match the bytes actually held in
    /// psaMemoryData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743863)]
    public virtual extern void SiReqMemSet([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int numBytes, [System.Runtime.InteropServices.In] ref System.Array psaMemoryData);
    
    /// <summary>
    /// Takes only the handle, with DispId 0x60020039. Nothing is returned, so success is known only
    /// by the absence of an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743865)]
    public virtual extern void SiSend([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Returns the status as a signed int. Compare against bit masks with unchecked casts when bit
    /// 31 is involved.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743869)]
    public virtual extern int DataErrorStatusRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// DispId 0x6002003E. The state is returned as a plain int with no enum type attached, so the
    /// meaning of each value is defined by the component.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743870)]
    public virtual extern int DataLinkStateRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Snapshot call taking only the handle. Reading order relative to the status reads is left to
    /// the callee.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743876)]
    public virtual extern void HWChannelStatusSnapshot([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// A lane index selects the per-lane value, and the result is returned as a 32-bit int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743878)]
    public virtual extern int LaneSkewRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int lane);
    
    /// <summary>
    /// Write partner of LaneSkewRead. lane selects the entry, and val is written as a signed int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743879)]
    public virtual extern void LaneSkewWrite([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int lane, [System.Runtime.InteropServices.In] int val);
    
    /// <summary>
    /// Takes only the handle and returns nothing, with DispId 0x60020048. A failing HRESULT is
    /// raised as an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743880)]
    public virtual extern void LinkUp([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Returns the status as a signed int; the DispId is 0x6002004A.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743882)]
    public virtual extern int LinkWidthStatusRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// DispId 0x6002004B. The int result is the COM retval and is returned only when the call
    /// succeeds.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743883)]
    public virtual extern int ProtocolErrorStatusRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Start half of a pair with RxErrorStop (0x6002004D and 0x6002004E). Each takes only the
    /// handle.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743885)]
    public virtual extern void RxErrorStart([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Stop half of the pair with RxErrorStart. Nothing is returned.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743886)]
    public virtual extern void RxErrorStop([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Returns a signed int. The DispId 0x60020053 sits just before RxStatusRead's 0x60020054.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743891)]
    public virtual extern int TxStatusRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Receive-side partner of TxStatusRead, with the same signature: a handle in and an int out.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743892)]
    public virtual extern int RxStatusRead([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Takes only the handle; the DispId is 0x60020056. Nothing comes back except an exception on
    /// failure.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743894)]
    public virtual extern void StatisticsStatusClear([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Reset member of a pair with ExerciserStatusSnapshot, DispIds 0x60020058 and 0x60020059.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743896)]
    public virtual extern void ExerciserStatusReset([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Snapshot member of the pair with ExerciserStatusReset. It returns nothing, so any data it
    /// captures has to be read through other calls.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743897)]
    public virtual extern void ExerciserStatusSnapshot([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// term selects which pattern status term is read.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743902)]
    public virtual extern int PatternStatusRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int term);
    
    /// <summary>
    /// Takes only the handle and clears nothing that the caller can observe from this call alone.
    /// The DispId is 0x6002005F.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743903)]
    public virtual extern void PatternStatusReset([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Run half of a pair with PatternStop (0x60020060 and 0x60020061). Each takes only the handle.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743904)]
    public virtual extern void PatternRun([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Stop half of the pair with PatternRun. A failure is raised as an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743905)]
    public virtual extern void PatternStop([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// DispId 0x60020062. It takes only the handle and returns nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743906)]
    public virtual extern void PatternDefaultSet([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Reset member of a pair with PerformanceCounterStatusSnapshot, DispIds 0x60020064 and
    /// 0x60020065.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743908)]
    public virtual extern void PerformanceCounterStatusReset([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// Snapshot member of the pair; it returns nothing. Failures arrive as exceptions mapped from
    /// the HRESULT.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743909)]
    public virtual extern void PerformanceCounterStatusSnapshot([System.Runtime.InteropServices.In] int portHandle);
    
    /// <summary>
    /// prop selects the trigger-out property returned.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743911)]
    public virtual extern int TriggerOutStatusRead([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int prop);
    
    /// <summary>
    /// Highest DispId of the class, 0x60020068. It takes only the handle and returns nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [System.Runtime.InteropServices.DispIdAttribute(1610743912)]
    public virtual extern void TriggerOutStatusClear([System.Runtime.InteropServices.In] int portHandle);
  }
  
  /// <summary>
  /// Signature of the error event. Hidden from the type library and not exposed to COM itself; the
  /// interop layer invokes it.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public delegate void ExerciserErrorHandler([System.Runtime.InteropServices.In] int portHandle, [System.Runtime.InteropServices.In] int offset, [System.Runtime.InteropServices.In] int value, [System.Runtime.InteropServices.In] int mask, [System.Runtime.InteropServices.In] int lostEvents);
