/*
 * Wraps a native event-callback object and lets native code call back into managed overrides. The
 * public constructor creates an owned native object, then SwigDirectorConnect uses reflection to
 * find which of the sixteen virtual event methods a subclass overrides. It wraps each overridden
 * method in a delegate and passes all sixteen slots to the native connect call. The native side
 * then calls those delegates, which dispatch to the overrides. The base virtual methods forward
 * straight to native code. Dispose and the finalizer share one guarded path that deletes the
 * native object once, and only when this wrapper owns it.
 */
namespace VCCoreServicePK {
  using System;
  using System.Runtime.InteropServices;

public class EventCallback : IDisposable {
  /// <summary>
  /// Wraps an existing native pointer; cMemoryOwn decides whether Dispose deletes it. The HandleRef
  /// keeps this wrapper reachable for the duration of each P/Invoke call that receives it.
  /// </summary>
  internal EventCallback(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the native call receives a null pointer instead of
  /// throwing here.
  /// </summary>
  internal static HandleRef getCPtr(EventCallback obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization; an owned
  /// native object is still deleted here.
  /// </summary>
  ~EventCallback() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serializes a user Dispose with the finalizer. The non-zero check makes every call
  /// after the first a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a re-entrant call on the same thread, which
          // the lock allows, cannot delete twice.
          swigCMemOwn = false;
          VCCoreServicePINVOKE.delete_EventCallback(swigCPtr);
        }
        // Reset even when not owned, so later calls pass a zero pointer rather than one to memory
        // that may already be freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each base implementation forwards to native code. When the native side raises an event through
  /// a connected delegate, a subclass override runs instead.
  /// </summary>
  public virtual void EnableOneClickDetect()
  {
	  VCCoreServicePINVOKE.EventCallback_EnableOneClickDetect(swigCPtr);
  }

  public virtual void AutoDetectDone()
  {
	  VCCoreServicePINVOKE.EventCallback_AutoDetectDone(swigCPtr);
  }

  public virtual void VideoDeviceLost()
  {
	  VCCoreServicePINVOKE.EventCallback_VideoDeviceLost(swigCPtr);
  }

  public virtual void FirstVideoFrameArrived()
  {
	  VCCoreServicePINVOKE.EventCallback_FirstVideoFrameArrived(swigCPtr);
  }

  public virtual void UVCCameraNotWorking()
  {
	  VCCoreServicePINVOKE.EventCallback_UVCCameraNotWorking(swigCPtr);
  }

  public virtual void HasRects()
  {
	  VCCoreServicePINVOKE.EventCallback_HasRects(swigCPtr);
  }

  public virtual void NomoreRects()
  {
	  VCCoreServicePINVOKE.EventCallback_NomoreRects(swigCPtr);
  }

  public virtual void RectPropOrCountChanged()
  {
	  VCCoreServicePINVOKE.EventCallback_RectPropOrCountChanged(swigCPtr);
  }

  public virtual void LatencyUpdated(long latency_ms)
  {
	  VCCoreServicePINVOKE.EventCallback_LatencyUpdated(swigCPtr, latency_ms);
  }

  public virtual void CurrentOutputResolution(int width, int height)
  {
	  VCCoreServicePINVOKE.EventCallback_CurrentOutputResolution(swigCPtr, width, height);
  }

  public virtual void InputFPSUpdated(float fps)
  {
	  VCCoreServicePINVOKE.EventCallback_InputFPSUpdated(swigCPtr, fps);
  }

  public virtual void OutputFPSUpdated(float fps)
  {
	  VCCoreServicePINVOKE.EventCallback_OutputFPSUpdated(swigCPtr, fps);
  }

  public virtual void IsVirtualDriverRunning(bool running)
  {
	  VCCoreServicePINVOKE.EventCallback_IsVirtualDriverRunning(swigCPtr, running);
  }

  public virtual void OnVideoRendererError()
  {
	  VCCoreServicePINVOKE.EventCallback_OnVideoRendererError(swigCPtr);
  }

  public virtual void SnapShotSaved()
  {
	  VCCoreServicePINVOKE.EventCallback_SnapShotSaved(swigCPtr);
  }

  public virtual void ProtectedAreaShows(bool show)
  {
	  VCCoreServicePINVOKE.EventCallback_ProtectedAreaShows(swigCPtr, show);
  }

  /// <summary>
  /// The native object must exist before SwigDirectorConnect runs, because the connect call passes
  /// swigCPtr. Ownership is true, so Dispose deletes it.
  /// </summary>
  public EventCallback() : this(VCCoreServicePINVOKE.new_EventCallback(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// For example, a subclass that overrides only HasRects gets swigDelegate5 set, and the other
  /// fifteen fields stay null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("EnableOneClickDetect", swigMethodTypes0)) swigDelegate0 = new SwigDelegateEventCallback_0(SwigDirectorMethodEnableOneClickDetect);
    if (SwigDerivedClassHasMethod("AutoDetectDone", swigMethodTypes1)) swigDelegate1 = new SwigDelegateEventCallback_1(SwigDirectorMethodAutoDetectDone);
    if (SwigDerivedClassHasMethod("VideoDeviceLost", swigMethodTypes2)) swigDelegate2 = new SwigDelegateEventCallback_2(SwigDirectorMethodVideoDeviceLost);
    if (SwigDerivedClassHasMethod("FirstVideoFrameArrived", swigMethodTypes3)) swigDelegate3 = new SwigDelegateEventCallback_3(SwigDirectorMethodFirstVideoFrameArrived);
    if (SwigDerivedClassHasMethod("UVCCameraNotWorking", swigMethodTypes4)) swigDelegate4 = new SwigDelegateEventCallback_4(SwigDirectorMethodUVCCameraNotWorking);
    if (SwigDerivedClassHasMethod("HasRects", swigMethodTypes5)) swigDelegate5 = new SwigDelegateEventCallback_5(SwigDirectorMethodHasRects);
    if (SwigDerivedClassHasMethod("NomoreRects", swigMethodTypes6)) swigDelegate6 = new SwigDelegateEventCallback_6(SwigDirectorMethodNomoreRects);
    if (SwigDerivedClassHasMethod("RectPropOrCountChanged", swigMethodTypes7)) swigDelegate7 = new SwigDelegateEventCallback_7(SwigDirectorMethodRectPropOrCountChanged);
    if (SwigDerivedClassHasMethod("LatencyUpdated", swigMethodTypes8)) swigDelegate8 = new SwigDelegateEventCallback_8(SwigDirectorMethodLatencyUpdated);
    if (SwigDerivedClassHasMethod("CurrentOutputResolution", swigMethodTypes9)) swigDelegate9 = new SwigDelegateEventCallback_9(SwigDirectorMethodCurrentOutputResolution);
    if (SwigDerivedClassHasMethod("InputFPSUpdated", swigMethodTypes10)) swigDelegate10 = new SwigDelegateEventCallback_10(SwigDirectorMethodInputFPSUpdated);
    if (SwigDerivedClassHasMethod("OutputFPSUpdated", swigMethodTypes11)) swigDelegate11 = new SwigDelegateEventCallback_11(SwigDirectorMethodOutputFPSUpdated);
    if (SwigDerivedClassHasMethod("IsVirtualDriverRunning", swigMethodTypes12)) swigDelegate12 = new SwigDelegateEventCallback_12(SwigDirectorMethodIsVirtualDriverRunning);
    if (SwigDerivedClassHasMethod("OnVideoRendererError", swigMethodTypes13)) swigDelegate13 = new SwigDelegateEventCallback_13(SwigDirectorMethodOnVideoRendererError);
    if (SwigDerivedClassHasMethod("SnapShotSaved", swigMethodTypes14)) swigDelegate14 = new SwigDelegateEventCallback_14(SwigDirectorMethodSnapShotSaved);
    if (SwigDerivedClassHasMethod("ProtectedAreaShows", swigMethodTypes15)) swigDelegate15 = new SwigDelegateEventCallback_15(SwigDirectorMethodProtectedAreaShows);
    // Arguments must follow delegate numbers 0 to 15 in order. Unset slots go through as null.
    VCCoreServicePINVOKE.EventCallback_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15);
  }

  /// <summary>
  /// GetType() is the runtime type, so GetMethod with the exact parameter types returns the
  /// most-derived override. Its DeclaringType is the subclass when overridden. Otherwise it is
  /// EventCallback itself, and EventCallback.IsSubclassOf(EventCallback) is false. Every name
  /// passed here exists on EventCallback, so the lookup finds a method.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(EventCallback));
    return hasDerivedMethod;
  }

