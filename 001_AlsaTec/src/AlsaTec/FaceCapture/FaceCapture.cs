/*
 * Wraps a remote face-capture web API: account sign-up and sign-in, shop lookup and creation,
 * device registration, customer group and member management, and posting captured faces as events.
 * Most calls serialize an anonymous object with Common.serialToJson, wrap it under one key such as
 * "admin" or "shop", and send it through Common.PostHttp or GetHttp with an auth token the caller
 * passes in. CreateMember and CaptureMember instead build multipart fields on an HttpRequestClient
 * and turn failure responses into readable text through GetErrorInfo. CameraMacAddress supplies
 * the persisted device identifier that CaptureMember attaches to each event, and
 * FaceInfo.ChangeToFace turns a native capture result into the fields that event carries.
 * FaceCaptureDll declares the native entry points for initializing and running capture.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;

namespace AlsaTec.FaceCapture
{
    public class FaceCapture
    {
        /// <summary>
        /// CreateShop sends the member name itself through ToString(), so renaming a member changes
        /// the value the server receives.
        /// </summary>
        public enum E_SHOP_TYPE{
            mall,
            store,
            entrances,
            key_area
        }


        /// <summary>
        /// Read from the local setting "CameraMac". When that setting is missing or empty, the
        /// value is generated as the store ID followed by a 32-hex-digit GUID with no dashes, then
        /// saved, so later reads return the same value. For example, store ID "12" gives "12"
        /// followed by 32 hex characters. The value is generated, not read from network hardware.
        /// </summary>
        public static string CameraMacAddress{
            get{
                string mac= Settings.GetLocalSetting<string>("CameraMac");

                if (string.IsNullOrEmpty(mac))
                {
                    mac = Common.getStoreID() + Guid.NewGuid().ToString("N");

                    Settings.SetLocalSettings<string>("CameraMac", mac);
                }
                return mac;
            }
        }

        #region user
        /// <summary>
        /// The request body has the form {"admin":{name,password,phone}}. It goes out with an empty
        /// token and the form-urlencoded content type.
        /// </summary>
        public static ResponsedResult UserRegister(string companyName, string pwdStr, string phoneStr)
        {
            var parameters = new
            {
                name = companyName,
                password = pwdStr,
                phone = phoneStr,
            };
      
            return Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/admins/sign_up", "{\"admin\":"+ Common.serialToJson(parameters) + "}", false, "", "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Same body shape and headers as UserRegister, with only phone and password inside the
        /// "admin" object.
        /// </summary>
        public static ResponsedResult UserLogin(string phoneStr, string pwdStr)
        {
            var parameters = new
            {
                phone = phoneStr,
                password = pwdStr
            };

            return Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/admins/sign_in", "{\"admin\":" + Common.serialToJson(parameters) + "}", false, "", "application/x-www-form-urlencoded");
        }
        #endregion

        #region shop

        /// <summary>
        /// Asks for the full shop list of the token's company in one response.
        /// </summary>
        public static ResponsedResult GetShopList(string authToken)
        {           
            return Common.GetHttp("https://lightyear.readsense.cn:8080/v1/api/company/shops?return=all_list", false, authToken);
        }

        /// <summary>
        /// shopName goes into the query string exactly as given.
        /// </summary>
        public static ResponsedResult SearchShop(string authToken, string shopName)
        {
            return Common.GetHttp("https://lightyear.readsense.cn:8080/v1/api/company/shops?search=" + shopName, false, authToken);
        }

        /// <summary>
        /// province, city and district are sent as the integers supplied. mall_flag is always "2",
        /// short_name is always empty, and type is the enum member name.
        /// </summary>
        public static ResponsedResult CreateShop(string authToken, int province, int city, int district, string location, string shopName, E_SHOP_TYPE shopType)
        {
            var parameters = new
            {
                city = city,
                district = district,
                location = location,
                name = shopName,
                mall_flag="2",
                province = province,
                short_name="",
                type = shopType.ToString()
            };

            return Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/company/shops", "{\"shop\":" + Common.serialToJson(parameters) + "}", false, authToken, "application/x-www-form-urlencoded");
        }

        #endregion
       
        #region device management       

        /// <summary>
        /// Registers the device with access mode "usb_snap", access value 0 and state "1". The
        /// macAddress given here is the key SearchDevice later looks up.
        /// </summary>
        public static ResponsedResult RegisterDevice(string authToken,string deviceName,int shopID,string macAddress)
        {
            var parameters = new
            {
                access_mode = "usb_snap",
                access_value = 0,
                extra_config = "",
                mac_address= macAddress,
                name= deviceName,
                shop_id=shopID,
                state= "1"
            };

            return Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/company/devices", "{ \"device\":" + Common.serialToJson(parameters) + "}", false, authToken, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// The body is assembled by string concatenation rather than by serialToJson, so macAddress
        /// is inserted as raw text inside the quotes.
        /// </summary>
        public static ResponsedResult SearchDevice(string authToken,string macAddress) {

            return Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/company/device_check", "{ \"mac_address\":\"" + macAddress + "\"}", false, authToken, "application/x-www-form-urlencoded");
        }
        #endregion

        #region member management

        /// <summary>
        /// Like SearchDevice, the JSON body is built by concatenation, with groupName placed inside
        /// the quotes as given.
        /// </summary>
        public static ResponsedResult CreateCustomerGroup(string authToken,string groupName)
        {
            return (Common.PostHttp("https://lightyear.readsense.cn:8080/v1/api/company/customer_groups", "{ \"customer_group\":{\"name\":\"" + groupName + "\"}}", false, authToken, "application/x-www-form-urlencoded"));
        }

        public static ResponsedResult SearchCustomerGroup(string authToken,string groupName)
        {
            return Common.GetHttp("https://lightyear.readsense.cn:8080/v1/api/company/customer_groups?search=" + groupName, false, authToken);
        }
        

        /// <summary>
        /// Sends a multipart upload. The result's value holds the raw response text on success. On
        /// failure, errorInfo holds the GetErrorInfo translation of that text. The avatar part
        /// always uses a fixed file name instead of file.Filename.
        /// </summary>
        public static ResponsedResult CreateMember(Person person,string authToken,UploadFile file,string customer_group_id)
        {
            ResponsedResult result = new ResponsedResult();

            string respStr = "";

            HttpRequestClient client = new HttpRequestClient();
            client.SetFieldValue("name", person.name);
            client.SetFieldValue("phone", person.tel);
            // Any sex value other than 0 or 1 leaves the gender field out of the request entirely.
            if (person.sex == 0 || person.sex == 1)
                client.SetFieldValue("gender", person.sex.ToString());
            client.SetFieldValue("customer_group_id", customer_group_id);
            client.SetFieldValue("avatars[]", "test123555", "application/octet-stream", file.Data);

            bool rs = client.Upload("https://lightyear.readsense.cn:8080/v1/api/company/customers", authToken, out respStr);
            if (rs)
            {
                result.result = true;
                result.value = respStr;
            }
            else {
                result.result = false;
                result.errorInfo = FaceCapture.GetErrorInfo(respStr);
            }
            return result;
        }

        /// <summary>
        /// file may be null. In that case PatchHttp receives an empty filename and null data along
        /// with the text fields. Gender follows the same 0-or-1 rule as CreateMember.
        /// </summary>
        public static ResponsedResult ModifyMember(string authToken,Person person, string memberID, UploadFile file)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("name", person.name);
            parameters.Add("phone", person.tel);
            if (person.sex == 0 || person.sex == 1)
                parameters.Add("gender", person.sex.ToString());
            string filename = "";
            byte[] data = null;
            if (!Equals(null, file))
            {
                filename = file.Filename;
                data = file.Data;
            }
            return Common.PatchHttp("https://lightyear.readsense.cn:8080/v1/api/company/customers/" + memberID, authToken, filename, data, parameters);
        }

        /// <summary>
        /// memberID is appended to the resource path as given.
        /// </summary>
        public static ResponsedResult DeleteMember(string authToken,string memberID)
        {
            return Common.DeleteHttp("https://lightyear.readsense.cn:8080/v1/api/company/customers/" + memberID, authToken);
        }

        /// <summary>
        /// Looks up the customer by the id query parameter rather than by path.
        /// </summary>
        public static ResponsedResult GetCustomer(string authToken,string customerID) {
            return Common.GetHttp("https://lightyear.readsense.cn:8080/v1/api/company/customers?id="+ customerID, false, authToken);
        
        }
        #endregion

        #region

        /// <summary>
        /// Posts to port 9090, unlike the other calls, which use 8080. direction is fixed at "0"
        /// and synchronized at "true". Reading CameraMacAddress may create and persist the
        /// identifier on the first capture.
        /// </summary>
        public static ResponsedResult CaptureMember(string authToken, UploadFile file, FaceInfo info)
        {
            ResponsedResult result = new ResponsedResult();

            string respStr = "";

            HttpRequestClient client = new HttpRequestClient();
            client.SetFieldValue("original_face", file.Filename, "application/octet-stream", file.Data);
            client.SetFieldValue("capture_at", info.captureAt);
            client.SetFieldValue("track_id", info.trackID);
            client.SetFieldValue("face_front", info.faceFront);
            client.SetFieldValue("face_blur", info.faceBlur);
            client.SetFieldValue("face_score", info.faceScore);
            client.SetFieldValue("face_width", info.faceWidth);
            client.SetFieldValue("face_height", info.faceHeight);
            client.SetFieldValue("confidence_value", info.confidenceValue);
            client.SetFieldValue("direction", "0");
            client.SetFieldValue("mac_address", CameraMacAddress);
            client.SetFieldValue("synchronized", "true");

            bool rs = client.Upload("https://lightyear.readsense.cn:9090/v1/api/event/create_from_device", authToken, out respStr);
            if (rs)
            {
                result.result = true;
                result.value = respStr;
            }
            else
            {
                result.result = false;             
                result.errorInfo = FaceCapture.GetErrorInfo(respStr);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Expects a body such as {"errors":[{"title_zh":...,"detail":...}]} and returns title_zh
        /// and detail of the first error, joined by CRLF. Any failure is swallowed and the input
        /// comes back unchanged, null included. Failures include non-JSON text, a missing "errors"
        /// array, an empty array or a missing key.
        /// </summary>
        public static string GetErrorInfo(string errorStr) {
            string errorDetail = errorStr;
            try
            {
                Newtonsoft.Json.Linq.JObject json = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(errorStr);
                Newtonsoft.Json.Linq.JArray ss = (Newtonsoft.Json.Linq.JArray)json["errors"];
                json = (Newtonsoft.Json.Linq.JObject)ss[0];
                errorDetail = json["title_zh"].ToString() + "\r\n" + json["detail"].ToString();
            }
            catch (Exception) { 
            
            }

            return errorDetail;     
        }
        #region

        /// <summary>
        /// The image is always disposed in finally, so callers must not use it after this call. A
        /// null image returns null. An encoding exception returns an empty array. Otherwise the
        /// result is the memory stream's buffer after JPEG encoding.
        /// </summary>
        public static byte[] GetBytes(Image image)
        {
            try
            {
                if (Equals(image, null)) return null;
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    return stream.GetBuffer();
                }
            }
            catch (Exception)
            {
                return new byte[0];
            }
            finally
            {
                if (!Equals(image, null))
                {
                    image.Dispose();
                    image = null;
                }
            }
        }

        /// <summary>
        /// Sizes the array to the file length and fills it with a single Read call. FileStream
        /// throws if the path cannot be opened, and no exception is caught here.
        /// </summary>
        public static byte[] GetFileByte(string filePath)
        {
            byte[] byteArray = null;
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byteArray = new byte[stream.Length];
                stream.Read(byteArray, 0, byteArray.Length);
            }
            return byteArray;
        }

        #endregion
    }

    /// <summary>
    /// ContentType defaults to octet-stream. CreateMember and CaptureMember pass a literal content
    /// type and never read this property.
    /// </summary>
    public class UploadFile {

        public UploadFile()
        {
            this.ContentType = "application/octet-stream";
        }

        public string Filename { get; set; }
        public string ContentType { get; set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Only sex values 0 and 1 reach the server, as gender.
    /// </summary>
    public class Person {
        public Person(string name, string tel, int sex)
        {
            this.name = name;
            this.tel = tel;
            this.sex = sex;
        }
        public string name { get; set; }
        public string tel { get; set; }
        public int sex { get; set; }
    }


    /// <summary>
    /// Every field is a string because each one is sent unchanged as a multipart form field in
    /// CaptureMember.
    /// </summary>
    public class FaceInfo {
        public string captureAt { get; set; }
        public string trackID { get; set; }
        public string faceFront { get; set; }
        public string faceBlur { get; set; }
        public string faceScore { get; set; }
        public string faceWidth { get; set; }
        public string faceHeight { get; set; }
        public string confidenceValue { get; set; }

        /// <summary>
        /// Returns null when face_count is zero or negative. Otherwise it copies only faces[0].
        /// trackID is the native track id followed by the local time to the millisecond, so track 5
        /// becomes "5" followed by 17 timestamp digits.
        /// </summary>
        public static FaceInfo ChangeToFace(RSCapResult result)
        {
            if (result.face_count <= 0)
                return null;
            FaceInfo face = new FaceInfo();
            face.captureAt = result.capture_at;
            face.trackID = result.faces[0].track_id.ToString() + DateTime.Now.ToString("yyyyMMddHHmmssfff"); ;
            face.faceFront = result.faces[0].face_front.ToString();
            face.faceBlur = result.faces[0].face_blur.ToString();
            face.faceScore = result.faces[0].face_score.ToString();
            face.faceWidth = result.faces[0].face_width.ToString();
            face.faceHeight = result.faces[0].face_height.ToString();
            face.confidenceValue = result.faces[0].confidence_value.ToString();
            return face;
        }
    }

    /// <summary>
    /// The imports are protected, so only derived classes can call them. rsFaceCaptureInit yields a
    /// handle for a given image size, and the other functions take that handle. rsFaceCaptureUnInit
    /// receives it by out.
    /// </summary>
    public class FaceCaptureDll
    {
        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected extern static int rsFaceCaptureInit(out IntPtr rsHandle, int imageWidth, int imageHeight);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected extern static IntPtr rsFaceCaptureVersion(IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected extern static int rsFaceCaptureStart(IntPtr rsHandle);

        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected extern static int rsFaceCaptureUnInit(out IntPtr rsHandle);

        /// <summary>
        /// The delegate is marshalled as a raw function pointer. Managed code must keep a reference
        /// to it for as long as native code may call it, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport("FaceCapture.dll", CallingConvention = CallingConvention.StdCall)]
        protected extern static int rsFaceSetCaptureFrameCallback(IntPtr handle, [MarshalAs(UnmanagedType.FunctionPtr)]CapFrameCallBackFun cb_func, IntPtr obj);
    }


}
