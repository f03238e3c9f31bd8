/*
 * Drives a serial touch-screen ordering panel. The constructor opens the port, and RefreshLCD
 * turns each CycleStatus into text updates and a status image, reading dish pages and totals from
 * the dish order manager and balance or payment messages from Archon. Every screen instruction is
 * framed by COMMAND_BODY or CONTROL_BODY as 0xEE, command bytes, payload, then the four-byte end
 * mark. The TX_ helpers serialize payloads big-endian, one byte at a time, through SendChar onto
 * the single shared SerialPort, which Dispose closes.
 */
using System;
using System.IO.Ports;
using System.Linq;
using IxneVio.Biz.Infterfaces;
using IxneVio.Entity.Biz;
using IxneVio.Tools;
using IxneVio.Tools.Enums;
using NLog;

namespace IxneVio.Biz
{
    /// <summary>
    /// 点菜屏管理
    /// 实现明光vivi21的串口屏协议
    /// 由CycleManager外部调用
    /// </summary>
    public class LCDManager : IDisposable
    {
        /// <summary>
        /// Read only in the PayComplete and PayError states, for LastBalance and PayMsg.
        /// </summary>
        readonly IArchon Archon;
        /// <summary>
        /// The one output channel for every frame; it is opened in the constructor and closed in
        /// Dispose.
        /// </summary>
        readonly SerialPort Com;
        /// <summary>
        /// Supplies the current page of orders, the page numbers and the full order list used for
        /// totals.
        /// </summary>
        readonly IDishOrderManager DishOrderManager;
        readonly Logger Logger;

        public LCDManager(string com, IDishOrderManager idom, IArchon ia)
        {
            Logger = LogManager.GetCurrentClassLogger();
            DishOrderManager = idom;
            Archon = ia;
            // Fixed at 115200 baud, 8 data bits, no parity and one stop bit.
            Com = new SerialPort()
            {
                PortName = com,
                BaudRate = 115200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,

                ReadTimeout = 1000
            };
            #region 串口打开
            // A failed Open is swallowed, so the object is still built. Later writes on the closed
            // port throw from SerialPort, and RefreshLCD catches and logs those exceptions.
            try
            {
                Com.Open();
            }
            catch (Exception)
            {
            }
            #endregion
        }

