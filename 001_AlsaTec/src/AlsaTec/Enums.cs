/*
 * Shared numeric codes used across the program: dish, order and payment states, order and takeaway
 * sources, printer and device types and states, run modes, UI tabs and a few setting names. Most
 * members have explicit numbers, so reordering declarations leaves their values unchanged, but a
 * new member needs a number that is not yet used. Several enums skip numbers or start at 1. A
 * field left at its default 0, or a cast from an unlisted integer, then holds a value with no
 * name, and Enum.IsDefined tells these apart. Members with the same name in different enums often
 * carry different numbers.
 */
using System;

namespace AlsaTec
{
    public enum DishStatus
    {
        INIT = 0,
        SUCCESS = 1,
        REFUND = 2,
        CLOSE = 3
    }

    public enum DishType
    {
        SINGLE = 0,
        COMBO = 1
    }

    public enum E_ACTIVITY_TYPE
    {
        同品活动 = 0,
        异品活动 = 1,
        满额赠品 = 2,
        满额赠券 = 3,
        满减 = 4,
        购品赠券 = 5,
        阶梯打折 = 6,
        满免 = 7,
        最低价免单 = 8
    }

    /// <summary>
    /// IBrowser.BrowserType reports one of these to tell which engine backs a browser.
    /// </summary>
    public enum E_BROWSER_TYPE
    {
        Cef = 0,
        DotNetBrowser = 1,
        IE = 2
    }

    /// <summary>
    /// 未选择 = 0 is what an unset field holds. 新北洋 is 3 here but 2 in E_CONTROLL_STATE, so values
    /// cannot be cast between the two enums.
    /// </summary>
    public enum E_BeepPrinterType
    {
        未选择 = 0,
        GP = 1,
        莹浦通 = 2,
        新北洋 = 3,
        外置蜂鸣器 = 4
    }

    public enum E_CONTROLL_STATE
    {
        不控制 = 0,
        通用 = 1,
        新北洋 = 2,
        爱印 = 3,
        芯烨 = 4,
        其它 = 5
    }

    /// <summary>
    /// No member is 0, and 4 and 5 are skipped. A default field, or a cast of 4, therefore gives an
    /// unnamed value, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum E_COUPON_TYPE
    {
        现金券 = 1,
        菜品券 = 2,
        折扣券 = 3,
        单品折扣 = 6
    }

    /// <summary>
    /// Numbering starts at 1, so 0 from an uninitialised field matches no member.
    /// </summary>
    public enum E_DANJU
    {
        制作总单 = 1,
        制作单 = 2,
        通知单 = 3,
        客用单 = 4,
        对账单 = 5,
        结账单 = 6,
        会员通知 = 7,
        加菜单 = 8,
        标签制作单 = 9,
        微信待确认订单 = 10,
        标签通知单 = 11
    }

    /// <summary>
    /// Value 2 is not defined; the sequence runs 1, 3, 4, 5, 6.
    /// </summary>
    public enum E_FEIMA_CANCEL_STATUS
    {
        APPLY = 1,
        REJECT = 3,
        PROCESSING = 4,
        FINISH = 5,
        CANCEL = 6
    }

    public enum E_FEIMA_CANCEL_TYPE
    {
        OTHER = 1,
        CUSTOMER_CANCEL = 2,
        STORE_CANCEL = 3,
        CUSTOMER_TIME_OUT = 4,
        STORE_TIME_OUT = 5,
        STORE_REJECT = 6,
        CUSTOMER_REJECT = 7,
        AFTER_SALE_CANCEL = 8,
        SYSTEM_CANCEL = 9,
        SERVICE_CANCEL = 10,
        CENTRALIZED_CANCEL = 11,
        DELIVERY_CANCEL = 12
    }

    /// <summary>
    /// PREPARED is 31. It is declared between ACCEPTED (3) and DELIVER (4) but is numerically above
    /// REJECT (7), so an ordering test such as state &gt; DELIVER is true for PREPARED.
    /// </summary>
    public enum E_FEIMA_ORDER_STATE
    {
        NOT_ACCEPT = 1,
        UNPAID = 2,
        ACCEPTED = 3,
        PREPARED = 31,
        DELIVER = 4,
        FINISH = 5,
        CANCEL = 6,
        REJECT = 7
    }

    public enum E_FILE_TYPE
    {
        菜品信息 = 0,
        结算信息 = 1
    }

    /// <summary>
    /// The first three members match E_PREORDER_MANNER by name and value (0 to 2). 审核 = 3 exists
    /// only here, so casting it to E_PREORDER_MANNER yields an unnamed value.
    /// </summary>
    public enum E_GET_ORDER_MANNER
    {
        推送 = 0,
        轮询 = 1,
        手动 = 2,
        审核 = 3
    }

