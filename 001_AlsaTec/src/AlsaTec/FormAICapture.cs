/*
 * A dish-learning window that pairs a live camera preview with a filterable grid of enabled
 * dishes. Each row offers three actions: take a photo and open the learning dialog, pick a local
 * image on a separate STA thread and open the same dialog, or delete that dish's learned features
 * both remotely and locally. Camera captures are always written to
 * image\PredictTemp\predictTemp.jpg under the working directory. The learning dialog and the
 * test-prediction button both read that same file back. The grid is rebuilt by InitDishTable
 * whenever the keyword or the category changes, and the camera is connected on Load and released
 * on FormClosing.
 */
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using AlsaTec.API;
using AlsaTec.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace AlsaTec
{
    public partial class FormAICapture : Form
    {

        /// <summary>
        /// UID of the row whose local-upload button was clicked last; it is set on the UI thread
        /// before the file-picker thread starts, and ChooseFile reads it from that thread.
        /// </summary>
        private string ChooseDishId = "";
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public FormAICapture()
        {
            InitializeComponent();
            // Turns off WinForms cross-thread control checks; ChooseFile runs on its own thread
            // and passes this form as the owner of the dialog it shows.
            Form.CheckForIllegalCrossThreadCalls = false;
        }
        private void FormAICapture_Load(object sender, EventArgs e)
        {
            string strResult;
            // A failed connection only shows the message and loading continues, so the grid is
            // still usable; later captures then depend on TakePhoto returning null.
            if (!Camera.Instance.ConnectVideoDevice(vispShoot, out strResult))
                MessageBox.Show(strResult);
            // Must run before InitDishTable, which casts dishTypeList.SelectedItem and reads its
            // Value; with no item selected that read would throw.
            this.LoadDishType();//初始化菜品搜索区域的分类
            this.InitDishTable("");
        }
        /// <summary>
        /// 初始化搜索区域的类别信息
        /// </summary>
        private void LoadDishType()//初始化菜品搜索区域的分类
        {
            // The first entry has an empty Value, which InitDishTable treats as "no category
            // filter".
            ComboboxItem all = new ComboboxItem();
            all.Text = "全部";
            all.Value = "";
            dishTypeList.Items.Add(all);
            // Only enabled categories are listed, in PrintOrder.
            string sql = " select * from BaseDishType where IsEnable = 1 order by PrintOrder";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ComboboxItem oi = new ComboboxItem();
                    oi.Text = dt.Rows[i]["TypeName"].ToString();
                    oi.Value = dt.Rows[i]["UID"].ToString();
                    dishTypeList.Items.Add(oi);
                }
            }
            // Setting the index raises SelectedIndexChanged, which already runs InitDishTable
            // once, so Load queries the dish table twice.
            dishTypeList.SelectedIndex = 0;
        }
        /// <summary>
        /// A display/value pair for the category combo box; ToString returns Text, so the combo
        /// shows the category name while Value holds its UID.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public string Value { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }
        private void FormAICapture_FormClosing(object sender, FormClosingEventArgs e)
        {
            Camera.Instance.DisconnectDevice(vispShoot);
        }
        /// <summary>
        /// 图片保存在本地
        /// </summary>
        /// <param name="image"></param>
        private void SavePhoto(Bitmap image)
        {
            // A null image writes nothing, and the callers still go on to use whatever
            // predictTemp.jpg already holds.
            if (!object.Equals(null, image))
            {
                // Built from the current working directory, not the executable's folder.
                string dir = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string fileName = dir + "\\" + "predictTemp.jpg";
                // FileMode.Create overwrites the previous capture, so only one temp photo exists
                // at a time.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    // Takes the text after the last dot, lowercased; here it is always "jpg", so
                    // Jpeg is chosen, and any unknown extension also falls back to Jpeg.
                    string filetype = fileName.Substring(fileName.LastIndexOf('.') + 1,
                        fileName.Length - fileName.LastIndexOf('.') - 1).ToLower();
                    System.Drawing.Imaging.ImageFormat imagetype = filetype == "png" ?
                        System.Drawing.Imaging.ImageFormat.Png
                        : (filetype == "jpg" || filetype == "jpeg") ?
                            System.Drawing.Imaging.ImageFormat.Jpeg
                            : filetype == "bmp" ?
                                System.Drawing.Imaging.ImageFormat.Bmp : filetype == "gif" ?
                                    System.Drawing.Imaging.ImageFormat.Gif : System.Drawing.Imaging.ImageFormat.Jpeg;
                    image.Save(fs, imagetype);
                }
            }
        }
        private void InitDishTable(string keyword)
        {
            #region sql

            // Lists enabled dishes in enabled categories, treating a null IsSelfHelp as 0, and
            // leaves out self-help and temporary dishes.
            string sql = "SELECT BaseDish.UID,BaseDish.DishCode,BaseDish.DishName,BaseDishType.TypeName FROM BaseDish with(nolock) INNER JOIN BaseDishType with(nolock) ON BaseDish.TypeID = BaseDishType.UID " +
                "  WHERE BaseDish.IsEnable=1 AND BaseDishType.IsEnable=1 AND IFNULL(BaseDish.IsSelfHelp,0) <> 1 and IsTemp=0";
            // Six fixed fee and temporary-item names are excluded by exact name.
            sql += " and BaseDish.DishName<>'饿了么外卖打包费' and BaseDish.DishName<>'饿了么外卖配送费' and BaseDish.DishName<>'饿了么外卖临时菜' and BaseDish.DishName<>'美团外卖打包费' and BaseDish.DishName<>'美团外卖配送费' and BaseDish.DishName<>'美团外卖临时菜' ";
            // A null or empty keyword adds no text filter.
            if (!object.Equals(null, keyword) && !keyword.Equals(""))
            {
                // Doubling quotes keeps the keyword inside the SQL literal; for example, a'b
                // becomes 'a''b'.
                keyword = keyword.Replace("'", "''");
                // Substring match on code, name and QuickCode1, but an exact match on BarCode; for
                // example, "12" matches code "0123" but only a barcode that is exactly "12".
                sql += " AND (BaseDish.DishCode LIKE '%" + keyword + "%' OR BaseDish.DishName LIKE '%" + keyword + "%' OR BaseDish.BarCode = '" + keyword + "' OR BaseDish.QuickCode1 LIKE '%"
                    + keyword + "%')";
            }

            // The empty Value of the first item means all categories.
            string dishTypeId = (dishTypeList.SelectedItem as ComboboxItem).Value;
            if (!"".Equals(dishTypeId))
            {
                sql += " AND BaseDishType.UID='" + dishTypeId + "'";
            }
            sql += " Order By BaseDish.DishCode";
            #endregion
            DataTable table;
            table = DataManager.Instance.executeQueryReturnTable(sql, null);
            // Marks every row unchanged before binding.
            table.AcceptChanges();
            // The grid columns bind through their DataPropertyName to UID, DishCode, DishName and
            // TypeName from this query.
            dataGridView1.DataSource = table;
        }

        /// <summary>
        /// Dispatches on the clicked column's Name; RowIndex &gt;= 0 skips header clicks, whose
        /// index is -1.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            /*判断点击的时候不为空*/
            if (dataGridView1.Columns[e.ColumnIndex].Name == "btnLearn" && e.RowIndex >= 0)
            {
                Bitmap image = Camera.Instance.TakePhoto(vispShoot);
                if (!object.Equals(null, image))
                {
                    SavePhoto(image);
                }
                else
                {
                    MessageBox.Show("拍照失败！");
                }
                // Read from the hidden UID column.
                string dishID = dataGridView1.Rows[e.RowIndex].Cells["UID"].Value.ToString();
                // The same path SavePhoto writes; the dialog is opened even when the capture
                // failed.
                string imgPath = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTemp.jpg";
                FormAICaptureDialog dialog = new FormAICaptureDialog(dishID, imgPath);
                // The dialog runs detection in its constructor, so the detect call happens before
                // it appears.
                dialog.ShowDialog();
            }
            if (dataGridView1.Columns[e.ColumnIndex].Name == "btnLocalImg" && e.RowIndex >= 0)
            {
                // Kept in a field because the thread start passes only the file dialog.
                ChooseDishId = dataGridView1.Rows[e.RowIndex].Cells["UID"].Value.ToString();
                OpenFileDialog myFileDialog = new OpenFileDialog();
                myFileDialog.Multiselect = false;
                myFileDialog.Title = "请选择文件";
                myFileDialog.Filter = "(*.jpg,*.png,*.jpeg,*.bmp)|*.jgp;*.png;*.jpeg;*.bmp;*.JPG;*.PNG;*.JPEG;*.BMP";
                // OpenFileDialog needs an STA thread, so the apartment is set before Start; this
                // handler returns at once.
                Thread t = new Thread(new ParameterizedThreadStart(ChooseFile));
                t.SetApartmentState(ApartmentState.STA);
                t.Start(myFileDialog);
            }
            if (dataGridView1.Columns[e.ColumnIndex].Name == "btnCancelLearn" && e.RowIndex >= 0)
            {
                var dishId = dataGridView1.Rows[e.RowIndex].Cells["UID"].Value.ToString();
                string sql = "select * from DishPredictFeature where DishID='" + dishId + "'";
                DataTable table;
                table = DataManager.Instance.executeQueryReturnTable(sql, null);
                // With no local feature rows, the remote service is not called.
                if (table.Rows.Count == 0)
                {
                    MessageBox.Show("当前菜品没有学习记录");
                }
                else
                {
                    // The remote delete runs first, and local rows are removed only when it
                    // reports success.
                    ResponsedResult res = AICapturePS.DelSingle(dishId);
                    if (res.result)
                    {
                        DataManager.Instance.delete("DishPredictFeature", "DishID='" + dishId + "'");
                        MessageBox.Show("成功");
                    }
                    else
                    {
                        MessageBox.Show(res.errorInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Re-queries the database on every keystroke, keeping the current category.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {

            var keyword = this.keyword.Text;
            this.InitDishTable(keyword);
        }

        /// <summary>
        /// Captures a frame, saves it to the temp file, and sends that file to prediction.
        /// </summary>
        private void testLearn_Click(object sender, EventArgs e)
        {
            //获取图片
            Bitmap image = Camera.Instance.TakePhoto(vispShoot);
            if (!object.Equals(null, image))
            {
                SavePhoto(image);
            }
            else
            {
                MessageBox.Show("拍照失败！");
            }
            string imgPath = Directory.GetCurrentDirectory() + @"\" + "image" + @"\" + "PredictTemp" + "\\" + "predictTemp.jpg";
            ResponsedResult res = AICapturePS.Predict(imgPath);
            if (res.result)
            {
                string str = "";
                // The value is parsed as a JSON array of objects before being converted to dish
                // and score pairs.
                List<Dictionary<string, object>> dic = Common.ToDictionaryList(res.value.ToString());
                List<PreDictedDish> preDictedResults = AICapturePS.HandlePredictResult(dic);
                if (preDictedResults.Count > 0)
                {
                    for (int i = 0; i < preDictedResults.Count; i++)
                    {
                        // One line per candidate, in the order HandlePredictResult returns them.
                        str = str + "菜品名称：" + preDictedResults[i].DishName + "；得分：" + preDictedResults[i].Score.ToString() + "\r\n";
                    }
                    MessageBox.Show(str);
                }
                else
                {
                    MessageBox.Show("未找到对应菜品");
                }
            }
            else
            {
                MessageBox.Show(res.errorInfo);
            }
        }
        /// <summary>
        /// Gives ChooseFile's modal dialog this form as its owner.
        /// </summary>
        public IWin32Window getWindow()
        {
            return this;
        }
        private void dishTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            var keyword = this.keyword.Text;
            this.InitDishTable(keyword);
        }
        /// <summary>
        /// Runs on the STA worker thread; a cancelled picker ends it without opening the learning
        /// dialog.
        /// </summary>
        private void ChooseFile(Object obj)
        {
            OpenFileDialog myFileDialog = (OpenFileDialog)obj;
            if (myFileDialog.ShowDialog() != DialogResult.OK)
                return;
            FormAICaptureDialog dialog = new FormAICaptureDialog(ChooseDishId, myFileDialog.FileName);
            dialog.ShowDialog(getWindow());
        }
    }
}
