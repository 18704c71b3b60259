/*
 * Manages the lifetime of a native object through AkSoundEnginePINVOKE. The wrapper stores the
 * pointer, deletes it on disposal only when it owns it, and exposes Get as a static native call
 * returning an int.
 */
using System;

public class _ArrayPoolSpatialAudio : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  internal _ArrayPoolSpatialAudio(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  internal static IntPtr getCPtr(_ArrayPoolSpatialAudio obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  internal virtual void setCPtr(IntPtr cPtr) {
    Dispose();
    swigCPtr = cPtr;
  }

  ~_ArrayPoolSpatialAudio() {
    Dispose();
  }

  /// <summary>
  /// The lock serializes concurrent disposal. A zero pointer skips the delete, so disposing twice,
  /// or after the finalizer has run, is harmless.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AkSoundEnginePINVOKE.CSharp_delete__ArrayPoolSpatialAudio(swigCPtr);
        }
        swigCPtr = IntPtr.Zero;
      }
      GC.SuppressFinalize(this);
    }
  }

  public static int Get() {
    int ret = AkSoundEnginePINVOKE.CSharp__ArrayPoolSpatialAudio_Get();
    return ret;
  }

  public _ArrayPoolSpatialAudio() : this(AkSoundEnginePINVOKE.CSharp_new__ArrayPoolSpatialAudio(), true) {
  }
}
