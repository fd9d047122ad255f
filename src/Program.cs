/*
 * Drives startup through a custom ApplicationContext. The constructor reads the saved culture and
 * JSON files, shows a start page and starts a 300 ms timer whose tick loads images and picks
 * between the tutorial and the main window. Every window's closing goes to one handler keyed on
 * the sender's type: closing the start page builds the main form, closing the tutorial shows it,
 * and closing the main form ends the message loop. Main lets only one copy run per user.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Globalization;

namespace DalteLio
{
    internal static class Program
    {
        private class DalteLioContext : ApplicationContext
        {
            private FormStartPage _form_start_page;
            private DalteLio _form_daltelio;
            private FormTutorial _form_tutorial;
            private ResourceLoader _resource_loader;
            private JSONHandler _json_handler;
            private Timer delay_connect_timer;
            private CPUMonitor cpu_monitor_inst;
            private bool start_page_closed;
            private string _culture_name;

            /// <summary>
            /// Runs inside Main before Application.Run, so the start page is shown before the
            /// message loop starts, and the timer cannot tick until the loop runs.
            /// </summary>
            private DalteLioContext()
            {
                _json_handler = new JSONHandler();
                CultureInfo system_culture = CultureInfo.CurrentCulture;
                // CreateSubKey opens the per-user key or creates it when absent. A missing
                // culture_name value falls back to the system culture name, e.g. "en-US" gives
                // Localization_en-US.json.
                RegistryKey reg_cupola_studio = Registry.CurrentUser.CreateSubKey(String.Format("Software\\PRILALOR\\{0}", Assembly.GetExecutingAssembly().GetName().Name));
                _culture_name = (String)reg_cupola_studio.GetValue("culture_name", system_culture.Name);
                String file_path = String.Format(@"{0}\customfiles\Localization_{1}.json", Directory.GetCurrentDirectory(), _culture_name);
                String custom_config_path = String.Format(@"{0}\{1}\Custom config.json", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetExecutingAssembly().GetName().Name);
                _json_handler.ReadLocalizedStrings(file_path);
                _json_handler.ReadCustomConfigFile(custom_config_path);

                _form_start_page = new FormStartPage(_json_handler);
                _form_start_page.Closed += OnFormClosed;
                _form_start_page.Show();


                delay_connect_timer = new Timer();
                delay_connect_timer.Interval = 300;
                delay_connect_timer.Tick += delay_connect_uvc;
                delay_connect_timer.Start();
            }

            /// <summary>
            /// Dispatches on the closing form's type. The start-page branch builds the main form
            /// without showing it; _resource_loader is assigned in delay_connect_uvc before that
            /// method or start_daltelio closes the start page.
            /// </summary>
            private void OnFormClosed(object sender, EventArgs e)
            {
                if (sender is DalteLio)
                {
                    // Ends this context's message loop, which makes Application.Run in Main
                    // return.
                    ExitThread();
                }
                else if (sender is FormTutorial)
                {
                    start_daltelio();
                }
                else if (sender is FormStartPage)
                {
                    // Recorded so later steps do not close the start page a second time.
                    start_page_closed = true;
                    _form_daltelio = new DalteLio(_resource_loader, _json_handler, _culture_name);
                    _form_daltelio.Closed += OnFormClosed;
                    cpu_monitor_inst = new CPUMonitor();
                }
            }

            private void delay_connect_uvc(object sender, EventArgs e)
            {
                // Stopped first so this handler runs only once.
                delay_connect_timer.Stop();
                _resource_loader = new ResourceLoader();
                _resource_loader.LoadResources();
                // Check if there's unzipped update package exist
                if (Directory.Exists(String.Format(@"{0}\{1}\update_package\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetExecutingAssembly().GetName().Name)))
                {
                    DirectoryInfo dir = new DirectoryInfo(String.Format(@"{0}\{1}\update_package\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetExecutingAssembly().GetName().Name));
                    dir.Delete(true);
                }
                // Same cleanup under the user's Documents folder; Delete(true) removes the folder
                // with all its contents.
                if (Directory.Exists(String.Format(@"{0}\{1}\update_package\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Assembly.GetExecutingAssembly().GetName().Name)))
                {
                    DirectoryInfo dir = new DirectoryInfo(String.Format(@"{0}\{1}\update_package\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Assembly.GetExecutingAssembly().GetName().Name));
                    dir.Delete(true);
                }
                RegistryKey reg_cupola_studio = Registry.CurrentUser.CreateSubKey(String.Format("Software\\PRILALOR\\{0}", Assembly.GetExecutingAssembly().GetName().Name));
                String prev_studio_ver = (String)reg_cupola_studio.GetValue("current_studio_ver", "");
                int no_show_tutorial_again = (int)reg_cupola_studio.GetValue("no_show_tutorial_again", 0);


                if (_json_handler.GetEnableTutorial())
                {
                    // The tutorial shows when the do-not-show flag is 0 or the stored version
                    // differs from ProductVersion ignoring case, e.g. flag 1 with stored "1.2" and
                    // product "1.3" still shows it. Closing the start page first makes
                    // OnFormClosed build the main form, which start_daltelio shows once the
                    // tutorial closes.
                    if (no_show_tutorial_again == 0 || String.Compare(prev_studio_ver, Application.ProductVersion, StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        _form_tutorial = new FormTutorial(_resource_loader, _json_handler, _culture_name);
                        _form_tutorial.Closed += OnFormClosed;
                        if (!start_page_closed)
                        {
                            _form_start_page.Close();
                        }
                        _form_tutorial.Show();
                        // Skips start_daltelio here; the main form waits for the tutorial to
                        // close.
                        return;
                    }                        
                }
                
                start_daltelio();
            }

            private void start_daltelio()
            {
                // Close raises Closed synchronously, and that creates _form_daltelio. The
                // Show call below depends on that having happened first.
                if (!start_page_closed)
                {
                    _form_start_page.Close();
                }   
                _form_daltelio.Show();
                _form_daltelio.connect_UVC();
            }

            [STAThread]
            static void Main(String[] args)
            {
                // 如果已有執行個體,就不在執行
                // 並顯示目前視窗
                if (!SingleInstance.Start())
                {
                    // Posts the registered message to every top-level window so the running copy
                    // can bring itself forward; this copy then exits without starting a loop.
                    SingleInstance.ShowFirstInstance();
                    return;
                }                
                
                Application.EnableVisualStyles();
                // Both calls must come before any window is created, which is why they precede the
                // context constructor that shows the start page.
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new DalteLioContext());


                // Releases the lock file after the loop ends so a later launch can start.
                SingleInstance.Stop();
            }
        }
    }
}
