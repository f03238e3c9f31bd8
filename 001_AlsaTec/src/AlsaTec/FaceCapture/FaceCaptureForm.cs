/*
 * Shows a live camera preview from a face-capture SDK and keeps the latest frame that has exactly
 * one face. It then either sends that frame to MemberCloud or saves it to disk, reports the
 * outcome through CaptureSuccessEvent and closes. On Load a thread-pool worker starts the SDK,
 * which calls LocalCallBackFun for each frame; the callback decodes JPEG frames, enables or
 * disables buttons, scales the frame into picHeadImg and, when a capture is requested, stores it
 * in curShowImage, curImageData and curResult. Buttons, the timer and the callback communicate
 * only through these fields and the isClose, isCaptured and isAutoCapture flags. In
 * member-registration mode capture is manual; in every other mode a 2-second timer arms up to
 * three automatic attempts before the manual button row appears.
 */
using System;
using Emgu.CV;
using Emgu.CV.CvEnum;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Timers;

namespace AlsaTec.FaceCapture
{
    public partial class FaceCaptureForm : Form
    {
        /// <summary>
        /// Callers below fill only some of the three strings and pass empty strings for the others.
        /// </summary>
        public delegate void CaptureSuccessDelegate(string memberID, string personUUID, string url, E_FACE_FUNCTION function);

        /// <summary>
        /// Guards only the test-and-set of isHandling, so two overlapping SDK callbacks cannot both
        /// process a frame; it is static and so shared by every instance of the form.
        /// </summary>
        private static readonly object lockDataObj = new object();

        /// <summary>
        /// Held in a field so the delegate handed to native code stays reachable for as long as the
        /// SDK may call it.
        /// </summary>
        private CapFrameCallBackFun CapFrameCall = null;
        /// <summary>
        /// Wraps this form; its IntPtr goes to StartFaceCapture and returns to the callback as its
        /// obj argument.
        /// </summary>
        private GCHandle handle;
        private FaceCaptureSDK faceCapture = null;
        /// <summary>
        /// Last stored frame; curImageData holds the same frame as bytes, and a null curImageData
        /// means no frame has been stored since CaptureImage last cleared it.
        /// </summary>
        private Bitmap curShowImage = null;
        private byte[] curImageData = null;

        /// <summary>
        /// Detection result that belongs to the frame in curImageData.
        /// </summary>
        private static RSCapResult curResult;

        /// <summary>
        /// While true the preview stops updating and the callback stores the next single-face frame
        /// for CaptureImage.
        /// </summary>
        private bool isCaptured = false;
        /// <summary>
        /// True whenever the camera is not running; its becoming true ends the polling loop in
        /// FaceUsbDataProcess.
        /// </summary>
        private bool isClose = true;
        /// <summary>
        /// Set once a capture is reported, so FormClosing skips writing the CameraState setting.
        /// </summary>
        private bool isSuccess = false;
        private bool isHandling = false;

        /// <summary>
        /// Chooses manual or automatic mode in the constructor and is passed back with every
        /// success report.
        /// </summary>
        private E_FACE_FUNCTION curFunction;

        /// <summary>
        /// Created only in non-registration modes; it stays null in registration mode.
        /// </summary>
        private System.Timers.Timer autoCaptureDelaytimer = null;  //用于延迟
        private bool isAutoCapture = false;
        /// <summary>
        /// Counts automatic attempts; AutoCapture gives up after the third.
        /// </summary>
        private int autoCaptureIndex = 0;

        public event CaptureSuccessDelegate CaptureSuccessEvent;