    public enum E_GET_WEIGHT_STATE
    {
        未初始化 = 0,
        初始化失败 = 1,
        开始获取 = 2,
        成功获取 = 3,
        获取失败 = 4,
        停止获取 = 5
    }

    /// <summary>
    /// 状态灯全灭 is declared last but has value 0, so it is the default of an unset field.
    /// </summary>
    public enum E_INDICATOR
    {
        单价灯亮 = 1,
        总计灯亮 = 2,
        收款灯亮 = 3,
        找零灯亮 = 4,
        状态灯全灭 = 0
    }

    public enum E_INVOKE_TYPE
    {
        流量点菜 = 0
    }

    /// <summary>
    /// Deposit jumps to 9, leaving 4 to 8 undefined.
    /// </summary>
    public enum E_JIESUAN_TYPE
    {
        Common = 0,
        Change = 1,
        Member = 2,
        Coupon = 3,
        Deposit = 9
    }

    public enum E_JZ_STATUS
    {
        交账中 = 0,
        交账成功 = 1,
        交账不成功 = 2,
        无数据交账 = 3
    }

    public enum E_KOUBEI_STATE
    {
        PUSH = 0,
        CANCEL = 1,
        CLOSE = 2,
        RECEIPT = 3,
        REJECT = 4,
        REFUND = 5,
        APPLY_REFUND = 6,
        REFUND_CANCEL = 7,
        REFUNDED = 8,
        REJECT_REFUND = 9,
        PREPARE = 10,
        DELIVER = 11
    }

    public enum E_LOG_SOURCE
    {
        PC = 0,
        Android接口 = 1
    }

    /// <summary>
    /// I_Message_Listener.Status holds one of these; 未连接 = 0 is the default.
    /// </summary>
    public enum E_MESSAGE_CONNECT_STATE
    {
        未连接 = 0,
        已连接 = 1,
        连接中 = 2,
        连接错误 = 3
    }

    public enum E_MESSAGE_LISTENER_TYPE
    {
        ActiveMq = 0,
        SiganlR = 1
    }

    public enum E_MOBILE_PAY_TYPE
    {
        支付宝 = 0,
        微支付 = 1,
        银联支付 = 2
    }

    /// <summary>
    /// ISoundManager.Sound takes one of these to choose the sound.
    /// </summary>
    public enum E_ORDER_SOUND
    {
        新订单 = 0,
        待确认订单 = 1,
        微信桌台支付成功 = 2,
        微信外卖送达时间提醒 = 3,
        新的口碑订单 = 4
    }

    /// <summary>
    /// Values run 0 to 25, then 30 to 32, then 51 to 60, and numbers in the gaps, such as 40, cast
    /// to unnamed values. calvavex and 再惠 are 54 and 55 here but 1 and 2 in E_THIRD_DEVELOPER, so
    /// the two enums cannot be cast into each other.
    /// </summary>
    public enum E_ORDER_SOURCE
    {
        客户端中餐 = 0,
        客户端快餐奶茶 = 1,
        微信订单 = 2,
        口碑后付 = 3,
        口碑先付 = 4,
        嬷嬷移动端 = 5,
        菜谱 = 6,
        点菜宝 = 7,
        微信外卖 = 8,
        美团外卖 = 9,
        饿了么外卖 = 10,
        支付宝订单 = 11,
        无公众号订单 = 12,
        公众号点单 = 13,
        么么美食小程序订单 = 14,
        商家小程序订单 = 15,
        商家小程序外卖订单 = 16,
        商家小程序自提订单 = 17,
        么么美食小程序外卖订单 = 18,
        么么美食小程序自提订单 = 19,
        无公众号外卖订单 = 20,
        无公众号自提订单 = 21,
        有公众号外卖订单 = 22,
        有公众号自提订单 = 23,
        支付宝外卖订单 = 24,
        支付宝自提订单 = 25,
        手机端自助押金 = 30,
        PC端自助押金 = 31,
        微信小程序端自助押金 = 32,
        商有外卖 = 51,
        商有自提 = 52,
        商有快餐 = 53,
        calvavex = 54,
        再惠 = 55,
        安卓原生快餐 = 56,
        同程本地小程序订单 = 57,
        同程本地小程序外卖订单 = 58,
        同程本地小程序自提订单 = 59,
        安卓自助大屏 = 60
    }

    public enum E_PARAM_MODE
    {
        Binary = 0,
        xml = 1,
        ios_xml = 2,
        ios_xml_encrypt = 3
    }

    public enum E_PAY_TYPE
    {
        现金 = 0,
        银行卡 = 1,
        会员卡 = 2,
        签单 = 3,
        手机支付 = 4,
        优惠券 = 5,
        推广券 = 6,
        积分 = 7,
        口碑实收 = 8
    }

