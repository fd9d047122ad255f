// Stand-in for the maker's native video core (entry points in stubs/VCCoreServicePINVOKE.cs).
// Its input is a JSON file of simulated cameras named by the environment variable
// DALTELIO_SIM_CAMERAS (example: stubs/sim-cameras.json), read again at every camera check. It
// keeps the state the program sets, answers the getters, raises the events a connection brings,
// turns the simulated faces into detected rects, keeps rects and protected areas, writes a plain
// snapshot and draws a plain picture of the frame into the two video windows. Every call is
// logged to one file per run in Documents\<app name>\. There is no video and no real detection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

class SimulatedCore
{
    /// <summary>
    /// One camera of the input file. Faces are x, y, width, height in frame pixels.
    /// </summary>
    public class SimCamera
    {
        public string friendly_name = "";
        public string vid = "";
        public string pid = "";
        public string firmware_version = "";
        public string customer_name = "";
        public int frame_width = 3840;
        public int frame_height = 960;
        public bool fov_360 = true;
        public bool vertical_fov_adjustable = false;
        public bool beamforming_available = false;
        public bool occupied = false;
        public int flicker_default = 0;
        public int gamma_default = 5;
        public List<int[]> faces = new List<int[]>();
        public int lost_after_seconds = 0;
        public bool virtual_driver_running = false;
        public bool renderer_error = false;
    }

    public class Rect
    {
        public Rectangle bounds;
        public bool tracked;
        public bool detected;
        public bool pinned;
    }

    /// <summary>
    /// The events of one EventCallback object, as its director delegates hand them in.
    /// </summary>
    public class Callbacks
    {
        static readonly Dictionary<IntPtr, Callbacks> all = new Dictionary<IntPtr, Callbacks>();
        static int next_handle;

        public Action AutoDetectDone = delegate { };
        public Action VideoDeviceLost = delegate { };
        public Action FirstVideoFrameArrived = delegate { };
        public Action UVCCameraNotWorking = delegate { };
        public Action RectPropOrCountChanged = delegate { };
        public Action<long> LatencyUpdated = delegate { };
        public Action<int, int> CurrentOutputResolution = delegate { };
        public Action<float> InputFPSUpdated = delegate { };
        public Action<float> OutputFPSUpdated = delegate { };
        public Action<bool> IsVirtualDriverRunning = delegate { };
        public Action OnVideoRendererError = delegate { };
        public Action SnapShotSaved = delegate { };
        public Action<bool> ProtectedAreaShows = delegate { };

        public static IntPtr Create()
        {
            lock (all)
            {
                IntPtr handle = new IntPtr(++next_handle);
                all[handle] = new Callbacks();
                return handle;
            }
        }

        public static Callbacks Get(IntPtr handle)
        {
            lock (all)
            {
                Callbacks callbacks;
                return all.TryGetValue(handle, out callbacks) ? callbacks : null;
            }
        }

        public static void Delete(IntPtr handle)
        {
            lock (all)
            {
                all.Remove(handle);
            }
        }
    }

    static readonly Dictionary<IntPtr, SimulatedCore> cores = new Dictionary<IntPtr, SimulatedCore>();
    static int next_core;

    readonly object sync = new object();
    StreamWriter log;
    readonly string data_folder;

    public Callbacks callbacks;
    public bool lan_360;
    public readonly List<string> wanted_names = new List<string>();
    public readonly List<string> wanted_pids = new List<string>();
    public readonly List<string> wanted_vids = new List<string>();
    // The windows behind the handles the program gives: Mono makes a new handle for a window
    // that moves to another parent, where Windows keeps it.
    public Control display_window;
    public Control edit_window;
    public bool display_enabled;
    public bool edit_enabled;
    public Size output_size = new Size(1920, 1080);
    public int min_side;
    public readonly List<Rect> rects = new List<Rect>();
    public readonly List<Rectangle> ignore_rects = new List<Rectangle>();
    public Rectangle manual_init;
    public Rectangle present_init;
    public Rectangle multi_present_init;
    // Whether OpenCL came up: a simulated device brings it up whenever the GPU path is asked for.
    public bool opencl;

    SimCamera camera;
    bool camera_is_lan;
    int connection;
    int detect_run;
    int display_mode;
    int transforming = -1;
    bool auto_detect;
    bool detect_tracking;
    List<Rectangle> editing_areas;
    Point? drag_start;
    Rectangle drag_rect;
    int base_offset;
    int crop_y_offset;
    bool mirror;
    bool draw_rects = true;
    bool draw_ignore_rects = true;

