/*
 * Fetches link settings for the client from a web service and stores the returned URLs in the
 * handler's fields. Get_client_links builds a GET URL from the links_url setting, a fixed model
 * segment and the language code. It parses the JSON reply and copies either the staging or the
 * production members of its data object into the download, contact, doc, about and powered-by URL
 * fields, chosen by m_enable_test_api. A given customer adds a query parameter to three of those
 * URLs, and an optional notification sets a date, a flag and a URL field. The raw response text is
 * returned, or an empty string on failure.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Globalization;

namespace DalteLio
{
   partial class OSC_APIHandler
    {
        public async Task<String> Get_client_links(String lan_code,string customer)
        {

            using (var handler = new HttpClientHandler() as HttpMessageHandler)
            using (var client = new HttpClient(handler))
            {
                // A request that runs past three seconds is cancelled with an exception, which the
                // catch below turns into an empty return.
                client.Timeout = TimeSpan.FromSeconds(3);
                // ServicePointManager is process-wide, so this protocol choice also applies to
                // every other connection the process opens afterwards.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11
                | System.Net.SecurityProtocolType.Tls12
                ;
                try
                {
                    string s_url;

                    String model = "FTI";
                    // For example, lan_code "de" yields the setting value followed by
                    // "FTI?lang=de".
                    s_url = Properties.Settings.Default.links_url + model + "?lang=" + lan_code;
                    if(m_enable_test_api == true)
                    {
                        s_url = Properties.Settings.Default.links_url + model + "?lang=" + lan_code;
                    }
                    // Holds the request URL, with a null URL turned into an empty string.
                    string username_pass_encoded = (s_url ?? "");
                    try
                    {

                        using (HttpResponseMessage response = await client.GetAsync(username_pass_encoded))
                        //await is important here. doesnt bloc the program
                        {


                            // The body is read whatever the status code is; a body that is not
                            // JSON makes JToken.Parse throw and ends in the catch.
                            string respons = await response.Content.ReadAsStringAsync();

                            dynamic parsedJson = JToken.Parse(respons);

                            // If the reply has no data member, places is null and the first member
                            // access below throws, so no link field changes and an empty string is
                            // returned.
                            dynamic places = parsedJson.data;


                            if (string.IsNullOrEmpty(customer))
                            {

                                if (m_enable_test_api == true)
                                {
                                    // Each field is set only when its member is present, so a
                                    // missing member leaves the field's earlier value in place.
                                    if (places.stagingDownloadUrl != null)
                                        download_page_url = places.stagingDownloadUrl;

                                    if (places.stagingContactUrl != null)
                                        report_page_url = places.stagingContactUrl;

                                    if (places.stagingDocUrl != null)
                                        doc_page_url = places.stagingDocUrl;

                                    if (places.stagingAboutUrl != null)
                                        about_url = places.stagingAboutUrl;

                                    if (places.stagingCupolaUrl != null)
                                        poweredby_url = places.stagingCupolaUrl;

                                }
                                else
                                {
                                    if (places.downloadUrl != null)
                                        download_page_url = places.downloadUrl;

                                    if (places.contactUrl != null)
                                        report_page_url = places.contactUrl;

                                    if (places.docUrl != null)
                                        doc_page_url = places.docUrl;

                                    if (places.aboutUrl != null)
                                        about_url = places.aboutUrl;

                                    if (places.cupolaUrl != null)
                                        poweredby_url = places.cupolaUrl;
                                       
                                }
                            }
                            else
                            {
                                if (m_enable_test_api == true)
                                {
                                    // For example, a staging download URL "D" and customer "acme"
                                    // give "D?customer=acme"; the customer text is appended as
                                    // given.
                                    if (places.stagingDownloadUrl != null)
                                        download_page_url = places.stagingDownloadUrl + "?customer=" + customer;

                                    if (places.stagingContactUrl != null)
                                        report_page_url = places.stagingContactUrl + "?customer=" + customer;

                                    if (places.stagingDocUrl != null)
                                        doc_page_url = places.stagingDocUrl + "?customer=" + customer;

                                 

                                    // The about and powered-by URLs get no customer parameter in
                                    // either branch.
                                    if (places.stagingAboutUrl != null)
                                        about_url = places.stagingAboutUrl;

                                    if (places.stagingCupolaUrl != null)
                                        poweredby_url = places.stagingCupolaUrl;

                                }
                                else
                                {
                                    if (places.downloadUrl != null)
                                        download_page_url = places.downloadUrl + "?customer=" + customer;

                                    if (places.contactUrl != null)
                                        report_page_url = places.contactUrl + "?customer=" + customer;

                                    if (places.docUrl != null)
                                        doc_page_url = places.docUrl + "?customer=" + customer;



                                    if (places.aboutUrl != null)
                                        about_url = places.aboutUrl;

                                    if (places.cupolaUrl != null)
                                        poweredby_url = places.cupolaUrl;
                                }
                            }

                         

                            if (places.notification != null)
                            {
                                // A notification without content is ignored entirely, leaving the
                                // flag, date and URL as they were.
                                String content = places.notification.content;
                                if (content != null)
                                {
                                    // The en-US culture fixes the month/day order, so "03/04/2021"
                                    // is 4 March on every user's locale. The date is parsed first:
                                    // if it fails, the catch below returns an empty string and the
                                    // flag and URL stay as they were (the links above stay set).
                                    notification_date_time = DateTime.Parse((string)places.notification.date, new System.Globalization.CultureInfo("en-US"));
                                    m_got_notification = true;
                                    // notification_url takes the content value itself, not a
                                    // separate URL member.
                                    notification_url = places.notification.content;
                                }

                            }

                            // Returns the raw JSON text; callers read the parsed links from the
                            // fields set above.
                            return respons;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Logs the failure and returns an empty string; link fields already
                        // assigned before the failure keep their new values.
                        DalteLio.static_inst.DebugPrint(ex.Message);
                        DalteLio.static_inst.DebugPrint(ex.InnerException.Message);
                        return "";
                    }
                }
                catch (Exception)
                {
                    // Any exception that escapes the inner handler also ends in an empty string.
                    return "";
                }
            }
        }
    }
}