    public enum E_PREORDER_MANNER
    {
        推送 = 0,
        轮询 = 1,
        手动 = 2
    }

    public enum E_PRINTER_TYPE
    {
        其他打印机 = 0,
        网络打印机 = 1,
        USB打印机 = 2,
        串口打印机 = 3,
        蓝牙打印机 = 4,
        系统打印机 = 5,
        标签打印机 = 6
    }

    public enum E_PRINT_ALIGN
    {
        左对齐 = 0,
        居中 = 1,
        右对齐 = 2
    }

    /// <summary>
    /// 打印正常 and 打印成功 both equal 2, so they compare equal, and ToString or Enum.GetName for 2 may
    /// return either name. A switch also cannot list both as separate cases.
    /// </summary>
    public enum E_PRINT_STATE
    {
        未连接 = 0,
        打印异常 = 1,
        打印正常 = 2,
        打印成功 = 2,
        中止打印 = 3,
        缺纸 = 4,
        纸将尽 = 5,
        卡纸 = 6,
        打印头过热 = 7,
        上盖打开 = 8,
        切刀错误 = 9,
        强制停止打印 = 10
    }

    public enum E_PaperType
    {
        八十毫米 = 0,
        五十八毫米 = 1,
        标签40乘30 = 2,
        标签60乘40 = 3,
        标签80乘60 = 4,
        七十六毫米 = 5,
        标签35乘25 = 6
    }

    /// <summary>
    /// Codes run from 1 to 17 with no gaps; 0 has no name.
    /// </summary>
    public enum E_READ_DEVICE_STATUS
    {
        STATUS_OK = 1,
        STATUS_STOPPRINT = 2,
        STATUS_CLEAR_STOPPRINT_END = 3,
        STATUS_COVEROPEN = 4,
        STATUS_PAPEREND = 5,
        STATUS_CUTTER_ERROR = 6,
        STATUS_PAPERNEAREND = 7,
        STATUS_PAPERJAM = 8,
        STATUS_OVERTEMPERATURE = 9,
        STATUS_PRINTING = 10,
        STATUS_PRINT_DONE = 11,
        STATUS_PRINT_UNDONE = 12,
        STATUS_OFFLINE = 13,
        STATUS_ABNORMAL = 14,
        STATUS_DEVTIMEOUT = 15,
        STATUS_PRNCTRL = 16,
        STATUS_NOPRNCTRL = 17
    }

    /// <summary>
    /// 4, 5 and 17 are unused, so the values are not contiguous; use Enum.GetValues rather than a
    /// counter to visit all members.
    /// </summary>
    public enum E_RUN_MODE
    {
        中餐 = 0,
        快餐 = 1,
        触摸屏 = 2,
        奶茶版 = 3,
        半自助版 = 6,
        库存生产 = 7,
        会员充值 = 8,
        触摸版中餐 = 9,
        会员操作 = 10,
        零售版 = 11,
        火锅版 = 12,
        西餐版 = 13,
        咖啡厅版 = 14,
        扫码出库 = 15,
        库存称重 = 16,
        智盘点菜 = 18,
        新版快餐 = 19,
        烘焙版 = 20
    }

    public enum E_Runtime_Environment
    {
        test = 0,
        demo = 1,
        official = 2
    }

    public enum E_SHOW_FORM_TYPE
    {
        大华价格标签电子秤 = 0,
        公告 = 1
    }

    public enum E_SOUND_COMPONENT
    {
        SoundPlayer = 0,
        MediaPlayer = 1
    }

    public enum E_TABLE_STATE
    {
        开台 = 1,
        已点单 = 2,
        脏台 = 3
    }

    /// <summary>
    /// Contiguous from 0 to 13, with 未知 = 0 as the unset default.
    /// </summary>
    public enum E_TAB_TYPE
    {
        未知 = 0,
        主界面 = 1,
        营业 = 2,
        会员 = 3,
        采购 = 4,
        报表 = 5,
        设置 = 6,
        库存 = 7,
        外卖 = 8,
        总部 = 9,
        注册 = 10,
        微信 = 11,
        营销 = 12,
        维修 = 13
    }

    public enum E_THIRD_DEVELOPER
    {
        商有 = 0,
        calvavex = 1,
        再惠 = 2
    }

    public enum E_TIAOMA_CODE
    {
        Code39 = 0,
        Code128B = 1
    }

    /// <summary>
    /// ITTSManager.VoiceType reports one of these.
    /// </summary>
    public enum E_TTS_TYE
    {
        BaiDu = 0,
        WindowsSpeach = 1,
        BaiDuAPI = 2
    }

