/*
 * Sends one image to the detection service, shows the image with its detected regions, and submits
 * crops of them as learning samples for a single dish. The constructor runs DetectPic, which sets
 * rectangles and detectSuccess and loads the preview image; the button and click handlers then
 * read all three. The confirm button crops every region, or sends the whole temp photo when
 * detection found nothing. A click on the preview sends only the region under the cursor. AddPic
 * chooses add or update from the existing local feature rows, inserts a new feature row and closes
 * the dialog.
 */
using AForge.Controls;
using AForge.Video.DirectShow;
using AlsaTec.API;
using AlsaTec.Tools;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace AlsaTec
{
    public partial class FormAICaptureDialog : Form
    {
        private string dishID;
        /// <summary>
        /// Stays null unless detection succeeds; it is only read when detectSuccess is true.
        /// </summary>
        private List<Rectangle> rectangles;
        /// <summary>
        /// Becomes true only when at least one region was returned.
        /// </summary>
        private bool detectSuccess = false;

        public FormAICaptureDialog(string dishID, string imagePath)
        {
            InitializeComponent();
            this.dishID = dishID;
            // Detection runs before the form is shown, and it shows its own message boxes.
            this.DetectPic(imagePath);

        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Disposing the image releases the file that Image.FromFile keeps open.
            if (picbPreview.BackgroundImage != null)
            {
                picbPreview.BackgroundImage.Dispose();
            }
            this.Close();
        }
        private void confirmButton_Click(object sender, EventArgs e)
        {                       
            if (this.detectSuccess)
            {
                List<string> imgList = new List<string>();

                // Each region gets a numbered file; for example, three regions give
                // predictTempDetected1.jpg to 3.jpg. Failed crops are skipped, so AddPic may
                // receive an empty list.
                for (int i = 0; i < this.rectangles.Count; i++)
                {
                    string tmpPath = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTempDetected" + (i + 1).ToString() + ".jpg";
                    bool flag = this.ClipPic(this.rectangles[i], tmpPath);
                    if (flag)
                        imgList.Add(tmpPath);
                }
                AddPic(imgList);
            }
            else
            {
                // Without detection, the fixed temp capture is sent whole.
                string imgPath = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTemp.jpg";
                List<string> imgList = new List<string>();
                imgList.Add(imgPath);
                AddPic(imgList);
            }
        }

        private void picbPreview_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.detectSuccess)
            {
                var tmpPath = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTempDetected.jpg";
                List<string> imgList = new List<string>();
                // With a single region, a click anywhere on the preview crops that region.
                if (rectangles.Count == 1)//只检测到一张菜品
                {
                    bool flag = this.ClipPic(this.rectangles[0], tmpPath);
                    if (flag)
                    {
                        imgList.Add(tmpPath);
                        AddPic(imgList);
                    }
                }
                else//检测到多张菜品
                {
                    var cX = e.X;
                    var cY = e.Y;
                    var targetRectangle = new Rectangle();
                    // The first region containing the point wins, so overlapping regions resolve
                    // by list order.
                    for (int i = 0; i < this.rectangles.Count; i++)
                    {
                        if (this.rectangles[i].Contains(cX,cY))
                        {
                            targetRectangle = this.rectangles[i];
                            break;
                        }
                    }
                    // An empty Rectangle means no region was hit, and the click is ignored.
                    if (targetRectangle.Width <= 0 || targetRectangle.Height <= 0)
                        return;
                    bool flag = this.ClipPic(targetRectangle, tmpPath);
                    if (flag)
                    {
                        imgList.Add(tmpPath);
                        AddPic(imgList);
                    }
                }

            }
        }
        /// <summary>
        /// AI检测食物
        /// </summary>
        /// <param name="imagePath">要检测的文件</param>
        private void DetectPic(string imagePath)
        {
            ResponsedResult res = AICapturePS.Detect(imagePath);
            if (res.result)
            {
                Dictionary<string, object> dic1 = Common.ToDictionary(res.value.ToString());
                // The response value is a JSON object whose "rois" entry holds the array of
                // regions.
                List<Dictionary<string, object>> dic = Common.ToDictionaryList(dic1["rois"].ToString());
                List<DetectedPic> results = AICapturePS.HandleDetectResult(dic);
                this.rectangles = AICapturePS.DrawRecOnPicWhenDetect(imagePath, results);
                if (rectangles.Count > 0)
                {
                    // The preview shows predictTempCopy.jpg, and ClipPic later crops from this
                    // image.
                    picbPreview.BackgroundImage = Image.FromFile(Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTempCopy.jpg");
                    this.detectSuccess = true;
                }
                else
                {
                    MessageBox.Show("没有检测到食物");
                    // detectSuccess stays false, so confirm takes the whole-photo path.
                    picbPreview.BackgroundImage = Image.FromFile(Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTemp.jpg");
                }
            }
            else
            {
                // On failure no preview is set and rectangles stays null; the click handler is
                // gated by detectSuccess.
                MessageBox.Show(res.errorInfo);
            }
        }
        /// <summary>
        /// 添加样本
        /// </summary>
        /// <param name="imgList"></param>
        private void AddPic(List<string> imgList)
        {
            ResponsedResult res = new ResponsedResult();
            string sql = "select * from DishPredictFeature where DishID='" + dishID + "'";
            DataTable table;
            table = DataManager.Instance.executeQueryReturnTable(sql, null);
            // Existing rows for this dish decide between adding and updating samples.
            if (table.Rows.Count == 0)
                res = AICapturePS.AddSingle(dishID, imgList);
            else
                res = AICapturePS.UpdateSingle(dishID, imgList);
            if (res.result)
            {
                // Only the "feature" token of the response is stored, as text.
                var jTemp = JObject.Parse(res.value.ToString())["feature"];
                JObject jResult = new JObject();
                // A fresh UID is used each time, so both add and update insert another row for the
                // dish.
                jResult.Add("UID", Guid.NewGuid().ToString("N"));
                jResult.Add("DishID", dishID);
                jResult.Add("FeatureValue", jTemp.ToString());
                jResult.Add("StoreID", Common.getStoreID());
                //将结果添加到数据库数据库
                string[] rows = new string[] { jResult.ToString() };
                DataManager.Instance.insert("DishPredictFeature", (object)rows);
                MessageBox.Show("成功");
                if (picbPreview.BackgroundImage != null)
                {
                    picbPreview.BackgroundImage.Dispose();
                }
                this.Close();
            }
            else
            {
                MessageBox.Show(res.errorInfo);
            }
        }
        private bool ClipPic(Rectangle targetRectangle, string tmpPath)
        {
            bool flag = false;
            Bitmap source = new Bitmap(picbPreview.BackgroundImage);//矩形框标记源图
            Bitmap target = new Bitmap(targetRectangle.Width, targetRectangle.Height);//创建一个和截取图片大小相同的bitmap图像

            try
            {
                //判断矩形是否超过原始大小
                if (source.Width < (targetRectangle.X + targetRectangle.Width))
                {
                    targetRectangle.Width = source.Width - targetRectangle.X;
                }
                if (source.Height < (targetRectangle.Y + targetRectangle.Height))
                {
                    targetRectangle.Height = source.Height - targetRectangle.Y;
                }

                target = source.Clone(targetRectangle, System.Drawing.Imaging.PixelFormat.DontCare); //截取图片
                target.Save(tmpPath);
                flag = true;
            }
            catch (Exception)
            {
                MessageBox.Show("截图失败");
                flag = false;
            }
            finally
            {
                // Both bitmaps are released on success and on failure.
                target.Dispose();
                source.Dispose();//释放原图像   
            }
            return flag;
        }
    }
}
