/*
 * Sends an online notification to the configured update-check service and records what it reports
 * about newer software and firmware. It posts a URL-encoded form with the application version, the
 * given firmware, vendor, product and customer values, and the OS description. The JSON reply is
 * copied into fields of this partial class: update flags, version strings, download URLs and
 * whether the current version may be used. Other members can read these fields once
 * m_receive_client_online_result becomes true. The method returns the raw reply body, or an empty
 * string on any failure.
 */
namespace DalteLio
{
    partial class OSC_APIHandler
    {
        public async System.Threading.Tasks.Task<string> Send_Online_notify(
                                                                string fw_version,
                                                                string vendor_id,
                                                                string product_id,
                                                                string customer
                                                            )
        {

            // HttpClient created with this constructor takes ownership of the handler and disposes
            // it along with the client at the end of the using block.
            var handler = new System.Net.Http.HttpClientHandler { };

            using (
                    var client = new System.Net.Http.HttpClient(handler)
                  )
            {
                // A request slower than three seconds is cancelled, and the resulting exception
                // lands in the inner catch, giving an empty result.
                client.Timeout = System.TimeSpan.FromSeconds(3);

                // ServicePointManager settings are process-wide, so this also changes the allowed
                // protocols for every other connection the process opens.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11
                | System.Net.SecurityProtocolType.Tls12;


                try
                {

                    string m_url = Properties.Settings.Default.update_check_url;
                    // With test mode on, a configured URL "X" becomes "X_test".
                    if(m_enable_test_api == true)
                    {
                        m_url = Properties.Settings.Default.update_check_url + "_test";
                    }

                    // A missing setting becomes an empty URL, which makes PostAsync throw into the
                    // inner catch rather than send anything.
                    string url = m_url ?? "";

                    client.DefaultRequestHeaders.Accept.Add(
                        new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(
                                                                                    "application/json"
                                                                                    )
                    );

                    System.String appVerInfo = System.Windows.Forms.Application.ProductVersion;
                    System.String[] appVerInfoArray = appVerInfo.Split('.');

                    string osInfo = getOSInfo();

                    var form = new System.Net.Http.FormUrlEncodedContent(
                        new System.Collections.Generic.Dictionary<string,string>
                        {
                            {"action", "1"},
                            {"length", "0"},
                            {"companyNo", "ZQX" },

                            { "version", System.Windows.Forms.Application.ProductVersion },
                            { "fwVersion", fw_version },
                            { "vendor", vendor_id},
                            { "product", product_id },
                            { "customer", customer },
                            { "os", osInfo },
                        }
                    );

                    
                    try
                   {
                        using (
                                var response = await client.PostAsync(url, form)
                              )
                        {

                            // The HTTP status is not checked, so any body, including an error
                            // page, goes to the parser; text that is not JSON throws and yields
                            // "".
                            var content = await response.Content.ReadAsStringAsync();
                            // Reading a member of a missing "data" object throws at runtime.
                            // Fields assigned before that point keep their new values, while later
                            // ones and the online-result flag stay unchanged.
                            dynamic m_result_json = Newtonsoft.Json.Linq.JToken.Parse(content);

                            // Each field is overwritten only when its key is present, so a reply
                            // lacking a key keeps the value from an earlier call.
                            if(m_result_json.data.hasNewVersion != null)
                            {
                                m_has_new_version = m_result_json.data.hasNewVersion;
                            }

                            if(m_result_json.data.version != null)
                            {
                                new_studio_version = m_result_json.data.version;
                            }

                            if(m_result_json.data.hasNewFwVersion != null)
                            {
                                m_has_new_fw_version = m_result_json.data.hasNewFwVersion;
                            }

                            if(m_result_json.data.fwVersion != null)
                            {
                                new_fw_version = m_result_json.data.fwVersion;
                            }

                            if(m_result_json.data.canUse != null)
                            {
                                m_current_version_available = m_result_json.data.canUse;
                            }

                            // When "url" is empty but "uri" exists, the link is storage_url
                            // followed directly by uri with no separator added, e.g. uri "a/b.zip"
                            // is appended as is. A missing versionObj makes the member access
                            // throw.
                            if(m_result_json.data.versionObj.url != null)
                            {
                                new_studio_download_url = m_result_json.data.versionObj.url;
                                if(string.IsNullOrEmpty(new_studio_download_url) == true &&
                                    m_result_json.data.versionObj.uri != null
                                    )
                                {
                                    new_studio_download_url = Properties.Settings.Default.storage_url + 
                                                                            m_result_json.data.versionObj.uri;

                                }
                            }

                            if(m_result_json.data.fwVersionObj.url != null)
                            {
                                new_fw_download_url = m_result_json.data.fwVersionObj.url;
                                if(string.IsNullOrEmpty(new_fw_download_url) == true &&
                                        m_result_json.data.fwVersionObj.uri != null
                                        )
                                    {
                                        new_fw_download_url = Properties.Settings.Default.storage_url + 
                                                                                m_result_json.data.fwVersionObj.uri;

                                    }
                            }


                            // Set only after every read above succeeded, so it marks a fully
                            // parsed reply.
                            m_receive_client_online_result = true;

                            return content;
                        }
                   }
                   catch(System.Exception e)
                   {
                        // Both the outer message and any inner one are logged, since HttpClient
                        // errors often keep the useful detail in the inner exception.
                        DalteLio.static_inst.DebugPrint(e.Message);
                        if(e.InnerException != null)
                        {
                            DalteLio.static_inst.DebugPrint(e.InnerException.Message);
                        }
                        return "";
                   }
                }
                catch (System.Exception)
                {
                    // Failures before the request, such as reading settings or building the form,
                    // also return "" but are not logged.
                    return "";
                }
            }
        }

    }
}