        /// <summary>
        /// 需要传递面部识别功能类型
        /// </summary>
        /// <param name="function"></param>
        public FaceCaptureForm(E_FACE_FUNCTION function, CaptureSuccessDelegate handler)
        {
            InitializeComponent();
            curFunction = function;

            // Registration mode keeps the manual capture button. Other modes hide the whole button
            // row in groupBox2, which uncovers the auto-capture label in groupBox3 at nearly the
            // same position.
            if (function == E_FACE_FUNCTION.会员登记)
                btnConfirmPic.Visible = false;
            else
            {
                btnCapture.Visible = false;
                autoCaptureDelaytimer = new System.Timers.Timer();
                autoCaptureDelaytimer.Elapsed += autoCaptureDelaytimer_Elapsed;
                autoCaptureDelaytimer.Interval = 2000;//毫秒，1000毫秒=1秒
                autoCaptureDelaytimer.Start(); //启动计时器

                groupBox2.Visible = false;
            }
            this.Text = curFunction.ToString();
            CaptureSuccessEvent += handler;
        }

        #region  定时器

        /// <summary>
        /// Runs on a thread-pool thread because no SynchronizingObject is set. Stopping the timer
        /// makes it one-shot, so each tick arms exactly one attempt on the next single-face frame;
        /// AutoCapture restarts it only to retry.
        /// </summary>
        private void autoCaptureDelaytimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            isAutoCapture = true;
            autoCaptureDelaytimer.Stop();
        }
        #endregion

        private void FaceCaptureForm_Load(object sender, EventArgs e)
        {
            // StartCamera blocks in FaceUsbDataProcess for as long as the camera runs, so it has
            // to run off the UI thread.
            ThreadPool.QueueUserWorkItem(o => StartCamera());
        }
        /// <summary>
        /// 开启摄像头，按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartCamera_Click(object sender, EventArgs e)
        {
            // Disabled so the button can't start a second worker; the capture handlers enable it
            // again.
            btnStartCamera.Enabled = false;
            RestartCamera();
        }

        /// <summary>
        /// Loads a fixed image file from the working directory, scales it to the picture box and
        /// shows it on the UI thread; any exception is swallowed, so closing the camera continues
        /// regardless.
        /// </summary>
        private void ShowDefaultImage()
        {
            try
            {
                Mat src = CvInvoke.Imread(".imge.rs", ImreadModes.Color);
                Mat fram_resize = new Mat();
                CvInvoke.Resize(src, fram_resize, new Size(picHeadImg.Width, picHeadImg.Height), 0, 0, Emgu.CV.CvEnum.Inter.Linear);

                this.Invoke(new MethodInvoker(() =>
                {
                    picHeadImg.Image = fram_resize.Bitmap;
                }));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Receives the form handle pointer, the frame and the detection result from the SDK, and
        /// always returns 0.
        /// </summary>
        private int LocalCallBackFun(IntPtr obj, IntPtr imgArr, IntPtr capResult)
        {
            // After a capture is requested and its frame stored, later frames are dropped so
            // curImageData stays fixed until CaptureImage clears it again.
            if (isCaptured && !object.Equals(curImageData, null))
                return 0;

            // A frame that arrives while another is still being handled is dropped, not queued.
            lock (lockDataObj)
            {
                if (isHandling)
                    return 0;

                isHandling = true;
            }

            try
            {
                handle = GCHandle.FromIntPtr(obj);


                LPXImage lpximage = TypeConver.ToLPXImage(imgArr);
                RSCapResult CapResult = TypeConver.ToRSCapResult(capResult);
                Mat src = new Mat();

                // Only JPEG frames are decoded; any other format leaves src empty, and the width
                // check below then returns early.
                if (lpximage.nFormat == ImageFormat.XPF_PIX_FORMAT_BIN_JPEG)
                {
                    byte[] jpgImageData = TypeConver.ToByteArray(lpximage.pData, lpximage.nBufLength);
                    CvInvoke.Imdecode(jpgImageData, ImreadModes.AnyColor, src);
                }

                // The capture buttons are enabled only while the preview is live, the camera is
                // open and exactly one face is found; two faces or none disable them.
                if (!isCaptured)
                {
                    if (!this.IsDisposed)//解决本地预览时快速关闭窗口报错，主要是this未初始化
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if ((CapResult.face_count == 1) && !isClose)
                            {
                                btnConfirmPic.Enabled = true;
                                btnCapture.Enabled = true;
                            }
                            else
                            {
                                btnConfirmPic.Enabled = false;
                                btnCapture.Enabled = false;
                            }

                        }));
                    }
                }