  /// <summary>
  /// These private trampolines are what the delegates point at. Each makes a virtual call, so the
  /// subclass override runs and not the base forwarder.
  /// </summary>
  private void SwigDirectorMethodEnableOneClickDetect() {
    EnableOneClickDetect();
  }

  private void SwigDirectorMethodAutoDetectDone() {
    AutoDetectDone();
  }

  private void SwigDirectorMethodVideoDeviceLost() {
    VideoDeviceLost();
  }

  private void SwigDirectorMethodFirstVideoFrameArrived() {
    FirstVideoFrameArrived();
  }

  private void SwigDirectorMethodUVCCameraNotWorking() {
    UVCCameraNotWorking();
  }

  private void SwigDirectorMethodHasRects() {
    HasRects();
  }

  private void SwigDirectorMethodNomoreRects() {
    NomoreRects();
  }

  private void SwigDirectorMethodRectPropOrCountChanged() {
    RectPropOrCountChanged();
  }

  /// <summary>
  /// The latency value passes through unchanged as a long, matching swigMethodTypes8 and delegate
  /// 8.
  /// </summary>
  private void SwigDirectorMethodLatencyUpdated(long latency_ms) {
    LatencyUpdated(latency_ms);
  }

  /// <summary>
  /// Width and height keep their order through delegate 9 to the override.
  /// </summary>
  private void SwigDirectorMethodCurrentOutputResolution(int width, int height) {
    CurrentOutputResolution(width, height);
  }

