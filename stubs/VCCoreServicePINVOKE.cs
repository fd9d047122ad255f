// Stand-in for the maker's native video core, which cannot be had here: the P/Invoke class that
// the generated wrappers IVCCoreService and EventCallback call. Each entry point logs the call
// and hands it to SimulatedCore (stubs/SimulatedCore.cs); there is no video and no detection.
using System;
using System.Runtime.InteropServices;
using VCCoreServicePK;

static class VCCoreServicePINVOKE
{
    static SimulatedCore C(HandleRef self, object a = null, object b = null, object c = null, object d = null,
                           [System.Runtime.CompilerServices.CallerMemberName] string name = "")
    {
        return SimulatedCore.Get(self.Handle).Call(name.Replace("IVCCoreService_", ""), a, b, c, d);
    }

    static SimulatedCore.Callbacks E(HandleRef self) { return SimulatedCore.Callbacks.Get(self.Handle); }

    public static IntPtr new_IVCCoreService(string app_name, string face_db_folder, bool use_gpu) { return SimulatedCore.Create(app_name, face_db_folder, use_gpu); }
    public static void delete_IVCCoreService(HandleRef self) { SimulatedCore.Get(self.Handle).Delete(); }
    public static void IVCCoreService_SetEventCallbackPtr(HandleRef self, HandleRef callback) { C(self, callback.Handle).callbacks = SimulatedCore.Callbacks.Get(callback.Handle); }
    public static void IVCCoreService_SetIsLanCamera360FOV(HandleRef self, bool is_360) { C(self, is_360).lan_360 = is_360; }
    public static bool IVCCoreService_ConnectToCameraLAN(HandleRef self, string source, int port) { return C(self, source, port).ConnectLAN(source, port); }
    public static int IVCCoreService_GetAvalibleUVCCameraCounts(HandleRef self) { return C(self).AvailableCameras().Count; }
    public static string IVCCoreService_GetCameraNamebyIdx(HandleRef self, int idx) { return C(self, idx).CameraName(idx); }
    public static bool IVCCoreService_ConnectToCameraUVC(HandleRef self, int idx) { return C(self, idx).ConnectUVC(idx); }
    public static bool IVCCoreService_DisconnectToCameraLAN(HandleRef self, bool re_init) { return C(self, re_init).Disconnect(true); }
    public static bool IVCCoreService_DisconnectToCameraUVC(HandleRef self, bool re_init) { return C(self, re_init).Disconnect(false); }
    public static void IVCCoreService_AddCameraFriendlyName(HandleRef self, string name) { C(self, name).wanted_names.Add(name); }
    public static void IVCCoreService_AddCameraPid(HandleRef self, string pid) { C(self, pid).wanted_pids.Add(pid); }
    public static void IVCCoreService_AddCameraVid(HandleRef self, string vid) { C(self, vid).wanted_vids.Add(vid); }
    public static void IVCCoreService_ClearPrevDetectResults(HandleRef self) { C(self).ClearDetected(); }
    public static void IVCCoreService_EnableAutoDetect(HandleRef self, bool enable, int interval) { C(self, enable, interval).EnableAutoDetect(enable, interval); }
    public static void IVCCoreService_EnableMirror(HandleRef self, bool enable) { C(self, enable).Mirror = enable; }
    public static bool IVCCoreService_IsBeamformingAvailable(HandleRef self) { return C(self).Camera(c => c.beamforming_available); }
    public static bool IVCCoreService_EnableBeamforming(HandleRef self, bool enable) { return C(self, enable).Camera(c => c.beamforming_available); }
    public static void IVCCoreService_SetBeamformingHightlightTime(HandleRef self, int time_ms) { C(self, time_ms); }
    public static void IVCCoreService_SetSpeakerClearTime(HandleRef self, int time_ms) { C(self, time_ms); }
    public static void IVCCoreService_SetAngleTolerance(HandleRef self, int angle) { C(self, angle); }
    public static bool IVCCoreService_GetIsVerticalFOVAdjustable(HandleRef self) { return C(self).Camera(c => c.vertical_fov_adjustable); }
    public static void IVCCoreService_SetDisplayVideoWindow(HandleRef self, IntPtr hwnd) { C(self, hwnd).display_window = System.Windows.Forms.Control.FromHandle(hwnd); }
    public static void IVCCoreService_EnableDisplayVideoWindow(HandleRef self, bool enable) { C(self, enable).display_enabled = enable; }
    public static void IVCCoreService_SetEditVideoWindow(HandleRef self, IntPtr hwnd) { C(self, hwnd).edit_window = System.Windows.Forms.Control.FromHandle(hwnd); }
    public static void IVCCoreService_EnableEditVideoWindow(HandleRef self, bool enable) { C(self, enable).edit_enabled = enable; }
    public static void IVCCoreService_GetCurrentVideoWidthHeight(HandleRef self, ref int width, ref int height) { C(self).FrameSize(ref width, ref height); }
    public static void IVCCoreService_SetDisplaymode(HandleRef self, int mode) { C(self, (DisplayMode)mode).SetDisplayMode(mode); }
    public static void IVCCoreService_GetFocusModeManualRect(HandleRef self, ref int x, ref int y, ref int width, ref int height) { C(self).Out(s => s.manual_rect, ref x, ref y, ref width, ref height); }
    public static void IVCCoreService_SetFocusModeManualRect(HandleRef self, int x, int y, int width, int height) { C(self, x, y, width, height).SetManualRect(new System.Drawing.Rectangle(x, y, width, height)); }
    public static void IVCCoreService_SetManualFocusRectInitPlace(HandleRef self, int x, int y, int w, int h) { C(self, x, y, w, h).manual_init = new System.Drawing.Rectangle(x, y, w, h); }
    public static void IVCCoreService_SetPresentRectInitPlace(HandleRef self, int x, int y, int w, int h) { C(self, x, y, w, h).present_init = new System.Drawing.Rectangle(x, y, w, h); }
    public static void IVCCoreService_SetMultiPresentRectInitPlace(HandleRef self, int x, int y, int w, int h) { C(self, x, y, w, h).multi_present_init = new System.Drawing.Rectangle(x, y, w, h); }
    public static void IVCCoreService_GetViewMoveIconRect(HandleRef self, ref int x, ref int y, ref int width, ref int height) { C(self).Out(s => s.MoveIconRect(), ref x, ref y, ref width, ref height); }
    public static void IVCCoreService_SetFocusModePolicy(HandleRef self, int policy) { C(self, (FocusMode_Pattern)policy); }
    public static void IVCCoreService_Set180VideoHeightOffset(HandleRef self, int height_offset) { C(self, height_offset).CropYOffset = height_offset; }
    public static void IVCCoreService_SetNewBasePositionOffset(HandleRef self, int offset) { C(self, offset).BaseOffset = offset; }
    public static int IVCCoreService_GetNewBasePositionOffset(HandleRef self) { return C(self).BaseOffset; }
    public static void IVCCoreService_SetVoiceAngleOffset(HandleRef self, int offset) { C(self, offset); }
    public static bool IVCCoreService_GetIs360FOV(HandleRef self) { return C(self).Camera(c => c.fov_360); }
    public static bool IVCCoreService_SetCameraVerticalFOV(HandleRef self, int value) { return C(self, value).Camera(c => c.vertical_fov_adjustable); }
    public static int IVCCoreService_GetCurrectRectCounts(HandleRef self) { return C(self).rects.Count; }
    public static void IVCCoreService_ClearAllRects(HandleRef self) { C(self).ClearRects(); }
    public static void IVCCoreService_TrackAllRects(HandleRef self) { C(self).TrackAll(true); }
    public static void IVCCoreService_UntrackAllRects(HandleRef self) { C(self).TrackAll(false); }
    public static void IVCCoreService_SetMinRectSideLength(HandleRef self, int length) { C(self, length).min_side = length; }
    public static void IVCCoreService_SetMaxDetectRectSideLength(HandleRef self, int length) { C(self, length); }
    public static void IVCCoreService_PinRect(HandleRef self, int idx) { C(self, idx).PinRect(idx); }
    public static bool IVCCoreService_IsRectPinned(HandleRef self, int idx) { return C(self, idx).IsPinned(idx); }
    public static void IVCCoreService_SetDetectResultOverlappingThreshold(HandleRef self, float ratio) { C(self, ratio); }
    public static void IVCCoreService_SetDetectResultUpdateRatio(HandleRef self, float ratio) { C(self, ratio); }
    public static void IVCCoreService_SetDetectDirtyThreshold(HandleRef self, int threshold) { C(self, threshold); }
    public static void IVCCoreService_SetEnlargeScaleLimit(HandleRef self, float scale) { C(self, scale); }
    public static void IVCCoreService_SetDetectModelType(HandleRef self, int model_type) { C(self, model_type); }
    public static void IVCCoreService_SetTrackerType(HandleRef self, int tracker_type) { C(self, tracker_type); }
    public static void IVCCoreService_SetVADPullSource(HandleRef self, int source) { C(self, source); }
    public static void IVCCoreService_SetVADPullInterval(HandleRef self, int interval_ms) { C(self, interval_ms); }
    public static void IVCCoreService_EnableGridModeROIAutoMerge(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_EnableFlipAngle(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_EnableDOALog(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_EnableFrameDrop(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetFrameDropCount(HandleRef self, int count) { C(self, count); }
    public static void IVCCoreService_EnableDrawRect(HandleRef self, bool enable) { C(self, enable).DrawRects = enable; }
    public static void IVCCoreService_EnableShowScaleFactor(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetStableROITolerance(HandleRef self, int min, int max) { C(self, min, max); }
    public static void IVCCoreService_SetFocusModeROIExtendPixel(HandleRef self, uint pixels) { C(self, pixels); }
    public static bool IVCCoreService_StartTransformRect(HandleRef self, bool is_tracked, int idx) { return C(self, is_tracked, idx).StartTransform(idx); }
    public static void IVCCoreService_EndTransformRect(HandleRef self) { C(self).EndTransform(); }
    public static void IVCCoreService_GetTransformingRect(HandleRef self, ref int x, ref int y, ref int width, ref int height) { C(self).Out(s => s.TransformingRect(), ref x, ref y, ref width, ref height); }
    public static void IVCCoreService_SetTransformingRect(HandleRef self, int x, int y, int width, int height) { C(self, x, y, width, height).SetTransformingRect(new System.Drawing.Rectangle(x, y, width, height)); }
    public static void IVCCoreService_EnableDrawRefLine(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_EnableYellowRectProjection(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetWDRLevel(HandleRef self, bool enable, int level) { C(self, enable, level); }
    public static void IVCCoreService_SetDenoiseLevel(HandleRef self, bool enable, int level) { C(self, enable, level); }
    public static void IVCCoreService_SetGammaRatio(HandleRef self, bool enable, float ratio) { C(self, enable, ratio); }
    public static void IVCCoreService_SetLightRatio(HandleRef self, bool enable, float ratio) { C(self, enable, ratio); }
    public static void IVCCoreService_SetEVValue(HandleRef self, float value) { C(self, value); }
    public static void IVCCoreService_SetPowerlineLevel(HandleRef self, int level) { C(self, level); }
    public static void IVCCoreService_SetGammaValue(HandleRef self, int value) { C(self, value); }
    public static void IVCCoreService_DisplayWindowMouseLDown(HandleRef self, int x, int y) { C(self, x, y); }
    public static void IVCCoreService_DisplayWindowMouseMove(HandleRef self, int x, int y) { C(self, x, y); }
    public static bool IVCCoreService_DisplayWindowMouseLUp(HandleRef self, int x, int y) { C(self, x, y); return false; }
    public static bool IVCCoreService_DisplayWindowMouseRDown(HandleRef self, int x, int y, ref bool is_tracked, ref bool is_detect, ref int idx) { C(self, x, y); return false; }
    public static void IVCCoreService_DisplayWindowRepaint(HandleRef self) { C(self).Paint(false); }
    public static void IVCCoreService_DisplayWindowResize(HandleRef self) { C(self).Refresh(); }
    public static void IVCCoreService_RemoveRect(HandleRef self, bool is_tracked, int idx) { C(self, is_tracked, idx).RemoveRect(idx); }
    public static void IVCCoreService_ChangeRectTracked(HandleRef self, bool is_tracked, int idx) { C(self, is_tracked, idx).SetTracked(idx, !is_tracked); }
    public static void IVCCoreService_EditWindowMouseLDown(HandleRef self, int x, int y) { C(self, x, y).MouseDown(x, y); }
    public static void IVCCoreService_EditWindowMouseMove(HandleRef self, int x, int y) { C(self, x, y).MouseMove(x, y); }
    public static bool IVCCoreService_EditWindowMouseLUp(HandleRef self, int x, int y) { return C(self, x, y).MouseUp(x, y); }
    public static bool IVCCoreService_EditWindowMouseRDown(HandleRef self, int x, int y, ref bool is_tracked, ref bool is_detect, ref int idx) { return C(self, x, y).HitTest(x, y, ref is_tracked, ref is_detect, ref idx); }
    public static void IVCCoreService_EditWindowRepaint(HandleRef self) { C(self).Paint(true); }
    public static void IVCCoreService_EditWindowResize(HandleRef self) { C(self).Refresh(); }
    public static void IVCCoreService_SetDefaultRelayoutSize(HandleRef self, int width, int height) { C(self, width, height).output_size = new System.Drawing.Size(width, height); }
    public static void IVCCoreService_SetROIGroupThreshold(HandleRef self, int merge_threshold, int split_threshold) { C(self, merge_threshold, split_threshold); }
    public static void IVCCoreService_LoggingHelper(HandleRef self, string log) { SimulatedCore.Get(self.Handle).Log(log); }
    public static string IVCCoreService_GetFWVersion(HandleRef self) { return C(self).Camera(c => c.firmware_version); }
    public static string IVCCoreService_GetDeviceVendorID(HandleRef self) { return C(self).Camera(c => c.vid); }
    public static string IVCCoreService_GetDeviceProductID(HandleRef self) { return C(self).Camera(c => c.pid); }
    public static string IVCCoreService_GetCustomerName(HandleRef self) { return C(self).Camera(c => c.customer_name); }
    public static void IVCCoreService_TrackAllDetectObjects(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_EnableStatisticsVOAInfo(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetStatisticsVOAThreshold(HandleRef self, int threshold) { C(self, threshold); }
    public static int IVCCoreService_CheckWebcamStatus(HandleRef self, ref int idx) { return (int)C(self).CheckStatus(ref idx); }
    public static void IVCCoreService_SetMaxGridCount(HandleRef self, int count) { C(self, count); }
    public static void IVCCoreService_SpeakerModeTransitionAlways(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetMinSrcHeightScale(HandleRef self, float scale) { C(self, scale); }
    public static void IVCCoreService_EnableAutoDetectTracking(HandleRef self) { C(self).SetDetectTracking(true); }
    public static void IVCCoreService_DisableAutoDetectTracking(HandleRef self) { C(self).SetDetectTracking(false); }
    public static void IVCCoreService_SetFaceEnlargeRatio(HandleRef self, float ratio) { C(self, ratio); }
    public static void IVCCoreService_SetDetectConfThreshold(HandleRef self, float threshold) { C(self, threshold); }
    public static void IVCCoreService_SetAnimationUpdateWeight(HandleRef self, float weight) { C(self, weight); }
    public static void IVCCoreService_SetTransitionAnimationFrameNumber(HandleRef self, int num_frame) { C(self, num_frame); }
    public static void IVCCoreService_EnableReinforcementDetect(HandleRef self, bool enable) { C(self, enable); }
    public static bool IVCCoreService_IsRectFocusedInPIPMode(HandleRef self, int id) { return C(self, id).IsPresenter(id); }
    public static void IVCCoreService_SetPipModePresenterSize(HandleRef self, int level) { C(self, level); }
    public static int IVCCoreService_GetFlickerDefaultValue(HandleRef self) { return C(self).Camera(c => c.flicker_default); }
    public static int IVCCoreService_GetGammaDefaultValue(HandleRef self) { return C(self).Camera(c => c.gamma_default); }
    public static bool IVCCoreService_GetOpenCLEnabled(HandleRef self) { return C(self).opencl; }
    public static void IVCCoreService_AddDefaultManualRect(HandleRef self, int x, int y, int width, int height) { SimulatedCore c = C(self, x, y, width, height); c.AddRect(c.Unturned(new System.Drawing.Rectangle(x, y, width, height)), false); }
    public static void IVCCoreService_SaveROISanpshot(HandleRef self) { C(self).SaveSnapshot(); }
    public static int IVCCoreService_GetRectsCount(HandleRef self) { return C(self).rects.Count; }
    public static bool IVCCoreService_GetRectParam(HandleRef self, int id, ref int x, ref int y, ref int width, ref int height) { return C(self, id).RectParam(false, id, ref x, ref y, ref width, ref height); }
    public static int IVCCoreService_GetIgnoreRectsCount(HandleRef self) { return C(self).ignore_rects.Count; }
    public static bool IVCCoreService_GetIgnoreRectParam(HandleRef self, int id, ref int x, ref int y, ref int width, ref int height) { return C(self, id).RectParam(true, id, ref x, ref y, ref width, ref height); }
    public static void IVCCoreService_SetRectAsProtectArea(HandleRef self, int idx) { C(self, idx).RectToProtectedArea(idx); }
    public static void IVCCoreService_StartIgnoreAreaEditing(HandleRef self) { C(self).StartIgnoreEditing(); }
    public static void IVCCoreService_EndIgnoreAreaEditing(HandleRef self, bool merge) { C(self, merge).EndIgnoreEditing(merge); }
    public static void IVCCoreService_EnableEditWindowIgnoreIcon(HandleRef self, bool enable) { C(self, enable); }
    public static void IVCCoreService_SetExistIgnoreRect(HandleRef self, int x, int y, int w, int h) { SimulatedCore c = C(self, x, y, w, h); c.AddIgnoreRect(c.Unturned(new System.Drawing.Rectangle(x, y, w, h))); }
    public static void IVCCoreService_DrawIgnoreRect(HandleRef self, bool enable) { C(self, enable).DrawIgnoreRects = enable; }

    // The native default implementations of the callback's events do nothing.
    public static IntPtr new_EventCallback() { return SimulatedCore.Callbacks.Create(); }
    public static void delete_EventCallback(HandleRef self) { SimulatedCore.Callbacks.Delete(self.Handle); }
    /// <summary>
    /// In a SWIG director, every delegate passed here is registered with the native object. This
    /// stub stores only thirteen of them and drops enable_one_click_detect, has_rects and
    /// no_more_rects, so nothing set up here can raise those three events.
    /// </summary>
    public static void EventCallback_director_connect(HandleRef self, EventCallback.SwigDelegateEventCallback_0 enable_one_click_detect,
        EventCallback.SwigDelegateEventCallback_1 auto_detect_done, EventCallback.SwigDelegateEventCallback_2 video_device_lost,
        EventCallback.SwigDelegateEventCallback_3 first_video_frame_arrived, EventCallback.SwigDelegateEventCallback_4 uvc_camera_not_working,
        EventCallback.SwigDelegateEventCallback_5 has_rects, EventCallback.SwigDelegateEventCallback_6 no_more_rects,
        EventCallback.SwigDelegateEventCallback_7 rect_prop_or_count_changed, EventCallback.SwigDelegateEventCallback_8 latency_updated,
        EventCallback.SwigDelegateEventCallback_9 current_output_resolution, EventCallback.SwigDelegateEventCallback_10 input_fps_updated,
        EventCallback.SwigDelegateEventCallback_11 output_fps_updated, EventCallback.SwigDelegateEventCallback_12 is_virtual_driver_running,
        EventCallback.SwigDelegateEventCallback_13 on_video_renderer_error, EventCallback.SwigDelegateEventCallback_14 snapshot_saved,
        EventCallback.SwigDelegateEventCallback_15 protected_area_shows)
    {
        SimulatedCore.Callbacks e = E(self);
        e.AutoDetectDone = () => { if (auto_detect_done != null) auto_detect_done(); };
        e.VideoDeviceLost = () => { if (video_device_lost != null) video_device_lost(); };
        e.FirstVideoFrameArrived = () => { if (first_video_frame_arrived != null) first_video_frame_arrived(); };
        e.UVCCameraNotWorking = () => { if (uvc_camera_not_working != null) uvc_camera_not_working(); };
        e.RectPropOrCountChanged = () => { if (rect_prop_or_count_changed != null) rect_prop_or_count_changed(); };
        e.LatencyUpdated = v => { if (latency_updated != null) latency_updated(v); };
        e.CurrentOutputResolution = (w, h) => { if (current_output_resolution != null) current_output_resolution(w, h); };
        e.InputFPSUpdated = v => { if (input_fps_updated != null) input_fps_updated(v); };
        e.OutputFPSUpdated = v => { if (output_fps_updated != null) output_fps_updated(v); };
        e.IsVirtualDriverRunning = v => { if (is_virtual_driver_running != null) is_virtual_driver_running(v); };
        e.OnVideoRendererError = () => { if (on_video_renderer_error != null) on_video_renderer_error(); };
        e.SnapShotSaved = () => { if (snapshot_saved != null) snapshot_saved(); };
        e.ProtectedAreaShows = v => { if (protected_area_shows != null) protected_area_shows(v); };
    }
    public static void EventCallback_EnableOneClickDetect(HandleRef self) { }
    public static void EventCallback_AutoDetectDone(HandleRef self) { }
    public static void EventCallback_VideoDeviceLost(HandleRef self) { }
    public static void EventCallback_FirstVideoFrameArrived(HandleRef self) { }
    public static void EventCallback_UVCCameraNotWorking(HandleRef self) { }
    public static void EventCallback_HasRects(HandleRef self) { }
    public static void EventCallback_NomoreRects(HandleRef self) { }
    public static void EventCallback_RectPropOrCountChanged(HandleRef self) { }
    public static void EventCallback_LatencyUpdated(HandleRef self, long latency_ms) { }
    public static void EventCallback_CurrentOutputResolution(HandleRef self, int width, int height) { }
    public static void EventCallback_InputFPSUpdated(HandleRef self, float fps) { }
    public static void EventCallback_OutputFPSUpdated(HandleRef self, float fps) { }
    public static void EventCallback_IsVirtualDriverRunning(HandleRef self, bool running) { }
    public static void EventCallback_OnVideoRendererError(HandleRef self) { }
    public static void EventCallback_SnapShotSaved(HandleRef self) { }
    public static void EventCallback_ProtectedAreaShows(HandleRef self, bool show) { }
}
