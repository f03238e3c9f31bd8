namespace IxneVio.Tools.Enums
{
    /// <summary>
    /// 组件状态
    /// </summary>
    public enum ComponentStatus
    {
        /// <summary>
        /// Ready is 0, so a default-initialized field already reads as Ready.
        /// </summary>
        Ready,
        Initing,
        InitFail,
        Error
    }

    /// <summary>
    /// 请求桌台号的状态
    /// </summary>
    public enum RequestStatus
    {
        /// <summary>
        /// 正在请求
        /// </summary>
        Requesting=0x01,

        /// <summary>
        /// 正在解析数据
        /// </summary>
        Procsess=0x02,

        /// <summary>
        /// 请求成功
        /// </summary>
        Complete=0x03,

        /// <summary>
        /// 请求失败
        /// </summary>
        Fail=0x04,

        /// <summary>
        /// 请求等待
        /// </summary>
        Null=0x05
    }

    /// <summary>
    /// TCP数据包长度
    /// </summary>
    public enum DishUnitLength
    { 
        /// <summary>
        /// These are lengths in bytes, not ordinal values.
        /// </summary>
        Full = 63,
        Short = 50
    }

    /// <summary>
    /// 登录状态
    /// </summary>
    public enum LoginStatus
    {
        /// <summary>
        /// Logout is implicitly 1.
        /// </summary>
        Login=0x00,
        Logout
    }

    /// <summary>
    /// 发送包类型
    /// </summary>
    public enum SendMsgType
    {
        /// <summary>
        /// The values run from 0 to 6 in declaration order; keep that order if these values go on
        /// the wire.
        /// </summary>
        Login=0x00,
        LogOut,
        OrderDish,
        BalanceQuery,
        Test,
        ShakeHand,
        NewStockAdded
    }

    /// <summary>
    /// 连接状态
    /// </summary>
    public enum ConnStatus
    {
        /// <summary>
        /// The values match KeepAliveStatus, where Conning is 1 and Conned is 2.
        /// </summary>
        Disconnect=0x00,
        Connecting=0x01,
        Connected=0x02
    }

    /// <summary>
    /// 库存状态
    /// </summary>
    public enum StockStatus
    { 
        /// <summary>
        /// 库存为空
        /// </summary>
        Empty=00,

        /// <summary>
        /// 有剩余库存
        /// </summary>
        InStock=01,

        /// <summary>
        /// 过期
        /// </summary>
        OutOfDate=02,

        /// <summary>
        /// 被销毁（破损，瘪等）
        /// </summary>
        Destoryed=03,

        /// <summary>
        /// 已售出
        /// </summary>
        Sold=04
    }

    /// <summary>
    /// 显示器的模式
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Implicit values 0 to 5.
        /// </summary>
        MainOnly,
        MainPlusCOM,     
        MainPlusSmall,
        MainPlusBigPlusCOM,
        MBS,
        AllInMain
    }

    /// <summary>
    /// 设备运行模式
    /// </summary>
    public enum RunMode
    {
        /// <summary>
        /// The later members take 1, 2 and 3 in order.
        /// </summary>
        Running=0x00,
        Maintenancing,
        ElegantCloseing,
        Debugging
    }

    /// <summary>
    /// 设备状态
    /// </summary>
    public enum MachineStatus
    { 
        /// <summary>
        /// Starts at 1, so a default of 0 is not a defined state.
        /// </summary>
        Ready=0x01,
        Working,
        Offline
    }


    public enum GatePackageType
    {
        /// <summary>
        /// 0x81 is distinct from 0x00, so the two packet kinds can be told apart from a single type
        /// byte.
        /// </summary>
        KeepAlive = 0x81,
        CardNumber = 0x00
    }

    public enum ATMDeviceType
    { 
        /// <summary>
        /// Explicit device numbers that are not sequential; each value is fixed by its assignment.
        /// </summary>
        PinPad=3,
        ThermalPrinter=7,
        UPS=6,
        CardPrinter=12,
        UnionPayCardReader=9,
        BillValidator=10,
        IDCardReader=11,
        FingerPrint=13,
        BillDispense=14
    }

    public enum ThermalPrinterStatus
    {
        /// <summary>
        /// Codes appear grouped by leading digit: 1xxxxx for normal, 3xxxxx for paper and
        /// mechanism, 4xxxxx for faults. Busy is 107001.
        /// </summary>
        Normal=107000,
        Busy,

        /// <summary>
        /// 缺纸
        /// </summary>
        PaperLess=307001,

        /// <summary>
        /// 缺纸
        /// </summary>
        OutOfPaper=307002,

        /// <summary>
        /// 机械故障
        /// </summary>
        PaperBlock=307003,

        /// <summary>
        /// 通信故障
        /// </summary>
        CommunicationFail=407001,

        /// <summary>
        /// 设备故障
        /// </summary>
        DeviceFail,

        /// <summary>
        /// 刀片报警
        /// </summary>
        CuttingKnifeFail,

        /// <summary>
        /// 打印头过热
        /// </summary>
        PrintheadHot,

        /// <summary>
        /// 打印头弹出
        /// </summary>
        PrintheadOut,

        /// <summary>
        /// 端口未发现
        /// </summary>
        PortNotFound,

        /// <summary>
        /// 打开串口失败
        /// </summary>
        OpenPortFail,

        /// <summary>
        /// 设备无响应
        /// </summary>
        DeviceNoResopnse,

        /// <summary>
        /// 数据接收失败
        /// </summary>
        DataRecvFail
    }

    public enum PinPadStatus
    {
        /// <summary>
        /// Members after an explicit value count up from it, so SetWorkStatusFail is 303002 and
        /// CommunicationFail is 403002.
        /// </summary>
        Normal=103000,
        /// <summary>
        /// 加密数据失败
        /// </summary>
        SetWorkKeyFail=303001,

        /// <summary>
        /// 获取工作状态失败
        /// </summary>
        SetWorkStatusFail,

        /// <summary>
        /// 获取加密数据失败
        /// </summary>
        GetCiphertextFail,

        /// <summary>
        /// 获取真实数据失败
        /// </summary>
        GetTextFail,

        /// <summary>
        /// 密钥设置失败
        /// </summary>
        MasterKeyFail=403001,

        /// <summary>
        /// 通信错误
        /// </summary>
        CommunicationFail,

        /// <summary>
        /// 端口未发现
        /// </summary>
        PortNotFound,

        /// <summary>
        /// 打开串口失败
        /// </summary>
        OpenPortFail,

        /// <summary>
        /// 设备无响应
        /// </summary>
        DeviceNoResopnse,
        /// <summary>
        /// 数据接收失败
        /// </summary>
        DataRecvFail
    }

    public enum UnionPayCardReaderStatus
    { 
        /// <summary>
        /// CardOnDoor through PowerOnFail take 109001 to 109005.
        /// </summary>
        Normal=109000,
        /// <summary>
        /// 卡在口
        /// </summary>
        CardOnDoor,

        /// <summary>
        /// 卡在机内
        /// </summary>
        CardInMachine,
        
        /// <summary>
        /// 读卡失败
        /// </summary>
        ReadCardFail,

        /// <summary>
        /// 读卡失败
        /// </summary>
        InputCardFail,

        /// <summary>
        /// 上电失败
        /// </summary>
        PowerOnFail,

        /// <summary>
        /// 接触故障
        /// </summary>
        PoorContact=309001,

        /// <summary>
        /// 卡片失效
        /// </summary>
        NullCard=309002,

        /// <summary>
        /// 设备故障
        /// </summary>
        DeviceFail=409001,

        /// <summary>
        /// 端口未发现
        /// </summary>
        PortNotFound,

        /// <summary>
        /// 打开串口失败
        /// </summary>
        OpenPortFail,

        /// <summary>
        /// 设备无响应
        /// </summary>
        DeviceNoResopnse,

        /// <summary>
        /// 数据接收失败
        /// </summary>
        DataRecvFail
    }

    public enum CtrlType
    {
        /// <summary>
        /// Values are not contiguous, so a cast from a raw byte may produce an undefined member.
        /// </summary>
        kCtrlUnknown = 0,

        kCtrlButton = 0x10,

        kCtrlText = 0x11,

        kCtrlProgress = 0x12,

        kCtrlSlider = 0x13,

        kCtrlMeter = 0x14,

        kCtrlAnimation = 0x26,
    };

    public enum CtrlMsgType
    {
        /// <summary>
        /// Hex and decimal values are mixed: the graph messages 48 to 52 are 0x30 to 0x34.
        /// </summary>
        kCtrlMsgSetCurrentScreen = 0, //设置当前屏显，仅当widget类型为STD_WIDGET_SCREEN_MANAGER时有效

        kCtrlMsgGetCurrentScreen = 1, //读取当前屏显，仅当widget类型为STD_WIDGET_SCREEN_MANAGER时有效

        kCtrlMsgSetFoucus = 2, //设置焦点，仅当widget类型为STD_WIDGET_SCREEN时有效

        kCtrlMsgSetVisible = 3, //设置显示状态

        kCtrlMsgSetData = 0x10, //设置数据

        kCtrlMsgGetData = 0x11, //读取数据

        kCtrlMsgAnimationStart = 0x20, //播放动画

        kCtrlMsgAnimationStop = 0x21, //停止动画

        kCtrlMsgAnimationPause = 0x22, //暂停动画

        kCtrlMsgAnimationPlayFrame = 0x23, //播放指定动画帧

        kCtrlMsgAnimationPlayPrev = 0x24, //播放前一帧

        kCtrlMsgAnimationPlayNext = 0x25, //播放后一帧

        kCtrlMsgAnimationNotify = 0X26, //动画事件通知

        kCtrlMsgGraphChannelAdd = 48,

        kCtrlMsgGraphChannelDel = 49,

        kCtrlMsgGraphChannelDataAdd = 50,

        kCtrlMsgGraphChannelDataClear = 51,

        kCtrlMsgGraphSetViewport = 52
    }

    public enum ScreenPageState
    {
        /// <summary>
        /// Explicit values 0 to 2.
        /// </summary>
        eTimeout = 0x00,
        eTimingoutCancel = 0x01,
        eClickConfirm = 0x02
    }

    public enum BillValidatorStatus
    {
        /// <summary>
        /// MoneyOnDoor through Closed take 110001 to 110011.
        /// </summary>
        Normal=110000,

        /// <summary>
        /// 钞票在口
        /// </summary>
        MoneyOnDoor,

        /// <summary>
        /// 钞票在港
        /// </summary>
        MoneyInMachine,

        /// <summary>
        /// 清点成功
        /// </summary>
        MoneyValidatSeccess,

        /// <summary>
        /// 收款中
        /// </summary>
        Reciveing,

        /// <summary>
        /// 清点中
        /// </summary>
        Sort,

        /// <summary>
        /// 清点成功
        /// </summary>
        SortSeccess,

        /// <summary>
        /// 接收完成
        /// </summary>
        RecvDone,

        /// <summary>
        /// 开始收款
        /// </summary>
        BeginRecv,

        /// <summary>
        /// 收款完成
        /// </summary>
        EndRecv,

        /// <summary>
        /// Block is 110010 and Closed is 110011.
        /// </summary>
        Block,
        Closed,

        /// <summary>
        /// BoxOut is 310002, and PortNotFound through DataRecvFail take 410002 to 410005.
        /// </summary>
        MoneyFull=310001,

        /// <summary>
        /// 钱箱移除
        /// </summary>
        BoxOut,

        /// <summary>
        /// 门板不到位
        /// </summary>
        DoorBlock=410001,

        /// <summary>
        /// 端口未发现
        /// </summary>
        PortNotFound,

        /// <summary>
        /// 打开串口失败
        /// </summary>
        OpenPortFail,

        /// <summary>
        /// 设备无响应
        /// </summary>
        DeviceNoResopnse,

        /// <summary>
        /// 数据接收失败
        /// </summary>
        DataRecvFail
    }

    /// <summary>
    /// 时间对比状态
    /// </summary>
    public enum TimeCheckStatus
    { 
        /// <summary>
        /// The gaps are explicit: Late is 2, Absence is 5 and OutRange is 7.
        /// </summary>
        Ok=1,
        Late,
        Absence = 5,
        OutRange = 7
    }
}