        #region 实现CommandCycleManager中对LCD的刷新
        /// <summary>
        /// 按CycleManager的状态进行屏幕刷新
        /// 注意交易状态炒作屏幕需要提示,第三方支付和会员卡支付都提示
        /// </summary>
        /// <param name="State"></param>
        public void RefreshLCD(CycleStatus State)
        {
            // The loop counter is a ushort, so i, i + 1 and i + 33 can be passed straight on as
            // control IDs.
            ushort i = 0;
            #region LCD控件ID初始化 
            #region 按钮ID--等待金额更新，使用时不需要修改
            ushort[] BUTTON_BEFORE = new ushort[35] { 14,20,21,22,23,
                                                      24,25,26,27,28,
                                                      29,30,31,32,33,
                                                      34,35,36,37,38,
                                                      39,40,41,42,43,
                                                      44,45,46,47,48,
                                                      49,50,51,52,53 };
            #endregion
            #region 按钮ID--等待金额更新后，在按钮正上方显示该道菜的详细信息，使用时不需要修改
            ushort[] BUTTON_AFTER = new ushort[6] { 12, 15, 16, 17, 18, 19 }; 
            #endregion
            #region 文本显示控件ID列表--使用时不需要修改
            ushort[] TEST_CONTROL_ID = new ushort[] { 13, 10 };
            #endregion
            #endregion

            try
            {
                switch (State)
                {
                    case CycleStatus.Wait:
                        #region 屏幕初始化
                        // Runs for slots 0..ONE_PAGE_DISH inclusive, ONE_PAGE_DISH + 1 pairs in
                        // all, each pairing control i with the price control i + 33.
                        for (i = 0; i < ShardUtility.ONE_PAGE_DISH + 1; i++)//清面板
                        {
                            SetTextValue(ShardUtility.MENU_TFT_MAIN, i, string.Empty);
                            SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 33), string.Empty);
                        }
                        for (i = 0; i < ShardUtility.ONE_PAGE_DISH + 1; i++)//清面板
                        {
                            SetTextValue(ShardUtility.MENU_TFT_MAIN, i, string.Empty);
                            SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 33), string.Empty);
                        }
                        // Total, count and page text return to their empty-cart values; "0 0"
                        // follows the same "current max" layout that the Count state fills.
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_PRICE, "0.00");
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_NUM, "0");
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_PAGE, "0 0");

                        // The info boxes get one space, so at least one encoded text byte is sent,
                        // whereas string.Empty sends a frame with no text bytes.
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO, " ");//信息显示文本框
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO_CARD, " ");//卡余额显示文本框
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO_INQUIRY, " ");//三方查询文本显示

                        // Mask byte 0 is used on every DisArea_Image call here; the image at
                        // X_STATE, Y_STATE is the single status indicator that each state
                        // replaces.
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_PUT_DISH, 0);//屏幕状态初始化
                        #endregion
                        break;
                    case CycleStatus.Count:
                        // Slot i shows its name in control i + 1 and its price in control i + 33.
                        // Slots beyond the page's dish count are blanked, so dishes from a
                        // previous page do not remain on screen.
                        for (i = 0; i < ShardUtility.ONE_PAGE_DISH; i++)//刷新按钮
                        {
                            if (i < DishOrderManager.CurrentPage.Count)//当不够ONE_PAGE_DISH时，按实际的显示，其他清空
                            {
                                // The name is left-padded to 5 characters, cut to its first 5,
                                // then trimmed: "Tea" becomes "  Tea" and then "Tea", while
                                // "Noodle Soup" becomes "Noodl".
                                SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 1), DishOrderManager.CurrentPage[i].Dish.DishName.PadLeft(5).Substring(0, 5).Trim());
                                // The "F" format gives fixed-point with the culture's default
                                // decimal digits, so with two digits 12.5 shows as 12.50.
                                SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 33), DishOrderManager.CurrentPage[i].Dish.Price.ToString("F"));
                            }
                            else
                            {
                                SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 1), string.Empty);
                                SetTextValue(ShardUtility.MENU_TFT_MAIN, (ushort)(i + 33), string.Empty);
                            }
                        }
                        // Total and count are computed over all DishOrders, not only the current
                        // page, so they stay the same while paging.
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_PRICE, DishOrderManager.DishOrders.Sum(p => p.Dish.Price).ToString("F"));
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_NUM, DishOrderManager.DishOrders.Count.ToString());
                        // CurrentPageNo is zero-based and shown one-based: index 0 with a MaxPage
                        // of 3 sends the text "1 3".
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_PAGE, (DishOrderManager.CurrentPageNo + 1) + " " + DishOrderManager.MaxPage);
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_SWIPE, 0);
                        break;
                    case CycleStatus.Pay:
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_WAIT, 0);
                        break;
                    case CycleStatus.PayComplete:
                        // LastBalance is written as it is; the total is then refreshed from
                        // DishOrders before the success image is drawn.
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO_CUNSUME, Archon.LastBalance);
                        Logger.Debug("SetLB:" + Archon.LastBalance);

                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_PRICE, DishOrderManager.DishOrders.Sum(p => p.Dish.Price).ToString("F"));

                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_CONSUME_OK, 0);
                        break;
                    case CycleStatus.PayTimeOut:
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO, "网络超时，请重发！");
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_CONSUME_FAIL, 0);
                        break;
                    case CycleStatus.PayError:
                        // PayMsg is shown verbatim in the same info box that the timeout message
                        // uses.
                        SetTextValue(ShardUtility.MENU_TFT_MAIN, ShardUtility.TEST_INFO, Archon.PayMsg);
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_CONSUME_FAIL, 0);
                        break;
                    case CycleStatus.PayIncomplete:
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_LOCK, 0);
                        break;
                    case CycleStatus.TagError:
                        DisArea_Image(ShardUtility.X_STATE, ShardUtility.Y_STATE, ShardUtility.IMG_ERR, 0);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from the switch, including a failed port write, is logged and not
                // rethrown, so the caller's cycle keeps running.
                Logger.Error(e, e.Message);
            }
        }
        #endregion

        #region LCD控制函数--虚拟控件指令
        #region 动画暂停--实际的控制指令没有使用
        /// <summary>
        /// The animation commands share one frame: EE B1, a sub-command from 0x20 to 0x25, then the
        /// screen and control IDs. Among them, only AnimationPlayFrame adds a payload, the one-byte
        /// frame number.
        /// </summary>
        void AnimationPause(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x22, null, screen_id, control_id);
        }
        #endregion
        #region 指定动画控件显示帧号--实际的控制指令没有使用
        void AnimationPlayFrame(ushort screen_id, ushort control_id, byte frame_id)
        {
            CONTROL_BODY(0x23, () =>
            {
                TX_8(frame_id);
            }, screen_id, control_id);
        }
        #endregion
        #region 播放下一帧--实际的控制指令没有使用
        void AnimationPlayNext(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x25, null, screen_id, control_id);
        }
        #endregion
        #region 播放上一帧--实际的控制指令没有使用
        void AnimationPlayPrev(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x24, null, screen_id, control_id);
        }
        #endregion
        #region 开始播放动画--实际的控制指令没有使用
        void AnimationStart(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x20, null, screen_id, control_id);
        }
        #endregion
        #region 停止播放动画--实际的控制指令没有使用
        void AnimationStop(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x21, null, screen_id, control_id);
        }
        #endregion
        #region 启动或关闭清层开关--实际的控制指令没有使用
        void AutoClearLayer_en(byte enable)
        {
            COMMAND_BODY(0x06, () =>
            {
                TX_8(enable);
            });
        }
        #endregion
        #region 清除图层--实际的控制指令没有使用
        void ClearLayer(byte layer)
        {
            COMMAND_BODY(0x05, () =>
            {
                TX_8(layer);
            });
        }
        #endregion

        #region 复制某一层图层到目标图层--实际的控制指令没有使用
        /// <summary>
        /// Layer commands take layer numbers as single bytes; this one sends the source layer and
        /// then the destination.
        /// </summary>
        void CopyLayer(byte src_layer, byte dest_layer)
        {
            COMMAND_BODY(0xA4, () =>
            {
                TX_8X2(src_layer, dest_layer);
            });
        }
        #endregion
        #region 指定两个字节ID序号的区域显示图片
        /// <summary>
        /// Sends EE 32, then x, y and the image ID as big-endian 16-bit values, then the mask byte
        /// and the end mark. For example, x = 10, y = 20, image 3 and mask 0 send EE 32 00 0A 00 14
        /// 00 03 00 FF FC FF FF.
        /// </summary>
        void DisArea_Image(ushort x, ushort y, ushort image_id, byte masken)
        {
            COMMAND_BODY(0x32, () =>
            {
                TX_16X3(x, y, image_id);
                TX_8(masken);
            });
        }
        #endregion
        #region 设置或关闭光标显示--实际的控制指令没有使用
        /// <summary>
        /// Payload order is the enable byte, x and y as 16-bit values, then length and width as
        /// single bytes.
        /// </summary>
        void DisCursor(byte enable, ushort x, ushort y, byte length, byte width)
        {
            COMMAND_BODY(0x21, () =>
            {
                TX_8(enable);
                TX_16X2(x, y);
                TX_8X2(length, width);
            });
        }
        #endregion
        #region 将指定的两个字节ID序号图片进行剪切并局部显示--实际的控制指令没有使用
        /// <summary>
        /// Sends seven 16-bit values (target position, image ID, then the source rectangle's origin
        /// and size), followed by the mask byte.
        /// </summary>
        void DisCut_Image(ushort x, ushort y, ushort image_id, ushort image_x, ushort image_y, ushort image_l, ushort image_w, byte masken)
        {
            COMMAND_BODY(0x33, () =>
            {
                TX_16X7(x, y, image_id, image_x, image_y, image_l, image_w);
                TX_8(masken);
            });
        }
        #endregion
        #region 在flash的2D数组中显示动画--实际的控制指令没有使用
        void DisFlashImage(ushort x, ushort y, ushort flashimage_id, byte enable, byte playnum)
        {
            COMMAND_BODY(0x80, () =>
            {
                TX_16X3(x, y, flashimage_id);
                TX_8X2(enable, playnum);
            });
        }
        #endregion
        #region 将图片信息在flash数组中开辟的屏幕显示缓冲区进行显示(全屏显示)--实际的控制指令没有使用
        /// <summary>
        /// Same as DisArea_Image without coordinates: the image ID and then the mask byte, under
        /// command 0x31.
        /// </summary>
        void DisFull_Image(ushort image_id, byte masken)
        {
            COMMAND_BODY(0x31, () =>
            {
                TX_16(image_id);
                TX_8(masken);
            });
        }
        #endregion
        #region 将flash区指定的截屏，显示到屏幕--实际的控制指令没有使用
        void DisplayPrintscreen_In_Flash(byte Pic_id)
        {
            COMMAND_BODY(0x47, () =>
            {
                TX_8(Pic_id);
            });
        }
        #endregion
        #region 设置当前工作图层--实际的控制指令没有使用
        void DisplyLayer(byte layer)
        {
            COMMAND_BODY(0xA2, () =>
            {
                TX_8(layer);
            });
        }
        #endregion
        #region 指定文本的坐标、背景色，字型，进行字符串的显示--实际的控制指令没有使用
        /// <summary>
        /// The text bytes follow the font byte with no length field or terminator; the end mark
        /// appended by COMMAND_BODY closes the string.
        /// </summary>
        void DisText(ushort x, ushort y, byte back, byte font, string strings)
        {
            COMMAND_BODY(0x20, () =>
            {
                TX_16X2(x, y);
                TX_8X2(back, font);
                SendStrings(strings);
            });
        }
        #endregion
        #region 获取固件的版本协议信息--实际的控制指令没有使用
        /* 固件返回的版本信息协议
         * 
         * 序号 域		值				长度(byte)		含义
         * 1	帧头		EE						1		起始位
         * 2				B1						1
         * 3				FE						1		 
         * 4	数据包长度	06						2		从数据类型到校验和
         * 5	数据类型	FF						1		自动上报	
         * 6	版本号		00 03					2		
         * 7	校验和		EC						1		从数据类型到校验和相加
         * 8	帧尾1		FF						1		结束位
         * 9	帧尾2		FC						1		
         * 10	帧尾3		FF FF					2
         * 
         * 版本号的数据类型：(版本号:XXX.XX.XXXX)
         * 域				数据类型	大小(byte)	范围
         * (1)发布版本号	数值型		1			0 到 255
         * (2)内部版本号	数值型		1			0 到 255
         * (3)特定版本号	数值型		2			0 到 9999
         */
        void Get_Revision()
        {
            // With no payload, the whole frame is EE FE followed by the end mark.
            COMMAND_BODY(0xFE, null);
        }
        #endregion
        #region 读取控件数值--实际的控制指令没有使用
        /// <summary>
        /// Uses the same EE B1 control header as SetTextValue, but with sub-command 0x11 and no
        /// payload.
        /// </summary>
        void GetControlValue(ushort screen_id, ushort control_id)
        {
            CONTROL_BODY(0x11, null, screen_id, control_id);
        }
        #endregion
        #region 获取当前屏幕--实际的控制指令没有使用
        /// <summary>
        /// 0xB1 is also the lead byte of every CONTROL_BODY frame. Here the next byte, 0x01,
        /// selects the screen query, while SetScreen sends 0x00 followed by the screen ID.
        /// </summary>
        void GetScreen()
        {
            COMMAND_BODY(0xB1, () =>
            {
                TX_8(0x01);
            });
        }
        #endregion
        #region 图形控件通道添加--实际的控制指令没有使用
        /// <summary>
        /// After the control header come the channel byte and a 16-bit color.
        /// </summary>
        void GraphChannelAdd(ushort screen_id, ushort control_id, byte channel, ushort color)
        {
            CONTROL_BODY(0x30, () =>
            {
                TX_8(channel);
                TX_16(color);
            }, screen_id, control_id);
        }
        #endregion
        #region 图形控件通道数据的追加(注:在最后)--实际的控制指令没有使用
        /// <summary>
        /// nDataLen is sent as a 16-bit count, followed by exactly that many bytes of pData. If
        /// nDataLen exceeds pData.Length, TX_8XN throws IndexOutOfRangeException partway through
        /// the frame.
        /// </summary>
        void GraphChannelDataAdd(ushort screen_id, ushort control_id, byte channel, byte[] pData, ushort nDataLen)
        {
            CONTROL_BODY(0x32, () =>
            {
                TX_8(channel);
                TX_16(nDataLen);
                TX_8XN(pData, nDataLen);
            }, screen_id, control_id);
        }
        #endregion
        #region 清除1个图形控件通道的数据--实际的控制指令没有使用
        void GraphChannelDataClear(ushort screen_id, ushort control_id, byte channel)
        {
            CONTROL_BODY(0x33, () =>
            {
                TX_8(channel);
            }, screen_id, control_id);
        }
        #endregion
        #region 插值图形控件通道数据(注:在最前)--实际的控制指令没有使用
        /// <summary>
        /// Same layout as GraphChannelDataAdd, with sub-command 0x35 instead of 0x32.
        /// </summary>
        void GraphChannelDataInsert(ushort screen_id, ushort control_id, byte channel, byte[] pData, ushort nDataLen)
        {
            CONTROL_BODY(0x35, () =>
            {
                TX_8(channel);
                TX_16(nDataLen);
                TX_8XN(pData, nDataLen);
            }, screen_id, control_id);
        }
        #endregion
        #region 图形控件通道删除--实际的控制指令没有使用
        void GraphChannelDel(ushort screen_id, ushort control_id, byte channel)
        {
            CONTROL_BODY(0x31, () =>
            {
                TX_8(channel);
            }, screen_id, control_id);
        }
        #endregion
        #region 设置图形控件本地偏移--实际的控制指令没有使用
        /// <summary>
        /// Sends four 16-bit values in order: x offset, x multiplier, y offset, y multiplier.
        /// </summary>
        void GraphSetViewport(ushort screen_id, ushort control_id, ushort x_offset, ushort x_mul, ushort y_offset, ushort y_mul)
        {
            CONTROL_BODY(0x34, () =>
            {
                TX_16X4(x_offset, x_mul, y_offset, y_mul);
            }, screen_id, control_id);
        }
        #endregion
        #region 绘制实心扇形(不推荐用弧形命令，推荐用圆环)--实际的控制指令没有使用
        /// <summary>
        /// Sends center, radius, start angle and end angle as five 16-bit values.
        /// </summary>
        void GUI_Arc(ushort x, ushort y, ushort r, ushort sa, ushort ea)
        {
            COMMAND_BODY(0x67, () =>
            {
                TX_16X5(x, y, r, sa, ea);
            });
        }
        #endregion
        #region 背景色连续点集--实际的控制指令没有使用
        /// <summary>
        /// Sends dot_cnt 16-bit values from dot with no count field ahead of them; the end mark
        /// delimits the list.
        /// </summary>
        void GUI_BcolorConDots(ushort[] dot, ushort dot_cnt)
        {
            COMMAND_BODY(0x69, () =>
            {
                TX_16XN(dot, dot_cnt);
            });
        }
        #endregion
        #region 背景色连续点集偏移--实际的控制指令没有使用
        /// <summary>
        /// The base x and y come before the offset list, again with no count field.
        /// </summary>
        void GUI_BcolorConOffsetDots(ushort x, ushort y, ushort[] dot_offset, ushort dot_cnt)
        {
            COMMAND_BODY(0x76, () =>
            {
                TX_16X2(x, y);
                TX_16XN(dot_offset, dot_cnt);
            });
        }
        #endregion
        #region 显示背景色的点--实际的控制指令没有使用
        void GUI_BcolorDot(ushort x, ushort y)
        {
            COMMAND_BODY(0x58, () =>
            {
                TX_16X2(x, y);
            });
        }
        #endregion
        #region 绘制空心圆--实际的控制指令没有使用
        void GUI_Circle(ushort x, ushort y, ushort r)
        {
            COMMAND_BODY(0x52, () =>
            {
                TX_16X3(x, y, r);
            });
        }
        #endregion
        #region 绘制实心圆(为了画实心圆，推荐使用圆环命令)--实际的控制指令没有使用
        void GUI_CircleFill(ushort x, ushort y, ushort r)
        {
            COMMAND_BODY(0x53, () =>
            {
                TX_16X3(x, y, r);
            });
        }
        #endregion
        #region 将屏幕刷成指定的背景色--实际的控制指令没有使用
        void GUI_CleanScreen()
        {
            COMMAND_BODY(0x01, null);
        }
        #endregion
        #region 带字间距的点阵数据--实际的控制指令没有使用
        void GUI_ConSpaceDots(ushort x, ushort Xspace, byte[] pDot, ushort dot_cnt)
        {
            COMMAND_BODY(0x59, () =>
            {
                TX_16(x);
                TX_8XN(pDot, dot_cnt);
            });
        }
        #endregion
        #region 实时时间控件--实际的控制指令没有使用
        /// <summary>
        /// Sends three single bytes (enable, mode, font), then color, x and y as 16-bit values.
        /// </summary>
        void GUI_DispRTC(byte enable, byte mode, byte font, ushort color, ushort x, ushort y)
        {
            COMMAND_BODY(0x85, () =>
            {
                TX_8X3(enable, mode, font);
                TX_16X3(color, x, y);
            });
        }
        #endregion
        #region 绘制任意方向的椭圆--实际的控制指令没有使用
        void GUI_Ellipse(ushort x0, ushort y0, ushort x1, ushort y1)
        {
            COMMAND_BODY(0x56, () =>
            {
                TX_16X4(x0, y0, x1, y1);
            });
        }
        #endregion
        #region 绘制实心任意方向的椭圆--实际的控制指令没有使用
        void GUI_EllipseFill(ushort x0, ushort y0, ushort x1, ushort y1)
        {
            COMMAND_BODY(0x57, () =>
            {
                TX_16X4(x0, y0, x1, y1);
            });
        }
        #endregion

        #region 绘制前景色连续点集--实际的控制指令没有使用
        void GUI_FcolorConDots(ushort[] dot, ushort dot_cnt)
        {
            COMMAND_BODY(0x68, () =>
            {
                TX_16XN(dot, dot_cnt);
            });
        }
        #endregion
        #region 绘制前景色连续点集偏移--实际的控制指令没有使用
        void GUI_FcolorConOffsetDots(ushort x, ushort y, ushort[] dot_offset, ushort dot_cnt)
        {
            COMMAND_BODY(0x75, () =>
            {
                TX_16X2(x, y);
                TX_16XN(dot_offset, dot_cnt);
            });
        }
        #endregion
        #region 绘制前景色的点--实际的控制指令没有使用
        void GUI_FcolorDot(ushort x, ushort y)
        {
            COMMAND_BODY(0x50, () =>
            {
                TX_16X2(x, y);
            });
        }
        #endregion
        #region 绘制任意方向的线--实际的控制指令没有使用
        /// <summary>
        /// The line and rectangle commands (0x51, 0x54, 0x55) send two points as four 16-bit values
        /// in the order x0, y0, x1, y1.
        /// </summary>
        void GUI_Line(ushort x0, ushort y0, ushort x1, ushort y1)
        {
            COMMAND_BODY(0x51, () =>
            {
                TX_16X4(x0, y0, x1, y1);
            });
        }
        #endregion
        #region 绘制空心矩形--实际的控制指令没有使用
        void GUI_Rectangle(ushort x0, ushort y0, ushort x1, ushort y1)
        {
            COMMAND_BODY(0x54, () =>
            {
                TX_16X4(x0, y0, x1, y1);
            });
        }
        #endregion
        #region 绘制实心矩形--实际的控制指令没有使用
        void GUI_RectangleFill(ushort x0, ushort y0, ushort x1, ushort y1)
        {
            COMMAND_BODY(0x55, () =>
            {
                TX_16X4(x0, y0, x1, y1);
            });
        }
        #endregion
        #region Locksysconfig--实际的控制指令没有使用
        /// <summary>
        /// Sends a fixed four-byte sequence after command 0x08; Unlocksysconfig uses 0x09 with a
        /// different fixed sequence.
        /// </summary>
        void Locksysconfig()
        {
            COMMAND_BODY(0x08, () =>
            {
                TX_8X4(0xA5, 0x5A, 0x5F, 0xF5);
            });
        }
        #endregion
        #region 读取一个或者多个指定地址的数据--实际的控制指令没有使用
        /// <summary>
        /// Sends the address as a big-endian 32-bit value, then the 16-bit count to read.
        /// </summary>
        void ReadAddrdData(uint Addr, ushort Len)
        {
            COMMAND_BODY(0x88, () =>
            {
                TX_32(Addr);
                TX_16(Len);
            });
        }
        #endregion
        #region 存取实时时间--实际的控制指令没有使用
        void ReadRTCTime()
        {
            COMMAND_BODY(0x82, null);
        }
        #endregion
        #region 将屏幕截取并保存到flash区指定的BLOCK内--实际的控制指令没有使用
        /// <summary>
        /// Pic_id selects the flash block; DisplayPrintscreen_In_Flash refers to the same block
        /// number under command 0x47.
        /// </summary>
        void SavePrintscreen_Into_Flash(byte Pic_id)
        {
            COMMAND_BODY(0x46, () =>
            {
                TX_8(Pic_id);
            });
        }
        #endregion
        #region 发送发送指令开始符EE PA
        /// <summary>
        /// Every frame starts with this single 0xEE byte.
        /// </summary>
        void SendBeginCMD()
        {
            TX_8(0xEE);
        }
        #endregion
        #region 发送一个字符
        /// <summary>
        /// All output funnels through here with one Write call per byte, so a frame leaves as many
        /// small writes in the order the TX_ helpers issue them.
        /// </summary>
        void SendChar(byte c)
        {
            Com.Write(new byte[] { c }, 0, 1);
        }
        #endregion
        #region 发送指令结束符
        void SendEndCmd()
        {
            // TX_32 sends the most significant byte first, so this constant goes out as FF FC FF
            // FF.
            TX_32(0xff_fc_ff_ff);//每条指令须以ff fc ff ff 结束
        }
        #endregion
        #region 发送字符串
        /// <summary>
        /// Encoded with the same ShardUtility encoding the receive filter decodes with. The whole
        /// array is written in one call, and an empty string writes zero bytes.
        /// </summary>
        void SendStrings(string str)
        {
            byte[] msg = ShardUtility.GetEncoding().GetBytes(str);
            Com.Write(msg, 0, msg.Length);
        }
        #endregion
        #region 设置背光亮度--实际的控制指令没有使用
        void SetBackLight(byte light_level)
        {
            COMMAND_BODY(0x60, () =>
            {
                TX_8(light_level);
            });
        }
        #endregion
        #region 设置背景色--实际的控制指令没有使用
        void SetBcolor(ushort bcolor)
        {
            COMMAND_BODY(0x42, () =>
            {
                TX_16(bcolor);
            });
        }
        #endregion
        #region 设置按钮状态--实际的控制指令没有使用
        /// <summary>
        /// BitConverter.GetBytes(char) returns two bytes and index 0 is taken, which on a
        /// little-endian host is the low byte: '1' sends 0x31.
        /// </summary>
        void SetButtonValue(ushort screen_id, ushort control_id, char state)
        {
            CONTROL_BODY(0x10, () =>
            {
                TX_8(BitConverter.GetBytes(state)[0]);
            }, screen_id, control_id);
        }
        #endregion
        #region 设置蜂鸣器的鸣叫时间--实际的控制指令没有使用
        void SetBuzzer(byte time)
        {
            COMMAND_BODY(0x61, () =>
            {
                TX_8(time);
            });
        }
        #endregion
        #region 设置串口波特率--实际的控制指令没有使用
        void SetCommBps(byte baudset)
        {
            COMMAND_BODY(0xA0, () =>
            {
                TX_8(baudset);
            });
        }
        #endregion
        #region 系统复位--实际的控制指令没有使用
        /// <summary>
        /// Sends a fixed four-byte sequence after command 0x07.
        /// </summary>
        void SetDeviceReset()
        {
            COMMAND_BODY(0x07, () =>
            {
                TX_8X4(0x35, 0x5a, 0x53, 0xA5);
            });
        }
        #endregion
        #region 设置前景色--实际的控制指令没有使用
        void SetFcolor(ushort fcolor)
        {
            COMMAND_BODY(0x41, () =>
            {
                TX_16(fcolor);
            });
        }
        #endregion
        #region 设置过滤色--实际的控制指令没有使用
        void SetFilterColor(ushort fillcolor_dwon, ushort fillcolor_up)
        {
            COMMAND_BODY(0x44, () =>
            {
                TX_16X2(fillcolor_dwon, fillcolor_up);
            });
        }
        #endregion
        #region 设置文本区域大小--实际的控制指令没有使用
        void SetFont_Region(byte enable, ushort length, ushort width)
        {
            COMMAND_BODY(0x45, () =>
            {
                TX_8(enable);
                TX_16X2(length, width);
            });
        }
        #endregion
        #region 设置握手--实际的控制指令没有使用
        void SetHandShake()
        {
            COMMAND_BODY(0x04, null);
        }
        /// <summary>
        /// Writes the same bytes as SetHandShake (EE 04 and the end mark) by calling the low-level
        /// senders directly instead of COMMAND_BODY.
        /// </summary>
        void setHandShake_1()
        {
            SendBeginCMD();
            SendChar(0x04);
            SendEndCmd();
        }
        #endregion
        #region 设置触摸键盘--实际的控制指令没有使用
        void SetMatrixKB(byte cmd)
        {
            COMMAND_BODY(0x79, () =>
            {
                TX_8(cmd);
            });
        }
        #endregion

        #region 数据显示控件显示数据--实际的控制指令没有使用；
        /// <summary>
        /// Sub-command 0x10 is shared by the text, button, meter, progress and slider updates; only
        /// the payload differs, here a 32-bit value sent most significant byte first.
        /// </summary>
        void SetMeterValue(ushort screen_id, ushort control_id, uint value)
        {
            CONTROL_BODY(0x10, () =>
            {
                TX_32(value);
            }, screen_id, control_id);
        }
        #endregion
        #region 省电设置--实际的控制指令没有使用；
        void SetPowerSaving(byte enable, byte bl_off_level, byte bl_on_level, byte bl_on_time)
        {
            COMMAND_BODY(0x77, () =>
            {
                TX_8X4(enable, bl_off_level, bl_on_level, bl_on_time);
            });
        }
        #endregion
        #region 进度条设置数值--实际的控制指令没有使用；
        void SetProgressValue(ushort screen_id, ushort control_id, uint value)
        {
            CONTROL_BODY(0x10, () =>
            {
                TX_32(value);
            }, screen_id, control_id);
        }
        #endregion

        #region 设置实时时间--实际的控制指令没有使用；
        /// <summary>
        /// Sends seven single bytes in the order sec, min, hour, day, week, mon, year, each
        /// unchanged.
        /// </summary>
        void SetRTCTime(byte sec, byte min, byte hour, byte day, byte week, byte mon, byte year)
        {
            COMMAND_BODY(0x81, () =>
            {
                TX_8(sec);
                TX_8(min);
                TX_8(hour);
                TX_8(day);
                TX_8(week);
                TX_8(mon);
                TX_8(year);
            });
        }
        #endregion

        #region 控件操作：操作指定的界面内的控件--实际的控制指令没有使用
        #region 操作指定的界面内的控件:显示或隐藏控件 ：0-隐藏 1-显示 
        void ShowControl(ushort screen_id, ushort control_id, byte visible)
        {
            CONTROL_BODY(0x03, () =>
            {
                TX_8(visible);
            }, screen_id, control_id);
        }
        #endregion
        #endregion

        #region 设置当前工作屏幕--实际的控制指令没有使用
        void SetScreen(ushort screen_id)
        {
            COMMAND_BODY(0xB1, () =>
            {
                TX_8(0x00);
                TX_16(screen_id);
            });
        }
        #endregion
        #region 更新 NOR FLASH 的显示缓冲区--实际的控制指令没有使用
        void SetScreenUpdate(byte enable)
        {
            COMMAND_BODY(0xB3, () =>
            {
                TX_8(enable);
            });
        }
        #endregion

        #region 滑块更新--实际的控制指令没有使用
        /// <summary>
        /// Produces the same frame as SetMeterValue and SetProgressValue for the same arguments.
        /// </summary>
        void SetSliderValue(ushort screen_id, ushort control_id, uint value)
        {
            CONTROL_BODY(0x10, () =>
            {
                TX_32(value);
            }, screen_id, control_id);
        }
        #endregion

        #region 设置文本间距--实际的控制指令没有使用
        void SetTextSpace(byte x_w, byte y_w)
        {
            COMMAND_BODY(0x43, () =>
            {
                TX_8X2(x_w, y_w);
            });
        }
        #endregion
        #region 操作指定的界面内的控件:更新字符串信息
        /// <summary>
        /// The frame is EE B1 10, the screen and control IDs as 16-bit values, the encoded text,
        /// then the end mark. With string.Empty it carries no text bytes, which RefreshLCD relies
        /// on to blank a control.
        /// </summary>
        void SetTextValue(ushort screen_id, ushort control_id, string str)
        {
            CONTROL_BODY(0x10, () =>
            {
                SendStrings(str);
            }, screen_id, control_id);
        }
        #endregion
        #region 设置文本样式--实际的控制指令没有使用
        void SetTouchScreen(byte cmd)
        {
            COMMAND_BODY(0x70, () =>
            {
                TX_8(cmd);
            });
        }
        #endregion
        #region 触摸屏校准--实际的控制指令没有使用
        void SetTouchScreen_Adj()
        {
            COMMAND_BODY(0x72, null);
        }
        #endregion
        #region 开机画面--实际的控制指令没有使用
        void TestTouchScreen()
        {
            COMMAND_BODY(0x73, null);
        }
        #endregion

        #region 传输基本数据类型到屏幕模块
        /// <summary>
        /// Sends the high byte first: 0x0123 gives 0x01, then 0x23.
        /// </summary>
        void TX_16(ushort P1)
        {
            TX_8((byte)(P1 / 256));
            TX_8((byte)(P1 % 256));
        }

        /// <summary>
        /// The multi-value helpers only chain TX_16 calls, so arguments go out in parameter order,
        /// each big-endian.
        /// </summary>
        void TX_16X2(ushort P1, ushort P2)
        {
            TX_16(P1);
            TX_16(P2);
        }

        void TX_16X3(ushort P1, ushort P2, ushort P3)
        {
            TX_16X2(P1, P2);
            TX_16(P3);
        }
        void TX_16X4(ushort P1, ushort P2, ushort P3, ushort P4)
        {
            TX_16X2(P1, P2);
            TX_16X2(P3, P4);
        }

        void TX_16X5(ushort P1, ushort P2, ushort P3, ushort P4, ushort P5)
        {
            TX_16X3(P1, P2, P3);
            TX_16X2(P4, P5);
        }

        void TX_16X6(ushort P1, ushort P2, ushort P3, ushort P4, ushort P5, ushort P6)
        {
            TX_16X3(P1, P2, P3);
            TX_16X3(P4, P5, P6);
        }

        void TX_16X7(ushort P1, ushort P2, ushort P3, ushort P4, ushort P5, ushort P6, ushort P7)
        {
            TX_16X4(P1, P2, P3, P4);
            TX_16X3(P5, P6, P7);
        }

        /// <summary>
        /// Sends the first len entries; a len larger than data.Length throws once the index passes
        /// the end.
        /// </summary>
        void TX_16XN(ushort[] data, ushort len)
        {
            for (int i = 0; i < len; i++)
            {
                TX_16(data[i]);
            }
        }

        /// <summary>
        /// BitConverter.GetBytes follows host byte order, so reading indexes 3 down to 0 yields
        /// big-endian on a little-endian host: 0x01020304 sends 01 02 03 04.
        /// </summary>
        void TX_32(uint P1)
        {
            byte[] data = BitConverter.GetBytes(P1);
            TX_8(data[3]);
            TX_8(data[2]);
            TX_8(data[1]);
            TX_8(data[0]);
        }

        void TX_8(byte P1)
        {
            SendChar((byte)(P1 & 0xff));//高位丢掉，按低位发送数据，避免字符解析问题
        }

        void TX_8X2(byte P1, byte P2)
        {
            TX_8(P1);
            TX_8(P2);
        }

        void TX_8X3(byte P1, byte P2, byte P3)
        {
            TX_8X2(P1, P2);
            TX_8(P3);
        }
        void TX_8X4(byte P1, byte P2, byte P3, byte P4)
        {
            TX_8X2(P1, P2);
            TX_8X2(P3, P4);
        }
        /// <summary>
        /// Same rule as TX_16XN: len must not exceed data.Length.
        /// </summary>
        void TX_8XN(byte[] data, ushort len)
        {
            for (int i = 0; i < len; i++)
            {
                TX_8(data[i]);
            }
        }
        #endregion

        #region 解锁check--实际的控制指令没有使用
        void Unlocksysconfig()
        {
            COMMAND_BODY(0x09, () =>
            {
                TX_8X4(0xDE, 0xED, 0x13, 0x31);
            });
        }
        #endregion
        #region 将数据发送到指定的地址--实际的控制指令没有使用
        /// <summary>
        /// No length field is sent; the device receives only the address and the dat_len data bytes
        /// before the end mark.
        /// </summary>
        void WriteAddrdData(uint Addr, byte[] pData, ushort dat_len)
        {
            COMMAND_BODY(0x87, () =>
            {
                TX_32(Addr);
                TX_8XN(pData, dat_len);
            });
        }
        #endregion
        #region 设置图层的工作模式--实际的控制指令没有使用
        void WriteLayer(byte layer)
        {
            COMMAND_BODY(0xA1, () =>
            {
                TX_8(layer);
            });
        }
        #endregion

        #region LCD指令体封装
        /// <summary>
        /// Frame layout is EE, CMD, the optional BODY payload, then FF FC FF FF. A null BODY gives
        /// a bare command such as GUI_CleanScreen.
        /// </summary>
        void COMMAND_BODY(byte CMD, Action BODY)
        {
            SendBeginCMD();
            TX_8(CMD);
            if (BODY != null)
            {
                BODY();
            }
            SendEndCmd();
        }
        /// <summary>
        /// Control frames put 0xB1 and SUB_CMD before the two IDs, so a text update to screen 1,
        /// control 3 begins EE B1 10 00 01 00 03.
        /// </summary>
        void CONTROL_BODY(byte SUB_CMD, Action BODY, ushort screen_id, ushort control_id)
        {
            SendBeginCMD();
            TX_8(0xB1);
            TX_8(SUB_CMD);
            TX_16X2(screen_id, control_id);
            if (BODY != null)
            {
                BODY();
            }
            SendEndCmd();
        }
        #endregion

        #endregion

        #region IDispose
        public void Dispose()
        {
            // Closes the port opened in the constructor; SerialPort rejects writes after this.
            Com.Close();
        }

        #endregion
    }
}
