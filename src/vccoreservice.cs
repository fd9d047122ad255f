/*
 * Wraps one native service object behind a managed class so C# code can drive it; each public
 * method other than the disposal members forwards its arguments to a matching static entry point
 * on VCCoreServicePINVOKE. The first argument of each forwarded call is the stored swigCPtr
 * handle. Enum arguments are cast to int on the way in, and the int returned by CheckWebcamStatus
 * is cast back to Camera_Status. Output values come back through ref parameters. The swigCMemOwn
 * flag decides whether Dispose or the finalizer deletes the native object, and after disposal the
 * stored handle is zero. VCCoreService at the end is an empty class with only a parameterless
 * constructor.
 */
using System;
using System.Runtime.InteropServices;
using VCCoreServicePK;

/// <summary>
/// Each instance holds at most one native pointer. The wrapper keeps no copy of any setting,
/// rectangle or camera state, so all state read back through the getters lives in the native
/// object.
/// </summary>
public class IVCCoreService : IDisposable {
  /// <summary>
  /// When true, disposal calls delete_IVCCoreService on the native object. Dispose clears it before
  /// deleting, so a second disposal cannot delete the same object again.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Pairs the raw pointer with this wrapper. A HandleRef passed to a P/Invoke call keeps its
  /// wrapper reachable until the call returns, so the finalizer cannot run and delete the object
  /// during that call.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Wraps a pointer that already exists. With cMemoryOwn false the wrapper never deletes it and
  /// only forgets it on Dispose. With true it takes over deletion.
  /// </summary>
  internal IVCCoreService(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets a null wrapper be passed where a handle is needed: null maps to a HandleRef with
  /// IntPtr.Zero instead of throwing. For a live wrapper it returns the stored handle, which is
  /// also zero after disposal.
  /// </summary>
  internal static HandleRef getCPtr(IVCCoreService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Backstop for a wrapper that is never disposed: the garbage collector calls this, and
  /// Dispose(false) deletes the native object if it is still owned.
  /// </summary>
  ~IVCCoreService() {
    Dispose(false);
  }

  /// <summary>
  /// Releases the native object right away. SuppressFinalize then stops the finalizer from running
  /// later, since there is nothing left for it to free.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Can be reached both from explicit Dispose calls and from the finalizer thread. The lock on
  /// this stops two calls from both seeing a nonzero handle. Repeat calls find a zero handle and do
  /// nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owned object is deleted. A wrapper made with cMemoryOwn false leaves the native
        // object alive for its real owner.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          VCCoreServicePINVOKE.delete_IVCCoreService(swigCPtr);
        }
        // Runs whether or not the object was owned. This zeroes the stored handle so that the
        // check above fails on any later Dispose.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native object from the application name, face database folder and GPU flag, then
  /// chains to the internal constructor with ownership true. For example, new IVCCoreService("app",
  /// folder, false) yields an owned wrapper whose Dispose deletes that native object.
  /// </summary>
  public IVCCoreService(string app_name, string face_db_folder, bool use_gpu) : this(VCCoreServicePINVOKE.new_IVCCoreService(app_name, face_db_folder, use_gpu), true) {
  }

  /// <summary>
  /// Passes the native handle of the given EventCallback, not the managed object. A null
  /// callback_ptr becomes a zero handle through EventCallback.getCPtr.
  /// </summary>
  public void SetEventCallbackPtr(EventCallback callback_ptr) {
    VCCoreServicePINVOKE.IVCCoreService_SetEventCallbackPtr(swigCPtr, EventCallback.getCPtr(callback_ptr));
  }

  public void SetIsLanCamera360FOV(bool is_360) {
    VCCoreServicePINVOKE.IVCCoreService_SetIsLanCamera360FOV(swigCPtr, is_360);
  }

  /// <summary>
  /// The address and port are handed over unchanged. The bool result is whatever the native connect
  /// call returns.
  /// </summary>
  public bool ConnectToCameraLAN(string ip_address, int port) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_ConnectToCameraLAN(swigCPtr, ip_address, port);
    return ret;
  }

