/*
 * Builds request URLs from the thermostat's product, hardware, bootloader, firmware and software
 * versions, then asks an update server over HTTP for a news text, the newest firmware version
 * number, or the firmware image itself. Each public query follows the same path: assemble the URL,
 * let SetProxy decide whether the request may go out, send it, and accept the reply only when its
 * status, content type and length match what that query expects. Results live in shared static
 * state: NewVersionNumber holds the last version check and the image field receives the downloaded
 * bytes. Network errors become an empty or zero result, except in the download, which reports them
 * in a message box.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace ThermWin
{
  class FirmwareUpdate
  {
    // ---------- Image -----------------------------------------------
    private const string ProductName = "NORSATO3815TT";
    /// <summary>
    /// Shared image object; DownloadUpdate fills its FirmwareImageBytes, while the request URLs
    /// read version data from ThermostatData.FirmwareImage instead.
    /// </summary>
    private static FirmwareImage image = new FirmwareImage();
    private const string homeurl = "http://www.thermo-updates.example/";
    /// <summary>
    /// Result of the last CheckWebForFirmwareUpdate; zero means no version was obtained.
    /// </summary>
    private static int newVersionNumber = 0;
    public static FirmwareImage FirmwareImage
    {
      get { return image; }
      set { image = value; }
    }

    public static int NewVersionNumber
    {
      get { return newVersionNumber; }
    }

    /// <summary>
    /// Returns the server's plain-text news, or an empty string when the proxy check fails, the
    /// reply is not non-empty text/plain, or a WebException occurs.
    /// </summary>
    public static string CheckWebForUpdateString()
    {
        string strRequest = AssembleStringRequestString();

        // Get the response from the desired URI
        HttpWebRequest request
           = (HttpWebRequest) HttpWebRequest.Create(strRequest);
        StreamReader stringreader = null;
        string str = "";

        // Return before sending anything when no usable proxy route exists; SetProxy has already
        // informed the user.
        if (!SetProxy(request))
        {
            return str;
        }

        HttpWebResponse response = null;
        try
        {
            response = (HttpWebResponse) request.GetResponse();

            // If the page is not available 'StatusCode' will be 'NotFound'.
            if (response.StatusCode != HttpStatusCode.NotFound &&
                 response.ContentType.CompareTo("text/plain") == 0 &&
                 response.ContentLength > 0)
            {
                stringreader = new StreamReader(response.GetResponseStream());

                if (stringreader != null)
                {
                    str = stringreader.ReadToEnd();

                    // close the stringreader.
                    stringreader.Close();
                }
            }

        }
        catch (WebException)
        {
            str = "";
        }
        finally
        {
            // release the HttpWebResponse resource.
            if (stringreader != null)
            {
                stringreader.Close();
            }
            if (response != null)
            {
                response.Close();
            }
        }
        return str;
       } 

    /// <summary>
    /// Stores the newest firmware version in NewVersionNumber and also returns it; zero comes back
    /// for every refused or failed request.
    /// </summary>
    public static int CheckWebForFirmwareUpdate()
    {

        string strRequest = AssembleRequestString("check-for-update");

        // Get the response from the desired URI
        HttpWebRequest request
           = (HttpWebRequest) HttpWebRequest.Create(strRequest);
        StreamReader stringreader = null;
        // Reset first so that a failed or rejected reply never leaves the previous check's version
        // behind.
        newVersionNumber = 0;

        if (!SetProxy(request))
        {
            return newVersionNumber;
        }

        HttpWebResponse response = null;
        try
        {
            response = (HttpWebResponse) request.GetResponse();

            // If the page is not available 'StatusCode' will be 'NotFound'.
            if (response.StatusCode != HttpStatusCode.NotFound &&
                 response.ContentType.CompareTo("text/plain") == 0 &&
                 response.ContentLength == 2)
            {
                // Reaching this point needs a text/plain reply of exactly two characters, which
                // are read as one hexadecimal byte.
                stringreader = new StreamReader(response.GetResponseStream());

                if (stringreader != null)
                {
                    string newv = stringreader.ReadToEnd();
                    // Parsed as base 16, so a reply of "1A" yields 26 and "0F" yields 15.
                    newVersionNumber = Convert.ToInt32(newv, 16);

                    // close the stringreader.
                    stringreader.Close();
                }
            }

        }
        catch (WebException)
        {
            newVersionNumber = 0;
        }
        finally
        {
            // release the HttpWebResponse resource.
            if (stringreader != null)
            {
                stringreader.Close();
            }
            if (response != null)
            {
                response.Close();
            }
        }
        return newVersionNumber;
    }

    /// <summary>
    /// Maps the firmware image's language code to a URL path prefix; code 31 and any unknown code
    /// use the root path.
    /// </summary>
    private static string getLanguagePrefix(int lang)
    {
      switch (lang)
      {
        case 31:
          return ""; //Nederlands
        case 49:
          return "de/"; //Deutch
        case 44:
          return "en/"; //English
        case 33:
          return "fr/"; //French
        default:
          return "";
      }
    }

    /// <summary>
    /// Major and minor are joined without a separator, so 2 and 5 give "25", and 1 and 10 give
    /// "110".
    /// </summary>
    private static string getTAVersion()
    {
      return ThermostatData.SoftwareVersionMajor.ToString() + ThermostatData.SoftwareVersionMinor.ToString();
    }

    /// <summary>
    /// Pattern: home URL, language prefix, "firmware/get-news/", then product, hardware,
    /// bootloader, internet firmware version and the joined software version, separated by slashes.
    /// </summary>
    private static string AssembleStringRequestString()
    {

      int lang = ThermostatData.FirmwareImage.LanguageVersion;
      string firmwareVersionInternet = ThermostatData.FirmwareImage.FirmwareVersionInternet;

      string langPref = getLanguagePrefix(lang);

      string request = homeurl + langPref + "firmware/get-news/" +
        ProductName + "/" + ThermostatData.HardwareVersion + "/" +
        ThermostatData.BootloaderVersion.ToString() + "/" +
        firmwareVersionInternet + "/" + getTAVersion();
      return request;
    }

    /// <summary>
    /// The image's internet firmware version goes into the URL only when its stored and calculated
    /// CRC agree.
    /// </summary>
    private static string AssembleRequestString(string CheckOrGet)
    {
    if (ThermostatData.FirmwareImage.StoredCRC ==
      ThermostatData.FirmwareImage.CalculatedCRC)
    {
      return AssembleRequestString(CheckOrGet,
        ThermostatData.FirmwareImage.FirmwareVersionInternet);
    }
    // Ask with a fixed firmware version when the stored CRC does not match
    else
    {
      return AssembleRequestString(CheckOrGet, "15");
    }
    }

    /// <summary>
    /// Builds home URL + language prefix + "firmware/" + action, then product, hardware,
    /// bootloader, firmware version and software version, slash separated; the shown callers pass
    /// "check-for-update" or "get-update" as the action.
    /// </summary>
    private static string AssembleRequestString(string CheckOrGet,
                                            string firmwareVersionInternet)
    {
    int hardwareVersion = ThermostatData.HardwareVersion;
    int bootloaderVersion = ThermostatData.BootloaderVersion;
    int lang = ThermostatData.FirmwareImage.LanguageVersion;

      string langPref = getLanguagePrefix(lang);

    string request = homeurl + langPref + "firmware/" + 
                          CheckOrGet + "/" + ProductName + "/" +
                         hardwareVersion +
      "/" + bootloaderVersion + "/" + firmwareVersionInternet + "/" + getTAVersion();

    return request;
    }

    /// <summary>
    /// Downloads the firmware image into the shared image's FirmwareImageBytes; when no bytes
    /// arrive they end up null and the user sees a message.
    /// </summary>
    public static void DownloadUpdate()
    {
    // Get the response from the desired URI
    string strRequest = AssembleRequestString("get-update");
    HttpWebRequest request
           = (HttpWebRequest) HttpWebRequest.Create(strRequest);
    BinaryReader reader = null;

    if (!SetProxy(request))
    {
        // Clear the bytes so callers never mistake an earlier download for this one after a
        // refused proxy route.
        FirmwareUpdate.image.FirmwareImageBytes = null;
        return;
    }

    HttpWebResponse response = null;
    // No bytes until this download delivers them.
    FirmwareUpdate.image.FirmwareImageBytes = null;
    try
    {
        response = (HttpWebResponse) request.GetResponse();

        // If the page is not available 'StatusCode' will be 'NotFound'.
        if (response.StatusCode != HttpStatusCode.NotFound)
        {
            // Only an octet-stream reply is read; any other content type leaves the bytes null and
            // leads to the message at the end.
            if (response.ContentType.CompareTo("application/octet-stream") == 0)
            {
                reader = new BinaryReader(response.GetResponseStream());
                if (reader != null)
                {
                    // ReadBytes stops at FirmwareImage.Size bytes, or earlier if the stream ends,
                    // so a short reply gives a shorter array rather than null.
                    FirmwareUpdate.image.FirmwareImageBytes = reader.ReadBytes(FirmwareImage.Size);

                    // close the reader.
                    reader.Close();
                }
            }
        }

    }
    catch (WebException e)
    {
        MessageBox.Show("WebException: " + e.Message +
          "\nResponse: " + e.Response +
          "\nStatus: " + e.Status);
    }
    finally
    {
        // release the HttpWebResponse resource.
        if (reader != null)
        {
            reader.Close();
        }
        if (response != null)
        {
            response.Close();
        }
    }

    // Null here covers a refused content type and a WebException alike; after an exception the
    // user sees this message following the exception's own.
    if (FirmwareUpdate.image.FirmwareImageBytes == null)
    {
        MessageBox.Show("Page not found (Status: 404)\n There is no update available!");
    }
    }

    // ---------- Web Request -----------------------------------------

    //***********************************
    //Set Proxy
    //
    //***********************************

    private static bool SetProxy(HttpWebRequest request)
    {
        // The default proxy is kept when it bypasses the request URI; otherwise it is replaced by
        // GetProxy and the request may go out only if that returned an object.
        bool status = request.Proxy.IsBypassed(request.RequestUri);

        if (!status)
        {
            request.Proxy = GetProxy();
            status = (request.Proxy!=null);

            if (!status)
            {
                // Shown when the request needs a proxy and none could be set; every caller then
                // abandons its request.
                MessageBox.Show("De update server is niet toegankelijk. \n"+
                   "Voor internet toegang heeft u een proxy server die authenticatie vereist.\n"+
 "Vraag uw systeembeheerder om internet toegang zonder proxy server.");
            }
        }
 
        return status;
    }


    // return null or proxy object
    public static WebProxy GetProxy()
    {
        string proxyAddress = "http://proxy:8080/";

        WebProxy proxy = new WebProxy(proxyAddress, true);
        string userName = "";
        string password = "";
        proxy.Credentials = new NetworkCredential(userName, password);

        // The proxy is handed out only with a non-empty user name; a null result makes SetProxy
        // refuse requests that need a proxy.
        return userName.Length > 0 ? proxy : null;
    }
  }
}
