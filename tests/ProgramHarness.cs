using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalteLio.Tests
{
    /// <summary>
    /// Runs the program inside the test process: on one UI thread for the whole run (Windows Forms
    /// keeps each window on the thread that made it), through the program's own start sequence,
    /// with a fresh set of statics, registry values and files for each start, as a new process
    /// would have them. test.sh gives the run its own HOME, so nothing of the user's is touched.
    /// </summary>
    static class App
    {
        static Control invoker;
        public static readonly Assembly Program = typeof(DalteLio).Assembly;
        public static readonly string CamerasFile = Path.Combine(Path.GetTempPath(), "daltelio-cameras-" + Guid.NewGuid().ToString("N") + ".json");
        public static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DalteLio");
        public static readonly string Documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DalteLio");
        public const string Camera = "{\"friendly_name\":\"Quatador 360 Camera\",\"vid\":\"2E7E\",\"pid\":\"0360\",\"firmware_version\":\"1.0.0\"," +
                                     "\"frame_width\":3840,\"frame_height\":960,\"beamforming_available\":true,\"faces\":[[520,300,180,220],[1700,320,170,210]]}";

        static App()
        {
            // A message loop runs on the UI thread all along; closing a window raises its events
            // only inside one. The test bodies are posted to it.
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Control created = null;
            Thread ui = new Thread(() =>
            {
                created = new Control();
                created.CreateControl();
                ready.Set();
                Application.Run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.Wait();
            invoker = created;
            Environment.SetEnvironmentVariable("DALTELIO_SIM_CAMERAS", CamerasFile);
            Application.ThreadException += (sender, e) => Errors.Enqueue(e.Exception);
            Services.Point(9);
        }

        /// <summary>
        /// Exceptions that a window's message handling caught; a test fails on the first one.
        /// </summary>
        public static readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

        /// <summary>
        /// Runs a test body on the UI thread and rethrows what it threw.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            invoker.BeginInvoke((MethodInvoker)(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally
                {
                    // The main window is closed the way its Exit does, so its threads and camera stop.
                    foreach (DalteLio main in Application.OpenForms.OfType<DalteLio>().Where(f => !f.IsDisposed).ToList()) Close(main);
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                    done.Set();
                }
            }));
            if (!done.Wait(TimeSpan.FromMinutes(3))) throw new TimeoutException("the UI thread did not finish");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Pumps messages until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) throw new TimeoutException("waited for " + what);
                Pump(0);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Handles the window messages of a while; an exception a window's handler caught comes
        /// first, since what fails after it follows from it.
        /// </summary>
        public static void Pump(int ms)
        {
            Stopwatch clock = Stopwatch.StartNew();
            do
            {
                Exception thrown = null, error;
                try { Application.DoEvents(); }
                catch (Exception e) { thrown = e; }
                if (Errors.TryDequeue(out error)) ExceptionDispatchInfo.Capture(error).Throw();
                if (thrown != null) ExceptionDispatchInfo.Capture(thrown).Throw();
                Thread.Sleep(20);
            }
            while (clock.ElapsedMilliseconds < ms);
        }

        /// <summary>
        /// Cameras the core stand-in finds, as JSON objects.
        /// </summary>
        public static void SetCameras(params string[] cameras)
        {
            File.WriteAllText(CamerasFile, "[" + string.Join(",", cameras) + "]");
        }

        public static RegistryKey Registry()
        {
            return Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PRILALOR\\DalteLio");
        }

        /// <summary>
        /// Forgets the registry values and installed files, as on a machine that never ran the program.
        /// </summary>
        public static void NewMachine()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\PRILALOR\\DalteLio", false);
            if (Directory.Exists(AppData)) Directory.Delete(AppData, true);
            SetCameras(Camera);
        }

        /// <summary>
        /// Installs the config and presets under AppData, where the program saves them, with some
        /// config keys changed.
        /// </summary>
        public static void Install(string config_changes = "")
        {
            Directory.CreateDirectory(AppData);
            string config = File.ReadAllText(Path.Combine("customfiles", "Custom config.json")).Trim();
            if (config_changes != "") config = config.Substring(0, config.Length - 1) + "," + config_changes + "}";
            File.WriteAllText(Path.Combine(AppData, "Custom config.json"), config);
            File.Copy(Path.Combine("customfiles", "Presets.json"), Path.Combine(AppData, "Presets.json"), true);
        }

        /// <summary>
        /// A new machine with the config installed and the tutorial switched off, and some more
        /// config keys changed (each change after a comma).
        /// </summary>
        public static void NewMachineWithoutTutorial(string config_changes = "")
        {
            NewMachine();
            Install("\"enable_tutorial\":false" + config_changes);
        }

        /// <summary>
        /// Starts the program as its Main does after the single-instance check, with the statics
        /// of a new process, and waits for the main window. The tutorial is skipped when it shows.
        /// </summary>
        public static DalteLio Start(bool wait_for_video = true)
        {
            // A closed main window still ends its online checks and sends its offline notice from
            // threads of its own, as a process does before it ends.
            if (DalteLio.static_inst != null && DalteLio.static_inst.IsDisposed)
            {
                WaitFor(() =>
                {
                    string[] log = Log();
                    return log.Any(l => l.Contains("Client_offline reuslt")) && OnlineChecksDone(log);
                }, "the last run's online checks and offline notice", 60);
            }
            // The core stand-in stands for a device, whose state outlives the program, and the
            // settings for the exe's config file.
            foreach (Type type in Program.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.FullName.StartsWith("SimulatedCore") && !t.FullName.StartsWith("DalteLio.Properties")))
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
                {
                    // The timers of the last start end with its process.
                    System.Windows.Forms.Timer timer = f.GetValue(null) as System.Windows.Forms.Timer;
                    if (timer != null) timer.Dispose();
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
            }
            Context = Activator.CreateInstance(Program.GetType("DalteLio.Program+DalteLioContext"), true);
            WaitFor(() => Application.OpenForms.OfType<DalteLio>().Any(f => f.Visible) || Tutorial() != null, "the tutorial or the main window");
            TutorialShown = Tutorial() != null;
            if (TutorialShown)
            {
                Call(Tutorial(), "labelSkip_Click", null, EventArgs.Empty);
            }
            WaitFor(() => Application.OpenForms.OfType<DalteLio>().Any(f => f.Visible), "the main window");
            DalteLio main = Application.OpenForms.OfType<DalteLio>().First();
            if (wait_for_video) WaitFor(() => (bool)Get(main, "m_first_frame_arrived") && Get<Control>(main, "customComboBoxPresets").Enabled, "the first frame");
            Pump(300);
            return main;
        }

        static bool OnlineChecksDone(string[] log)
        {
            return log.Count(l => l.Contains("Send vid:")) == log.Count(l => l.Contains("Get_client_links reuslt"));
        }

        /// <summary>
        /// Exits the program the way its Exit does, once its online checks have answered (they
        /// post to the window when they end).
        /// </summary>
        public static void Close(DalteLio main)
        {
            WaitForOnlineChecks();
            Call(main, "Delegate_close_this");
        }

        public static void WaitForOnlineChecks()
        {
            WaitFor(() => OnlineChecksDone(Log()), "the online checks", 60);
            Pump(300);
        }

        public static bool TutorialShown;

        /// <summary>
        /// The application context of the last start, which holds the CPU monitor.
        /// </summary>
        public static object Context;

        public static Form Tutorial()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormTutorial" && f.Visible);
        }

        /// <summary>
        /// The lines the core stand-in logged in this run.
        /// </summary>
        public static string[] Log()
        {
            FileInfo log = new DirectoryInfo(Documents).GetFiles("*.log").OrderByDescending(f => f.LastWriteTime).First();
            using (StreamReader reader = new StreamReader(new FileStream(log.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd().Split('\n');
            }
        }

        /// <summary>
        /// Whether the core stand-in logged this call, with exactly these arguments.
        /// </summary>
        public static bool Logged(string call)
        {
            return Log().Any(l => l.EndsWith("[core] " + call));
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public static object Get(object obj, string name) { return Field(obj.GetType(), name).GetValue(obj); }
        public static T Get<T>(object obj, string name) { return (T)Get(obj, name); }
        public static void Set(object obj, string name, object value) { Field(obj.GetType(), name).SetValue(obj, value); }

        public static object Call(object obj, string name, params object[] args)
        {
            MethodInfo m = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(x => x.Name == name && x.GetParameters().Length == (args == null ? 1 : args.Length));
            return m.Invoke(obj, args ?? new object[] { null });
        }

        /// <summary>
        /// Clicks a control or menu item by its handler, as the designer attaches it.
        /// </summary>
        public static void Click(DalteLio main, string handler)
        {
            Call(main, handler, main, EventArgs.Empty);
            Pump(200);
        }

        public static Form Open(string name)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == name && f.Visible);
        }

        /// <summary>
        /// Acts on a window once it shows, also a modal one whose message loop holds the caller.
        /// </summary>
        public static void WhenShown(string name, Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Open(name);
                if (form == null) return;
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        public static IVCCoreService Core(DalteLio main) { return Get<IVCCoreService>(main, "IVCCoreService_inst"); }
        public static NativeWindow Creator(DalteLio main) { return Get<NativeWindow>(main, "m_WindowCreator"); }

        /// <summary>
        /// The edit window the core draws into, and a point of the frame in it.
        /// </summary>
        public static Control EditWindow(DalteLio main) { return Control.FromHandle(Get<IntPtr>(main, "m_mainHwnd")); }

        public static System.Drawing.Point InWindow(DalteLio main, int frame_x, int frame_y)
        {
            float ratio = EditWindow(main).ClientSize.Width / 3840f;
            return new System.Drawing.Point((int)(frame_x * ratio), (int)(frame_y * ratio));
        }

        /// <summary>
        /// A mouse message to a window, as Windows Forms hands it to the control.
        /// </summary>
        public static void Mouse(Control window, string what, MouseButtons button, System.Drawing.Point p, int clicks = 1)
        {
            Call(window, "On" + what, new MouseEventArgs(button, clicks, p.X, p.Y, 0));
            Pump(50);
        }

        public static void Drag(Control window, System.Drawing.Point from, System.Drawing.Point to)
        {
            Mouse(window, "MouseDown", MouseButtons.Left, from);
            Mouse(window, "MouseMove", MouseButtons.Left, new System.Drawing.Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(window, "MouseMove", MouseButtons.Left, to);
            Mouse(window, "MouseUp", MouseButtons.Left, to);
        }

        public static void Key(DalteLio main, Keys key)
        {
            Call(main, "ProcessCmdKey", new Message(), key);
            Pump(50);
        }
    }

    /// <summary>
    /// The services stand-in (stubs/services/services.py) on a free port of 127.0.0.1, with the
    /// program's service settings pointed at it as start.sh does.
    /// </summary>
    static class Services
    {
        static Process server;
        public static string Folder;

        public static void Start(string studio_version)
        {
            Stop();
            Folder = Path.Combine(Path.GetTempPath(), "daltelio-services-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string stubs = Path.GetFullPath(Path.Combine("..", "stubs", "services"));
            string input = Path.Combine(Folder, "services.json");
            File.WriteAllText(input, File.ReadAllText(Path.Combine(stubs, "services.json")).Replace("\"version\": \"1.1.0\"", "\"version\": \"" + studio_version + "\""));
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = Process.Start(new ProcessStartInfo("python3", Path.Combine(stubs, "services.py") + " " + port + " " + input + " " + Folder) { UseShellExecute = false });
            Environment.SetEnvironmentVariable("DALTELIO_SERVICES_DIR", Folder);
            Point(port);
            App.WaitFor(() =>
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", port).Close(); return true; }
                catch (System.Net.Sockets.SocketException) { return false; }
            }, "the services stand-in");
        }

        /// <summary>
        /// Points the service settings at a port of 127.0.0.1; with no stand-in there the
        /// requests fail at once, as with no network.
        /// </summary>
        public static void Point(int port)
        {
            System.Configuration.SettingsBase settings = (System.Configuration.SettingsBase)App.Program.GetType("DalteLio.Properties.Settings").GetProperty("Default").GetValue(null);
            foreach (System.Configuration.SettingsProperty setting in settings.Properties)
            {
                settings[setting.Name] = System.Text.RegularExpressions.Regex.Replace((string)setting.DefaultValue, "https://([a-z.]+)\\.example/", "http://127.0.0.1:" + port + "/$1/");
            }
        }

        public static void Stop()
        {
            if (server != null && !server.HasExited) server.Kill();
        }
    }
}