  /// <summary>
  /// Returns the native count as is. idx values for GetCameraNamebyIdx and ConnectToCameraUVC are
  /// passed through without any range check on this side.
  /// </summary>
  public int GetAvalibleUVCCameraCounts() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetAvalibleUVCCameraCounts(swigCPtr);
    return ret;
  }

  public string GetCameraNamebyIdx(int idx) {
    string ret = VCCoreServicePINVOKE.IVCCoreService_GetCameraNamebyIdx(swigCPtr, idx);
    return ret;
  }

  public bool ConnectToCameraUVC(int idx) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_ConnectToCameraUVC(swigCPtr, idx);
    return ret;
  }

  /// <summary>
  /// re_init is forwarded unchanged. The same pattern applies to the UVC variant below.
  /// </summary>
  public bool DisconnectToCameraLAN(bool re_init) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_DisconnectToCameraLAN(swigCPtr, re_init);
    return ret;
  }

  public bool DisconnectToCameraUVC(bool re_init) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_DisconnectToCameraUVC(swigCPtr, re_init);
    return ret;
  }

  public void AddCameraFriendlyName(string camera_name) {
    VCCoreServicePINVOKE.IVCCoreService_AddCameraFriendlyName(swigCPtr, camera_name);
  }

  public void AddCameraPid(string pid) {
    VCCoreServicePINVOKE.IVCCoreService_AddCameraPid(swigCPtr, pid);
  }

  public void AddCameraVid(string vid) {
    VCCoreServicePINVOKE.IVCCoreService_AddCameraVid(swigCPtr, vid);
  }

  public void ClearPrevDetectResults() {
    VCCoreServicePINVOKE.IVCCoreService_ClearPrevDetectResults(swigCPtr);
  }

  /// <summary>
  /// enable and interval travel together in one call; interval is not checked or converted here.
  /// </summary>
  public void EnableAutoDetect(bool enable, int interval) {
    VCCoreServicePINVOKE.IVCCoreService_EnableAutoDetect(swigCPtr, enable, interval);
  }

  public void EnableMirror(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableMirror(swigCPtr, enable);
  }

  public bool IsBeamformingAvailable() {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_IsBeamformingAvailable(swigCPtr);
    return ret;
  }

  public bool EnableBeamforming(bool enable) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_EnableBeamforming(swigCPtr, enable);
    return ret;
  }

  public void SetBeamformingHightlightTime(int time_ms) {
    VCCoreServicePINVOKE.IVCCoreService_SetBeamformingHightlightTime(swigCPtr, time_ms);
  }

  public void SetSpeakerClearTime(int time_ms) {
    VCCoreServicePINVOKE.IVCCoreService_SetSpeakerClearTime(swigCPtr, time_ms);
  }

  public void SetAngleTolerance(int angle) {
    VCCoreServicePINVOKE.IVCCoreService_SetAngleTolerance(swigCPtr, angle);
  }

  public bool GetIsVerticalFOVAdjustable() {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_GetIsVerticalFOVAdjustable(swigCPtr);
    return ret;
  }

  public void SetDisplayVideoWindow(IntPtr hwnd) {
    VCCoreServicePINVOKE.IVCCoreService_SetDisplayVideoWindow(swigCPtr, hwnd);
  }

  public void EnableDisplayVideoWindow(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableDisplayVideoWindow(swigCPtr, enable);
  }

  public void SetEditVideoWindow(IntPtr hwnd) {
    VCCoreServicePINVOKE.IVCCoreService_SetEditVideoWindow(swigCPtr, hwnd);
  }

  public void EnableEditVideoWindow(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableEditVideoWindow(swigCPtr, enable);
  }

  /// <summary>
  /// width and height are filled in by the native call through the ref parameters. Whatever values
  /// they held before the call are passed in as the starting values.
  /// </summary>
  public void GetCurrentVideoWidthHeight(ref int width, ref int height) {
    VCCoreServicePINVOKE.IVCCoreService_GetCurrentVideoWidthHeight(swigCPtr, ref width, ref height);
  }

  /// <summary>
  /// The enum is sent as its underlying int, so the native side sees the numeric value of
  /// DisplayMode, not its name. SetFocusModePolicy does the same with FocusMode_Pattern.
  /// </summary>
  public void SetDisplaymode(DisplayMode mode) {
    VCCoreServicePINVOKE.IVCCoreService_SetDisplaymode(swigCPtr, (int)mode);
  }

  /// <summary>
  /// The four ref ints are written by the native side. The same call shape is used by
  /// GetViewMoveIconRect, GetTransformingRect, GetRectParam and GetIgnoreRectParam.
  /// </summary>
  public void GetFocusModeManualRect(ref int x, ref int y, ref int width, ref int height) {
    VCCoreServicePINVOKE.IVCCoreService_GetFocusModeManualRect(swigCPtr, ref x, ref y, ref width, ref height);
  }

  public void SetFocusModeManualRect(int x, int y, int width, int height) {
    VCCoreServicePINVOKE.IVCCoreService_SetFocusModeManualRect(swigCPtr, x, y, width, height);
  }

  public void SetManualFocusRectInitPlace(int x, int y, int w, int h) {
    VCCoreServicePINVOKE.IVCCoreService_SetManualFocusRectInitPlace(swigCPtr, x, y, w, h);
  }

  public void SetPresentRectInitPlace(int x, int y, int w, int h) {
    VCCoreServicePINVOKE.IVCCoreService_SetPresentRectInitPlace(swigCPtr, x, y, w, h);
  }

  public void SetMultiPresentRectInitPlace(int x, int y, int w, int h) {
    VCCoreServicePINVOKE.IVCCoreService_SetMultiPresentRectInitPlace(swigCPtr, x, y, w, h);
  }

  public void GetViewMoveIconRect(ref int x, ref int y, ref int width, ref int height) {
    VCCoreServicePINVOKE.IVCCoreService_GetViewMoveIconRect(swigCPtr, ref x, ref y, ref width, ref height);
  }

  public void SetFocusModePolicy(FocusMode_Pattern policy) {
    VCCoreServicePINVOKE.IVCCoreService_SetFocusModePolicy(swigCPtr, (int)policy);
  }

  public void Set180VideoHeightOffset(int height_offset) {
    VCCoreServicePINVOKE.IVCCoreService_Set180VideoHeightOffset(swigCPtr, height_offset);
  }

  public void SetNewBasePositionOffset(int offset) {
    VCCoreServicePINVOKE.IVCCoreService_SetNewBasePositionOffset(swigCPtr, offset);
  }

  public int GetNewBasePositionOffset() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetNewBasePositionOffset(swigCPtr);
    return ret;
  }

  public void SetVoiceAngleOffset(int offset) {
    VCCoreServicePINVOKE.IVCCoreService_SetVoiceAngleOffset(swigCPtr, offset);
  }

  public bool GetIs360FOV() {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_GetIs360FOV(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Unlike most setters this one returns a bool, taken straight from the native call.
  /// </summary>
  public bool SetCameraVerticalFOV(int value) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_SetCameraVerticalFOV(swigCPtr, value);
    return ret;
  }

  public int GetCurrectRectCounts() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetCurrectRectCounts(swigCPtr);
    return ret;
  }

  public void ClearAllRects() {
    VCCoreServicePINVOKE.IVCCoreService_ClearAllRects(swigCPtr);
  }

  public void TrackAllRects() {
    VCCoreServicePINVOKE.IVCCoreService_TrackAllRects(swigCPtr);
  }

  public void UntrackAllRects() {
    VCCoreServicePINVOKE.IVCCoreService_UntrackAllRects(swigCPtr);
  }

  public void SetMinRectSideLength(int length) {
    VCCoreServicePINVOKE.IVCCoreService_SetMinRectSideLength(swigCPtr, length);
  }

  public void SetMaxDetectRectSideLength(int length) {
    VCCoreServicePINVOKE.IVCCoreService_SetMaxDetectRectSideLength(swigCPtr, length);
  }

  /// <summary>
  /// The idx given here is the same index read back by IsRectPinned. Neither method checks it
  /// against a count on the managed side.
  /// </summary>
  public void PinRect(int idx) {
    VCCoreServicePINVOKE.IVCCoreService_PinRect(swigCPtr, idx);
  }

  public bool IsRectPinned(int idx) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_IsRectPinned(swigCPtr, idx);
    return ret;
  }

  /// <summary>
  /// The float ratio is passed through without clamping; any range rule belongs to the native
  /// object.
  /// </summary>
  public void SetDetectResultOverlappingThreshold(float ratio) {
    VCCoreServicePINVOKE.IVCCoreService_SetDetectResultOverlappingThreshold(swigCPtr, ratio);
  }

  public void SetDetectResultUpdateRatio(float ratio) {
    VCCoreServicePINVOKE.IVCCoreService_SetDetectResultUpdateRatio(swigCPtr, ratio);
  }

  public void SetDetectDirtyThreshold(int threshold) {
    VCCoreServicePINVOKE.IVCCoreService_SetDetectDirtyThreshold(swigCPtr, threshold);
  }

  public void SetEnlargeScaleLimit(float scale) {
    VCCoreServicePINVOKE.IVCCoreService_SetEnlargeScaleLimit(swigCPtr, scale);
  }

  public void SetDetectModelType(int model_type) {
    VCCoreServicePINVOKE.IVCCoreService_SetDetectModelType(swigCPtr, model_type);
  }

  public void SetTrackerType(int tracker_type) {
    VCCoreServicePINVOKE.IVCCoreService_SetTrackerType(swigCPtr, tracker_type);
  }

  public void SetVADPullSource(int source) {
    VCCoreServicePINVOKE.IVCCoreService_SetVADPullSource(swigCPtr, source);
  }

  public void SetVADPullInterval(int interval_ms) {
    VCCoreServicePINVOKE.IVCCoreService_SetVADPullInterval(swigCPtr, interval_ms);
  }

  public void EnableGridModeROIAutoMerge(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableGridModeROIAutoMerge(swigCPtr, enable);
  }

  public void EnableFlipAngle(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableFlipAngle(swigCPtr, enable);
  }

  public void EnableDOALog(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableDOALog(swigCPtr, enable);
  }

  public void EnableFrameDrop(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableFrameDrop(swigCPtr, enable);
  }

  public void SetFrameDropCount(int count) {
    VCCoreServicePINVOKE.IVCCoreService_SetFrameDropCount(swigCPtr, count);
  }

  public void EnableDrawRect(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableDrawRect(swigCPtr, enable);
  }

  public void EnableShowScaleFactor(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableShowScaleFactor(swigCPtr, enable);
  }

  /// <summary>
  /// min and max are forwarded in this order with no check that min is not above max.
  /// </summary>
  public void SetStableROITolerance(int min, int max) {
    VCCoreServicePINVOKE.IVCCoreService_SetStableROITolerance(swigCPtr, min, max);
  }

  /// <summary>
  /// Takes a uint, so negative pixel counts cannot be passed from C#.
  /// </summary>
  public void SetFocusModeROIExtendPixel(uint pixels) {
    VCCoreServicePINVOKE.IVCCoreService_SetFocusModeROIExtendPixel(swigCPtr, pixels);
  }

  /// <summary>
  /// Start, Get/SetTransformingRect and End each forward to separate native calls. This wrapper
  /// holds no flag between them, so any required pairing is kept by the native object.
  /// </summary>
  public bool StartTransformRect(bool is_tracked, int idx) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_StartTransformRect(swigCPtr, is_tracked, idx);
    return ret;
  }

  public void EndTransformRect() {
    VCCoreServicePINVOKE.IVCCoreService_EndTransformRect(swigCPtr);
  }

  public void GetTransformingRect(ref int x, ref int y, ref int width, ref int height) {
    VCCoreServicePINVOKE.IVCCoreService_GetTransformingRect(swigCPtr, ref x, ref y, ref width, ref height);
  }

  public void SetTransformingRect(int x, int y, int width, int height) {
    VCCoreServicePINVOKE.IVCCoreService_SetTransformingRect(swigCPtr, x, y, width, height);
  }

  public void EnableDrawRefLine(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableDrawRefLine(swigCPtr, enable);
  }

  public void EnableYellowRectProjection(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableYellowRectProjection(swigCPtr, enable);
  }

  /// <summary>
  /// Each image setting of this shape sends its enable flag and its level or ratio together in one
  /// call.
  /// </summary>
  public void SetWDRLevel(bool enable, int level) {
    VCCoreServicePINVOKE.IVCCoreService_SetWDRLevel(swigCPtr, enable, level);
  }

  public void SetDenoiseLevel(bool enable, int level) {
    VCCoreServicePINVOKE.IVCCoreService_SetDenoiseLevel(swigCPtr, enable, level);
  }

  public void SetGammaRatio(bool enable, float ratio) {
    VCCoreServicePINVOKE.IVCCoreService_SetGammaRatio(swigCPtr, enable, ratio);
  }

  public void SetLightRatio(bool enable, float ratio) {
    VCCoreServicePINVOKE.IVCCoreService_SetLightRatio(swigCPtr, enable, ratio);
  }

  public void SetEVValue(float value) {
    VCCoreServicePINVOKE.IVCCoreService_SetEVValue(swigCPtr, value);
  }

  public void SetPowerlineLevel(int level) {
    VCCoreServicePINVOKE.IVCCoreService_SetPowerlineLevel(swigCPtr, level);
  }

  public void SetGammaValue(int value) {
    VCCoreServicePINVOKE.IVCCoreService_SetGammaValue(swigCPtr, value);
  }

  /// <summary>
  /// Display window mouse events are forwarded one call per event with the x and y given, with no
  /// coordinate conversion here.
  /// </summary>
  public void DisplayWindowMouseLDown(int x, int y) {
    VCCoreServicePINVOKE.IVCCoreService_DisplayWindowMouseLDown(swigCPtr, x, y);
  }

  public void DisplayWindowMouseMove(int x, int y) {
    VCCoreServicePINVOKE.IVCCoreService_DisplayWindowMouseMove(swigCPtr, x, y);
  }

  public bool DisplayWindowMouseLUp(int x, int y) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_DisplayWindowMouseLUp(swigCPtr, x, y);
    return ret;
  }

  /// <summary>
  /// Besides the bool result, the native call writes is_tracked, is_detect and idx. These can then
  /// be passed to RemoveRect or ChangeRectTracked, which take the same is_tracked and idx pair.
  /// </summary>
  public bool DisplayWindowMouseRDown(int x, int y, ref bool is_tracked, ref bool is_detect, ref int idx) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_DisplayWindowMouseRDown(swigCPtr, x, y, ref is_tracked, ref is_detect, ref idx);
    return ret;
  }

  public void DisplayWindowRepaint() {
    VCCoreServicePINVOKE.IVCCoreService_DisplayWindowRepaint(swigCPtr);
  }

  public void DisplayWindowResize() {
    VCCoreServicePINVOKE.IVCCoreService_DisplayWindowResize(swigCPtr);
  }

  public void RemoveRect(bool is_tracked, int idx) {
    VCCoreServicePINVOKE.IVCCoreService_RemoveRect(swigCPtr, is_tracked, idx);
  }

  public void ChangeRectTracked(bool is_tracked, int idx) {
    VCCoreServicePINVOKE.IVCCoreService_ChangeRectTracked(swigCPtr, is_tracked, idx);
  }

  public void EditWindowMouseLDown(int x, int y) {
    VCCoreServicePINVOKE.IVCCoreService_EditWindowMouseLDown(swigCPtr, x, y);
  }

  public void EditWindowMouseMove(int x, int y) {
    VCCoreServicePINVOKE.IVCCoreService_EditWindowMouseMove(swigCPtr, x, y);
  }

  public bool EditWindowMouseLUp(int x, int y) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_EditWindowMouseLUp(swigCPtr, x, y);
    return ret;
  }

  /// <summary>
  /// Same shape as DisplayWindowMouseRDown, but it targets the edit window entry point.
  /// </summary>
  public bool EditWindowMouseRDown(int x, int y, ref bool is_tracked, ref bool is_detect, ref int idx) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_EditWindowMouseRDown(swigCPtr, x, y, ref is_tracked, ref is_detect, ref idx);
    return ret;
  }

  public void EditWindowRepaint() {
    VCCoreServicePINVOKE.IVCCoreService_EditWindowRepaint(swigCPtr);
  }

  public void EditWindowResize() {
    VCCoreServicePINVOKE.IVCCoreService_EditWindowResize(swigCPtr);
  }

  public void SetDefaultRelayoutSize(int width, int height) {
    VCCoreServicePINVOKE.IVCCoreService_SetDefaultRelayoutSize(swigCPtr, width, height);
  }

  /// <summary>
  /// Both thresholds go to the native side in one call and are not compared with each other here.
  /// </summary>
  public void SetROIGroupThreshold(int merge_threshold, int split_threshold) {
    VCCoreServicePINVOKE.IVCCoreService_SetROIGroupThreshold(swigCPtr, merge_threshold, split_threshold);
  }

  public void LoggingHelper(string log) {
    VCCoreServicePINVOKE.IVCCoreService_LoggingHelper(swigCPtr, log);
  }

  /// <summary>
  /// The returned string comes directly from the native call. This wrapper does not cache it, so
  /// each call asks the native object again.
  /// </summary>
  public string GetFWVersion() {
    string ret = VCCoreServicePINVOKE.IVCCoreService_GetFWVersion(swigCPtr);
    return ret;
  }

  public string GetDeviceVendorID() {
    string ret = VCCoreServicePINVOKE.IVCCoreService_GetDeviceVendorID(swigCPtr);
    return ret;
  }

  public string GetDeviceProductID() {
    string ret = VCCoreServicePINVOKE.IVCCoreService_GetDeviceProductID(swigCPtr);
    return ret;
  }

  public string GetCustomerName() {
    string ret = VCCoreServicePINVOKE.IVCCoreService_GetCustomerName(swigCPtr);
    return ret;
  }

  public void TrackAllDetectObjects(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_TrackAllDetectObjects(swigCPtr, enable);
  }

  public void EnableStatisticsVOAInfo(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableStatisticsVOAInfo(swigCPtr, enable);
  }

  public void SetStatisticsVOAThreshold(int threshold) {
    VCCoreServicePINVOKE.IVCCoreService_SetStatisticsVOAThreshold(swigCPtr, threshold);
  }

  /// <summary>
  /// idx is passed by ref and may be written by the native call. The int result is cast to
  /// Camera_Status, and C# accepts a value outside the enum's named members without error.
  /// </summary>
  public Camera_Status CheckWebcamStatus(ref int idx) {
    Camera_Status ret = (Camera_Status)VCCoreServicePINVOKE.IVCCoreService_CheckWebcamStatus(swigCPtr, ref idx);
    return ret;
  }

  public void SetMaxGridCount(int count) {
    VCCoreServicePINVOKE.IVCCoreService_SetMaxGridCount(swigCPtr, count);
  }

  public void SpeakerModeTransitionAlways(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_SpeakerModeTransitionAlways(swigCPtr, enable);
  }

  public void SetMinSrcHeightScale(float scale) {
    VCCoreServicePINVOKE.IVCCoreService_SetMinSrcHeightScale(swigCPtr, scale);
  }

  /// <summary>
  /// This method and DisableAutoDetectTracking below take no arguments and each forwards to its own
  /// native entry point.
  /// </summary>
  public void EnableAutoDetectTracking() {
    VCCoreServicePINVOKE.IVCCoreService_EnableAutoDetectTracking(swigCPtr);
  }

  public void DisableAutoDetectTracking() {
    VCCoreServicePINVOKE.IVCCoreService_DisableAutoDetectTracking(swigCPtr);
  }

  public void SetFaceEnlargeRatio(float ratio) {
    VCCoreServicePINVOKE.IVCCoreService_SetFaceEnlargeRatio(swigCPtr, ratio);
  }

  public void SetDetectConfThreshold(float threshold) {
    VCCoreServicePINVOKE.IVCCoreService_SetDetectConfThreshold(swigCPtr, threshold);
  }

  public void SetAnimationUpdateWeight(float weight) {
    VCCoreServicePINVOKE.IVCCoreService_SetAnimationUpdateWeight(swigCPtr, weight);
  }

  public void SetTransitionAnimationFrameNumber(int num_frame) {
    VCCoreServicePINVOKE.IVCCoreService_SetTransitionAnimationFrameNumber(swigCPtr, num_frame);
  }

  public void EnableReinforcementDetect(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableReinforcementDetect(swigCPtr, enable);
  }

  public bool IsRectFocusedInPIPMode(int id) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_IsRectFocusedInPIPMode(swigCPtr, id);
    return ret;
  }

  public void SetPipModePresenterSize(int level) {
    VCCoreServicePINVOKE.IVCCoreService_SetPipModePresenterSize(swigCPtr, level);
  }

  public int GetFlickerDefaultValue() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetFlickerDefaultValue(swigCPtr);
    return ret;
  }

  public int GetGammaDefaultValue() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetGammaDefaultValue(swigCPtr);
    return ret;
  }

  public bool GetOpenCLEnabled() {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_GetOpenCLEnabled(swigCPtr);
    return ret;
  }

  public void AddDefaultManualRect(int x, int y, int width, int height) {
    VCCoreServicePINVOKE.IVCCoreService_AddDefaultManualRect(swigCPtr, x, y, width, height);
  }

  public void SaveROISanpshot() {
    VCCoreServicePINVOKE.IVCCoreService_SaveROISanpshot(swigCPtr);
  }

  /// <summary>
  /// The count returned here comes from a native call separate from GetRectParam. That method takes
  /// an id and returns a bool result from the native side, with no bounds check on id here.
  /// </summary>
  public int GetRectsCount() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetRectsCount(swigCPtr);
    return ret;
  }

  public bool GetRectParam(int id, ref int x, ref int y, ref int width, ref int height) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_GetRectParam(swigCPtr, id, ref x, ref y, ref width, ref height);
    return ret;
  }

  /// <summary>
  /// Works like GetRectsCount and GetRectParam, but for the ignore rectangles, through their own
  /// native calls.
  /// </summary>
  public int GetIgnoreRectsCount() {
    int ret = VCCoreServicePINVOKE.IVCCoreService_GetIgnoreRectsCount(swigCPtr);
    return ret;
  }

  public bool GetIgnoreRectParam(int id, ref int x, ref int y, ref int width, ref int height) {
    bool ret = VCCoreServicePINVOKE.IVCCoreService_GetIgnoreRectParam(swigCPtr, id, ref x, ref y, ref width, ref height);
    return ret;
  }

  public void SetRectAsProtectArea(int idx) {
    VCCoreServicePINVOKE.IVCCoreService_SetRectAsProtectArea(swigCPtr, idx);
  }

  public void StartIgnoreAreaEditing() {
    VCCoreServicePINVOKE.IVCCoreService_StartIgnoreAreaEditing(swigCPtr);
  }

  /// <summary>
  /// merge is forwarded as is and goes with the earlier StartIgnoreAreaEditing call. This wrapper
  /// keeps no editing state between the two.
  /// </summary>
  public void EndIgnoreAreaEditing(bool merge) {
    VCCoreServicePINVOKE.IVCCoreService_EndIgnoreAreaEditing(swigCPtr, merge);
  }

  public void EnableEditWindowIgnoreIcon(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_EnableEditWindowIgnoreIcon(swigCPtr, enable);
  }

  public void SetExistIgnoreRect(int x, int y, int w, int h) {
    VCCoreServicePINVOKE.IVCCoreService_SetExistIgnoreRect(swigCPtr, x, y, w, h);
  }

  public void DrawIgnoreRect(bool enable) {
    VCCoreServicePINVOKE.IVCCoreService_DrawIgnoreRect(swigCPtr, enable);
  }
}

/// <summary>
/// Has no fields and no methods; creating one does nothing beyond allocating the object.
/// </summary>
public class VCCoreService {
  public VCCoreService() {
  }
}