    /// <summary>
    /// Values fall into groups: 0 to 2, 11 to 13, and 21. Numbers between the groups are unnamed.
    /// </summary>
    public enum E_WAIMAI_SOURCE
    {
        前台外卖 = 0,
        微信外卖 = 1,
        团购 = 2,
        美团 = 11,
        饿了么 = 12,
        百度 = 13,
        商有 = 21
    }

    public enum E_WEIGHT_BRAND
    {
        衡达 = 0,
        顶尖 = 1,
        迪宝 = 2,
        大华 = 3,
        托利多 = 4,
        耐克斯 = 5,
        容大 = 6
    }

    public enum E_ZHIPAN_TYPE
    {
        陆嘉壹 = 0,
        联信 = 1,
        迅盘 = 2,
        浩顺 = 3,
        锐星标签智盘 = 4
    }

    /// <summary>
    /// It shares values 1 and 3 (SUCCESS, CLOSE) with DishStatus, but 0 and 2 mean different
    /// states, so the two enums are not interchangeable.
    /// </summary>
    public enum OrderStatus
    {
        WAIT_PAY = 0,
        SUCCESS = 1,
        FINISH = 2,
        CLOSE = 3
    }

    /// <summary>
    /// This PayType differs from AlsaTec.ShouYin.PayType; the same number means different payments
    /// in each.
    /// </summary>
    public enum PayType
    {
        ONLINE = 0,
        OFFLINE_ALIPAY = 1,
        OFFLINE_WECHAT = 2,
        OFFLINE_BANKCARD = 3,
        OFFLINE_CASH = 4,
        OFFLINE_POINTS = 5,
        OFFLINE_STORED_VALUE_CARD = 6,
        OFFLINE_KOUBEI_VOUCHER = 7,
        OFFLINE_MEITUAN = 8,
        OFFLINE_OTHER = 9
    }

    /// <summary>
    /// Members are distinct powers of two, so they combine with |. For example, FirstLetterOnly |
    /// EnableUnicodeLetter is 5, and 0, meaning no option set, has no named member.
    /// </summary>
    [Flags]
    public enum SpellOptions
    {
        FirstLetterOnly = 1,
        TranslateUnknowWordToInterrogation = 2,
        EnableUnicodeLetter = 4
    }

    public enum eAreaDifferentType
    {
        AllSame = 0,
        AllDifferent = 1,
        Partial = 2
    }

    public enum eGrayMode
    {
        ArithmeticAverage = 0,
        WeightedAverage = 1
    }

    public enum ePictureFileFormat
    {
        Bmp = 0,
        Gif = 1,
        Icon = 2,
        Jpeg = 3,
        Png = 4
    }

    public enum E_REQUEST_STATUS
    {
        request_none = 0,
        request_success = 1,
        request_fail = 2
    }

    /// <summary>
    /// 处理结果, 与 HandleResult.ResultCode 一致: 0 成功
    /// </summary>
    public enum E_HANDLE_RESULT
    {
        成功 = 0,
        失败 = 1
    }

    public enum E_PAY_CHANNEL
    {
        /// <summary>
        /// ICBC gets the implicit value 0, which is also what an unset field holds.
        /// </summary>
        ICBC
    }

    public enum E_DEVICE_TYPE
    {
        扫描枪
    }

    /// <summary>
    /// 支付方式交易码(两位补零后即 trans), 与 Plugin.E_SHANGYUNHUI_PAY_TRANS 同号
    /// </summary>
    public enum TransType
    {
        /// <summary>
        /// 0, 3 and 5 have no member here.
        /// </summary>
        WeiXin = 1,
        ZhiFuBao = 2,
        YinHangKa = 4,
        WangDian = 6
    }

    /// <summary>
    /// LocalParams 中口碑参数的名称
    /// </summary>
    public enum E_KOUBEI_SETTING
    {
        KouBeiToken
    }

    /// <summary>
    /// ThirdChildOrderRecords.Status: 0 未处理(与 ZaiHuiOrderHandler.E_HANDLED_STATE.未处理 同值)
    /// </summary>
    public enum E_ZAIHUI_CHILDORDER_STATUS
    {
        NONE = 0
    }

    /// <summary>
    /// BaseSystemConfig 的参数名
    /// </summary>
    public enum E_SYSTEMCONFIG
    {
        WXInvoiceParameter
    }

    /// <summary>
    /// SysTableState.TableState: 3 订单已结账、桌台未清(MobileInterface 按 3 判断)
    /// </summary>
    public enum EnumSysTableState
    {
        Table_Waiting_Recheck = 3
    }

    /// <summary>
    /// ShellExecute 的窗口显示方式
    /// </summary>
    public enum E_Show_Commands
    {
        /// <summary>
        /// 0 is the Win32 SW_HIDE show command, passed so the launched window stays hidden.
        /// </summary>
        SW_HIDE = 0
    }
}
