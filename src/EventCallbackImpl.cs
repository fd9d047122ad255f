/*
 * Forwards each EventCallback notification to the main window. Status events call window methods
 * directly on the thread that raised them, while metric, error and snapshot events pass a window
 * delegate and its boxed arguments to BeginInvoke. Three events are ignored.
 */
using VCCoreServicePK;

namespace DalteLio
{
    /// <summary>
    /// Relays pipeline status events to the single main window held in DalteLio.static_inst;
    /// that instance must exist before any event arrives.
    /// </summary>
    class EventCallbackImpl : EventCallback
    {
        /// <summary>
        /// Ignored: this event causes no window update.
        /// </summary>
        public override void EnableOneClickDetect()
        {

        }

        public override void AutoDetectDone()
        {
            DalteLio.static_inst.OnAutoDetectDone();
        }

        public override void VideoDeviceLost()
        {
            DalteLio.static_inst.DebugPrint("VideoDeviceLost");
        }

        public override void FirstVideoFrameArrived()
        {
            DalteLio.static_inst.DebugPrint("FirstVideoFrameArrived");
            // Focus-mode parameters are set up once the first frame is reported, after the debug
            // print.
            DalteLio.static_inst.InitFocusModeParam();
        }

        public override void UVCCameraNotWorking()
        {
            DalteLio.static_inst.DebugPrint("UVCCameraNotWorking");
            // Called directly, not through BeginInvoke, so it runs on the thread that raised the
            // event.
            DalteLio.static_inst.OnUVCCameraErrorOccur();
        }

        public override void HasRects()
        {
            
        }

        public override void NomoreRects()
        {
            
        }

        public override void RectPropOrCountChanged()
        {
            DalteLio.static_inst.RectsGotChanged();
        }

        public override void LatencyUpdated(long latency_ms)
        {
            // The long is boxed into the argument array, so the delegate's parameter must accept a
            // long.
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_update_latency, new object[] { latency_ms });
        }

        public override void CurrentOutputResolution(int width, int height)
        {
            // Arguments go in width-then-height order, which the delegate's parameters must match.
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_update_output_resolution, new object[] { width, height });
        }

        public override void InputFPSUpdated(float fps)
        {
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_update_input_fps, new object[] { fps});
        }

        public override void OutputFPSUpdated(float fps)
        {
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_update_output_fps, new object[] { fps });
        }

        public override void IsVirtualDriverRunning(bool running)
        {
            DalteLio.static_inst.ChangeUIStateWithHWStatus(running);
        }

        public override void OnVideoRendererError()
        {
            // No argument array is passed, so this delegate must take no parameters.
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_show_render_error_notify);
        }

        public override void SnapShotSaved()
        {
            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_show_save_roi);
        }

        public override void ProtectedAreaShows(bool show)
        {
            // Like the other direct calls, this runs on the thread that raised the event.
            DalteLio.static_inst.ShowProtectedAreaCheckbox(show);
        }
    }
}
