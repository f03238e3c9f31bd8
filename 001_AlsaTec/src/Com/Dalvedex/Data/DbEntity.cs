/*
 * Defines record types for SMS, stores, commodities, sales orders, accounts, menus, users, logs,
 * media and store settings, each deriving from Entity. Every member is a public auto-implemented
 * property with both accessors, so nothing here validates, defaults, computes or links values:
 * what a caller sets is what it reads back. Unset members keep language defaults: null for strings
 * and arrays, 0 for numbers, false for bools, '\0' for char and DateTime.MinValue for dates.
 * Related values, such as before, change and after amounts, are filled in separately by callers.
 * UID is a string in most types but an int in a few, and some types have none.
 */
using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// Holds one SMS send record; its count properties are independent integers, and nothing here
    /// checks that they agree with each other or with PhoneList.
    /// </summary>
    public class SmsLog : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string SmsAccountUID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// The whole recipient list is held as one string; no code here splits or counts it, so
        /// SendCount is not derived from it and the two can disagree.
        /// </summary>
        public string PhoneList
        {
            set;
            get;
        }

        /// <summary>
        /// BeforeCount, SendCount and AfterCount are each set by the caller; with BeforeCount 100
        /// and SendCount 3, AfterCount stays 0 until the caller stores the result, since no
        /// arithmetic happens here.
        /// </summary>
        public int BeforeCount
        {
            set;
            get;
        }

        public int SendCount
        {
            set;
            get;
        }

        public int AfterCount
        {
            set;
            get;
        }

        /// <summary>
        /// Any int is accepted here; there is no enum or range check, so the meaning of each value
        /// rests with the code that writes and reads it.
        /// </summary>
        public int Status
        {
            set;
            get;
        }

        /// <summary>
        /// DateTime is a value type, so an unset AddTime reads as DateTime.MinValue rather than
        /// null; readers that want to detect "not set" must compare against that default.
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }

        public string MessageContent
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Links an SMS account to a store through SmsAccountUID, GroupID and StoreID, with a running
    /// SendCount that nothing in this class increments.
    /// </summary>
    public class SmsStore : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string SmsAccountUID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// IsRegister and RegisterUID are set separately; a record can say true with a null
        /// RegisterUID, or false with one filled in, unless callers keep them in step.
        /// </summary>
        public bool IsRegister
        {
            set;
            get;
        }

        public string RegisterUID
        {
            set;
            get;
        }

        public int SendCount
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds one commodity belonging to a store, with stock, price, codes and audit fields; GroupID
    /// and StoreID are ints while UID and TypeID are strings.
    /// </summary>
    public class StoreCommodity : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// TypeID is a string, unlike the int GroupID and StoreID beside it, so lookups by type
        /// compare text and not numbers.
        /// </summary>
        public string TypeID
        {
            set;
            get;
        }

        public string CommodityName
        {
            set;
            get;
        }

        public string BarCode
        {
            set;
            get;
        }

        public string QuickCode
        {
            set;
            get;
        }

        public string PinYin
        {
            set;
            get;
        }

        public string SalesUnitID
        {
            set;
            get;
        }

        public string SalesUnitName
        {
            set;
            get;
        }

        /// <summary>
        /// CurrentCount is a decimal, so fractional quantities such as 2.5 are stored exactly, and
        /// negative values are not rejected here.
        /// </summary>
        public decimal CurrentCount
        {
            set;
            get;
        }

        /// <summary>
        /// Price uses decimal, which keeps base-ten amounts such as 0.1 exact where a double would
        /// round.
        /// </summary>
        public decimal Price
        {
            set;
            get;
        }

        public string Specification
        {
            set;
            get;
        }

        /// <summary>
        /// ABCCatalog holds a single char; when never set it reads as '\0', not a letter, so
        /// readers should handle that value.
        /// </summary>
        public char ABCCatalog
        {
            set;
            get;
        }

        public int ShelfLife
        {
            set;
            get;
        }

        public int DisplayOrder
        {
            set;
            get;
        }

        public string Memo
        {
            set;
            get;
        }

        /// <summary>
        /// A newly constructed commodity has IsEnable false by default, so it reads as disabled
        /// until a caller sets it to true.
        /// </summary>
        public bool IsEnable
        {
            set;
            get;
        }

        public string BAK
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        /// <summary>
        /// UpdateTime and AddTime are both DateTime.MinValue on a new instance, so "never updated"
        /// reads as that default and not as null.
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds the header of a store sales order; TotalMoney is a stored figure and is not summed
    /// from any order lines here.
    /// </summary>
    public class StoreSalesOrder : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public string OrderCode
        {
            set;
            get;
        }

        /// <summary>
        /// OrderStatus is a plain int with no check here; which numbers are valid is decided by the
        /// code that sets it.
        /// </summary>
        public int OrderStatus
        {
            set;
            get;
        }

        public DateTime OrderTime
        {
            set;
            get;
        }

        /// <summary>
        /// TotalMoney is kept as given; a caller that changes order contents must set it again, as
        /// nothing recalculates it.
        /// </summary>
        public decimal TotalMoney
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUserID
        {
            set;
            get;
        }

        /// <summary>
        /// AddUesrName is stored apart from AddUserID; setting one leaves the other untouched, so
        /// both must be filled when an order is added.
        /// </summary>
        public string AddUesrName
        {
            set;
            get;
        }

        public string Memo
        {
            set;
            get;
        }

        public string BanCiHaoID
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds a store's money balances: CurrentMoney and ZengSongMoney as decimals, each with a
    /// string partner ending in Enc.
    /// </summary>
    public class SysAccount : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public bool GroupPay
        {
            set;
            get;
        }

        /// <summary>
        /// CurrentMoney and CurrentMoneyEnc are separate properties; changing one does not update
        /// the other, so a caller that changes the balance must also set the string partner itself.
        /// </summary>
        public decimal CurrentMoney
        {
            set;
            get;
        }

        /// <summary>
        /// ZengSongMoney is a balance kept apart from CurrentMoney; nothing here adds the two or
        /// moves money between them.
        /// </summary>
        public decimal ZengSongMoney
        {
            set;
            get;
        }

        /// <summary>
        /// CurrentMoneyEnc is a plain string; this class neither produces nor checks it against
        /// CurrentMoney.
        /// </summary>
        public string CurrentMoneyEnc
        {
            set;
            get;
        }

        public string ZengSongMoneyEnc
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// 净值账户账户明细
    /// </summary>
    public class SysAccountDetail : Entity
    {
        /// <summary>
        /// The detail rows are keyed by a string UID and scoped by int GroupID and StoreID,
        /// matching the fields of SysAccount.
        /// </summary>
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 交易类型
        /// </summary>
        public int TransType
        {
            set;
            get;
        }

        /// <summary>
        /// BeforeMoney, TransMoney and AfterMoney are independent; with BeforeMoney 100 and
        /// TransMoney 20, AfterMoney stays 0 until the caller writes the result it computed, for
        /// example 120 or 80.
        /// </summary>
        public decimal BeforeMoney
        {
            set;
            get;
        }

        public decimal TransMoney
        {
            set;
            get;
        }

        public decimal AfterMoney
        {
            set;
            get;
        }

        /// <summary>
        /// A second before, change and after triple tracks ZengSong money apart from the main
        /// balance, again with no arithmetic done in this class.
        /// </summary>
        public decimal BeforeZengSongMoney
        {
            set;
            get;
        }

        public decimal TransZengSongMoney
        {
            set;
            get;
        }

        public decimal AfterZengSongMoney
        {
            set;
            get;
        }

        /// <summary>
        /// OrderID and PayOrderID are two separate string references; either may be null, and
        /// nothing here requires one when the other is set.
        /// </summary>
        public string OrderID
        {
            set;
            get;
        }

        public string PayOrderID
        {
            set;
            get;
        }

        /// <summary>
        /// PayMethodID and PayMethodName are both stored, so a renamed pay method does not change
        /// names already saved on earlier rows.
        /// </summary>
        public string PayMethodID
        {
            set;
            get;
        }

        public string PayMethodName
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        /// <summary>
        /// 0=正常,10=已删除
        /// </summary>
        public int Status
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysBank keys its rows by an int UID, unlike most types in this namespace, which use strings.
    /// </summary>
    public class SysBank : Entity
    {
        public int UID
        {
            set;
            get;
        }

        public string BankName
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysCity has no UID; its three strings are its only data, and CityName and ProvinceName link
    /// to other types by text rather than by key.
    /// </summary>
    public class SysCity : Entity
    {
        public string CityName
        {
            set;
            get;
        }

        public string ProvinceName
        {
            set;
            get;
        }

        public string CityCode
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds a company user: login, name, department link and audit fields; DepartmentID is a
    /// string, matching the string UID of SysOrganization.
    /// </summary>
    public class SysCompanyUser : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string LoginID
        {
            set;
            get;
        }

        public string TrueName
        {
            set;
            get;
        }

        public string Password
        {
            set;
            get;
        }

        public string DepartmentID
        {
            set;
            get;
        }

        public bool IsManager
        {
            set;
            get;
        }

        public string Tel
        {
            set;
            get;
        }

        public string QQ
        {
            set;
            get;
        }

        /// <summary>
        /// Birthday is non-nullable, so an unknown birthday reads as DateTime.MinValue and not
        /// null.
        /// </summary>
        public DateTime Birthday
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        /// <summary>
        /// This type records changes in ModTime and ModUser, where most other types here use
        /// UpdateTime and UpdateUser; code reading either must use the names as they stand.
        /// </summary>
        public DateTime ModTime
        {
            set;
            get;
        }

        public string ModUser
        {
            set;
            get;
        }
    }
    /// <summary>
    /// 关联商户
    /// </summary>
    public class SysCorrelation : Entity
    {
        /// <summary>
        /// Each correlation row ties a string UID to an int GroupID with a KuName and add audit
        /// fields, and nothing more.
        /// </summary>
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public string KuName
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }
    }

    /// <summary>
    /// ParentID is a string that can point at another row's UID, so varieties can form a tree;
    /// nothing here stops loops or missing parents.
    /// </summary>
    public class SysGoodsVarieties : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string GoodsVarietiesNo
        {
            set;
            get;
        }

        public string GoodsVarietiesName
        {
            set;
            get;
        }

        public string ParentID
        {
            set;
            get;
        }

        public int DisplayOrder
        {
            set;
            get;
        }

        public bool IsEnable
        {
            set;
            get;
        }

        public string Memo
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Links a group to a menu by int IDs; its accessors are written get then set, which behaves
    /// the same as set then get used elsewhere.
    /// </summary>
    public class SysGroupMenu : Entity
    {
        public string UID
        {
            get;
            set;
        }

        public int GroupID
        {
            get;
            set;
        }

        /// <summary>
        /// MenuID is an int, matching the int UID of SysMenu and not the string UID of SysMenus.
        /// </summary>
        public int MenuID
        {
            get;
            set;
        }

        public DateTime AddTime
        {
            get;
            set;
        }

        public string AddUser
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Links a group to a module by GroupID and ModuleID, with add audit fields only, so nothing
    /// here records later changes.
    /// </summary>
    public class SysGroupModule : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int ModuleID
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// 角色额外存储信息
    /// </summary>
    public class SysGroupUserExtra : Entity
    {
        /// <summary>
        /// These extra role details are keyed by a string UID; StoreID and GroupID here are ints,
        /// unlike UID.
        /// </summary>
        public string UID
        {
            set;
            get;
        }

        /// <summary>
        /// 总店，独立店UID
        /// </summary>
        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 商户ID
        /// </summary>
        public int GroupID
        {
            set;
            get;
        }

        /// <summary>
        /// 权限范围，商户下所有门户，集团,商户用-1
        /// </summary>
        public string StoreList
        {
            set;
            get;
        }

        /// <summary>
        /// 角色类型
        /// </summary>
        public int GroupUserType
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        /// <summary>
        /// 如果为加盟商时，隶属的总部
        /// </summary>
        public string ParentID
        {
            set;
            get;
        }

        /// <summary>
        /// 主加盟商
        /// </summary>
        public bool IsZhuFranchisee
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds one operation log row; ModuleName is stored next to ModuleID, so the text stays as
    /// written even if the module later changes.
    /// </summary>
    public class SysLog : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int ModuleID
        {
            set;
            get;
        }

        public string ModuleName
        {
            set;
            get;
        }

        public string LogContent
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public string OperateUser
        {
            set;
            get;
        }

        public DateTime OperateTime
        {
            set;
            get;
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string Bak1
        {
            set;
            get;
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string Bak2
        {
            set;
            get;
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string Bak3
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Records whether a machine, named by MachineName, HardwareID and IPAddress, is allowed for a
    /// store; all identifiers are free text.
    /// </summary>
    public class SysMachineAuth : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public string MachineName
        {
            set;
            get;
        }

        public string HardwareID
        {
            set;
            get;
        }

        public string IPAddress
        {
            set;
            get;
        }

        /// <summary>
        /// IsAllow is false on a new instance, so a record built without setting it reads as not
        /// allowed.
        /// </summary>
        public bool IsAllow
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string Memo1
        {
            set;
            get;
        }

        public string Memo2
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds a media file either inline in Content or by FilePath; both can be set at once, and
    /// nothing here picks between them.
    /// </summary>
    public class SysMedias : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string ParentID
        {
            set;
            get;
        }

        public bool IsDefault
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        /// <summary>
        /// Content returns the array reference it holds, so changing bytes in the returned array
        /// changes this entity's content too.
        /// </summary>
        public byte[] Content
        {
            set;
            get;
        }

        public string FilePath
        {
            set;
            get;
        }

        public string MimeType
        {
            set;
            get;
        }

        public string FileName
        {
            set;
            get;
        }

        public string Memo
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysMenu uses an int UID, and MenuID in SysGroupMenu and SysStoreMenu is an int that can hold
    /// it.
    /// </summary>
    public class SysMenu : Entity
    {
        public int UID
        {
            set;
            get;
        }

        public int RightID
        {
            set;
            get;
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name
        {
            set;
            get;
        }

        /// <summary>
        /// 权限类型
        /// </summary>
        public int MenuType
        {
            set;
            get;
        }

        public string GroupName
        {
            set;
            get;
        }

        public string PageUrl
        {
            set;
            get;
        }

        public string AppVers
        {
            set;
            get;
        }

        public int ModuleID
        {
            set;
            get;
        }

        /// <summary>
        /// DefaultValue is a bool that reads false unless a caller sets it; nothing here applies it
        /// to groups or stores.
        /// </summary>
        public bool DefaultValue
        {
            set;
            get;
        }

        public int GroupNumber
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysMenus is a separate type from SysMenu, with a string UID and MenuTypeName text instead of
    /// the int MenuType.
    /// </summary>
    public class SysMenus : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int RightID
        {
            set;
            get;
        }

        public string MenuName
        {
            set;
            get;
        }

        public string MenuTypeName
        {
            set;
            get;
        }

        public string PageUrl
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Each row describes one table by name, with no UID of its own; TableName and KeyColumn are
    /// the only identifying text.
    /// </summary>
    public class SysMongoConfig : Entity
    {
        public string TableName
        {
            set;
            get;
        }

        public int ColumnType
        {
            set;
            get;
        }

        /// <summary>
        /// SQLStatements is held as one string; no code in this class parses or runs it.
        /// </summary>
        public string SQLStatements
        {
            set;
            get;
        }

        public bool IsEnable
        {
            set;
            get;
        }

        public bool HasStoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 主键
        /// </summary>
        public string KeyColumn
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds one last time per StoreID, with no other key, so callers must avoid two rows for the
    /// same store.
    /// </summary>
    public class SysMongoSyncTime : Entity
    {
        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// LastTime reads DateTime.MinValue until set, which falls before any real time.
        /// </summary>
        public DateTime LastTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// ParentID points at another organization's string UID, letting departments nest; nothing here
    /// checks that the parent exists.
    /// </summary>
    public class SysOrganization : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string DepartmentName
        {
            set;
            get;
        }

        public string ParentID
        {
            set;
            get;
        }

        public string CityName
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysProvince holds only ProvinceName, which is also the text that SysCity and SysRegion store
    /// to name a province.
    /// </summary>
    public class SysProvince : Entity
    {
        public string ProvinceName
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds a deleted object as text: EntityClass and EntityName name it, ObjectContent holds its
    /// content, and DeleteTime and DeleteUser record the removal.
    /// </summary>
    public class SysRecycleBin : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string EntityClass
        {
            set;
            get;
        }

        public string EntityName
        {
            set;
            get;
        }

        public string ShowName
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public DateTime DeleteTime
        {
            set;
            get;
        }

        public string DeleteUser
        {
            set;
            get;
        }

        /// <summary>
        /// ObjectContent is one string; this class does not rebuild the deleted object from it, so
        /// that is left to callers.
        /// </summary>
        public string ObjectContent
        {
            set;
            get;
        }
    }

    /// <summary>
    /// SysRegion names its city and province by text only, so a renamed city leaves old region rows
    /// holding the old name.
    /// </summary>
    public class SysRegion : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string RegioName
        {
            set;
            get;
        }

        public string CityName
        {
            set;
            get;
        }

        public string Province
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds a named store group with add and update audit fields; the UID is a string while
    /// GroupID is an int.
    /// </summary>
    public class SysStoreGroup : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public string GroupName
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUserID
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Keyed by an int UID, like SysStoreInfoExtra, so the two can share one key value for the same
    /// store.
    /// </summary>
    public class SysStoreInfoAttach : Entity
    {
        public int UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        /// <summary>
        /// 店铺类型
        /// </summary>
        public int StoreType
        {
            set;
            get;
        }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsVerified
        {
            set;
            get;
        }

        /// <summary>
        /// 审核时间，非审核用户，由服务器生成
        /// </summary>
        public DateTime VerifyTime
        {
            set;
            get;
        }

        /// <summary>
        /// ValidityDate is non-nullable; a store with no date set reads as DateTime.MinValue, which
        /// is earlier than any real date.
        /// </summary>
        public DateTime ValidityDate
        {
            set;
            get;
        }

        public decimal StorePrice
        {
            set;
            get;
        }

        /// <summary>
        /// The two bools and the two channel ints are set separately; nothing here enforces a
        /// channel value when a flag is true.
        /// </summary>
        public bool IsUseDalvedexZfbPay
        {
            set;
            get;
        }

        public bool IsUseDalvedexWxPay
        {
            set;
            get;
        }

        public int ZfbPayChannel
        {
            set;
            get;
        }

        public int WxPayChannel
        {
            set;
            get;
        }

        /// <summary>
        /// ZfbParam0 to ZfbParam4 are five positional strings; what each slot holds is decided by
        /// the code that reads them.
        /// </summary>
        public string ZfbParam0
        {
            set;
            get;
        }

        public string ZfbParam1
        {
            set;
            get;
        }

        public string ZfbParam2
        {
            set;
            get;
        }

        public string ZfbParam3
        {
            set;
            get;
        }

        public string ZfbParam4
        {
            set;
            get;
        }

        /// <summary>
        /// WxParam0 to WxParam4 mirror the ZfbParam slots for the other pay path, also as untyped
        /// strings.
        /// </summary>
        public string WxParam0
        {
            set;
            get;
        }

        public string WxParam1
        {
            set;
            get;
        }

        public string WxParam2
        {
            set;
            get;
        }

        public string WxParam3
        {
            set;
            get;
        }

        public string WxParam4
        {
            set;
            get;
        }

        /// <summary>
        /// PayTN and AutoPay are stored as given; no logic here acts on them.
        /// </summary>
        public int PayTN
        {
            set;
            get;
        }

        public bool AutoPay
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        /// <summary>
        /// 合约状态（未生效0，生效1，终止2）
        /// </summary>
        public int ContractState
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Store settings keyed by an int UID; most on or off settings here are int, not bool, so
    /// readers compare numbers.
    /// </summary>
    public class SysStoreInfoExtra : Entity
    {
        public int UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        /// <summary>
        /// 店铺类型
        /// </summary>
        public int StoreType
        {
            set;
            get;
        }

        /// <summary>
        /// 店铺名称，用于第三方微信查找分支店铺
        /// </summary>
        public string StoreName
        {
            set;
            get;
        }

        /// <summary>
        /// 是否自有微信，（无微信使用公共公众号，访问URL前缀使用公众域名）
        /// </summary>
        public int IsUseOwnWechat
        {
            set;
            get;
        }

        /// <summary>
        /// 微信号
        /// </summary>
        public string WeChatName
        {
            set;
            get;
        }

        /// <summary>
        /// These Is flags are ints; a value such as 2 is stored as is, so callers must decide
        /// whether to test for 1 or for non-zero.
        /// </summary>
        public int IsDianCai
        {
            set;
            get;
        }

        public int IsWaiMai
        {
            set;
            get;
        }

        public int IsVirtualCard
        {
            set;
            get;
        }

        public int IsShowShopList
        {
            set;
            get;
        }

        public string GhID
        {
            set;
            get;
        }

        public string AppID
        {
            set;
            get;
        }

        public string AppSecret
        {
            set;
            get;
        }

        public string MchID
        {
            set;
            get;
        }

        /// <summary>
        /// Lng and Lat are strings, so any numeric parsing and its failure on bad text happen in
        /// the code that reads them.
        /// </summary>
        public string Lng
        {
            set;
            get;
        }

        public string Lat
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string ConnactName
        {
            set;
            get;
        }

        public string TelePhone
        {
            set;
            get;
        }

        /// <summary>
        /// Bak1 to Bak5 are spare strings with no meaning fixed by this class.
        /// </summary>
        public string Bak1
        {
            set;
            get;
        }

        public string Bak2
        {
            set;
            get;
        }

        public string Bak3
        {
            set;
            get;
        }

        public string Bak4
        {
            set;
            get;
        }

        public string Bak5
        {
            set;
            get;
        }

        /// <summary>
        /// IsEnabled is an int here, while StoreCommodity uses a bool IsEnable, so the two are
        /// tested in different ways.
        /// </summary>
        public int IsEnabled
        {
            set;
            get;
        }

        public int IsWeChatReCharge
        {
            set;
            get;
        }

        public int IsUseMMQ
        {
            set;
            get;
        }

        public int IsHaveWeChatID
        {
            set;
            get;
        }

        public int IsUseMMQBackUrl
        {
            set;
            get;
        }

        public int IsWaiDai
        {
            set;
            get;
        }

        public int IsContract
        {
            set;
            get;
        }
        /// <summary>
        /// 品牌代号（加盟品牌）
        /// </summary>
        public string FranchiseeBrandID
        {
            set;
            get;
        }
        /// <summary>
        /// 加盟商用户名
        /// </summary>
        public string FranchiseeUserID
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Store delivery and credit details keyed by a string UID and an int StoreID; the list-type
    /// fields are single strings that callers split.
    /// </summary>
    public class SysStoreInfoTMP : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 配送方式（0,自取，x1+x2+x3+x4,多种配送方式）
        /// </summary>
        public string PeiSongUID
        {
            set;
            get;
        }

        /// <summary>
        /// Credit and CreditSurplus are independent decimals; nothing here lowers CreditSurplus or
        /// keeps it within Credit.
        /// </summary>
        public decimal Credit
        {
            set;
            get;
        }

        public decimal CreditSurplus
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        /// <summary>
        /// 美团配送方式/饿了吗配送方式（0外送，10到店，11堂食，12到店或堂食用_隔开）
        /// </summary>
        public string StorePeiSongKind
        {
            set;
            get;
        }

        public string YHID
        {
            set;
            get;
        }

        public int Sort
        {
            set;
            get;
        }

        public DateTime YHTime
        {
            set;
            get;
        }

        public decimal BYMoney
        {
            set;
            get;
        }

        public string DYYHID
        {
            set;
            get;
        }

        /// <summary>
        /// BeginTime and EndTime are not ordered by this class, so an EndTime earlier than
        /// BeginTime is accepted.
        /// </summary>
        public DateTime BeginTime
        {
            set;
            get;
        }

        public DateTime EndTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Links a store to a menu by int IDs, with add and update audit fields.
    /// </summary>
    public class SysStoreMenu : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public int MenuID
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }

        public string UpdateUser
        {
            set;
            get;
        }

        public DateTime UpdateTime
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Holds one store payment; BeforePay and AfterPay are dates that the caller computes, and this
    /// class adds no time itself.
    /// </summary>
    public class SysStorePay : Entity
    {
        public string UID
        {
            set;
            get;
        }

        public int GroupID
        {
            set;
            get;
        }

        public int StoreID
        {
            set;
            get;
        }

        public DateTime SubmitTime
        {
            set;
            get;
        }

        /// <summary>
        /// 支付状态（0未支付，1已支付）
        /// </summary>
        public int PayStatus
        {
            set;
            get;
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderSN
        {
            set;
            get;
        }

        /// <summary>
        /// PayTime stays DateTime.MinValue until set, so an unpaid row has that value rather than
        /// null.
        /// </summary>
        public DateTime PayTime
        {
            set;
            get;
        }

        /// <summary>
        /// PayMoney is a decimal and accepts any value, including zero or negative amounts.
        /// </summary>
        public decimal PayMoney
        {
            set;
            get;
        }

        /// <summary>
        /// 使用前离到期日期
        /// </summary>
        public DateTime BeforePay
        {
            set;
            get;
        }

        /// <summary>
        /// 使用后离到期日期
        /// </summary>
        public DateTime AfterPay
        {
            set;
            get;
        }

        public string AddUser
        {
            set;
            get;
        }

        public DateTime AddTime
        {
            set;
            get;
        }
    }
}