    SimulatedCore(string app_name, string folder)
    {
        data_folder = folder ?? "";
        string log_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), app_name);
        Directory.CreateDirectory(log_folder);
        log = new StreamWriter(Path.Combine(log_folder, app_name + DateTime.Now.ToString("_yyyyMMdd_HHmmss_fff") + ".log"));
        log.AutoFlush = true;
    }

    public static IntPtr Create(string app_name, string folder, bool use_gpu)
    {
        lock (cores)
        {
            IntPtr handle = new IntPtr(++next_core);
            cores[handle] = new SimulatedCore(app_name, folder) { opencl = use_gpu };
            cores[handle].Call("new_IVCCoreService", app_name, folder, use_gpu);
            return handle;
        }
    }

    public static SimulatedCore Get(IntPtr handle)
    {
        lock (cores)
        {
            return cores[handle];
        }
    }

    /// <summary>
    /// Called from the wrapper's finalizer as well: it only stops the logging, whose file closes
    /// with the process.
    /// </summary>
    public void Delete()
    {
        lock (sync)
        {
            log = null;
        }
    }

    public void Log(string text)
    {
        lock (sync)
        {
            if (log != null)
            {
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + text);
            }
        }
    }

    public SimulatedCore Call(string name, params object[] args)
    {
        Log("[core] " + name + "(" + string.Join(", ", args.Where(a => a != null)) + ")");
        return this;
    }

    void Raise(Action<Callbacks> raise)
    {
        Callbacks c = callbacks;
        if (c != null)
        {
            raise(c);
        }
    }

    // Cameras

    List<SimCamera> ReadCameras()
    {
        string path = Environment.GetEnvironmentVariable("DALTELIO_SIM_CAMERAS");
        try
        {
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                return JsonConvert.DeserializeObject<List<SimCamera>>(File.ReadAllText(path)) ?? new List<SimCamera>();
            }
        }
        catch (Exception e)
        {
            Log("[core] cannot read " + path + ": " + e.Message);
        }
        return new List<SimCamera>();
    }

    /// <summary>
    /// The cameras that the program registered by friendly name, or by vid and pid together.
    /// </summary>
    public List<SimCamera> AvailableCameras()
    {
        return ReadCameras().Where(c => wanted_names.Contains(c.friendly_name) ||
            (wanted_vids.Contains(c.vid, StringComparer.OrdinalIgnoreCase) && wanted_pids.Contains(c.pid, StringComparer.OrdinalIgnoreCase))).ToList();
    }

    public string CameraName(int idx)
    {
        List<SimCamera> list = AvailableCameras();
        return idx >= 0 && idx < list.Count ? list[idx].friendly_name : "";
    }

    public Camera_Status CheckStatus(ref int idx)
    {
        List<SimCamera> list = AvailableCameras();
        idx = list.FindIndex(c => !c.occupied);
        if (idx >= 0)
        {
            return Camera_Status.Ready;
        }
        idx = list.Count > 0 ? 0 : -1;
        return list.Count > 0 ? Camera_Status.Occupied : Camera_Status.Disconnected;
    }

    public T Camera<T>(Func<SimCamera, T> pick)
    {
        return pick(camera ?? new SimCamera());
    }

    public void FrameSize(ref int width, ref int height)
    {
        SimCamera c = camera;
        width = c != null ? c.frame_width : 0;
        height = c != null ? c.frame_height : 0;
    }

    public bool ConnectUVC(int idx)
    {
        List<SimCamera> list = AvailableCameras();
        if (idx < 0 || idx >= list.Count || list[idx].occupied)
        {
            return false;
        }
        Start(list[idx], false);
        return true;
    }

    /// <summary>
    /// A recorded file that exists, or an address whose TCP port answers, is a 3840x960 source.
    /// </summary>
    public bool ConnectLAN(string source, int port)
    {
        if (!File.Exists(source))
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    if (!client.ConnectAsync(source, port).Wait(2000))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Log("[core] LAN connect failed: " + e.Message);
                return false;
            }
        }
        Start(new SimCamera { friendly_name = source, fov_360 = lan_360, vertical_fov_adjustable = !lan_360 }, true);
        return true;
    }

    void Start(SimCamera connected, bool lan)
    {
        int id;
        lock (sync)
        {
            camera = connected;
            camera_is_lan = lan;
            id = ++connection;
        }
        Thread worker = new Thread(() => Run(connected, id));
        worker.IsBackground = true;
        worker.Start();
    }

    bool Connected(int id)
    {
        return connection == id;
    }

    /// <summary>
    /// The events of one connection, from a worker thread as a native core sends them.
    /// </summary>
    void Run(SimCamera c, int id)
    {
        Thread.Sleep(300);
        if (!Connected(id))
        {
            return;
        }
        Raise(e => e.FirstVideoFrameArrived());
        Raise(e => e.CurrentOutputResolution(output_size.Width, output_size.Height));
        Raise(e => e.InputFPSUpdated(30f));
        Raise(e => e.OutputFPSUpdated(30f));
        Raise(e => e.LatencyUpdated(33));
        if (c.virtual_driver_running)
        {
            Raise(e => e.IsVirtualDriverRunning(true));
        }
        if (c.renderer_error)
        {
            Raise(e => e.OnVideoRendererError());
        }
        Refresh();
        if (c.lost_after_seconds > 0)
        {
            Thread.Sleep(c.lost_after_seconds * 1000);
            if (Connected(id))
            {
                Raise(e => e.VideoDeviceLost());
                Raise(e => e.UVCCameraNotWorking());
            }
        }
    }

    public bool Disconnect(bool lan)
    {
        lock (sync)
        {
            if (camera == null || camera_is_lan != lan)
            {
                return false;
            }
            camera = null;
            connection++;
        }
        Refresh();
        return true;
    }

    // Display mode and the fixed rect of the focus, PIP and multi-PIP modes

    public void SetDisplayMode(int mode)
    {
        display_mode = mode;
        Refresh();
    }

    public Rectangle manual_rect
    {
        get
        {
            if (display_mode == (int)DisplayMode.PIPMode) return present_init;
            if (display_mode == (int)DisplayMode.MultiPIPMode) return multi_present_init;
            return manual_init;
        }
    }

    public void SetManualRect(Rectangle r)
    {
        if (display_mode == (int)DisplayMode.PIPMode) present_init = r;
        else if (display_mode == (int)DisplayMode.MultiPIPMode) multi_present_init = r;
        else manual_init = r;
        Refresh();
    }

    public void Out(Func<SimulatedCore, Rectangle> pick, ref int x, ref int y, ref int width, ref int height)
    {
        Rectangle r = pick(this);
        x = r.X;
        y = r.Y;
        width = r.Width;
        height = r.Height;
    }

    /// <summary>
    /// The base position is a turn: it is reported within one frame width.
    /// </summary>
    public int BaseOffset { get { int w = Camera(c => c.frame_width); return (base_offset % w + w) % w; } set { base_offset = value; Refresh(); } }
    public int CropYOffset { set { crop_y_offset = value; Refresh(); } }
    public bool Mirror { set { mirror = value; Refresh(); } }
    public bool DrawRects { set { draw_rects = value; Refresh(); } }
    public bool DrawIgnoreRects { set { draw_ignore_rects = value; Refresh(); } }

    /// <summary>
    /// The icon that moves the 180-degree crop band, in edit-window pixels, at the band's right end.
    /// </summary>
    public Rectangle MoveIconRect()
    {
        Control window = edit_window;
        SimCamera c = camera;
        if (window == null || c == null || c.fov_360)
        {
            return Rectangle.Empty;
        }
        float scale = window.ClientSize.Height / (float)c.frame_height;
        int band = (int)(c.frame_width / 6 * scale);
        return new Rectangle(window.ClientSize.Width - 30, (int)(crop_y_offset * scale) + band / 2 - 12, 24, 24);
    }

    // Rects, in frame pixels

    /// <summary>
    /// A rect of the picture turned by the base position, as the program hands saved rects back,
    /// in frame pixels.
    /// </summary>
    public Rectangle Unturned(Rectangle r)
    {
        int w = Camera(c => c.frame_width);
        return new Rectangle(((r.X + base_offset) % w + w) % w, r.Y, r.Width, r.Height);
    }

    void Changed()
    {
        Raise(e => e.RectPropOrCountChanged());
        Refresh();
    }

    public void AddRect(Rectangle bounds, bool detected)
    {
        lock (sync)
        {
            rects.Add(new Rect { bounds = bounds, detected = detected, tracked = detected && detect_tracking });
        }
        Changed();
    }

    bool Valid(int idx)
    {
        return idx >= 0 && idx < rects.Count;
    }

    public void RemoveRect(int idx)
    {
        List<Rectangle> areas = editing_areas;
        if (areas != null)
        {
            if (idx >= 0 && idx < areas.Count) areas.RemoveAt(idx);
            Refresh();
            return;
        }
        lock (sync)
        {
            if (!Valid(idx))
            {
                return;
            }
            rects.RemoveAt(idx);
            transforming = -1;
        }
        Changed();
    }

    public void SetTracked(int idx, bool tracked)
    {
        if (Valid(idx))
        {
            rects[idx].tracked = tracked;
            Changed();
        }
    }

    public void PinRect(int idx)
    {
        if (Valid(idx))
        {
            rects[idx].pinned = !rects[idx].pinned;
            Changed();
        }
    }

    public bool IsPinned(int idx)
    {
        return Valid(idx) && rects[idx].pinned;
    }

    /// <summary>
    /// Clean all: the rects and the protected areas go.
    /// </summary>
    public void ClearRects()
    {
        lock (sync)
        {
            rects.Clear();
            transforming = -1;
        }
        SetIgnoreRects(new List<Rectangle>());
        Changed();
    }

    public void TrackAll(bool tracked)
    {
        rects.ForEach(r => r.tracked = tracked);
        Changed();
    }

    public bool RectParam(bool ignore, int id, ref int x, ref int y, ref int width, ref int height)
    {
        List<Rectangle> list = ignore ? ignore_rects : rects.ConvertAll(r => r.bounds);
        if (id < 0 || id >= list.Count)
        {
            return false;
        }
        Out(s => list[id], ref x, ref y, ref width, ref height);
        return true;
    }

    public bool StartTransform(int idx)
    {
        transforming = Valid(idx) ? idx : -1;
        Refresh();
        return transforming >= 0;
    }

    public void EndTransform()
    {
        transforming = -1;
        Refresh();
    }

    public Rectangle TransformingRect()
    {
        return Valid(transforming) ? rects[transforming].bounds : Rectangle.Empty;
    }

    public void SetTransformingRect(Rectangle r)
    {
        if (Valid(transforming))
        {
            rects[transforming].bounds = r;
            Changed();
        }
    }

    /// <summary>
    /// In PIP mode the first rect is the presenter shown beside the fixed rect.
    /// </summary>
    public bool IsPresenter(int id)
    {
        return display_mode == (int)DisplayMode.PIPMode && id == 0 && Valid(id);
    }

    // Detection

    public void EnableAutoDetect(bool enable, int interval)
    {
        auto_detect = enable;
        if (!enable)
        {
            return;
        }
        int run = ++detect_run;
        Thread worker = new Thread(() =>
        {
            Thread.Sleep(Math.Max(100, Math.Min(interval, 1000)));
            SimCamera c = camera;
            if (run != detect_run || !auto_detect || c == null)
            {
                return;
            }
            Detect(c);
            Raise(e => e.AutoDetectDone());
        });
        worker.IsBackground = true;
        worker.Start();
    }

    /// <summary>
    /// Each face outside the protected areas that has no detected rect yet becomes one.
    /// </summary>
    void Detect(SimCamera c)
    {
        lock (sync)
        {
            foreach (int[] face in c.faces)
            {
                Rectangle r = new Rectangle(face[0], face[1], face[2], face[3]);
                if (!ignore_rects.Any(i => i.IntersectsWith(r)) && !rects.Any(x => x.detected && x.bounds == r))
                {
                    rects.Add(new Rect { bounds = r, detected = true, tracked = detect_tracking });
                }
            }
        }
        Changed();
    }

    public void ClearDetected()
    {
        lock (sync)
        {
            rects.RemoveAll(r => r.detected && !r.pinned);
            transforming = -1;
        }
        Changed();
    }

    public void SetDetectTracking(bool tracking)
    {
        detect_tracking = tracking;
        rects.Where(r => r.detected).ToList().ForEach(r => r.tracked = tracking);
        Changed();
    }

    // Protected areas. While they are edited, the drawn and deleted areas change a working copy
    // that EndIgnoreEditing keeps or drops.

    public void StartIgnoreEditing()
    {
        lock (sync)
        {
            editing_areas = ignore_rects.ToList();
        }
        Refresh();
    }

    public void EndIgnoreEditing(bool merge)
    {
        List<Rectangle> edited = editing_areas;
        editing_areas = null;
        if (merge && edited != null)
        {
            SetIgnoreRects(edited);
        }
        Refresh();
    }

    void SetIgnoreRects(List<Rectangle> areas)
    {
        bool had;
        lock (sync)
        {
            had = ignore_rects.Count > 0;
            ignore_rects.Clear();
            ignore_rects.AddRange(areas);
        }
        if (had != areas.Count > 0)
        {
            Raise(e => e.ProtectedAreaShows(areas.Count > 0));
        }
        Refresh();
    }

    public void AddIgnoreRect(Rectangle r)
    {
        SetIgnoreRects(ignore_rects.Concat(new[] { r }).ToList());
    }

    public void RectToProtectedArea(int idx)
    {
        if (Valid(idx))
        {
            AddIgnoreRect(rects[idx].bounds);
        }
    }

    // The edit-window mouse draws a rect, or a protected area while one is edited.

    Control EditWindow()
    {
        return camera != null ? edit_window : null;
    }

    /// <summary>
    /// A point of the edit window in frame pixels, before the base position and mirror are undone.
    /// </summary>
    Point ToFrame(Control window, int x, int y)
    {
        SimCamera c = camera;
        return new Point(x * c.frame_width / Math.Max(1, window.ClientSize.Width), y * c.frame_height / Math.Max(1, window.ClientSize.Height));
    }

    /// <summary>
    /// Moves a rect between the frame as shown (shifted by the base position, maybe mirrored) and
    /// the frame as the camera delivers it; to_raw chooses the direction.
    /// </summary>
    Rectangle Shown(SimCamera c, Rectangle r, bool to_raw)
    {
        int w = c.frame_width;
        int x = r.X;
        if (to_raw && mirror) x = w - x - r.Width;
        x = ((x + (to_raw ? base_offset : -base_offset)) % w + w) % w;
        if (!to_raw && mirror) x = w - x - r.Width;
        return new Rectangle(x, r.Y, r.Width, r.Height);
    }

    public void MouseDown(int x, int y)
    {
        Control window = EditWindow();
        if (window != null)
        {
            drag_start = ToFrame(window, x, y);
            drag_rect = Rectangle.Empty;
        }
    }

    public void MouseMove(int x, int y)
    {
        Control window = EditWindow();
        if (window != null && drag_start.HasValue)
        {
            Point p = ToFrame(window, x, y);
            drag_rect = Rectangle.FromLTRB(Math.Min(p.X, drag_start.Value.X), Math.Min(p.Y, drag_start.Value.Y),
                                           Math.Max(p.X, drag_start.Value.X), Math.Max(p.Y, drag_start.Value.Y));
            Refresh();
        }
    }

    /// <summary>
    /// Ends a drag: a rect of at least a few window pixels, grown to the minimum side length and
    /// kept inside the frame, becomes a rect or a protected area.
    /// </summary>
    public bool MouseUp(int x, int y)
    {
        MouseMove(x, y);
        Control window = EditWindow();
        Rectangle r = drag_rect;
        drag_start = null;
        drag_rect = Rectangle.Empty;
        SimCamera c = camera;
        if (window == null || r.Width * window.ClientSize.Width < 4 * c.frame_width || r.Height * window.ClientSize.Height < 4 * c.frame_height)
        {
            Refresh();
            return false;
        }
        r.Width = Math.Min(Math.Max(r.Width, min_side), c.frame_width);
        r.Height = Math.Min(Math.Max(r.Height, min_side), c.frame_height);
        r.X = Math.Min(r.X, c.frame_width - r.Width);
        r.Y = Math.Min(r.Y, c.frame_height - r.Height);
        r = Shown(c, r, true);
        if (editing_areas != null)
        {
            editing_areas.Add(r);
            Refresh();
        }
        else
        {
            AddRect(r, false);
        }
        return true;
    }

    public bool HitTest(int x, int y, ref bool is_tracked, ref bool is_detect, ref int idx)
    {
        Control window = EditWindow();
        if (window == null)
        {
            return false;
        }
        Point p = ToFrame(window, x, y);
        List<Rectangle> areas = editing_areas;
        List<Rectangle> shown = areas ?? rects.ConvertAll(r => r.bounds);
        for (int i = shown.Count - 1; i >= 0; i--)
        {
            if (Shown(camera, shown[i], false).Contains(p))
            {
                is_tracked = areas == null && rects[i].tracked;
                is_detect = areas == null && rects[i].detected;
                idx = i;
                return true;
            }
        }
        return false;
    }

    // Snapshot and drawing

    public void SaveSnapshot()
    {
        SimCamera c = camera;
        if (c == null)
        {
            return;
        }
        using (Bitmap frame = new Bitmap(c.frame_width, c.frame_height))
        {
            using (Graphics g = Graphics.FromImage(frame))
            {
                DrawScene(g, c, 1f, 1f, false);
            }
            // The folder is a Windows path, which System.IO maps under MONO_IOMAP and GDI+ does not.
            using (FileStream file = File.Create(data_folder + "snapshot.jpg"))
            {
                frame.Save(file, ImageFormat.Jpeg);
            }
        }
        Raise(e => e.SnapShotSaved());
    }

    /// <summary>
    /// The simulated scene: a dark frame with the faces as lighter ovals.
    /// </summary>
    void DrawScene(Graphics g, SimCamera c, float sx, float sy, bool shown)
    {
        g.Clear(Color.FromArgb(52, 56, 60));
        using (Brush face = new SolidBrush(Color.FromArgb(150, 140, 130)))
        {
            foreach (int[] f in c.faces)
            {
                Rectangle r = new Rectangle(f[0], f[1], f[2], f[3]);
                g.FillEllipse(face, Scale(shown ? Shown(c, r, false) : r, sx, sy));
            }
        }
    }

    static Rectangle Scale(Rectangle r, float sx, float sy)
    {
        return new Rectangle((int)(r.X * sx), (int)(r.Y * sy), (int)(r.Width * sx), (int)(r.Height * sy));
    }

    public void Paint(bool edit)
    {
        Control window = edit ? edit_window : display_window;
        if (window == null)
        {
            return;
        }
        using (Graphics g = window.CreateGraphics())
        {
            SimCamera c = camera;
            if (c == null || !(edit ? edit_enabled : display_enabled))
            {
                g.Clear(Color.Black);
                return;
            }
            float sx = window.ClientSize.Width / (float)c.frame_width;
            float sy = window.ClientSize.Height / (float)c.frame_height;
            DrawScene(g, c, sx, sy, true);
            if (!edit)
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
                {
                    g.DrawString(((DisplayMode)display_mode) + ", " + rects.Count + " rects", font, Brushes.White, 4, 4);
                }
                return;
            }
            List<Rect> shown_rects;
            List<Rectangle> shown_ignore;
            lock (sync)
            {
                shown_rects = rects.ToList();
                shown_ignore = (editing_areas ?? ignore_rects).ToList();
            }
            if (draw_ignore_rects)
            {
                using (Brush area = new SolidBrush(Color.FromArgb(90, 0, 0, 254)))
                {
                    shown_ignore.ForEach(r => g.FillRectangle(area, Scale(Shown(c, r, false), sx, sy)));
                }
            }
            if (draw_rects)
            {
                for (int i = 0; i < shown_rects.Count; i++)
                {
                    Rect r = shown_rects[i];
                    Color color = r.detected ? Color.FromArgb(255, 107, 0) : r.tracked ? Color.FromArgb(45, 190, 0) : Color.White;
                    using (Pen pen = new Pen(color, r.pinned ? 3 : 2))
                    {
                        pen.DashStyle = i == transforming ? DashStyle.Dash : DashStyle.Solid;
                        g.DrawRectangle(pen, Scale(Shown(c, r.bounds, false), sx, sy));
                    }
                }
            }
            if (display_mode == (int)DisplayMode.FocusMode || display_mode == (int)DisplayMode.PIPMode || display_mode == (int)DisplayMode.MultiPIPMode)
            {
                using (Pen pen = new Pen(Color.FromArgb(253, 254, 0), 2))
                {
                    g.DrawRectangle(pen, Scale(manual_rect, sx, sy));
                }
            }
            using (Pen pen = new Pen(Color.White, 1))
            {
                pen.DashStyle = DashStyle.Dot;
                g.DrawRectangle(pen, Scale(drag_rect, sx, sy));
                if (!c.fov_360)
                {
                    g.DrawRectangle(pen, Scale(new Rectangle(0, crop_y_offset, c.frame_width - 1, c.frame_width / 6), sx, sy));
                }
            }
        }
    }

    /// <summary>
    /// Asks both video windows to repaint, from any thread.
    /// </summary>
    public void Refresh()
    {
        foreach (Control window in new[] { edit_window, display_window })
        {
            if (window != null && window.IsHandleCreated)
            {
                window.BeginInvoke((MethodInvoker)window.Invalidate);
            }
        }
    }
}
