/*
 * Maps one row of the dbo.HisOrderInfo table to an object through LINQ to SQL mapping attributes,
 * with one public property per column, each backed by the private field named in its Storage
 * setting. Every setter follows the same pattern: compare the new value with the stored one, raise
 * PropertyChanging, assign, then raise PropertyChanged with the property's name. A DataContext
 * that tracks an instance uses these two events to learn that the row is dirty and must be written
 * on SubmitChanges. Nothing in the class computes a value or checks one against another; all rules
 * on values come from the column types and nullability declared in the attributes.
 */
namespace Com.Dalvedex.Entity {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.ComponentModel;


	/// <summary>
	/// The table name binds this class to dbo.HisOrderInfo. Implementing both change-notification
	/// interfaces lets LINQ to SQL react to edits as they happen instead of comparing full copies
	/// of each loaded row.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HisOrderInfo")]
	public class HisOrderInfo : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// call, so setters allocate nothing for that event. The cost is that a PropertyChanging
		/// listener cannot tell from the arguments which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the primary key value. A new instance starts with null here and in every other
		/// string field, zero in numeric fields, false in bool fields and DateTime.MinValue in
		/// DateTime fields.
		/// </summary>
		private string _UID;
		
		private int _StoreID;
		
		private string _OrderCode;
		
		private string _TMLCID;
		
		private bool _IsMember;
		
		private bool _IsFromWeb;
		
		private int _PriceType;
		
		private int _TotalPeopleNum;
		
		private string _MemberID;
		
		private string _MemberName;
		
		private int _MemberLevel;
		
		/// <summary>
		/// Backs a TinyInt column, so the byte type already limits values to 0 through 255.
		/// </summary>
		private byte _OrderStatus;
		
		private string _PreordainTypeID;
		
		private string _PreordainID;
		
		private decimal _OrderYuanShiMoney;
		
		private decimal _OrderCostMoney;
		
		private decimal _OrderShiJiMoney;
		
		private decimal _OrderZheKouMoney;
		
		private decimal _OrderYouMianMoney;
		
		private decimal _OrderMoLingMoney;
		
		private decimal _OrderMemberMoney;
		
		private decimal _FaPiaoMoney;
		
		private string _OrderDesc;
		
		private bool _IsMerge;
		
		private string _MergeTag;
		
		private System.DateTime _BeginTime;
		
		private System.DateTime _EndTime;
		
		private int _FanJieSuanNum;
		
		private string _AddUser;
		
		private System.DateTime _AddTime;
		
		private string _AddName;
		
		private string _UpdateUser;
		
		private System.DateTime _UpdateTime;
		
		private string _Memo;
		
		private string _TaiKaHao;
		
		private string _JieSuanUserID;
		
		private string _JieSuanUserName;
		
		/// <summary>
		/// One of three nullable value-type fields; the matching columns omit NOT NULL, so null
		/// here is written to the database as NULL.
		/// </summary>
		private System.Nullable<System.DateTime> _JieSuanTime;
		
		private string _BanCiHaoID;
		
		private string _LianTaiMark;
		
		private System.Nullable<bool> _IsWaiMai;
		
		private string _BAK1;
		
		private string _BAK2;
		
		private string _BAK3;
		
		private string _ManagerID;
		
		private string _ManagerName;
		
		private System.Nullable<bool> _IsEnterPayQueue;
		
		/// <summary>
		/// Backs the Text column that is excluded from update checks; see the BAK5 property.
		/// </summary>
		private string _BAK5;
		
		private string _BAK4;
		
		/// <summary>
		/// Backs a Money column like the other decimal order amounts.
		/// </summary>
		private decimal _OrderFenTanShiShouMoney;
		
		private int _ReportFormat;
		
		/// <summary>
		/// Does no work, so every field keeps the defaults listed above until a property is set or
		/// LINQ to SQL fills the object from a row.
		/// </summary>
		public HisOrderInfo()
		{
		}
		
