/*
 * Sends dish photos to a dish-recognition HTTP service and turns its answers into dish lists and
 * boxes drawn on the photo. Detect, Predict and the three dish-maintenance calls all go through
 * call. It builds one multipart form with the store ID, an optional dish ID and the image files,
 * and returns the raw response text. Callers parse that text into dictionaries and pass them to
 * HandlePredictResult or HandleDetectResult, then to the drawing methods. Dish names and the score
 * threshold are cached in static fields until ClearCache resets them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;

namespace AlsaTec.API
{
    /// <summary>
    /// 菜品 AI 识别服务客户端。服务地址为本地设置 AIServerUrl（未设置时不调用服务）；
    /// 各接口以 multipart 表单 POST：/detect、/predict（image）→ 识别框与菜品得分，
    /// /add、/update（dishid、images[]）→ {"feature":...}，/delete（dishid），均带 storeid
    /// </summary>
    public class AICapturePS
    {
        /// <summary>
        /// UID-to-name map from BaseDish, built on the first HandlePredictResult call and kept
        /// until ClearCache.
        /// </summary>
        private static Dictionary<string, string> dishNames = null;
        /// <summary>
        /// Null means not yet read; StandardScore fills it on first access.
        /// </summary>
        private static decimal? standardScore = null;

        /// <summary>
        /// 识别结果达到此得分才交给页面（系统设置 AIStandardScore，默认 0.8）
        /// </summary>
        public static decimal StandardScore
        {
            get
            {
                // Parsed with the invariant culture so "0.8" reads the same under any regional
                // setting; a setting that is not a decimal number throws here and nothing is
                // cached.
                if (!standardScore.HasValue)
                    standardScore = decimal.Parse(Common.getSystemConfig("AIStandardScore", "0.8"), System.Globalization.CultureInfo.InvariantCulture);
                return standardScore.Value;
            }
        }

        public static ResponsedResult Detect(string imgPath)
        {
            return call("/detect", null, new List<string> { imgPath }, "image");
        }

        public static ResponsedResult Predict(string imgPath)
        {
            return call("/predict", null, new List<string> { imgPath }, "image");
        }

        public static ResponsedResult AddSingle(string dishID, List<string> imgList)
        {
            return call("/add", dishID, imgList, "images[]");
        }

        public static ResponsedResult UpdateSingle(string dishID, List<string> imgList)
        {
            return call("/update", dishID, imgList, "images[]");
        }

        public static ResponsedResult DelSingle(string dishID)
        {
            // The empty list adds no file fields, so the null field name is never used.
            return call("/delete", dishID, new List<string>(), null);
        }

        private static ResponsedResult call(string path, string dishID, List<string> imgList, string fileField)
        {
            ResponsedResult result = new ResponsedResult();
            // An empty or blank setting stops before any file is read or request is sent; only
            // errorInfo is filled.
            string url = Common.getLocalSettings("AIServerUrl", "");
            if (string.IsNullOrWhiteSpace(url))
            {
                result.errorInfo = "未设置AI识别服务地址";
                return result;
            }
            HttpRequestClient client = new HttpRequestClient();
            client.SetFieldValue("storeid", Common.getStoreID());
            // dishid is sent only by the add, update and delete calls; detect and predict pass
            // null.
            if (dishID != null) client.SetFieldValue("dishid", dishID);
            // Each image is read fully into memory and posted under the same field name, so /add
            // with three paths sends three "images[]" parts; a missing file throws out of this
            // method.
            foreach (string img in imgList)
                client.SetFieldValue(fileField, Path.GetFileName(img.Replace('\\', '/')), "image/jpeg", File.ReadAllBytes(img));
            string respStr;
            // TrimEnd keeps the separator single: a base ending in "/" joined with "/predict"
            // still gives one slash.
            result.result = client.Upload(url.TrimEnd('/') + path, "", out respStr);
            // The response text goes to value on success and to errorInfo on failure, so callers
            // must check result before reading either.
            if (result.result)
                result.value = respStr;
            else
                result.errorInfo = respStr;
            return result;
        }

        /// <summary>
        /// 识别结果（dishId、score、x、y、width、height）转为菜品列表，菜名取自 BaseDish
        /// </summary>
        public static List<PreDictedDish> HandlePredictResult(List<Dictionary<string, object>> predictResult)
        {
            // The map is filled in a local and assigned only when complete; if BaseDish has a
            // duplicate UID, the later row's name wins.
            if (dishNames == null)
            {
                Dictionary<string, string> names = new Dictionary<string, string>();
                foreach (DataRow row in Common.getTable("BaseDish", null).Rows)
                    names[row["UID"].ToString()] = row["DishName"].ToString();
                dishNames = names;
            }
            List<PreDictedDish> list = new List<PreDictedDish>();
            foreach (Dictionary<string, object> p in predictResult)
            {
                PreDictedDish dish = new PreDictedDish();
                // Each entry must carry dishId, score, x, y, width and height; a missing key
                // throws.
                dish.DishID = p["dishId"].ToString();
                // A dish ID absent from BaseDish gets an empty name rather than failing.
                dish.DishName = dishNames.ContainsKey(dish.DishID) ? dishNames[dish.DishID] : "";
                dish.Score = Convert.ToDecimal(p["score"]);
                dish.Rect = toRectangle(p);
                list.Add(dish);
            }
            return list;
        }

        public static List<DetectedPic> HandleDetectResult(List<Dictionary<string, object>> detectResult)
        {
            List<DetectedPic> list = new List<DetectedPic>();
            foreach (Dictionary<string, object> p in detectResult)
                list.Add(new DetectedPic { Rect = toRectangle(p) });
            return list;
        }

        /// <summary>
        /// 在识别用的照片上画出各菜品的框和名称（覆盖原文件）
        /// </summary>
        public static void DrawRecOnPic(string imgPath, List<PreDictedDish> dishes)
        {
            // load returns an in-memory copy, which is what lets the Save below overwrite the same
            // path.
            Bitmap bm = load(imgPath);
            using (Graphics g = Graphics.FromImage(bm))
            using (Pen pen = new Pen(Color.Red, 2))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            {
                foreach (PreDictedDish dish in dishes)
                {
                    g.DrawRectangle(pen, dish.Rect);
                    // The label starts at the box's top-left corner and shows the name, a space
                    // and the score.
                    g.DrawString(dish.DishName + " " + dish.Score, font, Brushes.Red, dish.Rect.X, dish.Rect.Y);
                }
            }
            // Save replaces the original photo as JPEG, so calling this twice on one file draws
            // the boxes twice.
            bm.Save(imgPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            bm.Dispose();
        }

        /// <summary>
        /// 检测到的框画在照片副本 image\PredictTemp\predictTempCopy.jpg 上，返回各框
        /// </summary>
        public static List<Rectangle> DrawRecOnPicWhenDetect(string imgPath, List<DetectedPic> pics)
        {
            List<Rectangle> rectangles = new List<Rectangle>();
            Bitmap bm = load(imgPath);
            using (Graphics g = Graphics.FromImage(bm))
            using (Pen pen = new Pen(Color.Red, 2))
            {
                foreach (DetectedPic pic in pics)
                {
                    g.DrawRectangle(pen, pic.Rect);
                    rectangles.Add(pic.Rect);
                }
            }
            // The copy goes to one fixed file under the current working directory, so each call
            // replaces the previous copy and the source photo stays untouched.
            bm.Save(Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTempCopy.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            bm.Dispose();
            return rectangles;
        }

        /// <summary>
        /// 基础数据更新后重新读取菜名和得分标准
        /// </summary>
        public static void ClearCache()
        {
            // Both caches reload on next use: the names on the next HandlePredictResult call, and
            // the threshold on the next StandardScore read.
            dishNames = null;
            standardScore = null;
        }

        private static Bitmap load(string imgPath)
        {
            // Image.FromFile keeps the file locked while the image lives; copying into a new
            // Bitmap and disposing the original releases the file.
            using (Image img = Image.FromFile(imgPath))
                return new Bitmap(img);
        }

        private static Rectangle toRectangle(Dictionary<string, object> p)
        {
            // Convert.ToInt32 rounds fractional coordinates to the nearest integer, with halves
            // going to even: 12.5 becomes 12 and 13.5 becomes 14.
            return new Rectangle(Convert.ToInt32(p["x"]), Convert.ToInt32(p["y"]), Convert.ToInt32(p["width"]), Convert.ToInt32(p["height"]));
        }
    }

    /// <summary>
    /// One recognised dish: its BaseDish ID and name, the service's score and its box in photo
    /// pixels.
    /// </summary>
    public class PreDictedDish
    {
        public string DishID { get; set; }
        public string DishName { get; set; }
        public decimal Score { get; set; }
        public Rectangle Rect { get; set; }
    }

    public class DetectedPic
    {
        public Rectangle Rect { get; set; }
    }
}