                Mat fram_resize = new Mat();

                if (src.Size.Width <= 0)
                    return 0;

                // isAutoCapture is cleared before AutoCapture runs, so one timer tick yields
                // exactly one attempt. AutoCapture runs inside this callback, and isHandling stays
                // true meanwhile, so frames are dropped during the upload.
                if (CapResult.face_count == 1 && (isAutoCapture || isCaptured))
                {
                    bool isTimer = isAutoCapture ;
                    isAutoCapture = false;
                    curShowImage = src.Bitmap;
                    curImageData = FaceCapture.GetBytes(curShowImage);
                    curResult = CapResult;

                    if (isTimer)
                        AutoCapture();
                }

                CvInvoke.Resize(src, fram_resize, new Size(picHeadImg.Width, picHeadImg.Height), 0, 0, Emgu.CV.CvEnum.Inter.Linear);

                // The scaled frame is re-encoded to bytes on a pool thread, and setPicImage
                // decodes them into a new Bitmap on the UI thread.
                if (!isClose && !isCaptured && fram_resize.Size.Width > 0)
                {
                    ThreadPool.QueueUserWorkItem(o => {
                        setPicImage(FaceCapture.GetBytes(fram_resize.Bitmap));
                    });
                }
            }
            catch (Exception)
            { }
            finally
            {
                // Resetting in finally means an early return or an exception never leaves later
                // frames blocked.
                isHandling = false;
            }

            return 0;
        }

        /// <summary>
        /// Exceptions while decoding the bytes are swallowed; a failing Invoke, such as when the
        /// form closes between the check and the call, is logged.
        /// </summary>
        private void setPicImage(byte[] imageData)
        {
            try
            {
                if (!this.IsDisposed)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            using (var ms = new MemoryStream(imageData))
                            {
                                picHeadImg.Image =new Bitmap(ms);
                            }
                        }
                        catch (Exception) { }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("FaceCaptureForm setPicImage():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// 启动摄像头
        /// </summary>
        /// <returns></returns>
        private void StartCamera()
        {
            // Builds a new SDK wrapper at 640x480 on each call. Capturing starts only when the
            // camera is closed, and isCaptured is reset so the preview resumes.
            CapFrameCall = new CapFrameCallBackFun(LocalCallBackFun);

            faceCapture = new FaceCaptureSDK(CapFrameCall, 640, 480);
            if (isClose)
            {
                isClose = false;
                isCaptured = false;
                FaceUsbDataProcess();
            }
        }

        private void FaceUsbDataProcess()
        {
            // The handle's pointer is what the SDK later passes to LocalCallBackFun.
            handle = GCHandle.Alloc(this);
            IntPtr objPtr = GCHandle.ToIntPtr(handle);
            int nIndex = faceCapture.StartFaceCapture(objPtr);

            // A nonzero result counts as a failure and leads to the retry prompt. On success this
            // worker polls every 500 ms until isClose turns true, so it stays busy for the
            // camera's whole lifetime.
            if (nIndex != 0)
            {
                SetCameraState(false);
                QueryRestart();
                return;
            }
            else
            {
                SetCameraState(true);
                while (true)
                {
                    if (isClose)
                        break;
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// The default image replaces the preview unless a captured frame is shown. isClose takes
        /// the value returned by Unit, and the button text resets even if Unit throws.
        /// </summary>
        protected void CloseCamera()
        {
            try
            {
                if(!isCaptured)
                    ShowDefaultImage();
                isClose = faceCapture.Unit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            SetCameraState(false);
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="state"></param>
        private void SetCameraState(bool state)
        {
            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Shows the restart wording while the camera runs and the open wording
                    // otherwise.
                    btnStartCamera.Text = state ? "重启摄像头" : "打开摄像头";
                }));
            }
            catch (Exception ex)
            {
                Log.WriteLog("FaceCaptureForm SetCameraState():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Retry sets isClose so RestartCamera's worker goes through StartCamera again; Cancel
        /// leaves the camera closed.
        /// </summary>
        private void QueryRestart()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                if (MessageBox.Show("未找到指定摄像头。", string.Empty, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                {
                    isClose = true;
                    RestartCamera();
                }
            }));
           
        }

        /// <summary>
        /// 重启摄像头
        /// </summary>
        private void RestartCamera()
        {
            // If the camera is closed, it is started again; if it is running, clearing isCaptured
            // only resumes the preview and frame handling.
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (isClose)
                    StartCamera();
                else
                    isCaptured = false;
            });
        }

        /// <summary>
        /// 会员登记
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRegisterMember_Click(object sender, EventArgs e)
        {
            // Does nothing until some frame has been stored in curShowImage. If no capture is
            // pending, CaptureImage(true) first waits for a frame and saves it to disk.
            if (!object.Equals(curShowImage, null))
            {
                string errorMsg;
                if (!isCaptured && !CaptureImage(true,out errorMsg))
                {
                    MessageBox.Show("捕获失败," + errorMsg);
                    this.isCaptured = false;
                    return;
                }

                string errMsg, ret, faceImageUrl;
                Person member = new Person("TestMember", "13000000000",0);
                if (!MemberCloud.Register(member, curImageData, out errMsg, out ret, out faceImageUrl,out string memberIdentityName))
                    MessageBox.Show("注册失败！\r\n原因:" + errMsg);
                else
                {
                    isSuccess = true;
                    if (CaptureSuccessEvent != null)
                        CaptureSuccessEvent(faceImageUrl, ret, memberIdentityName, this.curFunction);
                    this.Close();
                }
                // Buttons are reset after the call whatever it returned; Close only requests
                // closing, so these lines still run after a success.
                btnConfirmPic.Enabled = false;
                btnCapture.Enabled = false;
                btnStartCamera.Enabled = true;

            }
        }

        /// <summary>
        /// Runs on the SDK callback thread. Example: the first failure sets autoCaptureIndex to 1,
        /// restarts the timer and shows the attempt number; the third failure shows the button row
        /// and the error instead, with no further retry. A success reports the id and closes the
        /// form.
        /// </summary>
        private void AutoCapture()
        {
            if (!object.Equals(curShowImage, null) && !object.Equals(curResult, null))
            {
                autoCaptureIndex++;
                string id, errMsg;
                if (!MemberCloud.CaptureMember(curImageData, curResult,out id,out errMsg))
                {
                    Log.WriteLog("FaceCaptureForm AutoCapture():\r\n" + errMsg + autoCaptureIndex.ToString());
                    if (autoCaptureIndex >= 3)
                    {
                        this.Invoke(new MethodInvoker(() => {
                            groupBox2.Visible = true;
                        }));
                        
                        MessageBox.Show(errMsg);
                    }
                    else
                    {
                        autoCaptureDelaytimer.Start();  //重启定时器
                        this.Invoke(new MethodInvoker(() =>
                        {
                            lblAutoCaptureInfo.Text = "正在自动抓拍，请对准摄像头(第" + autoCaptureIndex.ToString() + "次)";
                        }));
                        return;
                    }
                }
                else
                {
                    isSuccess = true;
           
                    if (CaptureSuccessEvent != null)
                        CaptureSuccessEvent("", id, "", this.curFunction);
                    this.Close();
                }
            }
        }

        /// <summary>
        /// CaptureImage(false) only waits for a frame and writes nothing to disk.
        /// </summary>
        private void btnConfirmPic_Click(object sender, EventArgs e)
        {
            if (!object.Equals(curShowImage, null) && !object.Equals(curResult, null))
            {
                string errorMsg;
                if (!isCaptured && !CaptureImage(false, out errorMsg))
                {
                    MessageBox.Show("捕获失败," + errorMsg);
                    this.isCaptured = false;
                    return;
                }

                // Stores the detection result as Base64-encoded JSON before the lookup, so it is
                // saved even when the lookup fails.
                Settings.SetLocalSettings<string>("CameraResult", Common.encodeBase64(Common.ToJsonString(FaceInfo.ChangeToFace(curResult))));

                string id, errMsg;
                if (!MemberCloud.CaptureMember(curImageData, curResult, out id, out errMsg))
                {
                    MessageBox.Show(errMsg);
                }
                else
                {
                    isSuccess = true;
                    if (CaptureSuccessEvent != null)
                        CaptureSuccessEvent("", id, "", this.curFunction);
                    this.Close();
                }

                btnConfirmPic.Enabled = false;
                btnCapture.Enabled = false;
                btnStartCamera.Enabled = true;

            }
            else
            {
                MessageBox.Show("捕获失败");
                this.isCaptured = false;
            }
        }

        private void FaceCaptureForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Closing without a reported capture writes 2 to the CameraState setting.
        /// </summary>
        private void FaceCaptureForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isSuccess)
                Settings.SetLocalSettings<string>("CameraState", 2.ToString());

            if (!isClose)
            {
                // Setting isCaptured stops preview updates. Unit runs on a pool thread between two
                // 200 ms pauses, and its result in isClose ends the worker's polling loop.
                this.isCaptured = true;
                Thread.Sleep(200);
                ThreadPool.QueueUserWorkItem(o => {
                    isClose = faceCapture.Unit();
                });
                Thread.Sleep(200);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Saves the frame to image\member\Capture.jpg, stores the detection result, and reports a
        /// loopback URL built from the portnum setting (default 8090) instead of a member id.
        /// </summary>
        private void btnCapture_Click(object sender, EventArgs e)
        {
            string errorStr;
            if (!CaptureImage(true, out errorStr))
            {
                MessageBox.Show("拍照失败," + errorStr);
                this.isCaptured = false;
                return;
            }

            if (object.Equals(curResult, null))
            {
                MessageBox.Show("拍照失败");
                this.isCaptured = false;
                return;
            }


            Settings.SetLocalSettings<string>("CameraResult", Common.encodeBase64(Common.ToJsonString(FaceInfo.ChangeToFace(curResult))));
            isSuccess = true;
            Log.WriteLog("拍照成功");
            string localPort = Common.getLocalSettings("portnum", "8090");
            if (CaptureSuccessEvent != null)
                CaptureSuccessEvent("", "", "http://127.0.0.1:" + localPort + "/member/capture.jpg", this.curFunction);
            this.Close();

            btnStartCamera.Enabled = true;
            btnCapture.Enabled = false;
        }

        /// <summary>
        /// Clears curImageData and sets isCaptured so the callback stores the next single-face
        /// frame, then blocks the caller with 100 ms polls for about 2 seconds. Example: with no
        /// single-face frame within 2 s it returns false with the aim-at-camera message and leaves
        /// isCaptured true, so callers reset it.
        /// </summary>
        private bool CaptureImage(bool isSave, out string errorMsg)
        {
            bool result = false;
            errorMsg = "";
            curImageData = null;
            isCaptured =true;
            DateTime ss = DateTime.Now;

           
            while (object.Equals(curImageData, null) && DateTime.Now.CompareTo(ss.AddSeconds(2)) <= 0)
            {
                Thread.Sleep(100);
            }

            // With isSave false a stored frame returns true at once; with isSave true the result
            // is true only after the file is written and the picture box updated.
            if (!object.Equals(curImageData, null))
            {
                if (isSave)
                {
                    try
                    {
                        DirectoryInfo dicFacePath = new DirectoryInfo(Directory.GetCurrentDirectory() + "\\image\\member");
                        if (!dicFacePath.Exists) dicFacePath.Create();
                        string memberPath = Directory.GetCurrentDirectory() + "\\image\\member\\" + "Capture.jpg";
                        using (MemoryStream ms = new MemoryStream(curImageData))
                        {
                            Bitmap myBitmap = new Bitmap(ms);
                            myBitmap.Save(memberPath);
                            picHeadImg.Image = myBitmap;
                        }
             
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        errorMsg = ex.ToString();
                        Log.WriteLog("FaceCaptureForm CaptureImage():\r\n" + ex.ToString());
                    }
                }
                else
                    return true;
            }
            else
                errorMsg = "请对准摄像头后重新抓取照片";

            return result;
        }
    }
}
