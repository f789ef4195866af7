/*
 * Connects native callers to a PDFBox-based PDF API and also holds the runtime support that loads
 * and unloads this mixed module. Native structures carry managed objects as GCHandle values stored
 * in their first eight bytes. ResolveDocument turns such a value back into a PDDocument, and
 * FreeHandle releases it and zeroes the slot. The PDF helpers write PDF/A-3 XMP metadata,
 * optionally with ZUGFeRD or Factur-X schemas, and extract embedded files from a name tree into a
 * directory. Module loading goes through LoadModule, which counts loads, keeps a stage-specific
 * error message in a GC handle and undoes the count before throwing. OnDomainUnload and
 * HandleUnloadFailure share that countdown, and a nesting depth counter guards the setup of the
 * 32-slot exit-callback lists.
 */
#pragma warning disable 436

#pragma warning disable 108
internal partial class Module1
{
    /// <summary>
    /// Every static field in this group carries FixedAddressValueType, so each keeps one fixed
    /// address for its whole lifetime and can be referenced by address from native code. InitState
    /// is the once-flag that OnDomainUnload atomically swaps to 1; ResetInitFlag sets it back to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int InitState;
    /// <summary>
    /// ExitProgress, InitProgress, LoadProgressState and UnloadProgress are written in this file
    /// only by their Reset methods, which set each to the zero Progress value.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress ExitProgress;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress InitProgress;
    /// <summary>
    /// OnDomainUnload does any work only while ShutdownStarted is nonzero; ResetInitState clears it
    /// to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ShutdownStarted;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool IsLoading;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress LoadProgressState;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress UnloadProgress;
    /// <summary>
    /// End pointer of the per-appdomain exit-callback list. _initatexit_app_domain sets it equal to
    /// the begin pointer, and equal pointers mean the list holds no entries yet.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Holds a raw GCHandle value. GetFlsValue rebuilds a GCHandle from it when it is non-null, and
    /// SetFlsValue nulls it before storing a new context object.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* ContextHandle;
    /// <summary>
    /// Counts nested EnterLock calls. It restarts at 0 whenever a new context object is created,
    /// and when ExitLock brings it back to 0, kz runs.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int LockDepth;
    /// <summary>
    /// Capacity of the per-appdomain exit list in entries. It is set to 32 when the 256-byte list
    /// is allocated, since each entry is an eight-byte function pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Begin pointer of the per-appdomain exit list. It is stored in the form returned by
    /// EncodePointer, so it must pass through DecodePointer before it can be dereferenced.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Windows kernel call that reverses EncodePointer. Only values encoded by EncodePointer in the
    /// same process decode back to the original pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    static public extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Windows kernel call that encodes a pointer before it is kept in a long-lived field such as
    /// the exit-list begin pointers.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    static public extern unsafe void* EncodePointer(void* _Ptr);

