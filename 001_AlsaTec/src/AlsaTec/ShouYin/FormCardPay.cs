/*
 * Takes a member-card payment against an order (mode 2) or returns an earlier card payment (mode
 * 3) in a modal form. The constructor stores the order, the amount and the payment-method record.
 * Load then reads settings, shows any ZheKou already on the order, and either wires the numeric
 * keypad (mode 2) or looks up the card stored in the payment record's Memo1 (mode 3). A card flows
 * from the reader or typed number through searchMember, the optional listCard choice and
 * foundMember, which fills currentReadCard, tags the local order and may apply the card type's
 * ZheKou, lowering curPayMoney. The confirm button then calls ConfirmXF or HuiYuanReturnMoney,
 * which call the member server, update the local settlement rows and print DanJuNum slips;
 * orderInfo is reloaded after each local change so later steps see current totals.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace AlsaTec.ShouYin
{
    public partial class FormCardPay : Form
    {
        /// <summary>
        ///  进来的模式 2：消费 3：返值
        /// </summary>
        int payMode = 0;
        /// <summary>
        /// 是否是第一次点击
        /// </summary>
        bool IsFirst = true;
        /// <summary>
        /// 当前编辑项
        /// 0：卡号 1：金额 3：密码
        /// </summary>
        int editType = 0;
        /// <summary>
        /// 支付的金额
        /// </summary>
        decimal oldPayMoney = 0;
        /// <summary>
        /// 当前支付金额
        /// </summary>
        decimal curPayMoney = 0;

        /// <summary>
        /// 当前用户
        /// </summary>
        Dictionary<string,object> currentUser = null;
        /// <summary>
        /// 查询到的会员卡列表
        /// </summary>
        List<Dictionary<string, object>> cardInfos = null; 
        /// <summary>
        /// 读取到的卡信息
        /// </summary>
        Dictionary<string, object> currentReadCard = null;
        /// <summary>
        /// 订单信息
        /// </summary>
        Dictionary<string, object> orderInfo = null;
        /// <summary>
        /// 支付方式
        /// </summary>
        Dictionary<string, object> cashManner = null;
        /// <summary>
        /// 是否为单据打印赠送金额
        /// </summary>
        bool isShowZengSong = false;
        /// <summary>
        /// 是否为爱宝打印机
        /// </summary>
        bool isAiBaoPrinter = false;
        /// <summary>
        /// 打印单据份数
        /// </summary>
        int DanJuNum = 0;

        public int taiKaHao {
            get;
            set;
        }

        /// <summary>
        /// Only modes 2 and 3 change the layout; any other mode keeps the default title with every
        /// input visible. Both oldPayMoney and curPayMoney start at payMoney: curPayMoney is the
        /// ceiling ConfirmXF enforces and may be lowered by a ZheKou, while oldPayMoney is what
        /// btnCancelZheKou_Click restores.
        /// </summary>
        public FormCardPay(Dictionary<string,object> order,decimal payMoney, Dictionary<string,object> cash, int mode = 2)
        {
            InitializeComponent();
            orderInfo = order;
            txtMoney.Text =payMoney.ToString();
            payMode = mode;
            if (payMode == 2)
                lableTitle.Text = "会员消费--待收金额" + payMoney.ToString() + "元";
            else if (payMode == 3)
            {
                lableTitle.Text = "会员返值";
                txtMoney.Enabled = false;
                // In mode 3 the card and password rows are hidden, so the money row moves down 40
                // pixels (from y 91 to 131 with the designer layout) and is disabled, which fixes
                // the returned amount to the payMoney passed in.
                lblMoney.Top = lblMoney.Top + 40;
                txtMoney.Top = txtMoney.Top + 40;
                lblCard.Visible = false;
                lblPW.Visible = false;
                txtPassWord.Visible = false;
                txtCardNo.Visible = false;
                btnReadCard.Visible = false;
                this.btnXF.KeyName = "返值";
            }
            oldPayMoney = payMoney;
            this.curPayMoney = payMoney;
            cashManner = cash;
        }

        #region 控件操作

        /// <summary>
        /// Sends a keypad key to the box chosen by editType: 0 is the card number, 1 the amount,
        /// and any other value (the password click handler sets 3) the password box. Mode 3 ignores
        /// keys because those boxes are hidden or disabled there.
        /// </summary>
        void SetText(string keyword)
        {
            if (payMode == 3)
                return;
            if (editType == 0)
                setTextKey(txtCardNo, keyword);
            else if (editType == 1)
                setTextKey(txtMoney, keyword);
            else
                setTextKey(txtPassWord, keyword);
        }

        /// <summary>
        /// The first key after Load replaces the whole text, and a first backspace "←" clears it,
        /// so a prefilled amount is overwritten rather than extended. Later keys edit at the caret:
        /// "123" with the caret at 2 and key "5" gives "1253" with the caret at 3; backspace there
        /// gives "13" with the caret at 1. IsFirst is shared by all three boxes, so only the very
        /// first key replaces, whichever box it goes to.
        /// </summary>
        void setTextKey(TextBox text,string keyword)
        {
            if (IsFirst)
            {
                text.Text = keyword == "←" ? "" : keyword;
                text.SelectionStart = text.Text.Length;
                IsFirst = false;
            }
            else
            {
                int selectionIndex = text.SelectionStart;
                if (keyword == "←")
                {
                    // When the whole text is selected the key replaces or clears all of it; on an
                    // empty box this branch is also taken, since SelectionLength 0 equals Length
                    // 0.
                    if (text.SelectionLength == text.Text.Length)
                    {
                        text.Text = "";
                        text.SelectionStart = 0;
                    }
                    else if (selectionIndex > 0)
                    {
                        text.Text = text.Text.Remove(selectionIndex - 1, 1);
                        text.SelectionStart = selectionIndex - 1;
                    }
                }
                else
                {
                    if (text.SelectionLength == text.Text.Length)
                    {
                        text.Text = keyword;
                        text.SelectionStart = text.Text.Length;
                    }
                    else
                    {
                        text.Text = text.Text.Insert(selectionIndex, keyword);
                        text.SelectionStart = selectionIndex + 1;
                    }
                }
            }
            // The keypad button took focus on click, so focus is returned to the box here;
            // otherwise SelectionStart of the next key would not follow the visible caret.
            text.Select();
            text.Focus();//获取文本框的焦点
        }
        #endregion

        #region 点击事件
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing with Cancel tells the caller that no payment was recorded.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // With an empty card number the physical reader is queried; a typed or listed number
            // skips the reader and is searched as is. Results "1" to "5" are reader error codes
            // with a message each; any other result is treated as card data.
            if (string.IsNullOrWhiteSpace(this.txtCardNo.Text))
            {
                string readCard = JavaScriptInterop.Instance.readM1Card("9600");
                string str = "";
                switch (readCard)
                {
                    case "1":
                        str = "设备连接错误";
                        break;
                    case "2":
                        str = "当前状态错误";
                        break;
                    case "3":
                        str = "没有卡";
                        break;
                    case "4":
                        str = "读取失败";
                        break;
                    case "5":
                        str = "缺少dll";
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrWhiteSpace(str))
                {
                    MessageBox.Show(str, "提示", MessageBoxButtons.OK);
                    return;
                }

                // Card data is comma-separated with at least three fields: field 0 must equal the
                // logged-in user's GroupID after trimming, and field 2 is the card number. For
                // example "G1,x,8800123" is accepted for GroupID "G1" and searches "8800123".
                // currentUser is set in Load, so this needs Load to have run.
                string[] cards = readCard.Split(',');
                if (cards.Length < 3)
                {
                    JavaScriptInterop.Instance.showMsg("该卡格式不正确");
                    return;
                }

                if (currentUser["GroupID"].ToString().Trim() != cards[0].Trim())
                {
                    JavaScriptInterop.Instance.showMsg("该卡不是本店的会员卡");
                    return;
                }

                this.txtCardNo.Text = cards[2];
            }
            searchMember(this.txtCardNo.Text);
        }

        /// <summary>
        /// Resets the member labels to "--" placeholders; it leaves spZheKou and imgMember
        /// untouched.
        /// </summary>
        void initMemberInfo()
        {
            spName.Text = "持卡人：--";
            spCard.Text = "卡号：--";
            spCardType.Text = "卡类型：--";
            spMoney.Text = "余额：--";
            spJiFen.Text = "积分：--";
            spStoreName.Text = "门店：--";
            spLevel.Text = "卡等级：--";
            spFPLimit.Text = "发票额度：--";
            spYouHuiQuan.Text ="优惠券：--";
        }

        /// <summary>
        /// Queries the member server for cards matching cardNo, with the JSON parameters passed
        /// through RSAEncrypt.EncryptString, the session cookie attached and a 10 second timeout.
        /// ResultCode 0 means Data holds a JSON array of cards: one card goes straight to
        /// foundMember, several fill listCard for the user to choose, none shows a message and
        /// refocuses the amount. A non-zero ResultCode shows the server's Message, and any
        /// exception (network, timeout, bad JSON, missing key) ends in the generic network-error
        /// message. An empty response leaves only the reset labels.
        /// </summary>
        void searchMember(string cardNo)
        {
            initMemberInfo();
            try
            {
                string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=GetMemberCardInterface" +
                    "&params=" + RSAEncrypt.EncryptString(Common.ToJsonString(new
                    {
                        mcardno = cardNo,
                        mcardmemtruename = "",

                    }));

                WebRequest request = WebRequest.Create(url);
                request.Method = "GET";

                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;
                string result = null;
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        result = sr.ReadToEnd().ToString();
                    }
                }

                if (!string.IsNullOrWhiteSpace(result))
                {
                    Dictionary<string, object> ret = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(result); ;
                    if (Convert.ToInt32(ret["ResultCode"]) == 0)
                    {
                        // cardInfos is replaced on every successful search; foundMember looks
                        // cards up by number in this list, so a listCard choice must come from the
                        // same search that filled it.
                        this.cardInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(ret["Data"].ToString());
                        if (cardInfos.Count > 0)
                        {
                            if (cardInfos.Count == 1)
                            {
                                listCard.Visible = false;
                                foundMember(cardInfos[0]["mcardno"].ToString());
                            }
                            else
                            {
                                listCard.Visible = true;
                                // listCard holds only card numbers, in server order; the selection
                                // handler looks the card up by number, not by index.
                                listCard.Items.Clear();
                                for (int i = 0; i < cardInfos.Count; i++)
                                    listCard.Items.Add(cardInfos[i]["mcardno"].ToString());
                            }
                        }
                        else
                        {
                            MessageBox.Show("未找到匹配的会员或未开通会员卡");
                            txtMoney.Select();
                            txtMoney.Focus();
                        }
                    }
                    else
                        MessageBox.Show(ret["Message"].ToString());
                }
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showMsg("数据访问错误，请检查网络！");
            }

        }

        /// <summary>
        /// Fills the labels from currentReadCard, or resets them when no card is selected. For a
        /// stored-value card (mcardifchongzhi true) in mode 2 the amount box is capped at the card
        /// balance: amount 120 with balance 80.5 becomes 80.5. curPayMoney is not changed by this
        /// cap, so ConfirmXF still allows up to the order amount.
        /// </summary>
        void setMemberInterface()
        {
            if (!object.Equals(null, currentReadCard))
            {
                spName.Text = "持卡人：" + currentReadCard["mcardmemtruename"].ToString();
                spCard.Text = "卡号：" + currentReadCard["mcardno"].ToString();
                spCardType.Text = "卡类型：" + currentReadCard["cardShowName"].ToString();                
                if (Convert.ToBoolean(currentReadCard["mcardifchongzhi"]))
                {                    
                    spMoney.Text = "金额：" + Common.parseFormattedFloatNum(Convert.ToDecimal(currentReadCard["mcardmoney"])).ToString();
                    // Convert.ToDecimal needs txtMoney to hold a number here; otherwise it throws
                    // to the caller.
                    if (payMode == 2 && Convert.ToDecimal(txtMoney.Text) > Convert.ToDecimal(currentReadCard["mcardmoney"]))
                    {
                        txtMoney.Text = currentReadCard["mcardmoney"].ToString();
                    }
                }
                else
                    spMoney.Text = "金额：非储值卡";
                if (Convert.ToBoolean(currentReadCard["mcardifjifen"]))
                    spJiFen.Text = "积分：" + currentReadCard["mcardjifen"].ToString();
                else
                    spJiFen.Text = "积分：不支持积分";
                // The ?. lets a null level print as empty text.
                spLevel.Text = "卡等级：" + currentReadCard["mcardlevel"]?.ToString();
                spFPLimit.Text = "发票额度：" + currentReadCard["mcardfpmoney"].ToString();
                spStoreName.Text = "门店：" + currentReadCard["mcardstorename"].ToString();
                spYouHuiQuan.Text ="优惠券：" + currentReadCard["couponcount"].ToString() + "张";
                // A non-blank mcardmemheadimg is Base64-decoded by Common.decodeBase64 and used as
                // the picture box's image location; a blank value hides the picture.
                if (string.IsNullOrWhiteSpace(currentReadCard["mcardmemheadimg"].ToString()))
                    imgMember.Visible = false;
                else
                {
                    imgMember.Visible = true;
                    imgMember.ImageLocation = Common.decodeBase64(currentReadCard["mcardmemheadimg"].ToString());
                }
            }
            else
                initMemberInfo();
        }

        /// <summary>
        /// Selects the first card in cardInfos with the given number; if none matches,
        /// currentReadCard stays null and ConfirmXF refuses to pay. In mode 2 the member's number,
        /// name, level and member ID are then written into the local OrderInfo row and orderInfo is
        /// reloaded. If the card type names a ZheKou template (mcardzhekoutemid other than "-1"),
        /// the template must be enabled, allowed for the current CanBie and pass checkJsfsForZheKou
        /// before it is applied, and each failed check shows a message and stops.
        /// </summary>
        void foundMember(string cardno)
        {
            currentReadCard = null;
            for (int i = 0; i < cardInfos.Count; i++) {
                if (cardInfos[i]["mcardno"].ToString() == cardno)
                {
                    currentReadCard = cardInfos[i];
                    break;
                }
            }

            if (object.Equals(null, currentReadCard))
            {
                MessageBox.Show("未找到匹配的会员或未开通会员卡");
            }
            else
            {
                setMemberInterface();
                if (payMode == 3)//返值 不应用折扣
                    return;
                //应用会员折扣
                string curTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                Dictionary<string, object> order = new Dictionary<string, object>();
                order["IsMember"] = 1;
                order["MemberID"] = currentReadCard["mcardno"];
                order["MemberName"] = currentReadCard["mcardmemtruename"];
                order["MemberLevel"] = currentReadCard["mcardlevel"];
                order["BAK2"] = currentReadCard["mcardmemberid"];
                order["UpdateUser"] = currentUser["UID"];
                order["UpdateTime"] = curTime;
                // The order UID is put inside a quoted SQL literal, so any single quote in it is
                // doubled.
                DataManager.Instance.update("OrderInfo", Newtonsoft.Json.JsonConvert.SerializeObject(order), "UID='" + orderInfo["UID"].ToString().Replace("'", "''") + "'");
                //更新最新订单信息
                orderInfo = QianTai.getOrderInfo(orderInfo["UID"].ToString());
                //如果该会员卡类型设置了折扣
                if (currentReadCard["mcardzhekoutemid"].ToString().Trim() != "-1") {
                    //可用折扣
                    Dictionary<string, object> curBiDic = QianTai.getCurrentCanBie();
                    Dictionary<string, object> zheKouItem = ShouYinManages.GetZheKou(currentReadCard["mcardzhekoutemid"].ToString().Trim());
                    if (!object.Equals(null, zheKouItem))
                    {
                        if (Convert.ToInt32(zheKouItem["IsEnable"]) == 0)
                        {
                            JavaScriptInterop.Instance.showMsg("【" + zheKouItem["TempName"].ToString() + "】没有启用");
                            return;
                        }
                        else if (!object.Equals(null, curBiDic) && !((string[])zheKouItem["CanBieID"].ToString().Split(','))
                            .Contains(curBiDic["UID"].ToString()))
                        {
                            JavaScriptInterop.Instance.showMsg("【" + zheKouItem["TempName"].ToString() + "】当前餐别不可用");
                            return;
                        }
                        //检查借还，二选一关系
                        string checkResult = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), zheKouItem["UID"].ToString());
                        if (!string.IsNullOrWhiteSpace(checkResult))
                        {
                            JavaScriptInterop.Instance.showMsg(checkResult + ",无法再关联折扣【" + zheKouItem["TempName"].ToString() + "】");
                            return;
                        }
                        // If the order already has a ZheKou with the same name nothing is done; a
                        // different name is replaced only after the user confirms; no ZheKou at
                        // all means the card's template is applied without asking.
                        Dictionary<string, object> zhekou = ShouYinManages.GetOrderZheKou(orderInfo["UID"].ToString());
                        if (!object.Equals(null, zhekou))
                        {
                            //当前已经关联折扣
                            if (zhekou["ZKName"].ToString().Trim() != zheKouItem["TempName"].ToString().Trim())
                            {
                                if (MessageBox.Show("需要关联折扣【" + zheKouItem["TempName"].ToString() + "】吗？", "提示", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    ShouYinManages.applyZheKouNow(zheKouItem, orderInfo, "", 2, currentReadCard["mcardno"].ToString());
                                    setZheKou(zheKouItem["TempName"].ToString(),true);
                                }
                            }
                        }
                        else
                        {
                            ShouYinManages.applyZheKouNow(zheKouItem, orderInfo, "", 2, currentReadCard["mcardno"].ToString());
                            setZheKou(zheKouItem["TempName"].ToString(), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the ZheKou name with the cancel icon 5 pixels right of the label. isZhekou is true
        /// only after a ZheKou was just applied: order totals are recomputed, orderInfo reloaded,
        /// and the remaining amount is OrderShiJiMoney minus what was already collected. The
        /// payable amount is only ever lowered: curPayMoney 100, OrderShiJiMoney 90 and 0 collected
        /// gives 90. Load passes false, so an existing ZheKou only updates the label.
        /// </summary>
        void setZheKou(string TempName,bool isZhekou = false)
        {
            spZheKou.Text = "折扣：" + TempName;
            btnCancelZheKou.Visible = true;
            btnCancelZheKou.Left = spZheKou.Right + 5;
            if (isZhekou)
            {
                //刷新订单金额
                ShouYinManages.UpdateOrderInfo(orderInfo["UID"].ToString());
                //更新最新订单信息
                orderInfo = QianTai.getOrderInfo(orderInfo["UID"].ToString());
                decimal curYiFu = Common.parseFormattedFloatNum(Convert.ToDecimal(orderInfo["OrderShiJiMoney"]) - ShouYinManages.GetOrderYiShouMoney(orderInfo["UID"].ToString()));
                if (curPayMoney > curYiFu)
                {
                    txtMoney.Text = curYiFu.ToString();
                    this.curPayMoney = curYiFu;
                    // Only reached from foundMember in mode 2, since mode 3 returns before any
                    // ZheKou is applied, so the mode-2 title wording always fits.
                    this.lableTitle.Text = "会员消费--待收金额" + this.curPayMoney.ToString() + "元";
                }
            }
        }

        /// <summary>
        /// Draws the rounded frame and the input boxes. The designer sets the form's BackColor
        /// equal to its TransparencyKey, so the corners outside the rounded outer rectangle show
        /// through and the borderless form looks rounded.
        /// </summary>
        private void FormEditNum_Paint(object sender, PaintEventArgs e)
        {
            int width = 5;

            Pen ControlButttonLine = new Pen(Color.FromArgb(136, 136, 136), 5);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);

            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), width, width, this.Width - 2 * width, this.Height - 2 * width, 8);

            ControlButttonLine = new Pen(Color.FromArgb(200, 201, 202), 1);

            // Each box wraps its label and text box with a 5 pixel margin and a divider after the
            // label; with the designer sizes the amount box spans x 36, y 86 (mode 2), width 42 +
            // 312 + 15 = 369, height 25 + 10 = 35.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), lblMoney.Left - width, txtMoney.Top - width, lblMoney.Width + txtMoney.Width + 3 * width, txtMoney.Height + 2 * width, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, ControlButttonLine, lblMoney.Left - width, txtMoney.Top - width, lblMoney.Width + txtMoney.Width + 3 * width, txtMoney.Height + 2 * width, 4);
            e.Graphics.DrawLine(ControlButttonLine, lblMoney.Left + lblMoney.Width + 1, txtMoney.Top - width, lblMoney.Left + lblMoney.Width + 1, txtMoney.Top + txtMoney.Height + width - 1);
            // The card and password boxes are drawn only in mode 2, where their rows are visible.
            if (payMode == 2)
            {
                DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), lblCard.Left - width, txtCardNo.Top - width, lblCard.Width + txtCardNo.Width + 3 * width, txtCardNo.Height + 2 * width, 4);
                DrawCommon.DrawRectangleLine(e.Graphics, ControlButttonLine, lblCard.Left - width, txtCardNo.Top - width, lblCard.Width + txtCardNo.Width + 3 * width, txtCardNo.Height + 2 * width, 4);
                e.Graphics.DrawLine(ControlButttonLine, lblCard.Left + lblCard.Width + 1, txtCardNo.Top - width, lblCard.Left + lblCard.Width + 1, txtCardNo.Top + txtCardNo.Height + width - 1);

                DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), lblPW.Left - width, txtPassWord.Top - width, lblPW.Width + txtPassWord.Width + 3 * width, txtPassWord.Height + 2 * width, 4);
                DrawCommon.DrawRectangleLine(e.Graphics, ControlButttonLine, lblPW.Left - width, txtPassWord.Top - width, lblCard.Width + txtPassWord.Width + 3 * width, txtPassWord.Height + 2 * width, 4);
                e.Graphics.DrawLine(ControlButttonLine, lblPW.Left + lblPW.Width + 1, txtPassWord.Top - width, lblPW.Left + lblCard.Width + 1, txtPassWord.Top + txtPassWord.Height + width - 1);
            }
            ControlButttonLine.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(ControlButttonLine, width + 1, 60, this.Width - width - 1, 60);
            e.Graphics.DrawLine(ControlButttonLine, editNumControl1.Left - 30, editNumControl1.Top + editNumControl1.Height / 5, editNumControl1.Left - 30, editNumControl1.Top + editNumControl1.Height * 4 / 5);
            ControlButttonLine.Dispose();
        }

        private void FormEditNum_Load(object sender, EventArgs e)
        {
            // currentUser must be loaded here before any card read, since btnOK_Click compares
            // against its GroupID.
            currentUser = Common.getCurrentUser();
            //判断是否能手动输入会员卡
            if (Common.getSystemConfig("memberConsumeCardMode", "0") == "0") {
                txtCardNo.Enabled = false;
            }
            else
            {
                txtCardNo.Enabled = true;
            }
            isShowZengSong = Common.getSystemConfig("IsShowHuiYuanZengSongForDanJu", "0") == "1";
            isAiBaoPrinter = Common.getLocalSettings("aiBaoPrinter", "0") == "1";
            // DanJuNum defaults to 2 copies and 0 turns slip printing off; a non-numeric setting
            // makes Convert.ToInt32 throw.
            DanJuNum = Convert.ToInt32(Common.getSystemConfig("MemberDanJuNum", "2"));
            //读取当前单据是否有折扣
            Dictionary<string, object> zhekou = ShouYinManages.GetOrderZheKou(orderInfo["UID"].ToString());
            if (!object.Equals(null, zhekou))
            {
                setZheKou(zhekou["ZKName"].ToString(),false);
            }
            if (payMode == 2)
            {
                // The keypad is wired only in mode 2, so keypad presses do nothing in mode 3.
                editNumControl1.onGetNumKeyBoardProgress += new ShouYin.userControl.EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress);
                this.txtCardNo.Select();
                this.txtCardNo.Focus();//获取文本框的焦点
                // Resetting IsFirst makes the first keypad key replace the box contents.
                IsFirst = true;
            }
            else if (payMode == 3)
            {
                // In mode 3 the card number comes from Memo1 of the payment being returned, so the
                // card is looked up without reading it.
                if (!string.IsNullOrWhiteSpace(cashManner["Memo1"].ToString()))
                    searchMember(cashManner["Memo1"].ToString());
            }
        }

        /// <summary>
        /// Runs the key on the UI thread when the keypad event arrives from another thread; blank
        /// keys are dropped.
        /// </summary>
        private void NumKeyBoardProgress(string keyword)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ShouYin.userControl.EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress), new object[] { keyword });
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(keyword))
                    SetText(keyword);
            }
        }

        /// <summary>
        /// Copies the chosen number into txtCardNo, hides the list and looks the card up in the
        /// cardInfos of the last search.
        /// </summary>
        private void listCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtCardNo.Text = listCard.Items[listCard.SelectedIndex].ToString();
            listCard.Visible = false;
            foundMember(this.txtCardNo.Text);
        }

        /// <summary>
        /// Only when delZheKou reports success are the amount box and curPayMoney restored to the
        /// constructor amount and the icon hidden; a failed removal leaves everything as it was.
        /// </summary>
        private void btnCancelZheKou_Click(object sender, EventArgs e)
        {
            if (ShouYinManages.delZheKou(orderInfo,false))
            {
                txtMoney.Text = oldPayMoney.ToString();
                this.curPayMoney = oldPayMoney;
                btnCancelZheKou.Visible = false;
                spZheKou.Text = "折扣：--";
            }
        }

        /// <summary>
        /// The designer wires MouseDown of all three boxes to this handler and each box's
        /// MouseClick to its own handler, so a click first sets 1 and then the clicked box's value;
        /// the result is the box that was clicked.
        /// </summary>
        private void txtMoney_MouseClick(object sender, MouseEventArgs e)
        {
            editType = 1;
        }

        private void txtCardNo_MouseClick(object sender, MouseEventArgs e)
        {
            editType = 0;
        }

        private void txtPassWord_MouseClick(object sender, MouseEventArgs e)
        {
            // Any value other than 0 or 1 makes SetText edit the password box.
            editType = 3;
        }

        /// <summary>
        /// btnXF: its caption is set to the return wording in mode 3 by the constructor, and its
        /// action follows the mode.
        /// </summary>
        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            if (payMode == 2)
                ConfirmXF();
            else if (payMode == 3)
                HuiYuanReturnMoney();
        }

        #region 消费

        /// <summary>
        /// Pays from the card: a card must have been looked up with a number in txtCardNo, the card
        /// must be stored-value, and the amount must parse to more than 0 and at most curPayMoney.
        /// On success the server's data is printed as a slip, recorded locally through addJieSuan,
        /// and DialogResult OK closes the form when it was shown with ShowDialog.
        /// </summary>
        void ConfirmXF()
        {
            if (object.Equals(null, currentReadCard) || string.IsNullOrWhiteSpace(txtCardNo.Text))
            {
                MessageBox.Show("请先点击读卡", "提示", MessageBoxButtons.OK);
                return;
            }
            if (!Convert.ToBoolean(currentReadCard["mcardifchongzhi"]))
            {
                MessageBox.Show("该会员卡不是储值卡", "提示", MessageBoxButtons.OK);
                return;
            }

            decimal payNum = 0;
            if (!decimal.TryParse(txtMoney.Text, out payNum) || payNum <= 0)
            {
                MessageBox.Show("请输入合理的金额", "提示", MessageBoxButtons.OK);
                return;
            }

            // An amount above curPayMoney is reset to curPayMoney and selected, e.g. 120 typed
            // against 90 due shows 90.
            if (payNum > curPayMoney)
            {
                MessageBox.Show("您还只需要支付金额" + this.curPayMoney.ToString() + "元", "提示", MessageBoxButtons.OK);
                txtMoney.Text = this.curPayMoney.ToString();
                txtMoney.Select();
                txtMoney.Focus();
                txtMoney.SelectAll();
                return;
            }
            // The button is disabled before the request so a second click cannot send a second
            // charge; it is enabled again when the server returns a non-zero ResultCode, so the
            // user can correct the amount or password and retry.
            btnXF.Enabled = false;

            string url = "";
            // The password parameter is sent only when the password box is non-empty.
            if (string.IsNullOrWhiteSpace(txtPassWord.Text))
                url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPay" +
                    "&cardNo=" + RSAEncrypt.EncryptString(currentReadCard["mcardno"].ToString()) +
                    "&payMoney=" + RSAEncrypt.EncryptString(txtMoney.Text) +
                    "&orderId=" + RSAEncrypt.EncryptString(orderInfo["UID"].ToString());
            else
                url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPay" +
                    "&cardNo=" + RSAEncrypt.EncryptString(currentReadCard["mcardno"].ToString()) +
                    "&payMoney=" + RSAEncrypt.EncryptString(txtMoney.Text) + "&password=" + RSAEncrypt.EncryptString(txtPassWord.Text) +
                    "&orderId=" + RSAEncrypt.EncryptString(orderInfo["UID"].ToString());
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Method = "Get";

                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;
                string result = null;
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        result = sr.ReadToEnd().ToString();
                    }
                }

                if (!string.IsNullOrWhiteSpace(result))
                {
                    Dictionary<string, object> ret = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                    if (object.Equals(null, ret))
                    {
                        MessageBox.Show("消费失败", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    if (Convert.ToInt32(ret["ResultCode"]) != 0)
                    {
                        btnXF.Enabled = true;
                        MessageBox.Show(ret["Message"].ToString(), "提示", MessageBoxButtons.OK);
                        // The balance-shortage message moves focus to the amount and the
                        // wrong-password message to the password box; other messages leave focus
                        // as it is.
                        if (ret["Message"].ToString().Equals("余额不足"))
                        {
                            txtMoney.Select();
                            txtMoney.Focus();
                        }
                        else if (ret["Message"].ToString().Equals("密码不正确"))
                        {
                            txtPassWord.Select();
                            txtPassWord.Focus();
                        }
                    }
                    else
                    {
                        Dictionary<string, object> huiyuanInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(ret["Data"].ToString());
                        // The server's OrderID, when present, is replaced by the local order UID
                        // before the data is printed and stored.
                        if (huiyuanInfo.ContainsKey("OrderID"))
                            huiyuanInfo["OrderID"] = orderInfo["UID"];
                        printCardPayInfo(huiyuanInfo);
                        // This local curPayMoney shadows the field. If the server returns both
                        // payMoney and zsHisMoney, the paid amount is payMoney, zengsong is
                        // zsHisMoney and syye is their difference: 100 and 30 give 100, 30 and 70.
                        // Otherwise the typed amount is used with 0 and 0.
                        decimal curPayMoney = Common.parseFormattedFloatNum(payNum);
                        decimal zengsong = 0, syye = 0;
                        if (huiyuanInfo.ContainsKey("zsHisMoney") && huiyuanInfo.ContainsKey("payMoney"))
                        {
                            curPayMoney = Common.parseFormattedFloatNum(decimal.Parse(huiyuanInfo["payMoney"].ToString()));
                            zengsong = Common.parseFormattedFloatNum(decimal.Parse(huiyuanInfo["zsHisMoney"].ToString()));
                            syye = Common.parseFormattedFloatNum(decimal.Parse(huiyuanInfo["payMoney"].ToString()) - decimal.Parse(huiyuanInfo["zsHisMoney"].ToString()));
                        }
                        // Records the settlement against the order with the payment method's UID
                        // and CWKMName, the three amounts, the card number, and the whole server
                        // response as Base64 JSON in the last argument.
                        if (ShouYinManages.addJieSuan(orderInfo, cashManner["UID"].ToString(), cashManner["CWKMName"].ToString(),
                            zengsong, curPayMoney, syye, "",
                            huiyuanInfo["cardNo"].ToString(), "", Common.encodeBase64(JsonConvert.SerializeObject(huiyuanInfo))))
                        {
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                        else
                        {
                            MessageBox.Show("添加会员卡结算失败", "提示", MessageBoxButtons.OK);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("数据访问错误，请检查网络！", "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Returns a card payment: a card must be looked up, its number must equal the returned
        /// payment's Memo1, and it must be stored-value. The server is called with the locked
        /// amount; on success the local settlement row is invalidated or deleted, dishes tagged
        /// with it are released, a slip is printed and the form closes with OK.
        /// </summary>
        void HuiYuanReturnMoney()
        {
            if (currentReadCard == null)
            {
                MessageBox.Show("请先点击读卡", "提示", MessageBoxButtons.OK);
                return;
            }
            // object.Equals also compares runtime types, so the string "8800123" does not match
            // the number 8800123.
            if (!object.Equals(currentReadCard["mcardno"], cashManner["Memo1"]))
            {
                MessageBox.Show("该会员卡不是原来消费的会员卡", "提示", MessageBoxButtons.OK);
                return;
            }
            // Convert.ToInt32 gives 1 for true as well as for numeric 1, so the flag may arrive as
            // a bool or a number.
            if (!(Convert.ToInt32(currentReadCard["mcardifchongzhi"]) == 1))
            {
                MessageBox.Show("该会员卡不是储值卡", "提示", MessageBoxButtons.OK);
                return;
            }


            string orderId = orderInfo["UID"].ToString();
            //尝试取第一个结算单中返回的交易订单编号
            try
            {
                // Memo3 is read as Base64 JSON; a non-blank OrderID in it replaces the local order
                // UID sent to the server. Any failure here (bad Base64 or JSON, missing key) is
                // ignored and the local UID is kept.
                if (!string.IsNullOrWhiteSpace(Common.decodeBase64(cashManner["Memo3"].ToString())))
                {
                    Dictionary<string, object> hysumplyinfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(Common.decodeBase64(cashManner["Memo3"].ToString()));
                    if (!string.IsNullOrWhiteSpace(hysumplyinfo["OrderID"].ToString()))
                        orderId = hysumplyinfo["OrderID"].ToString();
                }
            }
            catch (Exception e)
            {
            }

            string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardReturnMoney" +
                   "&cardNo=" + RSAEncrypt.EncryptString(cashManner["Memo1"].ToString()) +
                    "&payMoney=" + RSAEncrypt.EncryptString(txtMoney.Text) +
                    "&orderId=" + RSAEncrypt.EncryptString(orderId);
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Method = "Get";

                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;
                string result = null;
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        result = sr.ReadToEnd().ToString();
                    }
                }

                if (!string.IsNullOrWhiteSpace(result))
                {
                    Dictionary<string, object> ret = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                    if (object.Equals(null, ret))
                    {
                        MessageBox.Show("返值失败", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    if (Convert.ToInt32(ret["ResultCode"]) != 0)
                    {
                        MessageBox.Show(ret["Message"].ToString(), "提示", MessageBoxButtons.OK);
                        return;
                    }
                    else
                    {
                        Dictionary<string, object> huiyuanInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(ret["Data"].ToString());

                        List<string> lisSQL = new List<string>();
                        // When FanJieSuanNum is above 0 the settlement row is kept but marked
                        // invalid, and only when Memo2 is "1"; otherwise the row is deleted.
                        if (Convert.ToDecimal(orderInfo["FanJieSuanNum"]) > 0)
                        {
                            if (object.Equals(null, cashManner)) return;
                            else
                            {
                                if (cashManner["Memo2"].ToString() == "1")//支付成功
                                {
                                    string sql = "UPDATE OrderJieSuan SET IsValid = 0,UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE UID = '" + cashManner["UID"].ToString().Replace("'", "''") + "'";
                                    lisSQL.Add(sql);
                                }
                            }
                        }
                        else
                        {
                            lisSQL.Add("DELETE FROM OrderJieSuan WHERE UID = '" + cashManner["UID"].ToString().Replace("'", "''") + "'");
                        }

                        // Dishes whose Memo7 holds this settlement's UID are released by clearing
                        // Memo7, in the same batch as the settlement change.
                        lisSQL.Add("UPDATE OrderZhuoTaiDish SET Memo7 = '' WHERE Memo7 = '" + cashManner["UID"].ToString().Replace("'", "''") + "'");
                        // If the batch fails the form stays open with a message, though the server
                        // call has already succeeded.
                        if (!DataManager.Instance.executeBatch(lisSQL))
                        {
                            JavaScriptInterop.Instance.showMsg("删除支付操作失败！");
                            return;
                        }
                        printCardReturnInfo(huiyuanInfo);
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("数据访问错误，请检查网络！", "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 会员消费单据
        /// </summary>
        /// <param name="huiYuanInfo"></param>
        void printCardPayInfo(Dictionary<string, object> huiYuanInfo)
        {
            // With DanJuNum 0 no slip is printed. One slip has a large centred title, a blank
            // line, the card, member, amount, payment method, balance and signature lines, and a
            // cut mark; it is repeated DanJuNum times and sent as one job. The split of paid and
            // zengsong parts and the czMoney and zsMoney balances are printed only when
            // isShowZengSong is on; spendable balance is afterMoney minus cardprice, e.g. 150 and
            // 20 give 130. The payment method name comes from CWKMName, falling back to the
            // server's payManner.
            if (DanJuNum == 0)
                return;
            string printContent = getPrintCmd(1, 2, "会员消费通知") + getPrintBlank() +
                getPrintCmd(0, 0, "卡号：" + huiYuanInfo["cardNo"].ToString()) +
                getPrintCmd(0, 0, "卡类型：会员卡") +
                getPrintCmd(0, 0, "会员：" + huiYuanInfo["memeberName"].ToString()) +
                getPrintCmd(0, 0, "消费金额：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["payMoney"])) +
                (!isShowZengSong || string.IsNullOrWhiteSpace(huiYuanInfo["zsHisMoney"].ToString()) || Convert.ToInt32(huiYuanInfo["zsHisMoney"]) <= 0 ? "" :
                "(充值部分:" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["payMoney"]) - Convert.ToDecimal(huiYuanInfo["zsHisMoney"]))
                + "  赠送部分：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["zsHisMoney"])) + ")")) +
                getPrintCmd(0, 0, "付款方式：" + (!string.IsNullOrWhiteSpace(cashManner["CWKMName"].ToString()) ? cashManner["CWKMName"].ToString() : huiYuanInfo["payManner"].ToString())) +
                getPrintCmd(0, 0, "账户余额：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["afterMoney"])) +
                "(卡费:" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["cardprice"])) +
                "  可消费金额:" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["afterMoney"]) - Convert.ToDecimal(huiYuanInfo["cardprice"])) + ")") +
                (!isShowZengSong || string.IsNullOrWhiteSpace(huiYuanInfo["zsMoney"].ToString()) ? "" :
                getPrintCmd(0, 0, "充值余额：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["czMoney"])) +
                "  赠送余额：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["zsMoney"])))) +
                getPrintCmd(0, 0, "操作员：" + huiYuanInfo["addUser"].ToString()) +
                 getPrintCmd(0, 0, "打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) +
                getPrintCmd(0, 0, "用户签字：") + getPrintBlank() + getPrintCutPage();
            string content = "";
            for (int i = 0; i < DanJuNum; i++)
            {
                content += printContent;
            }

            printNow(content);
        }


        /// <summary>
        /// 会员返值单据
        /// </summary>
        /// <param name="huiYuanInfo"></param>
        void printCardReturnInfo(Dictionary<string, object> huiYuanInfo)
        {
            // Same layout as the payment slip but without the zengsong lines; the amount is
            // formatted with parseFormattedFloatNum and the method always comes from the server's
            // payManner.
            if (DanJuNum == 0)
                return;
            string printContent = getPrintCmd(1, 2, "会员返值通知") + getPrintBlank() +
                getPrintCmd(0, 0, "卡号：" + huiYuanInfo["cardNo"].ToString()) +
                getPrintCmd(0, 0, "卡类型：会员卡") +
                getPrintCmd(0, 0, "会员：" + huiYuanInfo["memeberName"].ToString()) +
                getPrintCmd(0, 0, "返值金额：" + Common.parseFormattedFloatNum(Convert.ToDecimal(huiYuanInfo["payMoney"])).ToString()) +
                getPrintCmd(0, 0, "付款方式：" + huiYuanInfo["payManner"].ToString()) +
                getPrintCmd(0, 0, "账户余额：" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["afterMoney"])) +
                 "(卡费:" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["cardprice"])) +
                "  可消费金额:" + Common.decimalFormatter(Convert.ToDecimal(huiYuanInfo["afterMoney"]) - Convert.ToDecimal(huiYuanInfo["cardprice"])) + ")") +
                getPrintCmd(0, 0, "操作员：" + huiYuanInfo["addUser"].ToString()) +
                 getPrintCmd(0, 0, "打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) +
                getPrintCmd(0, 0, "用户签字：") + getPrintBlank() + getPrintCutPage();
            string content = "";
            for (int i = 0; i < DanJuNum; i++)
            {
                content += printContent;
            }

            printNow(content);
        }

        /// <summary>
        /// A blank printer ID or "-1" means no front printer is set, so only a message is shown;
        /// otherwise all copies go as a single string in one print call.
        /// </summary>
        void printNow(string printContent)
        {
            PrintMethod printMethod = new PrintMethod();
            var printID = printMethod.getLocalPrinterID();
            if (!string.IsNullOrWhiteSpace(printID) && printID != "-1")
            {
                JavaScriptInterop.Instance.print(printID, new string[] { printContent });
            }
            else
                JavaScriptInterop.Instance.showMsg("请先设置前台打印机");
        }

        /// <summary>
        /// Builds one printer line such as "align=1&amp;size=2&amp;text=X" ending in CRLF; with
        /// isAiBaoPrinter on, align and size are forced to 0, so titles print as plain left-aligned
        /// lines.
        /// </summary>
        string getPrintCmd(int align, int size, string text)
        {
            if (isAiBaoPrinter)
                return ("align=0&size=0&text=" + text) + "\r\n";
            else
                return ("align=" + align.ToString() + "&size=" + size.ToString() + "&text=" + text) + "\r\n";
        }

        /// <summary>
        /// A line holding only the blank marker, used after the title and before the cut mark.
        /// </summary>
        string getPrintBlank()
        {
            return "[blank]" + "\r\n";
        }

        /// <summary>
        /// The cut marker ends each copy, so every copy is cut separately.
        /// </summary>
        string getPrintCutPage()
        {
            return "[cutpage]" + "\r\n";
        }
        #endregion

        /// <summary>
        /// Close on a modal form with no DialogResult set returns Cancel to the caller, as the
        /// close button does.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
