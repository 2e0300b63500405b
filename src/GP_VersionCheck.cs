/*
 * Checks on startup whether the installed build matches the newest version reported by a web API
 * and, if not, offers to run an updater. Start awaits Func_VersionCheck, which asks
 * Func_RequestProgramInfo for the program list. That method sends the request and hands the reply
 * to Func_GetAPIResponse, which parses it into the serializable classes here. A confirmed popup
 * leads to Func_AppUpdate.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// Field names here must match the JSON keys, since JsonUtility fills them by name.
    /// </summary>
    [Serializable]
    public class ProgramInfo
    {
        public Version[] versions;
        public string programId;
        public string programName;
        public string programPlatform;
        public string regDate;
        public string modDate;

        [Serializable]
        public class Version
        {
            public string programFileUrl;
            public string version;
            public string regDate;
        }
    }

    [Serializable]
    public class ProgramsResponse
    {
        public ProgramInfo[] programInfo;
    }
    
    [Serializable]
    public class VRWARE_API_Response<T> where T : class
    {
        public string status;
        public string status_message;
        public long status_code;
        public string alert_message;

        /// <summary>
        /// Filled from the body's data field; result, error, isCancel and exceptions below are
        /// filled in by the request code.
        /// </summary>
        public T data;

        public UnityWebRequest.Result result;
        public string error;
        public bool isCancel;

        public System.Collections.Generic.List<Exception> exceptions = new System.Collections.Generic.List<Exception>();

    }

    public class GP_VersionCheck : MonoBehaviour
    {
        [SerializeField] private string host = "https://api.edu-service.example";
        /// <summary>
        /// Sent as request headers with every program-info request.
        /// </summary>
        private readonly string clientId = "YOUR_CLIENT_ID";
        private readonly string clientSecretKey = "YOUR_CLIENT_SECRET_KEY";

        private async void Start()
        {
            bool isLatestVersion = await Func_VersionCheck();
            if (!isLatestVersion)
            {
                GP_PopupManager.Instance.Func_NotifyPopupShow2("업데이트 파일이 있습니다.\n 진행하시겠습니까?",
                    "취소", "확인", null, () =>
                    {
                        Func_AppUpdate();
                    });
            }
        }

        private async Task<bool> Func_VersionCheck()
        {
            VRWARE_API_Response<ProgramsResponse> apiResponse = await Func_RequestProgramInfo();
            if (apiResponse.status_code != 200)
                return true;        //확인할 수 없으면 업데이트를 묻지 않는다

            // Starts false, so any missing piece (no program entry, no version entry, no local
            // file) ends in an update prompt.
            bool isLatestVersion = false;
            if (apiResponse.data.programInfo != null && apiResponse.data.programInfo.Length > 0)
            {
                var programInfo = apiResponse.data.programInfo[0];
                if (programInfo != null && programInfo.versions.Length > 0)
                {
                    // Only the first program and its first version entry are compared, in the
                    // order the server returns them.
                    var latestVersion = programInfo.versions[0];
                    var onlineVersion = 0;
                    // int.TryParse writes 0 when parsing fails, so an unreadable online version
                    // counts as 0; the same applies below, where a failed parse replaces the -1.
                    int.TryParse(latestVersion.version, out onlineVersion);

                    if(System.IO.File.Exists(Application.streamingAssetsPath + "/Version.csv"))
                    {
                        var localVersionLine = System.IO.File.ReadAllText(Application.streamingAssetsPath + "/Version.csv");
                        var localVersion = -1;
                        int.TryParse(localVersionLine.Trim(), out localVersion);
                        
                        // Plain equality, not ordering: local 11 against online 12 prompts for an
                        // update, and so would local 13.
                        if(localVersion == onlineVersion)
                            isLatestVersion = true;
                    }
                }
            }

            Debug.Log("####isLatestVersion : " + isLatestVersion);
            return isLatestVersion;
        }

        async Task<VRWARE_API_Response<ProgramsResponse>> Func_RequestProgramInfo()
        {
            VRWARE_API_Response<ProgramsResponse> apiResponse = new VRWARE_API_Response<ProgramsResponse>();
            using UnityWebRequest webRequest = UnityWebRequest.Get($"{host}/api/programs/VRWARE Edu Coding");
            webRequest.SetRequestHeader("clientId", clientId);
            webRequest.SetRequestHeader("clientSecretKey", clientSecretKey);

            try
            {
                // A thrown exception is recorded, and the method goes on to parse whatever the
                // request holds.
                await webRequest.SendWebRequest();
            }
            catch (Exception e)
            {
                apiResponse.exceptions.Add(e);
                apiResponse.isCancel = apiResponse.isCancel is false &&
                                       e is OperationCanceledException;
            }

            try
            {
                // Replaces apiResponse with the parsed reply. If parsing throws, the object
                // created above is kept, and its status_code of 0 makes Func_VersionCheck skip the
                // prompt.
                apiResponse = Func_GetAPIResponse<ProgramsResponse>(webRequest);
            }
            catch (Exception e)
            {
                apiResponse.exceptions.Add(e);
                apiResponse.isCancel = apiResponse.isCancel is false &&
                                       e is OperationCanceledException;
            }

            return apiResponse;
        }
        
        private VRWARE_API_Response<T> Func_GetAPIResponse<T>(UnityWebRequest webRequest) where T : class
        {
            var response = JsonUtility.FromJson<VRWARE_API_Response<T>>(webRequest.downloadHandler.text);
            // The HTTP status code takes precedence over the body's status_code: a body saying 200
            // on a 500 reply is stored as 500.
            if (response.status_code != webRequest.responseCode)
                response.status_code = webRequest.responseCode;

            response.result = webRequest.result;
            response.error = webRequest.error;
            return response;
        }
        
        void Func_AppUpdate()
        {
            // Looks for the updater executable in the folder above Application.dataPath; if the
            // file is absent, nothing happens.
            string upDateFile = System.IO.Path.Combine(System.IO.Directory.GetParent(Application.dataPath).FullName, "Updater.exe");

            if (System.IO.File.Exists(upDateFile))
            {
                System.Diagnostics.Process.Start(upDateFile);
            }
        }
    }
}