    // Dllimports and function definitions
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeException(RalvolioException * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe RalvolioException * ConstructException(RalvolioException * p0, RalvolioException * p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe RalvolioException * ConstructException(RalvolioException * p0, std.ad * p1);
    
    /// <summary>
    /// Follows the Windows signature: code page, flags, UTF-16 source and its length, destination
    /// buffer and its size, default character, and a flag that reports whether the default was
    /// used.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char * p2, int p3, sbyte * p4, int p5, sbyte * p6, int * p7);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void * p0, _s__ThrowInfo * p1);

    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void * AllocateMemory(ulong p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void * p0, int p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data * p0, __std_exception_data * p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeCString(sbyte * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeNarrowString(sbyte * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void * Allocate(ulong p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void * p0, void * p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void * memmove(void * p0, void * p1, ulong p2);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ad * CreateString(std.ad * p0, std.NativeBlock16B * p1);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeObject(void* p0, ulong p1);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeObject(void * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data * p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ae * AssignString(std.ae * p0, std.NativeBlock16A * p1);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);
    
    [System.Runtime.InteropServices.DllImport("", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __security_init_cookie();

#pragma warning restore 108
#pragma warning disable 108
    /// <summary>
    /// Reinterprets the PdfTools.Exception pointer as a RalvolioException pointer and hands it to
    /// FreeException. The cast changes only the pointer's static type, not the address passed on.
    /// </summary>
    static unsafe internal void ReleaseException(PdfTools.Exception * f)
    {
        {
            FreeException((RalvolioException *)f);
        }
    }

    /// <summary>
    /// Reads the Document's first eight bytes as a pointer to its handle holder and resolves that
    /// holder's GCHandle to a PDDocument through ResolveDocument. It then returns that document's
    /// page count, so the Document must still hold a live, unfreed handle.
    /// </summary>
    static unsafe internal System.Int32 GetPageCount(PdfToolsCLR.Document * f)
    {
        {
            return ResolveDocument((aj *)(*(long *)f)).getPageCount();
        }
    }

    /// <summary>
    /// Forwards the 24-byte block unchanged to hm.
    /// </summary>
    static unsafe internal void DisposeBuffer(std.NativeBlock24B * f)
    {
        {
            hm(f);
        }
    }

    /// <summary>
    /// Releases a Document owned through an eight-byte holder. A zero address means nothing is
    /// owned and the call does nothing. Otherwise gt runs on the Document first, and then its
    /// 48-byte block is returned with a sized delete whose size must match the allocation.
    /// </summary>
    static unsafe internal void ReleaseDocument(std.NativeBlock8B * f)
    {
        {
            PdfToolsCLR.Document * document;
            System.UInt64 address = (System.UInt64)(*(long *)f);
            if (address != 0ul)
            {
                document = (PdfToolsCLR.Document *)address;
                gt(document);
                delete((void *)document, (System.UInt64)48ul);
            }
        }
    }
    
    /// <summary>
    /// Reads a GCHandle value from the first eight bytes at f and returns its target cast to
    /// PDDocument. Converting a zero IntPtr to GCHandle throws InvalidOperationException, and a
    /// target of another type throws InvalidCastException. The slot must therefore hold a live
    /// handle to a document.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    static unsafe internal org.apache.pdfbox.pdmodel.PDDocument ResolveDocument(aj * f)
    {
        {
            System.IntPtr pointer = new System.IntPtr(*(long *)f);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
            return (org.apache.pdfbox.pdmodel.PDDocument)handle.Target;
        }
    }
    
    /// <summary>
    /// Performs the same steps as ResolveDocument and gives the same result, so either can be used
    /// on the same slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    static unsafe internal org.apache.pdfbox.pdmodel.PDDocument GetDocumentFromHandle(aj * f)
    {
        {
            System.IntPtr pointer = new System.IntPtr(*(long *)f);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
            return (org.apache.pdfbox.pdmodel.PDDocument)handle.Target;
        }
    }
    
    /// <summary>
    /// Frees the GCHandle stored at f and writes zero back into the slot, so the target can be
    /// collected once nothing else refers to it. A repeated call then meets the zero value and
    /// fails in the conversion, instead of freeing some other handle that reused the old value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical]
    static unsafe internal void FreeHandle(aj * f)
    {
        {
            System.IntPtr pointer = new System.IntPtr(*(long *)f);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
            handle.Free();
            *(long *)f = 0L;
        }
    }
    
    /// <summary>
    /// Treats the first eight bytes at f as an object address and passes it to the single-argument
    /// FreeObject.
    /// </summary>
    static unsafe internal void ReleaseInterop(msclr.interop.details.ak * f)
    {
        {
            FreeObject((void *)(*(long *)f));
        }
    }
    
    /// <summary>
    /// Releases the eight-byte Impl behind an owning holder. When the holder's address is nonzero,
    /// the GCHandle kept in the Impl's eight bytes is freed first, and only then is the block
    /// deleted. The reverse order would read the handle from memory that had already been returned.
    /// </summary>
    static unsafe internal void ReleaseDocumentImpl(std.ag * f)
    {
        {
            PdfToolsCLR.Document.Impl * impl;
            System.UInt64 address = (System.UInt64)(*(long *)f);
            if (address != 0ul)
            {
                impl = (PdfToolsCLR.Document.Impl *)address;
                FreeHandle((aj *)impl);
                delete((void *)impl, (System.UInt64)8ul);
            }
        }
    }
    
    /// <summary>
    /// Returns Int64.MaxValue minus one for any argument; the object is never read.
    /// </summary>
    static unsafe internal System.UInt64 GetMaxSize(std.ae * f)
    {
        {
            return 9223372036854775806ul;
        }
    }
    
    /// <summary>
    /// This method and the three below have empty bodies and ignore their argument, so calling them
    /// has no effect.
    /// </summary>
    static unsafe internal void ReleaseAllocatorA(std.an * f)
    {
        {
        }
    }
    
    static unsafe internal void ReleaseAllocatorB(std.ao * f)
    {
        {
        }
    }
    
    static unsafe internal void ReleaseBufferA(std.ap._Bxty * f)
    {
        {
        }
    }
    
    static unsafe internal void ReleaseBufferB(std.aq._Bxty * f)
    {
        {
        }
    }
    
    /// <summary>
    /// Returns true when the two iterators' first eight bytes differ and false when they are equal.
    /// Only that single 64-bit field is compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static unsafe internal System.Boolean AreHandlesDifferent(boost.iterators.av * lhs, boost.iterators.av * rhs)
    {
        {
            // The equality test yields a byte that is then inverted: an equal pair gives 1, the
            // outer test turns it into 0, and the method returns false.
            return (System.Byte)((System.Byte)(*(long *)lhs == *(long *)rhs ? 1 : 0) == 0 ? 1 : 0) != 0;
        }
    }
    
    /// <summary>
    /// Returns Int64.MaxValue for any argument, which is one more than GetMaxSize returns for
    /// std.ae.
    /// </summary>
    static unsafe internal System.UInt64 GetMaxCapacity(std.ad * f)
    {
        {
            return 9223372036854775807ul;
        }
    }
    
    /// <summary>
    /// Allocates *_Capacity bytes plus one extra byte. The capacity is raised before sizing and
    /// lowered again afterwards, so the caller sees its value unchanged. For example, a capacity of
    /// 15 asks Allocate for 16 bytes, while 4095 becomes 4096 and is sent to it.
    /// </summary>
    static unsafe internal System.SByte* AllocateNarrowBuffer(std.am * _Al, System.UInt64* _Capacity)
    {
        {
            *(long *)_Capacity = *(long *)_Capacity + 1L;
            System.UInt64 size = (System.UInt64)(*(long *)_Capacity);
            void * buffer;
            // Requests of 4096 bytes or more go to it, and smaller nonzero ones go to Allocate. A
            // size of 0 occurs only when the incoming capacity had all bits set, because the
            // addition wraps it to 0; that case returns a null pointer.
            if (size >= 4096ul)
            {
                buffer = it(size);
            }
            else if (size != 0ul)
            {
                buffer = (void *)Allocate(size);
            }
            else
            {
                buffer = (void *)null;
            }
            *(long *)_Capacity = *(long *)_Capacity + -1L;
            return (System.SByte *)buffer;
        }
    }
    
    /// <summary>
    /// Allocates room for _Count two-byte characters, and counts above Int64.MaxValue call fw
    /// first. The byte size is _Count times two: 100 characters ask Allocate for 200 bytes, 2048
    /// characters reach the 4096-byte threshold and go to it, and 0 returns null.
    /// </summary>
    static unsafe internal System.Char* AllocateWideBuffer(std.al * f, System.UInt64 _Count)
    {
        {
            if (_Count > 9223372036854775807ul)
            {
                fw();
            }
            System.UInt64 size = _Count * 2ul;
            void * buffer;
            if (size >= 4096ul)
            {
                buffer = it(size);
            }
            else if (size != 0ul)
            {
                buffer = (void *)Allocate(size);
            }
            else
            {
                buffer = (void *)null;
            }
            return (System.Char *)buffer;
        }
    }
    
    /// <summary>
    /// Builds a new XMP packet that declares PDF/A-3 with conformance level A, adds the Dublin Core
    /// and basic schemas, and installs the packet as the document catalog's metadata stream. For
    /// any mode other than NO_ZUGFERD, it also adds either the Factur-X or the ZUGFeRD schema, plus
    /// the PDF/A extension schema. The change lives only in the in-memory document until that
    /// document is saved.
    /// </summary>
    internal static void EmbedXmpMetadata(org.apache.pdfbox.pdmodel.PDDocument document, c.ZugferdMode zugferdMode)
    {
        org.apache.jempbox.xmp.XMPMetadata xmp;
        org.apache.pdfbox.pdmodel.common.PDMetadata metadata = new org.apache.pdfbox.pdmodel.common.PDMetadata(document);
        xmp = new org.apache.jempbox.xmp.XMPMetadata();
        org.apache.jempbox.xmp.pdfa.XMPSchemaPDFAId pdfaid = new org.apache.jempbox.xmp.pdfa.XMPSchemaPDFAId(xmp);
        xmp.addSchema(pdfaid);
        xmp.addDublinCoreSchema();
        xmp.addBasicSchema();
        pdfaid.setConformance("A");
        pdfaid.setPart(new java.lang.Integer(3));
        // ZUGFERD_FACTURX selects the Factur-X schema. Every other mode except NO_ZUGFERD gets the
        // ZUGFeRD schema.
        if (zugferdMode != c.ZugferdMode.NO_ZUGFERD)
        {
            if (zugferdMode == c.ZugferdMode.ZUGFERD_FACTURX)
            {
                xmp.addSchema(new XMPSchemaFacturX(xmp));
            }
            else
            {
                xmp.addSchema(new XMPSchemaZugferd(xmp));
            }
            
            // Added for both ZUGFeRD variants, after the variant's own schema.
            xmp.addSchema(new XMPSchemaPDFAExtensions(xmp));
        }
        // The XMP is imported only after every schema has been added, so the stored packet
        // contains all of them. Setting it on the catalog then puts this packet in the metadata
        // slot.
        metadata.importXMPMetadata(xmp);
        document.getDocumentCatalog().setMetadata(metadata);
    }

    /// <summary>
    /// Chooses the embedded file stream of a file specification. It tries the Unicode, DOS, Mac and
    /// Unix variants in that order, returns the first non-null one, and otherwise falls back to the
    /// generic stream, which may itself be null. A null specification returns null, and a spec with
    /// only DOS and generic streams yields the DOS stream.
    /// </summary>
    internal static org.apache.pdfbox.pdmodel.common.filespecification.PDEmbeddedFile GetEmbeddedFile(org.apache.pdfbox.pdmodel.common.filespecification.PDComplexFileSpecification pFileSpec)
    {
        if (pFileSpec == null)
        {
            return null;
        }

        org.apache.pdfbox.pdmodel.common.filespecification.PDEmbeddedFile embeddedFile = pFileSpec.getEmbeddedFileUnicode();
        if (embeddedFile != null)
        {
            return embeddedFile;
        }

        embeddedFile = pFileSpec.getEmbeddedFileDos();
        if (embeddedFile != null)
        {
            return embeddedFile;
        }

        embeddedFile = pFileSpec.getEmbeddedFileMac();
        if (embeddedFile != null)
        {
            return embeddedFile;
        }

        embeddedFile = pFileSpec.getEmbeddedFileUnix();
        if (embeddedFile != null)
        {
            return embeddedFile;
        }

        return pFileSpec.getEmbeddedFile();
    }

    /// <summary>
    /// Writes each file specification in one name-tree map into the output directory, creating the
    /// directory and any missing parents first. Each file uses the name stored in its
    /// specification. An existing file with that name is replaced, because FileOutputStream
    /// truncates it. A null map does nothing.
    /// </summary>
    internal static void ExtractEmbeddedFiles(java.util.Map pEmbeddedFilesMap, string pOutputDirectoryPath)
    {
        if (pEmbeddedFilesMap != null)
        {
            java.io.File outputDirectory = new java.io.File(pOutputDirectoryPath);
            outputDirectory.mkdirs();
            // The canonical directory path gets a trailing separator if it lacks one, so the
            // prefix test below matches whole directory names. With a directory of /data/out, the
            // target /data/out2/a.xml does not start with /data/out/ and is skipped.
            string outputDirectoryCanonicalPath = new java.io.File(pOutputDirectoryPath + java.io.File.separator).getCanonicalPath();
            if (!outputDirectoryCanonicalPath.EndsWith(java.io.File.separator, System.StringComparison.Ordinal))
            {
                outputDirectoryCanonicalPath = outputDirectoryCanonicalPath + java.io.File.separator;
            }
            foreach (object value in pEmbeddedFilesMap.values().toArray())
            {
                org.apache.pdfbox.pdmodel.common.filespecification.PDComplexFileSpecification fileSpec = value as org.apache.pdfbox.pdmodel.common.filespecification.PDComplexFileSpecification;
                string outputFileName = fileSpec.getFile();
                java.io.File outputFile = new java.io.File(pOutputDirectoryPath + java.io.File.separator + outputFileName);
                // Entries whose canonical path falls outside the output directory are skipped. A
                // name such as ../a.xml resolves into the parent directory and is not written.
                if (!outputFile.getCanonicalPath().StartsWith(outputDirectoryCanonicalPath, System.StringComparison.Ordinal))
                {
                    continue;
                }
                // A file specification without an embedded file stream has nothing to write and is
                // skipped.
                org.apache.pdfbox.pdmodel.common.PDStream embeddedAttachmentStream = GetEmbeddedFile(fileSpec);
                if (embeddedAttachmentStream == null)
                {
                    continue;
                }
                java.io.FileOutputStream fileOutputStream = new java.io.FileOutputStream(outputFile);
                try
                {
                    // getByteArray reads the whole stream into memory, and a single call writes it
                    // out. The finally block closes the file even when the write throws, and that
                    // exception then propagates and stops the remaining entries.
                    fileOutputStream.write(embeddedAttachmentStream.getByteArray());
                }
                finally
                {
                    fileOutputStream.close();
                }
            }
        }
    }

    /// <summary>
    /// Walks a name-tree node depth-first: the node's own name map is extracted first, and then
    /// each child node in list order. A null node does nothing, and a null kids list counts as zero
    /// children, so leaf nodes end the recursion.
    /// </summary>
    internal static void ExtractEmbeddedFiles(org.apache.pdfbox.pdmodel.PDEmbeddedFilesNameTreeNode pEmbeddedFilesNameTreeNode, string pOutputDirectory)
    {
        if (pEmbeddedFilesNameTreeNode != null)
        {
            ExtractEmbeddedFiles(pEmbeddedFilesNameTreeNode.getNames(), pOutputDirectory);
            java.util.List kids = pEmbeddedFilesNameTreeNode.getKids();
            int num;
            if (kids != null)
            {
                num = kids.size();
            }
            else
            {
                num = 0;
            }
            
            int k = 0;
            while (k < num)
            {
                // A kid that is not a PDEmbeddedFilesNameTreeNode becomes null through the as
                // cast, and the null check at the top of the recursive call skips it.
                ExtractEmbeddedFiles(kids.get(k) as org.apache.pdfbox.pdmodel.PDEmbeddedFilesNameTreeNode, pOutputDirectory);
                k = k + 1;
            }
        }
    }   

    /// <summary>
    /// Always throws. The exception carries both the failure that stopped the load and the one
    /// raised while cleaning up after it.
    /// </summary>
    internal static void ThrowHandlerException(System.Exception innerException, System.Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    
    /// <summary>
    /// Both overloads always throw ModuleLoadException with the given message, and the second also
    /// attaches the causing exception as the inner exception.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }
    
    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }
    
    /// <summary>
    /// Adds the handler to the module uninitializer's list; RegisterUnloadEvents uses this to
    /// attach OnDomainUnload.
    /// </summary>
    internal static void RegisterUninitializer(System.EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Returns false when the recorded native entry reason is 0 or 1, and true for every other
    /// value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static internal bool __scrt_is_safe_for_managed_code()
    {
        switch ((uint) __scrt_native_dllmain_reason)
        {
            case 0:
            case 1:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores the cookie and always returns 0.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    static unsafe internal int KeepAliveCookie(void * cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true when either flag condition allows initialization, and the second condition also
    /// requires the native startup state to be 0. OnExitCallback clears er and ex and resets that
    /// state, which re-opens the second condition.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static internal bool ShouldRunInitializer()
    {
        int r;
        if ((jq() && !er) || (jr() && !ex && __scrt_current_native_startup_state == (__scrt_native_startup_state)0))
        {
            r = 1;
        }
        else
        {
            r = 0;
        }
        return (System.Byte)r != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static internal bool IsProcessExiting()
    {
        return ProcessExiting;
    }

    static internal void ResetInitState()
    {
        ShutdownStarted = 0;
    }

    static internal void ResetInitFlag()
    {
        InitState = 0;
    }

    static internal void ResetLoading()
    {
        IsLoading = false;
    }

    static internal void ResetLoadProgress()
    {
        LoadProgressState = (CrtImplementationDetails.Progress)0;
    }

    static internal void ResetExitProgress()
    {
        ExitProgress = (CrtImplementationDetails.Progress)0;
    }

    static internal void ResetUnloadProgress()
    {
        UnloadProgress = (CrtImplementationDetails.Progress)0;
    }

    static internal void ResetInitProgress()
    {
        InitProgress = (CrtImplementationDetails.Progress)0;
    }

    /// <summary>
    /// Sets the error message for the default-appdomain stage before InitializeDefaultAppDomain
    /// runs. If that step fails, LoadModule then reports this text.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    static unsafe internal void InitializeAppDomain(CrtImplementationDetails.LanguageSupport * f)
    {
        {
            SetErrorMessage((ManagedHandle *)f, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
            InitializeDefaultAppDomain();
        }
    }

    /// <summary>
    /// Follows the same pattern for the unload-event stage: the message is set first, and then
    /// OnDomainUnload is registered with the module uninitializer.
    /// </summary>
    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    static unsafe internal void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport * f)
    {
        {
            SetErrorMessage((ManagedHandle *)f, "The C++ module failed to load during registration for the unload events.\n");
            RegisterUninitializer(new System.EventHandler(OnDomainUnload));
        }
    }

    [System.Security.SecurityCritical]
    static internal void RunAppExit()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback and then clears the flags that ShouldRunInitializer reads. When eu is
    /// set, it also calls _cexit, returns the native startup state to 0 and clears eu. It always
    /// returns 0.
    /// </summary>
    [System.Security.SecurityCritical]
    static unsafe internal System.Int32 OnExitCallback(void * cookie)
    {
        {
            _exit_callback();
            er = false;
            if (eu)
            {
                _cexit();
                __scrt_current_native_startup_state = (__scrt_native_startup_state)0;
                eu = false;
            }
            ex = false;
            return 0;
        }
    }

    /// <summary>
    /// Runs shutdown work at most once per InitState reset. The call proceeds only while
    /// ShutdownStarted is nonzero and its atomic exchange finds InitState at 0; the exchange sets
    /// it to 1, so later or concurrent calls skip. The decrement result is taken before RunAppExit.
    /// With LoadCount at 1 the count reaches 0 and kl runs; at 2 it leaves 1 and kl is skipped.
    /// </summary>
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    static internal void OnDomainUnload(System.Object A_0, System.EventArgs A_1)
    {
        if ((ShutdownStarted != 0) && (System.Threading.Interlocked.Exchange(ref InitState, (System.Int32)1) == 0))
        {
            System.Boolean isLastLoad = System.Threading.Interlocked.Decrement(ref LoadCount) == 0;
            RunAppExit();

            if (isLastLoad)
            {
                kl();
            }
        }
    }

    /// <summary>
    /// Undoes the load count after a failed load: it runs the app exit callback and, for the last
    /// load, kl. If this cleanup throws, ThrowHandlerException wraps the new exception together
    /// with innerException, so neither is lost.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical]
    static unsafe internal void HandleUnloadFailure(CrtImplementationDetails.LanguageSupport * f, System.Exception innerException)
    {
        try
        {
            System.Boolean isLastLoad = System.Threading.Interlocked.Decrement(ref LoadCount) == 0;
            RunAppExit();

            if (isLastLoad)
            {
                kl();
            }
        }
        catch (System.Exception exception)
        {
            ThrowHandlerException(innerException, exception);
        }
    }

    /// <summary>
    /// Allocates the GCHandle that stores the error message and returns the same pointer. This must
    /// come before any SetErrorMessage or GetErrorMessage on it, because both read the handle from
    /// the first eight bytes. DisposeLanguageSupport frees it.
    /// </summary>
    [System.Security.SecurityCritical]
    static unsafe internal CrtImplementationDetails.LanguageSupport * CreateLanguageSupport(CrtImplementationDetails.LanguageSupport * f)
    {
        {
            AllocateHandle((ManagedHandle *)f);
            return f;
        }
    }

    [System.Security.SecurityCritical]
    static unsafe internal void DisposeLanguageSupport(CrtImplementationDetails.LanguageSupport * f)
    {
        {
            FreeHandle((ManagedHandle *)f);
        }
    }

    /// <summary>
    /// Sets the generic failure message, raises LoadCount and then runs ki. On failure, the count
    /// is undone through HandleUnloadFailure only if it was actually raised. The thrown
    /// ModuleLoadException then carries the message left by the last SetErrorMessage, which names
    /// the stage that failed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    static unsafe internal void LoadModule(CrtImplementationDetails.LanguageSupport * f)
    {
        System.Boolean incremented = false;

        // The increment is made inside a finally block of a constrained region so that it cannot
        // be cut short by a thread abort; incremented records whether the increment took place.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((ManagedHandle *)f, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                { }
            }
            finally
            {
                // Interlocked keeps the count exact when loads happen on several threads at once.
                System.Threading.Interlocked.Increment(ref LoadCount);
                incremented = true;
            }
            ki(f);
        }
        catch (System.Exception exception)
        {
            if (incremented)
            {
                HandleUnloadFailure(f, exception);
            }
            ThrowModuleLoadException(GetErrorMessage((ManagedHandle *)f), exception);
        }
    }

    /// <summary>
    /// Returns the string target of the GCHandle stored in the first eight bytes at f. A handle
    /// still holding its initial null target yields null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    static unsafe internal System.String GetErrorMessage(ManagedHandle * f)
    {
        {
            System.IntPtr pointer = new System.IntPtr(*(long *)f);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
            return (System.String)handle.Target;
        }
    }

    /// <summary>
    /// Replaces the handle's target with message and returns f. The handle keeps the string
    /// reachable until it is replaced or the handle is freed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal ManagedHandle * SetErrorMessage(ManagedHandle * f, System.String message)
    {
        System.IntPtr pointer = new System.IntPtr(*(long *)f);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = message;
        return f;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, as the aj overload does, so the string target becomes
    /// collectible.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal void FreeHandle(ManagedHandle * f)
    {
        System.IntPtr pointer = new System.IntPtr(*(long *)f);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *(long *)f = 0L;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its value in the first eight bytes
    /// at f. FreeHandle must later release it.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough()]
    static unsafe internal ManagedHandle * AllocateHandle(ManagedHandle * f)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long *)f = (long)pointer.ToPointer();
        return f;
    }

    /// <summary>
    /// Returns the GCHandle rebuilt from ContextHandle, boxed as a ValueType, or null when
    /// ContextHandle is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal System.ValueType GetFlsValue()
    {
        {
            if (ContextHandle != (void *)null)
            {
                System.IntPtr pointer = new System.IntPtr(ContextHandle);
                return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer);
            }
            return null;
        }
    }

    /// <summary>
    /// Clears ContextHandle before passing the new object to kx, so GetFlsValue returns null until
    /// ContextHandle is set again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal void SetFlsValue(System.Object value)
    {
        {
            ContextHandle = (void *)null;
            kx(value);
        }
    }

    /// <summary>
    /// Returns true exactly when ky returns a non-null value.
    /// </summary>
    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static unsafe internal System.Boolean HasFlsValue()
    {
        {
            System.Int32 r;
            if (ky() == null)
            {
                r = 0;
            }
            else
            {
                r = 1;
            }
            return (System.Byte)r != 0;
        }
    }

    /// <summary>
    /// Whenever HasFlsValue reports no context object, this creates one and restarts the depth at
    /// 0, then adds one. The first EnterLock therefore leaves LockDepth at 1, and each nested call
    /// adds one more.
    /// </summary>
    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    static unsafe internal void IncrementLockDepth()
    {
        {
            if (HasFlsValue() != true)
            {
                SetFlsValue(new System.Object());
                LockDepth = 0;
            }
            LockDepth = LockDepth + 1;
        }
    }

    /// <summary>
    /// Each call removes one level, and kz runs when the depth returns to 0. After two EnterLock
    /// calls, the first ExitLock leaves 1 and the second reaches 0 and calls kz.
    /// </summary>
    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    static unsafe internal void DecrementLockDepth()
    {
        {
            LockDepth = LockDepth + -1;
            if (LockDepth == 0)
            {
                kz();
            }
        }
    }

    /// <summary>
    /// Raises the depth and then reports whether a context object is present. The exit-list
    /// initializers allocate only when this returns true.
    /// </summary>
    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    static unsafe internal System.Boolean EnterLock()
    {
        {
            IncrementLockDepth();
            return HasFlsValue();
        }
    }

    [System.Security.SecurityCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    static unsafe internal void ExitLock()
    {
        {
            DecrementLockDepth();
        }
    }

    /// <summary>
    /// Sets up the per-module exit-callback list: 256 unmanaged bytes hold 32 eight-byte function
    /// pointers. The begin pointer is stored encoded and the end pointer copies it, so the list
    /// starts empty with a capacity of 32. Returns 1 after allocating and 0 when EnterLock returns
    /// false.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal System.Int32 _initatexit_m()
    {
        System.Int32 result = 0;

        if (EnterLock())
        {
            // If AllocHGlobal cannot get the memory it throws OutOfMemoryException, which
            // propagates before any list field is changed.
            System.IntPtr exitList = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_m = (delegate*<void>*)EncodePointer(exitList.ToPointer());
            // Both pointers hold the same encoded value, so comparing begin with end to test for
            // an empty list needs no decoding.
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Performs the same setup for the per-appdomain list, but returns 1 whether or not the list
    /// was allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal System.Int32 _initatexit_app_domain()
    {
        if (EnterLock())
        {
            System.IntPtr exitList = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(exitList.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }

        return 1;
    }

    /// <summary>
    /// ThisModule is declared in this module, so its ModuleHandle resolves tokens against this
    /// module's own metadata.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    static internal System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer value as a metadata method token, keeping only its low 32 bits, and
    /// resolves it within this module. It returns that method's native entry point.
    /// ResolveMethodHandle throws if the token does not name a method in this module.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    static unsafe internal delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((System.Int32)(System.IntPtr)methodToken).GetFunctionPointer().ToPointer();
    }
}

#pragma warning restore 108
