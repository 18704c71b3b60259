/*
 * Wraps a native object reached through AkSoundEnginePINVOKE. It holds the native pointer and a
 * flag saying whether this wrapper owns that pointer and must delete it. The public constructor
 * creates an owned instance, and Get is a static native call that returns an int.
 */
using System;

public class _ArrayPoolDefault : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal _ArrayPoolDefault(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(_ArrayPoolDefault obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  internal virtual void setCPtr(IntPtr cPtr) {
    Dispose();
    swigCPtr = cPtr;
  }

  ~_ArrayPoolDefault() {
    Dispose();
  }

  /// <summary>
  /// Called explicitly, from setCPtr and from the finalizer. Clearing the flag and zeroing the
  /// pointer make repeat calls do nothing, and only owned pointers are deleted.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AkSoundEnginePINVOKE.CSharp_delete__ArrayPoolDefault(swigCPtr);
        }
        swigCPtr = IntPtr.Zero;
      }
      GC.SuppressFinalize(this);
    }
  }

  public static int Get() {
    int ret = AkSoundEnginePINVOKE.CSharp__ArrayPoolDefault_Get();
    return ret;
  }

  public _ArrayPoolDefault() : this(AkSoundEnginePINVOKE.CSharp_new__ArrayPoolDefault(), true) {
  }
}
