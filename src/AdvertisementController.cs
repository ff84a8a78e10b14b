/*
 * Fetches a remote ad configuration, downloads and unpacks its resource archive, and opens the
 * advertisement view when a chain of display rules passes. Start builds the request URL and calls
 * Check at once, and WaitCheck calls Check again later. Check parses the reply into
 * AdvertisementData, then either reuses a cached zip whose MD5 matches or calls DownZip; both
 * paths end in Show. m_data, m_zipPath and m_unzipPath are shared between these callbacks, and
 * LoadTexture reads images from m_unzipPath, so it only finds files after a Check has set that
 * path. IsInsideFolder gates the file paths built from m_resInfo and m_pn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class AdvertisementController : MonoBehaviour
{
    public AdvertisementController()
    {

    }
    /// <summary>
    /// Lazily creates one GameObject carrying the component and returns the same instance on later
    /// calls. DontDestroyOnLoad keeps the object, and so the static reference, alive across scene
    /// loads.
    /// </summary>
    public static AdvertisementController Builder()
    {
        if (m_advertisementController == null)
        {
            GameObject go = new GameObject("AdvertisementController");
            DontDestroyOnLoad(go);
            m_advertisementController = go.AddComponent<AdvertisementController>();
        }
        return m_advertisementController;
    }
    private static AdvertisementController m_advertisementController;
    [SerializeField]
    private AdvertisementData m_data;
    /// <summary>
    /// Request URL without its key; Start appends the key and a closing suffix, so the string is
    /// complete only after Start has run.
    /// </summary>
    private string m_httpPath = "http://ads.example/wtserver/get/req?protocol_ver=200011&data=%7B%22businessType%22:%22ad_push%22,%22key%22:%22";
    /// <summary>
    /// Base URL for archives; m_resInfo from the reply is appended to form the download address.
    /// </summary>
    private string m_resourcesHttpPath = "http://res.example/ad/";
    /// <summary>
    /// Set by Check only after both paths pass IsInsideFolder; Show and LoadTexture read
    /// m_unzipPath.
    /// </summary>
    private string m_zipPath;
    private string m_unzipPath;
    /// <summary>
    /// Time of the last fetch, from which WaitCheck measures its 8-hour gap.
    /// </summary>
    private DateTime m_startupTime;
    /// <summary>
    /// Runs one fetch right away and then starts the polling loop.
    /// </summary>
    void Start()
    {
        string packageName = "tapshoot";
        string languageAbbreviated = GetLanguageAbbreviatedByLanguageType(Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE).CurrentLanguage);
        string platform = GetPlatformAbbreviatedByPlatform(Application.platform);
        string version = "v2";
        // The key joins package, language, platform and version with underscores, e.g. English on
        // Android gives tapshoot_en_p1_v2. Start runs once per component, so the key is appended
        // only once.
        m_httpPath = m_httpPath + packageName + "_" + languageAbbreviated + "_" + platform + "_" + version + "%22%7D";
        m_startupTime = DateTimeTool.NowTime;
        Check();
        StartCoroutine(WaitCheck());
    }
    /// <summary>
    /// Polls once a minute. After 8 hours since m_startupTime it fetches again, but only while the
    /// start view is open. If that view is closed the timer is not reset, so the next minute's tick
    /// tries again. Each pass starts a fresh coroutine for the next one.
    /// </summary>
    IEnumerator WaitCheck()
    {
        yield return new WaitForSeconds(60f);
        TimeSpan timeSpan = DateTimeTool.NowTime - m_startupTime;
        if (timeSpan.TotalHours >= 8)
        {
            bool isStartUI = Singleton<ViewModuleManager>.GetSingleton().IsOpened(ViewNames.GAME_START_VIEW);
            if (isStartUI)
            {
                Check();
                m_startupTime = DateTimeTool.NowTime;
            }
        }
        StartCoroutine(WaitCheck());
    }
    /// <summary>
    /// Fetches the config and chooses between the cached archive and a new download. For m_resInfo
    /// "ad1.zip", zipPath is m_pagePath + "ad1.zip" and unzipPath is m_pagePath + "ad1".
    /// </summary>
    public void Check()
    {
        UmengUtils.m_builder.SendMessageByID(GAEventType.ADVERTISEMENTLOADJSON_START);
        WWWManager.Load(m_httpPath, (p, w) =>
        {
            UmengUtils.m_builder.SendMessageByID(GAEventType.ADVERTISEMENTLOADJSON_END);
            // m_data is replaced before the m_isok test, so a failed parse leaves a record with
            // m_isok false, which Show also rejects.
            m_data = new AdvertisementData(w.text);
            if (!m_data.m_isok)
            {
                return;
            }
            FileManager.CreateDirectory(FilePathDef.m_pagePath);
            string zipPath = FilePathDef.m_pagePath + m_data.m_resInfo;
            string name = Path.GetFileNameWithoutExtension(zipPath);
            string unzipPath = FilePathDef.m_pagePath + name;
            // Returns before m_zipPath and m_unzipPath are updated, so a rejected reply keeps the
            // paths from the last accepted one.
            if (!IsInsideFolder(FilePathDef.m_pagePath, zipPath) || !IsInsideFolder(FilePathDef.m_pagePath, unzipPath))
            {
                return;
            }
            m_zipPath = zipPath;
            m_unzipPath = unzipPath;
            // A cached zip is reused only if its MD5 equals m_resMd5. On a match the folder
            // unpacked earlier is shown without unzipping again, and Show itself checks that the
            // m_pn file is there.
            if (File.Exists(zipPath))
            {
                byte[] bytes = File.ReadAllBytes(m_zipPath);
                string md5 = FileManager.GetMD5String(bytes);
                if (md5 != m_data.m_resMd5)
                {
                    // Removes the stale zip and its unpacked folder before downloading, so old
                    // files are not left beside the new ones.
                    FileManager.DeleteFile(zipPath);
                    FileManager.DeleteDirectory(FilePathDef.m_pagePath + name);
                    DownZip(m_resourcesHttpPath + m_data.m_resInfo, zipPath, unzipPath);
                }
                else
                {
                    Show(unzipPath);
                }
                return;
            }
            DownZip(m_resourcesHttpPath + m_data.m_resInfo, zipPath, unzipPath);
        }, null);
    }
    /// <summary>
    /// The downloaded bytes are checked against m_resMd5 before anything is written, so a
    /// mismatched download leaves no file behind. A matching one is saved, unpacked into unzipPath,
    /// and shown only if unzipping succeeds.
    /// </summary>
    void DownZip(string httpZipPath, string zipPath, string unzipPath)
    {
        UmengUtils.m_builder.SendMessageByID(GAEventType.ADVERTISEMENTLOADRES_START);
        WWWManager.Load(httpZipPath, (rp, rw) =>
        {
            UmengUtils.m_builder.SendMessageByID(GAEventType.ADVERTISEMENTLOADRES_END);
            if (FileManager.GetMD5String(rw.bytes) != m_data.m_resMd5)
            {
                return;
            }
            File.WriteAllBytes(zipPath, rw.bytes);
            string error = string.Empty;
            Debug.Log(FilePathDef.m_pagePath);
            FileManager.CreateDirectory(unzipPath);
            if (Zip.UnZipFile(zipPath, unzipPath, out error))
            {
                Show(unzipPath);
            }
        }, null);
    }
    /// <summary>
    /// Publishes m_data to the data module, then applies the display rules in order and returns at
    /// the first that fails. Reaching the end sends the can-show event and opens the advertisement
    /// view.
    /// </summary>
    void Show(string unzipPath)
    {
        AdvertisementDataModule advertisementDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<AdvertisementDataModule>(DataNames.ADVERTISEMENT);
        if (!m_data.m_isok) {
            return;
        }
        // NowAdvertisementData is set before the m_isopen test, so later fetches still refresh the
        // module's data after the one-time gate has closed.
        advertisementDataModule.NowAdvertisementData = m_data;
        // m_isopen is cleared the first time Show gets here, even if a later rule then fails. So
        // at most one attempt to open the view happens per instance unless m_isopen is set back to
        // true.
        if (m_isopen)
        {
            m_isopen = false;
        }
        else
        {
            return;
        }
        bool isStartUI = Singleton<ViewModuleManager>.GetSingleton().IsOpened(ViewNames.GAME_START_VIEW);
        if (!isStartUI)
        {
            return;
        }
        // The file named by m_pn must resolve inside the unpacked folder and must exist.
        if (!IsInsideFolder(m_unzipPath, m_unzipPath + "/" + m_data.m_pn) || !File.Exists(m_unzipPath + "/" + m_data.m_pn))
        {
            return;
        }
        if (!advertisementDataModule.IsHaveData())
        {
            return;
        }
        // Skips the ad when IsInstalled reports m_pkn as installed.
        if (AdmobSDKScript.m_builder.IsInstalled(m_data.m_pkn))
        {
            return;
        }
        if (!advertisementDataModule.IsFs())
        {
            return;
        }
        if (!advertisementDataModule.IsInTime())
        {
            return;
        }
        if (advertisementDataModule.IsInPreReleaseTime())
        {
            return;
        }
        if (!advertisementDataModule.IsInLoginNumber())
        {
            return;
        }
        // With no recorded last show time, the count and interval rules are skipped. If the
        // recorded time is from another day, the record is refreshed and the count reset to 0
        // before the count rule. On the same day, both the count and interval rules apply.
        if (advertisementDataModule.IsHaveTodayLastShowTime())
        {
            if (!advertisementDataModule.IsShowSameDay())
            {
                advertisementDataModule.RefreshTodayLastShowTime();
                advertisementDataModule.TodayShowCount = 0;
                if (!advertisementDataModule.IsInTodayShowCount())
                {
                    return;
                }
            }
            else
            {
                if (!advertisementDataModule.IsInTodayShowCount())
                {
                    return;
                }
                if (advertisementDataModule.IsInIntervalTime())
                {
                    return;
                }
            }
        }
        UmengUtils.m_builder.SendMessageByID(GAEventType.ADVERTISEMENTCANSHOW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.ADVERTISEMENT);
    }
    /// <summary>
    /// One-time gate for Show; it is public, so other code can reset it.
    /// </summary>
    public bool m_isopen = true;
    /// <summary>
    /// Always returns a texture. If the file is missing or resolves outside m_unzipPath, the result
    /// is the new blank width×height texture; otherwise LoadImage replaces its contents and size
    /// with the file's image.
    /// </summary>
    public Texture2D LoadTexture(string fileName, int width, int height)
    {
        Texture2D _texture2D = new Texture2D(width, height);
        string filePath = m_unzipPath + "/" + fileName;
        if (IsInsideFolder(m_unzipPath, filePath) && File.Exists(filePath))
        {
            byte[] bytes = File.ReadAllBytes(m_unzipPath + "/" + fileName);
            _texture2D.LoadImage(bytes);
        }
        return _texture2D;
    }
    /// <summary>
    /// Resolves both paths to absolute form and tests for a prefix match. A separator is added to
    /// the base first, so base "/data/page" accepts "/data/page/ad1" but rejects "/data/page2/x".
    /// GetFullPath resolves "..", so "/data/page/../x" becomes "/data/x" and fails. An empty base
    /// means the current directory, and the ordinal comparison is case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }
    /// <summary>
    /// Maps the current language to the code used in the request key; any language not listed falls
    /// back to "en".
    /// </summary>
    public string GetLanguageAbbreviatedByLanguageType(LanguageType languageType)
    {
        string languageAbbreviated = string.Empty;
        switch (languageType)
        {
            case LanguageType.ENGLISH:
                languageAbbreviated = "en";
                break;
            case LanguageType.ITALIAN:
                languageAbbreviated = "it";
                break;
            case LanguageType.SPANISH:
                languageAbbreviated = "es";
                break;
            case LanguageType.ARABIC:
                languageAbbreviated = "ar";
                break;
            case LanguageType.PORTUGUESE:
                languageAbbreviated = "pt";
                break;
            case LanguageType.CHINESE:
                languageAbbreviated = "zh-CN";
                break;
            case LanguageType.GERMAN:
                languageAbbreviated = "de";
                break;
            case LanguageType.RUSSIAN:
                languageAbbreviated = "ru";
                break;
            case LanguageType.JAPANESE:
                languageAbbreviated = "ja";
                break;
            case LanguageType.KOREAN:
                languageAbbreviated = "ko";
                break;
            case LanguageType.FRENCH:
                languageAbbreviated = "fr";
                break;
            case LanguageType.TRADITIONALCHINESE:
                languageAbbreviated = "zh-TW";
                break;
            default:
                languageAbbreviated = "en";
                break;
        }
        return languageAbbreviated;
    }
    /// <summary>
    /// Only IPhonePlayer gets p2; Android and every other platform get p1.
    /// </summary>
    public static string GetPlatformAbbreviatedByPlatform(RuntimePlatform platform)
    {
        string platformAbbreviated = string.Empty;
        switch (platform)
        {
            case RuntimePlatform.Android:
                platformAbbreviated = "p1";
                break;
            case RuntimePlatform.IPhonePlayer:
                platformAbbreviated = "p2";
                break;
            default:
                platformAbbreviated = "p1";
                break;
        }
        return platformAbbreviated;
    }
    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex digits (16 bytes, two digits each).
    /// </summary>
    public string GetMD5String(string pwd)
    {


        //Instantiate MD5CryptoServiceProvider, get bytes for original password and compute hash (encoded password)
        MD5 md5 = MD5.Create();
        StringBuilder sb = new StringBuilder();
        //Convert encoded bytes back to a 'readable' string
        foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(pwd)))
        {
            sb.Append(b.ToString("x2"));
        }
        //Return encoded string
        return sb.ToString();

    }
    /// <summary>
    /// Same digest length as GetMD5String, but from ASCII bytes and in uppercase, so the two
    /// outputs are not interchangeable. ASCII encoding turns each non-ASCII character into '?', so
    /// such strings hash differently here than in GetMD5String.
    /// </summary>
    public string Md5Sum(string input)
    {

        // Create a new instance of the MD5CryptoServiceProvider object.
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("X2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
/// <summary>
/// Flat record of one config reply; fields keep their defaults until the constructor fills them.
/// </summary>
[Serializable]
public class AdvertisementData
{
    public int m_protocol;
    public int m_resCode;
    public string m_resInfo = string.Empty;
    public string m_resMd5 = string.Empty;
    public string m_bt = string.Empty;
    public string m_pkn = string.Empty;
    public string m_bn = string.Empty;
    public string m_pn = string.Empty;
    public string m_startTime;
    public string m_endTime;
    public int m_fs;
    public int m_no;
    public string m_version = string.Empty;
    public string m_mu = string.Empty;
    public int m_num;
    public string m_time;
    public string m_ih = string.Empty;
    public string m_mcc;
    /// <summary>
    /// Starts true and is cleared only by the constructor's catch.
    /// </summary>
    public bool m_isok = true;
    /// <summary>
    /// The reply nests JSON inside strings: data.value is parsed again, and flash_ad_config and
    /// res_info inside it are each parsed a third time. A missing key, a non-numeric int field or
    /// bad JSON throws, is caught, and sets m_isok false. Fields assigned before the failure keep
    /// their parsed values.
    /// </summary>
    public AdvertisementData(string jsonInfo)
    {
        try
        {
            JsonData jsonData = JsonMapper.ToObject(jsonInfo);
            m_protocol = int.Parse(jsonData["protocol_ver"].ToString());
            m_resCode = int.Parse(jsonData["res_code"].ToString());
            string data_value = jsonData["data"]["value"].ToString();
            JsonData value = JsonMapper.ToObject(data_value);
            JsonData flash_ad_config = JsonMapper.ToObject(value["flash_ad_config"].ToString());
            m_bn = flash_ad_config["bn"].ToString();
            m_time = flash_ad_config["time"].ToString();
            m_num = int.Parse(flash_ad_config["num"].ToString());
            m_ih = flash_ad_config["ih"].ToString();
            m_mcc = flash_ad_config["mcc"].ToString();
            m_no = int.Parse(flash_ad_config["no"].ToString());
            m_pkn = flash_ad_config["pkn"].ToString();
            m_fs = int.Parse(flash_ad_config["fs"].ToString());
            m_mu = flash_ad_config["mu"].ToString();
            m_pn = flash_ad_config["pn"].ToString();
            m_bt = flash_ad_config["bt"].ToString();
            m_startTime = flash_ad_config["startTime"].ToString();
            m_endTime = flash_ad_config["endTime"].ToString();
            JsonData res_info = JsonMapper.ToObject(value["res_info"].ToString());
            // zu becomes m_resInfo, the archive's relative name, used for both its URL and its
            // local path.
            m_resInfo = res_info["zu"].ToString();
            m_resMd5 = res_info["md5"].ToString();
            m_version = value["version"].ToString();
        }
        catch (Exception ex)
        {
            Debug.Log(ex + ",------------json data有问题");
            m_isok = false;
        }
    }
}
