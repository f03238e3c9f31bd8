/*
 * Registers, edits, deletes and recognises members in a cloud face-recognition service reached
 * through FaceCapture, using store details from the local SysStoreInfo table. Register and
 * CaptureMember follow the same path: get an auth token, resolve the shop ID, make sure this
 * camera device is registered under that shop, then send the image with its face parameters.
 * Register also resolves a member group, and it creates the member only when recognition finds no
 * existing person. The static cloudParams dictionary is shared by all calls and caches the token,
 * shop ID, group ID and device-registered flag, so once set those lookups are skipped until
 * ClearParams empties it. Failures are reported by returning false with a message in errorMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AlsaTec.FaceCapture
{
    /// <summary>
    /// 会员云管理服务
    /// </summary>
    public class MemberCloud
    {
        /// <summary>
        /// 人脸识别配置参数
        /// </summary>
        static Dictionary<string, object> cloudParams = new Dictionary<string, object>();

        /// <summary>
        /// 清除API参数
        /// </summary>
        public static void ClearParams()
        {
            // Dropping every cached entry makes the next Register or CaptureMember call fetch the
            // token, shop ID, group ID and device state from the cloud again.
            cloudParams.Clear();
        }

        /// <summary>
        /// 会员注册云服务 2020年11月26日新版人脸识别接口
        /// </summary>
        /// <param name="person">会员注册信息</param>
        /// <param name="curImageData">会员头像</param>
        /// <param name="errorMsg">返回错误消息</param>
        /// <returns>返回创建会员是否成功</returns>
        public static bool Register(Person person, byte[] curImageData, out string errorMsg, out string memberID, out string personID, out string imageUrl)
        {
            // All out values start as empty strings, so each early return leaves them defined.
            errorMsg = "";
            memberID = "";
            personID = "";
            imageUrl = "";

            string authToken;
            // Only Register reuses a cached token. Modify, DeleteMember and CaptureMember call
            // Login every time, and Login also refreshes the cached token.
            if (!cloudParams.ContainsKey("AuthToken"))
            {
                if (!Login(out authToken, out errorMsg))
                    return false;
            }
            else
                authToken = cloudParams["AuthToken"].ToString();

            // Only the first row is read. It supplies the shop name and address for GetShopID and
            // the UID used below as the member group name.
            DataTable storeTable = Common.getTable("SysStoreInfo", null);
            if (storeTable.Rows.Count <= 0)
            {
                errorMsg = "缺少门店信息";
                return false;
            }

            string storeName = storeTable.Rows[0]["StoreName"].ToString();
            string address = storeTable.Rows[0]["Address"].ToString();
            // A return of -1 means the shop could not be resolved; GetShopID has already filled
            // errorMsg on the paths where it sets one.
            int shopID = GetShopID(authToken, storeName, address, out errorMsg);
            if (shopID == -1)
                return false;

            // This step must come after the shop lookup because the device is registered under
            // shopID.
            if (!CreateMacAddress(authToken, shopID, out errorMsg))
                return false;

            // The store UID doubles as the member group name, so every member registered from this
            // store lands in the same group.
            string storeUID = storeTable.Rows[0]["UID"].ToString();
            int groupID = GetMemberGroupID(authToken, storeUID, out errorMsg);
            if (groupID == -1)
                return false;

            UploadFile uploadFile = new UploadFile();
            uploadFile.Filename = "Capture.jpg";
            uploadFile.Data = curImageData;

            // The CameraResult local setting holds Base64 text that decodes to the JSON face
            // parameters deserialized into FaceInfo below.
            string faceParams = Common.decodeBase64(Settings.GetLocalSetting<string>("CameraResult", ""));
            if (string.IsNullOrWhiteSpace(faceParams))
            {
                errorMsg = "未找到照片参数";
                return false;
            }

            // Recognition runs before creation. A non-empty person_uuid means the face already
            // belongs to a member, so registration stops. When the recognition call itself fails,
            // creation still goes ahead.
            ResponsedResult result = FaceCapture.CaptureMember(authToken, uploadFile, Common.ToObject<FaceInfo>(faceParams));
            if (result.result)
            {
                Newtonsoft.Json.Linq.JObject captureObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result.value.ToString());
                personID = captureObj["person_uuid"].ToString();
                if (!string.IsNullOrWhiteSpace(personID))
                {
                    Log.WriteLog("已存在该会员特征\r\n" + result.value.ToString());
                    errorMsg = "已存在该会员特征";
                    return false;
                }
            }

            // The same upload object is sent again, and the group ID is passed as a string.
            result = FaceCapture.CreateMember(person, authToken, uploadFile, groupID.ToString());
            if (!result.result)
            {
                errorMsg = "创建会员不成功，原因：\r\n" + FaceCapture.GetErrorInfo(result.errorInfo);
                return false;
            }

            Log.WriteLog("创建会员成功：" + result.value.ToString());
            Newtonsoft.Json.Linq.JObject memberObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result.value.ToString());
            // The member ID, person ID and first avatar URL are read from the creation response,
            // which is expected to hold at least one avatar.
            memberID = memberObj["id"].ToString();
            personID = memberObj["person_id"].ToString();
            imageUrl = memberObj["avatars"][0]["url"].ToString();
            return true;
        }


        /// <summary>
        /// 会员修改云服务 2020年11月26日新版人脸识别接口
        /// </summary>
        /// <param name="person">会员注册信息</param>
        /// <param name="curImageData">会员头像(空则只修改会员信息)</param>
        /// <param name="errorMsg">返回错误消息</param>
        /// <returns>返回创建会员是否成功</returns>
        public static bool Modify(Person person, byte[] curImageData, 
            string memberID, string personID, out string errorMsg, out string imageUrl)
        {
            // Unlike Register, this method ignores any cached token and logs in anew.
            errorMsg = "";
            imageUrl = "";

            string authToken;
            if (!Login(out authToken, out errorMsg))
                return false;

            // A null image means only the member's details change. uploadFile stays null and is
            // passed to ModifyMember as is, and the face check below is skipped.
            UploadFile uploadFile = null;
            if (!Object.Equals(null, curImageData))
            {
                uploadFile = new UploadFile();
                uploadFile.Filename = "Capture.jpg";
                uploadFile.Data = curImageData;
            }

            Log.WriteLog("开始修改会员");
            if (!Object.Equals(null, uploadFile))
            {
                string faceParams = Common.decodeBase64(Settings.GetLocalSetting<string>("CameraResult", ""));
                if (string.IsNullOrWhiteSpace(faceParams))
                {
                    errorMsg = "未找到照片参数";
                    return false;
                }

                ResponsedResult captureResult = FaceCapture.CaptureMember(authToken, uploadFile, Common.ToObject<FaceInfo>(faceParams));
                // The match is decided here. If recognition fails, isSameMember stays false and
                // the mismatch message is returned. If personID is blank, any successful
                // recognition is accepted. If the recognised uuid differs from personID and is not
                // blank, the code also falls through to the mismatch message.
                bool isSameMember = false;
                if (captureResult.result)
                {
                    Log.WriteLog("修改会员前识别会员" + captureResult.value.ToString());
                    Newtonsoft.Json.Linq.JObject captureObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(captureResult.value.ToString());
                    Log.WriteLog("原来的" + personID);
                    Log.WriteLog("识别的" + captureObj["person_uuid"].ToString());
                    if (string.IsNullOrWhiteSpace(personID) || Object.Equals(personID, captureObj["person_uuid"].ToString()))
                    {
                        isSameMember = true;
                    }
                    else if (string.IsNullOrWhiteSpace(captureObj["person_uuid"].ToString()))
                    {
                        errorMsg = "未能识别现有照片，请重新拍照";
                        return false;
                    }
                }

                if (!isSameMember)
                {
                    errorMsg = "与原会员特征值不匹配";
                    return false;
                }
            }

            ResponsedResult result = FaceCapture.ModifyMember(authToken, person, memberID, uploadFile);
            if (!result.result)
            {
                errorMsg = "修改会员不成功，原因：\r\n" + FaceCapture.GetErrorInfo(result.errorInfo);
                return false;
            }

            Log.WriteLog("修改会员成功：" + result.value.ToString());
            Newtonsoft.Json.Linq.JObject memberObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result.value.ToString());
            // The last avatar is taken as the one just uploaded. For example, with 3 avatars the
            // index is 2.
            int lastIndex = memberObj["avatars"].Count() - 1;
            imageUrl = memberObj["avatars"][lastIndex]["url"].ToString();
            Log.WriteLog("修改图片url：" + imageUrl);
            return true;
        }

        /// <summary>
        /// 删除会员- 2020年11月26日新版人脸识别接口
        /// </summary>
        /// <param name="memberID">会员ID</param>
        /// <param name="errorMsg">返回错误消息</param>
        /// <returns>返回是否删除成功</returns>
        public static bool DeleteMember(string memberID, out string errorMsg)
        {
            errorMsg = "";
            string authToken;
            // A fresh token is fetched before the delete request.
            if (!Login(out authToken, out errorMsg))
                return false;

            ResponsedResult result = FaceCapture.DeleteMember(authToken, memberID);
            return true;
        }

        /// <summary>
        /// 匹配会员
        /// </summary>
        /// <param name="imageData">摄像头抓图</param>
        /// <param name="resut">整型的所有信息</param>
        /// <param name="personID">返回匹配的会员ID</param>
        /// <param name="errorMsg">返回错误消息</param>
        /// <returns>返回是否匹配成功</returns>
        public static bool CaptureMember(byte[] imageData, RSCapResult resut, out string personID, out string errorMsg)
        {
            errorMsg = "";
            personID = "";
            // Bad input is rejected before any login, so no network call is made when the image is
            // null or empty or the capture result is null.
            if (Object.Equals(null, imageData) || imageData.Length == 0 || Object.Equals(null, resut))
            {
                errorMsg = "照片捕获异常";
                return false;
            }

            string authToken;
            if (!Login(out authToken, out errorMsg))
                return false;

            // Here the store row is used only for the shop name and address; no member group
            // lookup is made.
            DataTable storeTable = Common.getTable("SysStoreInfo", null);
            if (storeTable.Rows.Count <= 0)
            {
                errorMsg = "缺少门店信息";
                return false;
            }

            UploadFile uploadFile = new UploadFile();
            uploadFile.Filename = "Capture.jpg";
            uploadFile.Data = imageData;

            string storeName = storeTable.Rows[0]["StoreName"].ToString();
            string address = storeTable.Rows[0]["Address"].ToString();
            int shopID = GetShopID(authToken, storeName, address, out errorMsg);
            if (shopID == -1)
                return false;

            if (!CreateMacAddress(authToken, shopID, out errorMsg))
                return false;

            // ChangeToFace turns the capture result into the face parameters the service expects;
            // a null result means the conversion failed.
            FaceInfo faceInfo = FaceInfo.ChangeToFace(resut);
            if (Object.Equals(null, faceInfo))
            {
                errorMsg = "识别会员失败";
                return false;
            }

            ResponsedResult result = FaceCapture.CaptureMember(authToken, uploadFile, faceInfo);
            if (!result.result)
            {
                errorMsg = "识别会员失败\r\n" + FaceCapture.GetErrorInfo(result.errorInfo);
                return false;
            }

            Log.WriteLog("识别会员" + result.value.ToString());
            Newtonsoft.Json.Linq.JObject captureObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result.value.ToString());
            // A successful call is not enough on its own. Only a non-empty person_uuid counts as a
            // match, and an empty one returns false with the no-member message.
            personID = captureObj["person_uuid"].ToString();
            if (!string.IsNullOrWhiteSpace(personID))
            {
                Log.WriteLog("识别会员" + personID);
                return true;
            }

            Log.WriteLog("未识别到会员");
            errorMsg = "未识别到会员";
            return false;
        }

        /// <summary>
        /// 获取设备绑定的门店ID
        /// 本常量会保存在cloudParams中
        /// </summary>
        /// <param name="authToken">授权码</param>
        /// <param name="storeName">门店名称</param>
        /// <param name="address">门店地址</param>
        /// <param name="errorMsg">错误消息</param>
        /// <returns></returns>
        protected static int GetShopID(string authToken, string storeName, string address, out string errorMsg)
        {
            errorMsg = "";
            // A cached CameraShopID is returned without any network call.
            string shopID = cloudParams.ContainsKey("CameraShopID") ? cloudParams["CameraShopID"].ToString() : "";
            if (!string.IsNullOrWhiteSpace(shopID))
                return int.Parse(shopID);

            int currentShopID = -1;
            // The shop is searched by store name. An empty result list leads to creating a
            // store-type shop with the address and zeros for the three numeric arguments;
            // otherwise the first match is used.
            ResponsedResult result = FaceCapture.SearchShop(authToken, storeName);
            //搜索公司
            if (result.result)
            {
                //没有对应公司，则新建
                if (Common.ToDictionaryList(result.value.ToString()).Count <= 0)
                {
                    result = FaceCapture.CreateShop(authToken, 
                        0, 0, 0, address, storeName, FaceCapture.E_SHOP_TYPE.store);
                    if (!result.result)
                    {
                        errorMsg = "创建公司失败\r\n" + FaceCapture.GetErrorInfo(result.errorInfo);
                        return -1;
                    }

                    Dictionary<string, object> diResult = Common.ToDictionary(result.value.ToString());
                    if (!diResult.ContainsKey("id"))
                    {
                        errorMsg = "公司信息格式异常";
                        return -1;
                    }

                    currentShopID = int.Parse(diResult["id"].ToString());
                }
                else
                {
                    List<Dictionary<string, object>> listResult = Common.ToDictionaryList(result.value.ToString());
                    // When several shops share the name, the first one's id is taken.
                    if (listResult.Count <= 0 || !listResult[0].ContainsKey("id"))
                    {
                        errorMsg = "获取的公司信息格式异常";
                        return -1;
                    }

                    currentShopID = int.Parse(listResult[0]["id"].ToString());
                }                
            }

            // Only a real ID is cached, so a failed lookup is tried again on the next call.
            if (currentShopID != -1)
                cloudParams["CameraShopID"] = currentShopID;
            return currentShopID;
        }

        /// <summary>
        /// Resolves the member group ID in the same way as GetShopID, using the CameraGroupID cache
        /// key: it searches by name, creates the group when none exists, and returns -1 on failure.
        /// </summary>
        protected static int GetMemberGroupID(string authToken, string memberGroupName, out string errorMsg)
        {
            errorMsg = "";
            string groupID = cloudParams.ContainsKey("CameraGroupID") ? cloudParams["CameraGroupID"].ToString() : "";
            if (!string.IsNullOrWhiteSpace(groupID))
                return int.Parse(groupID);

            int currentGroupID = -1;
            ResponsedResult result = FaceCapture.SearchCustomerGroup(authToken, memberGroupName);
            if (result.result)
            {
                //没有对应会员组，则新建
                if (Common.ToDictionaryList(result.value.ToString()).Count <= 0)
                {
                    result = FaceCapture.CreateCustomerGroup(authToken, memberGroupName);
                    if (!result.result)
                    {
                        errorMsg = "创建会员组失败\r\n" + FaceCapture.GetErrorInfo(result.errorInfo);
                        return currentGroupID;
                    }

                    Dictionary<string, object> diResult = Common.ToDictionary(result.value.ToString());
                    if (!diResult.ContainsKey("id"))
                    {
                        errorMsg = "会员组信息异常";
                        return currentGroupID;
                    }

                    currentGroupID = int.Parse(diResult["id"].ToString());
                    // The group ID is cached only after a successful create or search.
                    cloudParams["CameraGroupID"] = currentGroupID;                    
                }
                else
                {//有对应会员组
                    List<Dictionary<string, object>> listResult = Common.ToDictionaryList(result.value.ToString());
                    if (listResult.Count <= 0 || !listResult[0].ContainsKey("id"))
                    {
                        errorMsg = "获取会员组信息异常";
                        return currentGroupID;
                    }

                    currentGroupID = int.Parse(listResult[0]["id"].ToString());
                    cloudParams["CameraGroupID"] = currentGroupID;
                }
            }
              
            return currentGroupID;
        }

        /// <summary>
        /// 注册摄像头设备
        /// </summary>
        /// <param name="authToken">授权码</param>
        /// <param name="shopID">门店ID</param>
        /// <param name="errorMsg">错误消息</param>
        /// <returns></returns>
        protected static bool CreateMacAddress(string authToken, int shopID, out string errorMsg)
        {
            errorMsg = "";
            bool _createMacAddred = false;

            // Once the flag is true, device registration is skipped for the rest of the cache's
            // life.
            if (cloudParams.ContainsKey("HasCreateCameraDevice") && bool.Parse(cloudParams["HasCreateCameraDevice"].ToString()))
                return true;

            // The camera MAC address identifies the device. RegisterDevice receives it as both the
            // device identifier and the device name.
            string macAddress = FaceCapture.CameraMacAddress;
            ResponsedResult macResult = FaceCapture.SearchDevice(authToken, macAddress);
            if (!macResult.result)
            {
                // A failed search is parsed as JSON with an errors array. Only an http_status of
                // "404" in the first error, meaning the device was not found, leads to
                // registration; any other error fails.
                Newtonsoft.Json.Linq.JObject jObj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(macResult.errorInfo);
                if (Object.Equals(jObj["errors"][0]["http_status"].ToString(), "404"))
                {
                    macResult = FaceCapture.RegisterDevice(authToken, macAddress, shopID, macAddress);
                    if (!macResult.result)
                    {
                        errorMsg = "注册设备错误\r\n" + FaceCapture.GetErrorInfo(macResult.errorInfo);
                        // Storing false does not block retries, because the check above passes
                        // only when the stored value is true.
                        cloudParams["HasCreateCameraDevice"] = _createMacAddred;
                        return false;
                    }
                    else
                    {
                        cloudParams["HasCreateCameraDevice"] = true;
                        return true;
                    }
                }
                else
                {
                    errorMsg = "注册设备错误\r\n" + FaceCapture.GetErrorInfo(macResult.errorInfo);
                    cloudParams["HasCreateCameraDevice"] = _createMacAddred;
                    return false;
                }
            }
            else
            {
                cloudParams["HasCreateCameraDevice"] = true;
                return true;
            }
        }

        /// <summary>
        /// 管理员账户登录
        /// </summary>
        /// <param name="authToken">用户登录令牌</param>
        /// <returns>登录是否成功</returns>
        static bool Login(out string authToken, out string errorMsg)
        {
            authToken = "";
            errorMsg = "";
            try
            {
                // The admin name and password come from system config, and both must be non-blank
                // before the login request is sent.
                string camName = Common.getSystemConfig("CameraAdmin", "");
                string camPwd = Common.getSystemConfig("CameraPwd", "");
                if (string.IsNullOrWhiteSpace(camName) || string.IsNullOrWhiteSpace(camPwd)) {
                    errorMsg = "请先配置好管理员的用户名和密码";
                    return false;
                }
              

                ResponsedResult result = FaceCapture.UserLogin(camName, camPwd);
                if (!result.result)
                {
                    errorMsg = "管理员账号登录失败\r\n" + FaceCapture.GetErrorInfo(result.errorInfo) ;
                    return false;
                }
                    

                Dictionary<string, object> loginResult = Common.ToDictionary(result.value.ToString());
                if (!loginResult.ContainsKey("auth_token"))
                {
                    errorMsg = "账号登录信息格式不正确";
                    return false;
                }                  

                // The token is cached so that Register can reuse it without logging in again.
                authToken = loginResult["auth_token"].ToString();
                cloudParams["AuthToken"] = authToken;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as an unexpected response shape, is logged and turned into a
                // false result carrying the exception message.
                Log.WriteLog("MemberCloud Login():\r\n" + ex.ToString());
                errorMsg = ex.Message;
                return false;
            }
        }
    }
}