		/// <summary>
		/// Marked IsPrimaryKey, so LINQ to SQL uses this value for the identity of a tracked object
		/// and in the WHERE clause of its updates and deletes. CanBeNull=false together with
		/// VarChar(40) means the key must be set to a non-null string of at most 40 characters
		/// before insert; nothing here checks that length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UID", DbType="VarChar(40) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string UID
		{
			get
			{
				return this._UID;
			}
			set
			{
				// String != compares contents, so assigning a string equal to the current one,
				// e.g. "A" over "A", raises no events and does not mark the row changed.
				if ((this._UID != value))
				{
					// PropertyChanging fires before the field changes, so a tracker that snapshots
					// original values sees the old value; moving it below the assignment would
					// give the tracker the new value instead.
					this.SendPropertyChanging();
					this._UID = value;
					// The name is a literal; renaming the property without changing this string
					// leaves PropertyChanged listeners with a name that no longer matches any
					// property.
					this.SendPropertyChanged("UID");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL maps to a plain int, so a new object holds 0 here until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreID", DbType="Int NOT NULL")]
		public int StoreID
		{
			get
			{
				return this._StoreID;
			}
			set
			{
				if ((this._StoreID != value))
				{
					this.SendPropertyChanging();
					this._StoreID = value;
					this.SendPropertyChanged("StoreID");
				}
			}
		}
		
		/// <summary>
		/// NVarChar stores Unicode text, unlike the VarChar columns here; the 50-character limit is
		/// enforced only by the database, not by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderCode", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string OrderCode
		{
			get
			{
				return this._OrderCode;
			}
			set
			{
				if ((this._OrderCode != value))
				{
					this.SendPropertyChanging();
					this._OrderCode = value;
					this.SendPropertyChanged("OrderCode");
				}
			}
		}
		
		/// <summary>
		/// VarChar is a non-Unicode column type, so characters outside the database's code page may
		/// not be stored as entered.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TMLCID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string TMLCID
		{
			get
			{
				return this._TMLCID;
			}
			set
			{
				if ((this._TMLCID != value))
				{
					this.SendPropertyChanging();
					this._TMLCID = value;
					this.SendPropertyChanged("TMLCID");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so this column can never hold NULL from this object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMember", DbType="Bit NOT NULL")]
		public bool IsMember
		{
			get
			{
				return this._IsMember;
			}
			set
			{
				if ((this._IsMember != value))
				{
					this.SendPropertyChanging();
					this._IsMember = value;
					this.SendPropertyChanged("IsMember");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsFromWeb", DbType="Bit NOT NULL")]
		public bool IsFromWeb
		{
			get
			{
				return this._IsFromWeb;
			}
			set
			{
				if ((this._IsFromWeb != value))
				{
					this.SendPropertyChanging();
					this._IsFromWeb = value;
					this.SendPropertyChanged("IsFromWeb");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceType", DbType="Int NOT NULL")]
		public int PriceType
		{
			get
			{
				return this._PriceType;
			}
			set
			{
				if ((this._PriceType != value))
				{
					this.SendPropertyChanging();
					this._PriceType = value;
					this.SendPropertyChanged("PriceType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPeopleNum", DbType="Int NOT NULL")]
		public int TotalPeopleNum
		{
			get
			{
				return this._TotalPeopleNum;
			}
			set
			{
				if ((this._TotalPeopleNum != value))
				{
					this.SendPropertyChanging();
					this._TotalPeopleNum = value;
					this.SendPropertyChanged("TotalPeopleNum");
				}
			}
		}
		
		/// <summary>
		/// Declared NOT NULL with CanBeNull=false, so a null value must be replaced, for example by
		/// an empty string, before the row is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string MemberID
		{
			get
			{
				return this._MemberID;
			}
			set
			{
				if ((this._MemberID != value))
				{
					this.SendPropertyChanging();
					this._MemberID = value;
					this.SendPropertyChanged("MemberID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberName", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string MemberName
		{
			get
			{
				return this._MemberName;
			}
			set
			{
				if ((this._MemberName != value))
				{
					this.SendPropertyChanging();
					this._MemberName = value;
					this.SendPropertyChanged("MemberName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberLevel", DbType="Int NOT NULL")]
		public int MemberLevel
		{
			get
			{
				return this._MemberLevel;
			}
			set
			{
				if ((this._MemberLevel != value))
				{
					this.SendPropertyChanging();
					this._MemberLevel = value;
					this.SendPropertyChanged("MemberLevel");
				}
			}
		}
		
		/// <summary>
		/// TinyInt maps to byte, so values above 255 or below 0 cannot be assigned at all.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderStatus", DbType="TinyInt NOT NULL")]
		public byte OrderStatus
		{
			get
			{
				return this._OrderStatus;
			}
			set
			{
				if ((this._OrderStatus != value))
				{
					this.SendPropertyChanging();
					this._OrderStatus = value;
					this.SendPropertyChanged("OrderStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreordainTypeID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string PreordainTypeID
		{
			get
			{
				return this._PreordainTypeID;
			}
			set
			{
				if ((this._PreordainTypeID != value))
				{
					this.SendPropertyChanging();
					this._PreordainTypeID = value;
					this.SendPropertyChanged("PreordainTypeID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreordainID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string PreordainID
		{
			get
			{
				return this._PreordainID;
			}
			set
			{
				if ((this._PreordainID != value))
				{
					this.SendPropertyChanging();
					this._PreordainID = value;
					this.SendPropertyChanged("PreordainID");
				}
			}
		}
		
		/// <summary>
		/// Money maps to decimal; SQL money keeps four decimal places, so a value such as 12.34567
		/// is stored with only four of its five places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderYuanShiMoney", DbType="Money NOT NULL")]
		public decimal OrderYuanShiMoney
		{
			get
			{
				return this._OrderYuanShiMoney;
			}
			set
			{
				if ((this._OrderYuanShiMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderYuanShiMoney = value;
					this.SendPropertyChanged("OrderYuanShiMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderCostMoney", DbType="Money NOT NULL")]
		public decimal OrderCostMoney
		{
			get
			{
				return this._OrderCostMoney;
			}
			set
			{
				if ((this._OrderCostMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderCostMoney = value;
					this.SendPropertyChanged("OrderCostMoney");
				}
			}
		}
		
		/// <summary>
		/// Same Money-to-decimal mapping as the other amount columns; the class does not relate
		/// these amounts to one another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderShiJiMoney", DbType="Money NOT NULL")]
		public decimal OrderShiJiMoney
		{
			get
			{
				return this._OrderShiJiMoney;
			}
			set
			{
				if ((this._OrderShiJiMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderShiJiMoney = value;
					this.SendPropertyChanged("OrderShiJiMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderZheKouMoney", DbType="Money NOT NULL")]
		public decimal OrderZheKouMoney
		{
			get
			{
				return this._OrderZheKouMoney;
			}
			set
			{
				if ((this._OrderZheKouMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderZheKouMoney = value;
					this.SendPropertyChanged("OrderZheKouMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderYouMianMoney", DbType="Money NOT NULL")]
		public decimal OrderYouMianMoney
		{
			get
			{
				return this._OrderYouMianMoney;
			}
			set
			{
				if ((this._OrderYouMianMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderYouMianMoney = value;
					this.SendPropertyChanged("OrderYouMianMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderMoLingMoney", DbType="Money NOT NULL")]
		public decimal OrderMoLingMoney
		{
			get
			{
				return this._OrderMoLingMoney;
			}
			set
			{
				if ((this._OrderMoLingMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderMoLingMoney = value;
					this.SendPropertyChanged("OrderMoLingMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderMemberMoney", DbType="Money NOT NULL")]
		public decimal OrderMemberMoney
		{
			get
			{
				return this._OrderMemberMoney;
			}
			set
			{
				if ((this._OrderMemberMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderMemberMoney = value;
					this.SendPropertyChanged("OrderMemberMoney");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FaPiaoMoney", DbType="Money NOT NULL")]
		public decimal FaPiaoMoney
		{
			get
			{
				return this._FaPiaoMoney;
			}
			set
			{
				if ((this._FaPiaoMoney != value))
				{
					this.SendPropertyChanging();
					this._FaPiaoMoney = value;
					this.SendPropertyChanged("FaPiaoMoney");
				}
			}
		}
		
		/// <summary>
		/// Allows up to 500 Unicode characters, the widest NVarChar column in this mapping
		/// alongside Memo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderDesc", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string OrderDesc
		{
			get
			{
				return this._OrderDesc;
			}
			set
			{
				if ((this._OrderDesc != value))
				{
					this.SendPropertyChanging();
					this._OrderDesc = value;
					this.SendPropertyChanged("OrderDesc");
				}
			}
		}
		
		/// <summary>
		/// Plain bool from a Bit NOT NULL column, defaulting to false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMerge", DbType="Bit NOT NULL")]
		public bool IsMerge
		{
			get
			{
				return this._IsMerge;
			}
			set
			{
				if ((this._IsMerge != value))
				{
					this.SendPropertyChanging();
					this._IsMerge = value;
					this.SendPropertyChanged("IsMerge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MergeTag", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string MergeTag
		{
			get
			{
				return this._MergeTag;
			}
			set
			{
				if ((this._MergeTag != value))
				{
					this.SendPropertyChanging();
					this._MergeTag = value;
					this.SendPropertyChanged("MergeTag");
				}
			}
		}
		
		/// <summary>
		/// DateTime NOT NULL with a non-nullable field; SQL datetime cannot hold DateTime.MinValue,
		/// so this must be set before an insert of a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BeginTime", DbType="DateTime NOT NULL")]
		public System.DateTime BeginTime
		{
			get
			{
				return this._BeginTime;
			}
			set
			{
				if ((this._BeginTime != value))
				{
					this.SendPropertyChanging();
					this._BeginTime = value;
					this.SendPropertyChanged("BeginTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndTime", DbType="DateTime NOT NULL")]
		public System.DateTime EndTime
		{
			get
			{
				return this._EndTime;
			}
			set
			{
				if ((this._EndTime != value))
				{
					this.SendPropertyChanging();
					this._EndTime = value;
					this.SendPropertyChanged("EndTime");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, defaulting to 0 on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FanJieSuanNum", DbType="Int NOT NULL")]
		public int FanJieSuanNum
		{
			get
			{
				return this._FanJieSuanNum;
			}
			set
			{
				if ((this._FanJieSuanNum != value))
				{
					this.SendPropertyChanging();
					this._FanJieSuanNum = value;
					this.SendPropertyChanged("FanJieSuanNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddUser", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string AddUser
		{
			get
			{
				return this._AddUser;
			}
			set
			{
				if ((this._AddUser != value))
				{
					this.SendPropertyChanging();
					this._AddUser = value;
					this.SendPropertyChanged("AddUser");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable like BeginTime, so the same need to set it before insert applies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddTime", DbType="DateTime NOT NULL")]
		public System.DateTime AddTime
		{
			get
			{
				return this._AddTime;
			}
			set
			{
				if ((this._AddTime != value))
				{
					this.SendPropertyChanging();
					this._AddTime = value;
					this.SendPropertyChanged("AddTime");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(15) is much shorter than the other name columns, which allow 50 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddName", DbType="NVarChar(15) NOT NULL", CanBeNull=false)]
		public string AddName
		{
			get
			{
				return this._AddName;
			}
			set
			{
				if ((this._AddName != value))
				{
					this.SendPropertyChanging();
					this._AddName = value;
					this.SendPropertyChanged("AddName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdateUser", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string UpdateUser
		{
			get
			{
				return this._UpdateUser;
			}
			set
			{
				if ((this._UpdateUser != value))
				{
					this.SendPropertyChanging();
					this._UpdateUser = value;
					this.SendPropertyChanged("UpdateUser");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable DateTime, so it also needs a value inside the SQL datetime range before
		/// insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdateTime", DbType="DateTime NOT NULL")]
		public System.DateTime UpdateTime
		{
			get
			{
				return this._UpdateTime;
			}
			set
			{
				if ((this._UpdateTime != value))
				{
					this.SendPropertyChanging();
					this._UpdateTime = value;
					this.SendPropertyChanged("UpdateTime");
				}
			}
		}
		
		/// <summary>
		/// Up to 500 Unicode characters and NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string Memo
		{
			get
			{
				return this._Memo;
			}
			set
			{
				if ((this._Memo != value))
				{
					this.SendPropertyChanging();
					this._Memo = value;
					this.SendPropertyChanged("Memo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaiKaHao", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string TaiKaHao
		{
			get
			{
				return this._TaiKaHao;
			}
			set
			{
				if ((this._TaiKaHao != value))
				{
					this.SendPropertyChanging();
					this._TaiKaHao = value;
					this.SendPropertyChanged("TaiKaHao");
				}
			}
		}
		
		/// <summary>
		/// VarChar(40), the same width as UID.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JieSuanUserID", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
		public string JieSuanUserID
		{
			get
			{
				return this._JieSuanUserID;
			}
			set
			{
				if ((this._JieSuanUserID != value))
				{
					this.SendPropertyChanging();
					this._JieSuanUserID = value;
					this.SendPropertyChanged("JieSuanUserID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JieSuanUserName", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string JieSuanUserName
		{
			get
			{
				return this._JieSuanUserName;
			}
			set
			{
				if ((this._JieSuanUserName != value))
				{
					this.SendPropertyChanging();
					this._JieSuanUserName = value;
					this.SendPropertyChanged("JieSuanUserName");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime mapped to a column without NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JieSuanTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> JieSuanTime
		{
			get
			{
				return this._JieSuanTime;
			}
			set
			{
				// != on Nullable<DateTime> treats two nulls as equal and null as different from
				// any date, so setting null over null raises no events while setting null over a
				// date does.
				if ((this._JieSuanTime != value))
				{
					this.SendPropertyChanging();
					this._JieSuanTime = value;
					this.SendPropertyChanged("JieSuanTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BanCiHaoID", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
		public string BanCiHaoID
		{
			get
			{
				return this._BanCiHaoID;
			}
			set
			{
				if ((this._BanCiHaoID != value))
				{
					this.SendPropertyChanging();
					this._BanCiHaoID = value;
					this.SendPropertyChanged("BanCiHaoID");
				}
			}
		}
		
		/// <summary>
		/// VarChar(1) holds at most one character.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LianTaiMark", DbType="VarChar(1) NOT NULL", CanBeNull=false)]
		public string LianTaiMark
		{
			get
			{
				return this._LianTaiMark;
			}
			set
			{
				if ((this._LianTaiMark != value))
				{
					this.SendPropertyChanging();
					this._LianTaiMark = value;
					this.SendPropertyChanged("LianTaiMark");
				}
			}
		}
		
		/// <summary>
		/// Nullable bool with three states: true, false or null, where null maps to a database
		/// NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsWaiMai", DbType="Bit")]
		public System.Nullable<bool> IsWaiMai
		{
			get
			{
				return this._IsWaiMai;
			}
			set
			{
				if ((this._IsWaiMai != value))
				{
					this.SendPropertyChanging();
					this._IsWaiMai = value;
					this.SendPropertyChanged("IsWaiMai");
				}
			}
		}
		
		/// <summary>
		/// This column has no NOT NULL and no CanBeNull setting, so the string field may stay null
		/// and is stored as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BAK1", DbType="VarChar(50)")]
		public string BAK1
		{
			get
			{
				return this._BAK1;
			}
			set
			{
				if ((this._BAK1 != value))
				{
					this.SendPropertyChanging();
					this._BAK1 = value;
					this.SendPropertyChanged("BAK1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BAK2", DbType="VarChar(50)")]
		public string BAK2
		{
			get
			{
				return this._BAK2;
			}
			set
			{
				if ((this._BAK2 != value))
				{
					this.SendPropertyChanging();
					this._BAK2 = value;
					this.SendPropertyChanged("BAK2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BAK3", DbType="VarChar(50)")]
		public string BAK3
		{
			get
			{
				return this._BAK3;
			}
			set
			{
				if ((this._BAK3 != value))
				{
					this.SendPropertyChanging();
					this._BAK3 = value;
					this.SendPropertyChanged("BAK3");
				}
			}
		}
		
		/// <summary>
		/// Nullable VarChar(50), so null is a valid stored value here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManagerID", DbType="VarChar(50)")]
		public string ManagerID
		{
			get
			{
				return this._ManagerID;
			}
			set
			{
				if ((this._ManagerID != value))
				{
					this.SendPropertyChanging();
					this._ManagerID = value;
					this.SendPropertyChanged("ManagerID");
				}
			}
		}
		
		/// <summary>
		/// Nullable Unicode column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManagerName", DbType="NVarChar(50)")]
		public string ManagerName
		{
			get
			{
				return this._ManagerName;
			}
			set
			{
				if ((this._ManagerName != value))
				{
					this.SendPropertyChanging();
					this._ManagerName = value;
					this.SendPropertyChanged("ManagerName");
				}
			}
		}
		
		/// <summary>
		/// Nullable bool; the != test in the setter treats null and false as different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsEnterPayQueue", DbType="Bit")]
		public System.Nullable<bool> IsEnterPayQueue
		{
			get
			{
				return this._IsEnterPayQueue;
			}
			set
			{
				if ((this._IsEnterPayQueue != value))
				{
					this.SendPropertyChanging();
					this._IsEnterPayQueue = value;
					this.SendPropertyChanged("IsEnterPayQueue");
				}
			}
		}
		
		/// <summary>
		/// Text columns cannot be compared with = in SQL Server, so UpdateCheck.Never keeps this
		/// column out of the optimistic-concurrency WHERE clause that LINQ to SQL builds for
		/// updates; a concurrent change to it is therefore not detected. It is still NOT NULL,
		/// unlike BAK1 to BAK3.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BAK5", DbType="Text NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string BAK5
		{
			get
			{
				return this._BAK5;
			}
			set
			{
				if ((this._BAK5 != value))
				{
					this.SendPropertyChanging();
					this._BAK5 = value;
					this.SendPropertyChanged("BAK5");
				}
			}
		}
		
		/// <summary>
		/// Unlike BAK1 to BAK3 this column is NOT NULL, so a null value must be replaced before
		/// insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BAK4", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string BAK4
		{
			get
			{
				return this._BAK4;
			}
			set
			{
				if ((this._BAK4 != value))
				{
					this.SendPropertyChanging();
					this._BAK4 = value;
					this.SendPropertyChanged("BAK4");
				}
			}
		}
		
		/// <summary>
		/// Another Money NOT NULL amount, defaulting to 0 on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderFenTanShiShouMoney", DbType="Money NOT NULL")]
		public decimal OrderFenTanShiShouMoney
		{
			get
			{
				return this._OrderFenTanShiShouMoney;
			}
			set
			{
				if ((this._OrderFenTanShiShouMoney != value))
				{
					this.SendPropertyChanging();
					this._OrderFenTanShiShouMoney = value;
					this.SendPropertyChanged("OrderFenTanShiShouMoney");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, so a new object holds 0 here until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportFormat", DbType="Int NOT NULL")]
		public int ReportFormat
		{
			get
			{
				return this._ReportFormat;
			}
			set
			{
				if ((this._ReportFormat != value))
				{
					this.SendPropertyChanging();
					this._ReportFormat = value;
					this.SendPropertyChanged("ReportFormat");
				}
			}
		}
		
		/// <summary>
		/// Raised by SendPropertyChanging before any property's field changes; LINQ to SQL
		/// subscribes to it to start tracking the object.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised by SendPropertyChanged after a field has changed, carrying that property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can change how notification happens. With no subscribers the event
		/// field is null and the method does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this allocates new arguments on each call so listeners
		/// receive the name of the changed property. With no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
