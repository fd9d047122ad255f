/*
 * Builds JSON command requests for a camera's OSC execute endpoint and holds static state about
 * update checks, links and notifications, which accessor methods return as they are. Each OSC_
 * method writes its command object with JsonTextWriter into a StringWriter, then blocks on
 * HTTPPost's task through .Result, so the caller waits for the reply or for the three-second
 * timeout. OSC_GetPreviewSupportProfile is the only command here that reads its reply: it stores a
 * preview size that GetSupportPreviewResolution later copies out. Send_Offline_notify instead
 * posts form fields to an address taken from settings, using a client it creates and disposes on
 * each call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalteLio
{
    partial class OSC_APIHandler
    {
        /// <summary>
        /// Reported as is_360 by GetSupportPreviewResolution. This file never assigns it, so it
        /// stays false unless set elsewhere in the class.
        /// </summary>
        static bool m_is_360_fov = false;
        /// <summary>
        /// Update-check results. Flags start false and strings start empty, and the getters below
        /// return them unchanged.
        /// </summary>
        static bool m_has_new_version = false;
        static string new_studio_version = "";
        static bool m_has_new_fw_version = false;
        static string new_fw_version = "";
        static string new_studio_download_url = "";
        static string new_fw_download_url = "";
        /// <summary>
        /// Page links handed out by the Get...Link accessors. They are empty until assigned.
        /// </summary>
        static string download_page_url = "";
        static string report_page_url = "";
        static string doc_page_url = "";
        static string notification_url = "";
        static string about_url = "";
        static string poweredby_url = "";

        /// <summary>
        /// Holds default(DateTime) until assigned. GetNotificationTime returns it whatever
        /// m_got_notification says, so check HasNotification before using it.
        /// </summary>
        static DateTime notification_date_time;
        static bool m_got_notification = false;
        /// <summary>
        /// Static, so one Enable_Test_HTTP call switches the endpoints for every instance of the
        /// handler.
        /// </summary>
        static bool m_enable_test_api = false;
        // One per thread: HTTPPost replaces it and adds its headers on every call, and the OSC
        // sends run on threads of their own.
        [ThreadStatic]
        static HttpClient HttpClient;
        /// <summary>
        /// Per instance, unlike the static fields above. Both stay 0 until
        /// OSC_GetPreviewSupportProfile finds a matching size.
        /// </summary>
        int m_preview_width = 0;
        int m_preview_height = 0;

        /// <summary>
        /// Sends the update, link and offline requests to their test endpoints when enabled.
        /// </summary>
        public void Enable_Test_HTTP(bool enable)
        {
            // The flag is read when a request is built, so changing it affects only later calls.
            m_enable_test_api = enable;
        }

        /// <summary>
        /// The operating system name and version that the version check reports.
        /// </summary>
        static String getOSInfo()
        {
            // Passed to the server as the "os" form field of the offline report.
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// Posts an offline usage report as URL-encoded form fields and returns the response body
        /// text. If any step throws, it returns an empty string instead of an error.
        /// </summary>
        public async Task<String> Send_Offline_notify(int execute_seconds, String fw_version, String vendor_id, String product_id)
        {

            using (var handler = new HttpClientHandler())
            {
                using (var client = new HttpClient(handler))
                {
                    // A server slower than three seconds makes PostAsync throw, and the inner
                    // catch turns that into "".
                    client.Timeout = TimeSpan.FromSeconds(3.0d);
                    // SecurityProtocol is process-wide, so this assignment also governs later
                    // ServicePointManager-based connections elsewhere in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                       | SecurityProtocolType.Tls11
                                                       | SecurityProtocolType.Tls12;
                    try
                    {

                        String api_url = Properties.Settings.Default.offline_notice_url;
                        if (m_enable_test_api)
                        {
                            // The test endpoint is the configured text with "_test" appended to
                            // the end of the whole string.
                            api_url = Properties.Settings.Default.offline_notice_url + "_test";
                        }
                        // A null setting becomes an empty string instead of being passed through
                        // as null.
                        string SendAddress = api_url ?? "";
                        client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                        string[] version = Application.ProductVersion.Split('.');

                        String os_info = getOSInfo();
                        // execute_seconds is sent as its decimal text in "length". "version" is
                        // the running application's ProductVersion, and the other values are
                        // passed through as given.
                        var postData = new FormUrlEncodedContent(new Dictionary<string, string>
                        {
                        { "action", "0"},
                        { "length", execute_seconds.ToString() },
                        { "companyNo", "FTI"},
                        { "version",  Application.ProductVersion},
                        { "fwVersion", fw_version },
                        { "vendor", vendor_id},
                        { "product", product_id},
                        { "os", os_info}
                        });

                        try
                        {
                            // The body is returned whatever the status code, unlike HTTPPost,
                            // which returns "" on a non-success status.
                            using (HttpResponseMessage response = await client.PostAsync(SendAddress, postData))
                            
                            {
                                string responseString = await response.Content.ReadAsStringAsync();
                                return responseString;
                            }

                        }
                        catch (Exception ex)
                        {
                            // Exception details go to the debug output, and the caller receives an
                            // empty string.
                            DalteLio.static_inst.DebugPrint(ex.Message);
                            DalteLio.static_inst.DebugPrint(ex.InnerException.Message);
                            return "";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures from building the request, such as reading settings or
                        // the OS string, and returns "".
                        return "";
                    }
                }
            }
        }
        /// <summary>
        /// Read by VersionCheckResult. Both start false and are not assigned in this file.
        /// </summary>
        static bool m_receive_client_online_result = false;
        static bool m_current_version_available = false;

        public bool GetHasNewVersion() { return m_has_new_version; }

        public String GetNewStudioVersion() { return new_studio_version; }

        public bool GetHasNewFWVersion() { return m_has_new_fw_version; }

        public String GetNewFWVersion() { return new_fw_version; }

        public String GetNewStudioDownloadLink() { return new_studio_download_url; }

        public String GetNewFWDownloadLink() { return new_fw_download_url; }

        public String GetDownloadPageLink() { return download_page_url; }
        public String GetReportPageLink() { return report_page_url; }
        public String GetDocPageLink() { return doc_page_url; }
        public String GetNotificationLink() { return notification_url; }
        public String GetAboutPageLink() { return about_url; }
        public String GetLogoLink() { return poweredby_url; }

        public DateTime GetNotificationTime() {return notification_date_time; }
        public bool HasNotification() { return m_got_notification; }

        /// <summary>
        /// The return value says whether an online check result has arrived. The ref parameter
        /// receives whether the current version is available, so a false return means the ref value
        /// is not yet meaningful.
        /// </summary>
        public bool VersionCheckResult(ref bool current_version_avaliable)
        {
            current_version_avaliable = m_current_version_available;
            return m_receive_client_online_result;
        }


        /// <summary>
        /// Asks the camera for _fileFormatPreviewSupport, then scans the reply token by token for a
        /// "width" token whose next token is 3840, immediately followed by "height" and one of 640,
        /// 960 or 1376. For example, {"width":3840,"height":960} stores 3840x960 and returns at the
        /// first such match. If the width matches but the height does not, the width is still
        /// stored and scanning continues. Nothing is stored if the keys come in another order.
        /// </summary>
        public void OSC_GetPreviewSupportProfile(String url)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera.getOptions");
                writer.WritePropertyName("parameters");
                writer.WriteStartObject();
                writer.WritePropertyName("optionNames");
                writer.WriteStartArray();

                writer.WriteValue("_fileFormatPreviewSupport");

                writer.WriteEndArray();
                writer.WriteEndObject();
                writer.WriteEndObject();
            }

            {
                // HTTPPost yields "" on failure. An empty reply makes the first reader.Read()
                // return false, so the stored size is left unchanged.
                String result = HTTPPost(url, sw.ToString()).Result;
                {
                    JsonTextReader reader = new JsonTextReader(new StringReader(result));

                    while (reader.Read())
                    {
                        // Matches any token whose value is "width", whether a property name or a
                        // string value.
                        if (reader.Value != null && string.Equals(reader.Value.ToString(), "width"))
                        {
                            if (reader.Read() && int.Parse(reader.Value.ToString()) == 3840)
                            {
                                m_preview_width = 3840;
                                if (reader.Read() && string.Equals(reader.Value.ToString(), "height"))
                                {
                                    if (reader.Read())
                                    {
                                        int height = int.Parse(reader.Value.ToString());
                                        switch (height)
                                        {
                                            case 640:
                                            case 960:
                                            case 1376:
                                                m_preview_height = height;
                                                return;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copies out the stored values. These are 0, 0 and false until the size has been detected.
        /// </summary>
        public void GetSupportPreviewResolution(ref int width, ref int height, ref bool is_360)
        {
            width = m_preview_width;
            height = m_preview_height;
            is_360 = m_is_360_fov;
        }

        /// <summary>
        /// Requests an H.264 preview at 30 fps with the given size. Width, height and frame rate
        /// are written as JSON strings, not numbers, and the reply is discarded.
        /// </summary>
        public void OSC_SetPreviewFormat(String url, int width, int height)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera.setOptions");
                writer.WritePropertyName("parameters");
                writer.WriteStartObject();
                writer.WritePropertyName("options");
                writer.WriteStartObject();
                writer.WritePropertyName("_fileFormatPreview");
                writer.WriteStartObject();
                writer.WritePropertyName("type");
                writer.WriteValue("h264");
                writer.WritePropertyName("width");
                writer.WriteValue(width.ToString());
                writer.WritePropertyName("height");
                writer.WriteValue(height.ToString());
                writer.WritePropertyName("framerate");
                writer.WriteValue("30");
                writer.WriteEndObject();
                writer.WriteEndObject();
                writer.WriteEndObject();
                writer.WriteEndObject();
            }

            {
                // The reply is not inspected, so a failed request shows only as a line on the
                // console from HTTPPost.
                String result = HTTPPost(url, sw.ToString()).Result;
            }

        }

        /// <summary>
        /// "parameters" is sent as an empty string rather than an empty object. The camera's reply
        /// is discarded.
        /// </summary>
        public void OSC_GetLivePreview(String url)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera.getLivePreview");
                writer.WritePropertyName("parameters");
                writer.WriteValue("");
                writer.WriteEndObject();
            }

            {
                String result = HTTPPost(url, sw.ToString()).Result;
            }

        }
        /// <summary>
        /// Same request shape as OSC_GetLivePreview, with the underscore-prefixed stop command
        /// name.
        /// </summary>
        public void OSC_StopLivePreview(String url)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera._stopLivePreview");
                writer.WritePropertyName("parameters");
                writer.WriteValue("");
                writer.WriteEndObject();
            }

            {
                String result = HTTPPost(url, sw.ToString()).Result;
            }

        }

        /// <summary>
        /// Maps level 1 to 50 and level 2 to 60. Any other level sends "0". The value is written as
        /// a string under _antiflicker.
        /// </summary>
        public void OSC_SetFlickerLevel(String url, int level)
        {
            StringWriter sw = new StringWriter();
            int frequency = 0;

            if (level == 1) { frequency = 50; }
            else if (level == 2) { frequency = 60; }


            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera.setOptions");
                writer.WritePropertyName("parameters");
                writer.WriteStartObject();
                writer.WritePropertyName("options");
                writer.WriteStartObject();
                writer.WritePropertyName("_antiflicker");
                writer.WriteValue(frequency.ToString());
                writer.WriteEndObject();
                writer.WriteEndObject();
                writer.WriteEndObject();
            }

            {
                String result = HTTPPost(url, sw.ToString()).Result;
            }
        }
        public void OSC_SetEVValue(String url, Single value)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                // The sign is kept aside and the magnitude is rounded down to the nearest step of
                // 0, 0.33, 0.67, 1.0, 1.33, 1.67 or 2.0, with anything above 2 clamped to 2. For
                // example, -1.5 has magnitude 1.5, which drops to 1.33 and is sent as -1.33, while
                // 0.2 becomes 0.
                int is_condensed = value < 0.0f ? 1 : 0;
                value = Math.Abs(value);
                if (value >= 2.0f)
                {
                    value = 2.0f;
                }
                else if (value < 2.0f && value >= 1.67f)
                {
                    value = 1.67f;
                }
                else if (value < 1.67f && value >= 1.33f)
                {
                    value = 1.33f;
                }
                else if (value < 1.33f && value >= 1.0f)
                {
                    value = 1.0f;
                }
                else if (value < 1.0f && value >= 0.67f)
                {
                    value = 0.67f;
                }
                else if (value < 0.67f && value >= 0.33f)
                {
                    value = 0.33f;
                }
                else if (value < 0.33f && value >= 0f)
                {
                    value = 0f;
                }

                // Restores the sign removed before snapping to a step.
                if (is_condensed != 0) { value *= -1; }

                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("camera.setOptions");
                writer.WritePropertyName("parameters");
                writer.WriteStartObject();
                writer.WritePropertyName("options");
                writer.WriteStartObject();
                writer.WritePropertyName("exposureCompensation");
                // The value is written as a string rather than a number, with a decimal point
                // whatever the user's culture.
                writer.WriteValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteEndObject();
                writer.WriteEndObject();
                writer.WriteEndObject();
            }

            {
                String result = HTTPPost(url, sw.ToString()).Result;
            }
        }


        /// <summary>
        /// <function>  HTTPPost</function>
        /// <description> Exectue data POST operation with data post on url. </description>
        /// <param name="url"> The HTTP domain *without* "http://" part. </param>
        /// <param name="senddata">The data expected to be send. </param>
        /// <return> The string content from server or empty string for some failure occurs. </return>
        /// </summary>
        static async Task<String> HTTPPost(String url, String senddata)
        {
            string strResult = "";
            // The url argument is only the host part (with a port if one is needed). The scheme
            // and the /osc/commands/execute path are fixed.
            string SendAddress = "http://" + url + "/osc/commands/execute";
            // A fresh client is created on each call, so the default headers below are added once
            // per client and never pile up across calls.
            HttpClient = new HttpClient();
            HttpClient.Timeout = TimeSpan.FromSeconds(3.0d);
            // Fixed header values sent with every OSC command.
            HttpClient.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.24.0");
            HttpClient.DefaultRequestHeaders.Add("cache-control", "no-cache");
            HttpClient.DefaultRequestHeaders.Add("Postman-Token", "67b5049c-cebf-4057-a375-4d24eb4ed387");
            HttpClient.DefaultRequestHeaders.Add("Accept", "*/*");
            HttpClient.DefaultRequestHeaders.Add("accept-encoding", "gzip, deflate");
            HttpClient.DefaultRequestHeaders.Add("Connection", "keep-alive");

            try
            {
                HttpResponseMessage response = null;
                // The JSON command is sent as UTF-8 with a text/plain content type, not
                // application/json.
                HttpContent content = new StringContent(senddata, System.Text.Encoding.UTF8, "text/plain");
                // ConfigureAwait(false) lets the rest of the method continue without the caller's
                // synchronization context. The OSC_ methods depend on this when they block on
                // .Result.
                response = await HttpClient.PostAsync(SendAddress, content).ConfigureAwait(false);

                if (response != null)
                {
                    // On a non-success status the result stays "" and only the status code is
                    // logged.
                    if (response.IsSuccessStatusCode)
                    {
                        strResult = await response.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        Console.WriteLine("HTTPPost failed response = " + response.StatusCode);
                    }

                }
                else
                {
                    Console.WriteLine("HTTPPost null response.");
                }
            }
            catch (System.Exception ex)
            {
                // Timeouts and connection failures end up here, and the caller sees an empty
                // string.
                Console.WriteLine("HTTPPost exception : " + ex.Message);
            }
            return strResult;
        }
    }
}