  private void SwigDirectorMethodInputFPSUpdated(float fps) {
    InputFPSUpdated(fps);
  }

  private void SwigDirectorMethodOutputFPSUpdated(float fps) {
    OutputFPSUpdated(fps);
  }

  private void SwigDirectorMethodIsVirtualDriverRunning(bool running) {
    IsVirtualDriverRunning(running);
  }

  private void SwigDirectorMethodOnVideoRendererError() {
    OnVideoRendererError();
  }

  private void SwigDirectorMethodSnapShotSaved() {
    SnapShotSaved();
  }

  private void SwigDirectorMethodProtectedAreaShows(bool show) {
    ProtectedAreaShows(show);
  }

  /// <summary>
  /// Signatures mirror the virtual methods one to one. A mismatch with the native callback
  /// signature would corrupt arguments when native code calls in.
  /// </summary>
  public delegate void SwigDelegateEventCallback_0();
  public delegate void SwigDelegateEventCallback_1();
  public delegate void SwigDelegateEventCallback_2();
  public delegate void SwigDelegateEventCallback_3();
  public delegate void SwigDelegateEventCallback_4();
  public delegate void SwigDelegateEventCallback_5();
  public delegate void SwigDelegateEventCallback_6();
  public delegate void SwigDelegateEventCallback_7();
  public delegate void SwigDelegateEventCallback_8(long latency_ms);
  public delegate void SwigDelegateEventCallback_9(int width, int height);
  public delegate void SwigDelegateEventCallback_10(float fps);
  public delegate void SwigDelegateEventCallback_11(float fps);
  public delegate void SwigDelegateEventCallback_12(bool running);
  public delegate void SwigDelegateEventCallback_13();
  public delegate void SwigDelegateEventCallback_14();
  public delegate void SwigDelegateEventCallback_15(bool show);

  /// <summary>
  /// Held as instance fields so each delegate stays reachable for as long as this wrapper does,
  /// while native code may still call through it.
  /// </summary>
  private SwigDelegateEventCallback_0 swigDelegate0;
  private SwigDelegateEventCallback_1 swigDelegate1;
  private SwigDelegateEventCallback_2 swigDelegate2;
  private SwigDelegateEventCallback_3 swigDelegate3;
  private SwigDelegateEventCallback_4 swigDelegate4;
  private SwigDelegateEventCallback_5 swigDelegate5;
  private SwigDelegateEventCallback_6 swigDelegate6;
  private SwigDelegateEventCallback_7 swigDelegate7;
  private SwigDelegateEventCallback_8 swigDelegate8;
  private SwigDelegateEventCallback_9 swigDelegate9;
  private SwigDelegateEventCallback_10 swigDelegate10;
  private SwigDelegateEventCallback_11 swigDelegate11;
  private SwigDelegateEventCallback_12 swigDelegate12;
  private SwigDelegateEventCallback_13 swigDelegate13;
  private SwigDelegateEventCallback_14 swigDelegate14;
  private SwigDelegateEventCallback_15 swigDelegate15;

  /// <summary>
  /// Each array selects its method by exact parameter list, and its index matches the delegate
  /// number. For example, swigMethodTypes9 is {int, int} for CurrentOutputResolution.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
  private static Type[] swigMethodTypes1 = new Type[] {  };
  private static Type[] swigMethodTypes2 = new Type[] {  };
  private static Type[] swigMethodTypes3 = new Type[] {  };
  private static Type[] swigMethodTypes4 = new Type[] {  };
  private static Type[] swigMethodTypes5 = new Type[] {  };
  private static Type[] swigMethodTypes6 = new Type[] {  };
  private static Type[] swigMethodTypes7 = new Type[] {  };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(long) };
  private static Type[] swigMethodTypes9 = new Type[] { typeof(int), typeof(int) };
  private static Type[] swigMethodTypes10 = new Type[] { typeof(float) };
  private static Type[] swigMethodTypes11 = new Type[] { typeof(float) };
  private static Type[] swigMethodTypes12 = new Type[] { typeof(bool) };
  private static Type[] swigMethodTypes13 = new Type[] {  };
  private static Type[] swigMethodTypes14 = new Type[] {  };
  private static Type[] swigMethodTypes15 = new Type[] { typeof(bool) };
  /// <summary>
  /// Zeroed once disposed. Owned native memory is deleted only while swigCMemOwn is true.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
}

}
