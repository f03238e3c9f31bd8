/*
 * Maps one row of the dbo.HisOrderZhuoTaiDish table to an object that LINQ to SQL can read, track
 * and write back. Each column has a private field, named in its Storage attribute, and a public
 * property. The property setter acts only when the new value differs from the stored one. It then
 * calls a per-column partial Changing hook, raises PropertyChanging, stores the value, raises
 * PropertyChanged with the property name, and calls the matching Changed hook. The DataContext
 * listens to PropertyChanging to learn that the object is about to be modified, while
 * PropertyChanged serves bindings and other listeners. Loaded rows are written straight into the
 * fields, so hooks and events fire only for assignments made through the properties.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Com.Dalvedex.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HisOrderZhuoTaiDish")]
	public partial class HisOrderZhuoTaiDish : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One static, shared instance is reused for every PropertyChanging raised by every object
		/// of this class, so a setter allocates nothing for that event. Because its property name
		/// is String.Empty, handlers learn only that this object is about to change, not which
		/// column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backs the primary-key column. This field and every field below it are filled directly by
		/// LINQ to SQL when a row is read, so materialization skips the setters, the hooks and both
		/// events.
		/// </summary>
		private string _UID;
		
		private int _StoreID;
		
		private string _OrderID;
		
		private string _OrderZhuoTaiID;
		
		private string _DishID;
		
		private string _DishName;
		
		private string _DishTypeID;
		
		private string _DishTypeName;
		
		private string _UnitID;
		
		private string _UnitName;
		
		/// <summary>
		/// The quantity fields map to Decimal(18,2) columns, so at most two fractional digits
		/// survive a save and reload; 1.5 comes back as 1.5, but 1.255 cannot be held at full
		/// scale.
		/// </summary>
		private decimal _DishNum;
		
		private decimal _DishTuiCaiNum;
		
		private decimal _DishZengSongNum;
		
		private bool _DishNumOK;
		
		private decimal _DishTZS;
		
		/// <summary>
		/// The price and money fields map to SQL Server Money columns, which keep four fractional
		/// digits, so 12.34567 cannot come back unchanged.
		/// </summary>
		private decimal _DishPrice;
		
		private decimal _DishVIPPrice;
		
		private decimal _DishWebPrice;
		
		private decimal _DishZuoFaMoney;
		
		private decimal _DishTotalMoney;
		
		private decimal _DishZheKouMoney;
		
		private decimal _DishPaidMoney;
		
		private decimal _DishCostMoney;
		
		private string _DishStatusDesc;
		
		/// <summary>
		/// TinyInt maps to byte, so the status code ranges from 0 to 255.
		/// </summary>
		private byte _DishStatusID;
		
		private string _WaiterID;
		
		private string _WaiterName;
		
		private bool _IsPackage;
		
		private int _BatchID;
		
		private int _DishDisplayOrder;
		
		/// <summary>
		/// DateTime fields start at DateTime.MinValue, which lies before the earliest value a SQL
		/// Server datetime column accepts, so every non-nullable DateTime property must be assigned
		/// before a new row is inserted.
		/// </summary>
		private System.DateTime _ShangCaiShiJian;
		
		private bool _IsHuaCai;
		
		/// <summary>
		/// HuaCaiNum, Memo3 to Memo6, SongDanUserName and ParentID back columns declared without
		/// NOT NULL, so null is a valid stored value for them.
		/// </summary>
		private string _HuaCaiNum;
		
		private bool _IsTemp;
		
		private string _ZuoFaIDs;
		
		private string _ZuoFaNames;
		
		private string _KouWeiIDS;
		
		private string _KouWeiNames;
		
		private string _Memo1;
		
		private string _Memo2;
		
		private string _Memo3;
		
		private string _Memo4;
		
		private string _AddUser;
		
		private System.DateTime _AddTime;
		
		private string _UpdateUser;
		
		private System.DateTime _UpdateTime;
		
		private string _SongDanUserName;
		
		/// <summary>
		/// Nullable&lt;T&gt; fields map nullable columns, where null reads and writes as SQL NULL.
		/// </summary>
		private System.Nullable<System.DateTime> _SongDanTime;
		
		private System.Nullable<decimal> _DishTiChengMoney;
		
		private bool _IsTeJia;
		
		private string _Memo5;
		
		private string _Memo6;
		
		private decimal _FenTanDishPrice;
		
		private decimal _FenTanDishPaidMoney;

        private string _ParentID;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Called once, from the constructor, and this is the only hook run on construction. A partial
    /// method with no implementing declaration anywhere is not called at all, and the arguments
    /// passed to it are not evaluated.
    /// </summary>
    partial void OnCreated();
    /// <summary>
    /// Every Changing hook receives the proposed value before any state changes. An implementation
    /// that throws stops the assignment, leaving the field unchanged and raising neither event.
    /// </summary>
    partial void OnUIDChanging(string value);
    /// <summary>
    /// Every Changed hook runs after the field holds the new value and PropertyChanged has been
    /// raised, so it sees the updated state.
    /// </summary>
    partial void OnUIDChanged();
    partial void OnStoreIDChanging(int value);
    partial void OnStoreIDChanged();
    partial void OnOrderIDChanging(string value);
    partial void OnOrderIDChanged();
    partial void OnOrderZhuoTaiIDChanging(string value);
    partial void OnOrderZhuoTaiIDChanged();
    partial void OnDishIDChanging(string value);
    partial void OnDishIDChanged();
    partial void OnDishNameChanging(string value);
    partial void OnDishNameChanged();
    partial void OnDishTypeIDChanging(string value);
    partial void OnDishTypeIDChanged();
    partial void OnDishTypeNameChanging(string value);
    partial void OnDishTypeNameChanged();
    partial void OnUnitIDChanging(string value);
    partial void OnUnitIDChanged();
    partial void OnUnitNameChanging(string value);
    partial void OnUnitNameChanged();
    partial void OnDishNumChanging(decimal value);
    partial void OnDishNumChanged();
    partial void OnDishTuiCaiNumChanging(decimal value);
    partial void OnDishTuiCaiNumChanged();
    partial void OnDishZengSongNumChanging(decimal value);
    partial void OnDishZengSongNumChanged();
    partial void OnDishNumOKChanging(bool value);
    partial void OnDishNumOKChanged();
    partial void OnDishTZSChanging(decimal value);
    partial void OnDishTZSChanged();
    partial void OnDishPriceChanging(decimal value);
    partial void OnDishPriceChanged();
    partial void OnDishVIPPriceChanging(decimal value);
    partial void OnDishVIPPriceChanged();
    partial void OnDishWebPriceChanging(decimal value);
    partial void OnDishWebPriceChanged();
    partial void OnDishZuoFaMoneyChanging(decimal value);
    partial void OnDishZuoFaMoneyChanged();
    partial void OnDishTotalMoneyChanging(decimal value);
    partial void OnDishTotalMoneyChanged();
    partial void OnDishZheKouMoneyChanging(decimal value);
    partial void OnDishZheKouMoneyChanged();
    partial void OnDishPaidMoneyChanging(decimal value);
    partial void OnDishPaidMoneyChanged();
    partial void OnDishCostMoneyChanging(decimal value);
    partial void OnDishCostMoneyChanged();
    partial void OnDishStatusDescChanging(string value);
    partial void OnDishStatusDescChanged();
    /// <summary>
    /// The hook parameter types follow the property types exactly, here byte, so an implementation
    /// must match this signature.
    /// </summary>
    partial void OnDishStatusIDChanging(byte value);
    partial void OnDishStatusIDChanged();
    partial void OnWaiterIDChanging(string value);
    partial void OnWaiterIDChanged();
    partial void OnWaiterNameChanging(string value);
    partial void OnWaiterNameChanged();
    partial void OnIsPackageChanging(bool value);
    partial void OnIsPackageChanged();
    partial void OnBatchIDChanging(int value);
    partial void OnBatchIDChanged();
    partial void OnDishDisplayOrderChanging(int value);
    partial void OnDishDisplayOrderChanged();
    partial void OnShangCaiShiJianChanging(System.DateTime value);
    partial void OnShangCaiShiJianChanged();
    partial void OnIsHuaCaiChanging(bool value);
    partial void OnIsHuaCaiChanged();
    partial void OnHuaCaiNumChanging(string value);
    partial void OnHuaCaiNumChanged();
    partial void OnIsTempChanging(bool value);
    partial void OnIsTempChanged();
    partial void OnZuoFaIDsChanging(string value);
    partial void OnZuoFaIDsChanged();
    partial void OnZuoFaNamesChanging(string value);
    partial void OnZuoFaNamesChanged();
    partial void OnKouWeiIDSChanging(string value);
    partial void OnKouWeiIDSChanged();
    partial void OnKouWeiNamesChanging(string value);
    partial void OnKouWeiNamesChanged();
    partial void OnMemo1Changing(string value);
    partial void OnMemo1Changed();
    partial void OnMemo2Changing(string value);
    partial void OnMemo2Changed();
    partial void OnMemo3Changing(string value);
    partial void OnMemo3Changed();
    partial void OnMemo4Changing(string value);
    partial void OnMemo4Changed();
    partial void OnAddUserChanging(string value);
    partial void OnAddUserChanged();
    partial void OnAddTimeChanging(System.DateTime value);
    partial void OnAddTimeChanged();
    partial void OnUpdateUserChanging(string value);
    partial void OnUpdateUserChanged();
    partial void OnUpdateTimeChanging(System.DateTime value);
    partial void OnUpdateTimeChanged();
    partial void OnSongDanUserNameChanging(string value);
    partial void OnSongDanUserNameChanged();
    /// <summary>
    /// The hooks for nullable properties can receive null as the proposed value.
    /// </summary>
    partial void OnSongDanTimeChanging(System.Nullable<System.DateTime> value);
    partial void OnSongDanTimeChanged();
    partial void OnDishTiChengMoneyChanging(System.Nullable<decimal> value);
    partial void OnDishTiChengMoneyChanged();
    partial void OnIsTeJiaChanging(bool value);
    partial void OnIsTeJiaChanged();
    partial void OnMemo5Changing(string value);
    partial void OnMemo5Changed();
    partial void OnMemo6Changing(string value);
    partial void OnMemo6Changed();
    partial void OnFenTanDishPriceChanging(decimal value);
    partial void OnFenTanDishPriceChanged();
    partial void OnFenTanDishPaidMoneyChanging(decimal value);
    partial void OnFenTanDishPaidMoneyChanged();
    partial void OnParentIDChanging(string value);
    partial void OnParentIDChanged();
    #endregion

		/// <summary>
		/// Sets no field, so every string column starts as null, numbers as zero, bools as false
		/// and dates as DateTime.MinValue until assigned.
		/// </summary>
		public HisOrderZhuoTaiDish()
		{
			OnCreated();
		}
		
		/// <summary>
		/// UID is the identity LINQ to SQL uses for its identity cache and for the WHERE clause of
		/// updates and deletes. Changing it on an object the DataContext already tracks makes
		/// SubmitChanges throw, so a new key means a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UID", DbType="VarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string UID
		{
			get
			{
				return this._UID;
			}
			set
			{
				// For strings, != compares contents, not references, so assigning an equal string
				// built elsewhere does nothing and raises no events.
				if ((this._UID != value))
				{
					// The hook runs first so that a hook which throws leaves both the field and
					// the listeners untouched.
					this.OnUIDChanging(value);
					// Raised before the field is overwritten, because the change tracker copies
					// the original values when it hears this event. Assigning first would let the
					// copy already hold the new value, and the change could then go unnoticed at
					// submit.
					this.SendPropertyChanging();
					this._UID = value;
					// The name passed must match the property name exactly, since listeners such
					// as bindings use it to decide what to refresh.
					this.SendPropertyChanged("UID");
					this.OnUIDChanged();
				}
			}
		}
		
		/// <summary>
		/// A value-type column, so CanBeNull is not needed; an unassigned StoreID is saved as 0.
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
					this.OnStoreIDChanging(value);
					this.SendPropertyChanging();
					this._StoreID = value;
					this.SendPropertyChanged("StoreID");
					this.OnStoreIDChanged();
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false marks the column as NOT NULL, yet the field starts as null, so OrderID
		/// must be set before a new row is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string OrderID
		{
			get
			{
				return this._OrderID;
			}
			set
			{
				if ((this._OrderID != value))
				{
					this.OnOrderIDChanging(value);
					this.SendPropertyChanging();
					this._OrderID = value;
					this.SendPropertyChanged("OrderID");
					this.OnOrderIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as plain text; nothing in this class links OrderZhuoTaiID to another entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderZhuoTaiID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string OrderZhuoTaiID
		{
			get
			{
				return this._OrderZhuoTaiID;
			}
			set
			{
				if ((this._OrderZhuoTaiID != value))
				{
					this.OnOrderZhuoTaiIDChanging(value);
					this.SendPropertyChanging();
					this._OrderZhuoTaiID = value;
					this.SendPropertyChanged("OrderZhuoTaiID");
					this.OnOrderZhuoTaiIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string DishID
		{
			get
			{
				return this._DishID;
			}
			set
			{
				if ((this._DishID != value))
				{
					this.OnDishIDChanging(value);
					this.SendPropertyChanging();
					this._DishID = value;
					this.SendPropertyChanged("DishID");
					this.OnDishIDChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar stores Unicode text, and 200 is the longest value the column holds. SQL Server
		/// rejects a longer value when the row is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishName", DbType="NVarChar(200) NOT NULL", CanBeNull=false)]
		public string DishName
		{
			get
			{
				return this._DishName;
			}
			set
			{
				if ((this._DishName != value))
				{
					this.OnDishNameChanging(value);
					this.SendPropertyChanging();
					this._DishName = value;
					this.SendPropertyChanged("DishName");
					this.OnDishNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTypeID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string DishTypeID
		{
			get
			{
				return this._DishTypeID;
			}
			set
			{
				if ((this._DishTypeID != value))
				{
					this.OnDishTypeIDChanging(value);
					this.SendPropertyChanging();
					this._DishTypeID = value;
					this.SendPropertyChanged("DishTypeID");
					this.OnDishTypeIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Unlike DishName, this column is VarChar, so it stores non-Unicode text, and characters
		/// outside the database code page may not be kept.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTypeName", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string DishTypeName
		{
			get
			{
				return this._DishTypeName;
			}
			set
			{
				if ((this._DishTypeName != value))
				{
					this.OnDishTypeNameChanging(value);
					this.SendPropertyChanging();
					this._DishTypeName = value;
					this.SendPropertyChanged("DishTypeName");
					this.OnDishTypeNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Holds at most 40 characters, while UnitName beside it holds at most 20 Unicode
		/// characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitID", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
		public string UnitID
		{
			get
			{
				return this._UnitID;
			}
			set
			{
				if ((this._UnitID != value))
				{
					this.OnUnitIDChanging(value);
					this.SendPropertyChanging();
					this._UnitID = value;
					this.SendPropertyChanged("UnitID");
					this.OnUnitIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitName", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string UnitName
		{
			get
			{
				return this._UnitName;
			}
			set
			{
				if ((this._UnitName != value))
				{
					this.OnUnitNameChanging(value);
					this.SendPropertyChanging();
					this._UnitName = value;
					this.SendPropertyChanged("UnitName");
					this.OnUnitNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Decimal equality ignores scale, so if DishNum holds 2 and 2.00m is assigned, the check
		/// treats them as equal and nothing is raised.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishNum", DbType="Decimal(18,2) NOT NULL")]
		public decimal DishNum
		{
			get
			{
				return this._DishNum;
			}
			set
			{
				if ((this._DishNum != value))
				{
					this.OnDishNumChanging(value);
					this.SendPropertyChanging();
					this._DishNum = value;
					this.SendPropertyChanged("DishNum");
					this.OnDishNumChanged();
				}
			}
		}
		
		/// <summary>
		/// Kept independently of DishNum; this class derives no quantity from another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTuiCaiNum", DbType="Decimal(18,2) NOT NULL")]
		public decimal DishTuiCaiNum
		{
			get
			{
				return this._DishTuiCaiNum;
			}
			set
			{
				if ((this._DishTuiCaiNum != value))
				{
					this.OnDishTuiCaiNumChanging(value);
					this.SendPropertyChanging();
					this._DishTuiCaiNum = value;
					this.SendPropertyChanged("DishTuiCaiNum");
					this.OnDishTuiCaiNumChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishZengSongNum", DbType="Decimal(18,2) NOT NULL")]
		public decimal DishZengSongNum
		{
			get
			{
				return this._DishZengSongNum;
			}
			set
			{
				if ((this._DishZengSongNum != value))
				{
					this.OnDishZengSongNumChanging(value);
					this.SendPropertyChanging();
					this._DishZengSongNum = value;
					this.SendPropertyChanged("DishZengSongNum");
					this.OnDishZengSongNumChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to bool; a new row saves false unless this is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishNumOK", DbType="Bit NOT NULL")]
		public bool DishNumOK
		{
			get
			{
				return this._DishNumOK;
			}
			set
			{
				if ((this._DishNumOK != value))
				{
					this.OnDishNumOKChanging(value);
					this.SendPropertyChanging();
					this._DishNumOK = value;
					this.SendPropertyChanged("DishNumOK");
					this.OnDishNumOKChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTZS", DbType="Decimal(18,2) NOT NULL")]
		public decimal DishTZS
		{
			get
			{
				return this._DishTZS;
			}
			set
			{
				if ((this._DishTZS != value))
				{
					this.OnDishTZSChanging(value);
					this.SendPropertyChanging();
					this._DishTZS = value;
					this.SendPropertyChanged("DishTZS");
					this.OnDishTZSChanged();
				}
			}
		}
		
		/// <summary>
		/// The price columns are independent of one another; setting one never changes DishVIPPrice
		/// or DishWebPrice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishPrice", DbType="Money NOT NULL")]
		public decimal DishPrice
		{
			get
			{
				return this._DishPrice;
			}
			set
			{
				if ((this._DishPrice != value))
				{
					this.OnDishPriceChanging(value);
					this.SendPropertyChanging();
					this._DishPrice = value;
					this.SendPropertyChanged("DishPrice");
					this.OnDishPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishVIPPrice", DbType="Money NOT NULL")]
		public decimal DishVIPPrice
		{
			get
			{
				return this._DishVIPPrice;
			}
			set
			{
				if ((this._DishVIPPrice != value))
				{
					this.OnDishVIPPriceChanging(value);
					this.SendPropertyChanging();
					this._DishVIPPrice = value;
					this.SendPropertyChanged("DishVIPPrice");
					this.OnDishVIPPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishWebPrice", DbType="Money NOT NULL")]
		public decimal DishWebPrice
		{
			get
			{
				return this._DishWebPrice;
			}
			set
			{
				if ((this._DishWebPrice != value))
				{
					this.OnDishWebPriceChanging(value);
					this.SendPropertyChanging();
					this._DishWebPrice = value;
					this.SendPropertyChanged("DishWebPrice");
					this.OnDishWebPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishZuoFaMoney", DbType="Money NOT NULL")]
		public decimal DishZuoFaMoney
		{
			get
			{
				return this._DishZuoFaMoney;
			}
			set
			{
				if ((this._DishZuoFaMoney != value))
				{
					this.OnDishZuoFaMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishZuoFaMoney = value;
					this.SendPropertyChanged("DishZuoFaMoney");
					this.OnDishZuoFaMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter stores whatever total it is given; nothing here recomputes it from price,
		/// quantity or DishZuoFaMoney, so the caller keeps these amounts consistent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTotalMoney", DbType="Money NOT NULL")]
		public decimal DishTotalMoney
		{
			get
			{
				return this._DishTotalMoney;
			}
			set
			{
				if ((this._DishTotalMoney != value))
				{
					this.OnDishTotalMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishTotalMoney = value;
					this.SendPropertyChanged("DishTotalMoney");
					this.OnDishTotalMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// An independent money column; its setter touches no other amount.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishZheKouMoney", DbType="Money NOT NULL")]
		public decimal DishZheKouMoney
		{
			get
			{
				return this._DishZheKouMoney;
			}
			set
			{
				if ((this._DishZheKouMoney != value))
				{
					this.OnDishZheKouMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishZheKouMoney = value;
					this.SendPropertyChanged("DishZheKouMoney");
					this.OnDishZheKouMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// Like the other money properties, it holds four fractional digits once saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishPaidMoney", DbType="Money NOT NULL")]
		public decimal DishPaidMoney
		{
			get
			{
				return this._DishPaidMoney;
			}
			set
			{
				if ((this._DishPaidMoney != value))
				{
					this.OnDishPaidMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishPaidMoney = value;
					this.SendPropertyChanged("DishPaidMoney");
					this.OnDishPaidMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as given, with no link to DishPrice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishCostMoney", DbType="Money NOT NULL")]
		public decimal DishCostMoney
		{
			get
			{
				return this._DishCostMoney;
			}
			set
			{
				if ((this._DishCostMoney != value))
				{
					this.OnDishCostMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishCostMoney = value;
					this.SendPropertyChanged("DishCostMoney");
					this.OnDishCostMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored separately from DishStatusID, so changing one leaves the other as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishStatusDesc", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string DishStatusDesc
		{
			get
			{
				return this._DishStatusDesc;
			}
			set
			{
				if ((this._DishStatusDesc != value))
				{
					this.OnDishStatusDescChanging(value);
					this.SendPropertyChanging();
					this._DishStatusDesc = value;
					this.SendPropertyChanged("DishStatusDesc");
					this.OnDishStatusDescChanged();
				}
			}
		}
		
		/// <summary>
		/// Being a byte, the property cannot hold values above 255 or below 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishStatusID", DbType="TinyInt NOT NULL")]
		public byte DishStatusID
		{
			get
			{
				return this._DishStatusID;
			}
			set
			{
				if ((this._DishStatusID != value))
				{
					this.OnDishStatusIDChanging(value);
					this.SendPropertyChanging();
					this._DishStatusID = value;
					this.SendPropertyChanged("DishStatusID");
					this.OnDishStatusIDChanged();
				}
			}
		}
		
		/// <summary>
		/// WaiterID and WaiterName are separate columns, and setting one does not update the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaiterID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string WaiterID
		{
			get
			{
				return this._WaiterID;
			}
			set
			{
				if ((this._WaiterID != value))
				{
					this.OnWaiterIDChanging(value);
					this.SendPropertyChanging();
					this._WaiterID = value;
					this.SendPropertyChanged("WaiterID");
					this.OnWaiterIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaiterName", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string WaiterName
		{
			get
			{
				return this._WaiterName;
			}
			set
			{
				if ((this._WaiterName != value))
				{
					this.OnWaiterNameChanging(value);
					this.SendPropertyChanging();
					this._WaiterName = value;
					this.SendPropertyChanged("WaiterName");
					this.OnWaiterNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as a bit; no other property reacts when it changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPackage", DbType="Bit NOT NULL")]
		public bool IsPackage
		{
			get
			{
				return this._IsPackage;
			}
			set
			{
				if ((this._IsPackage != value))
				{
					this.OnIsPackageChanging(value);
					this.SendPropertyChanging();
					this._IsPackage = value;
					this.SendPropertyChanged("IsPackage");
					this.OnIsPackageChanged();
				}
			}
		}
		
		/// <summary>
		/// An int column with no range check here; any int value is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchID", DbType="Int NOT NULL")]
		public int BatchID
		{
			get
			{
				return this._BatchID;
			}
			set
			{
				if ((this._BatchID != value))
				{
					this.OnBatchIDChanging(value);
					this.SendPropertyChanging();
					this._BatchID = value;
					this.SendPropertyChanged("BatchID");
					this.OnBatchIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Holds whatever int is assigned; this class does no ordering itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishDisplayOrder", DbType="Int NOT NULL")]
		public int DishDisplayOrder
		{
			get
			{
				return this._DishDisplayOrder;
			}
			set
			{
				if ((this._DishDisplayOrder != value))
				{
					this.OnDishDisplayOrderChanging(value);
					this.SendPropertyChanging();
					this._DishDisplayOrder = value;
					this.SendPropertyChanged("DishDisplayOrder");
					this.OnDishDisplayOrderChanged();
				}
			}
		}
		
		/// <summary>
		/// DateTime equality compares ticks and ignores Kind, so assigning the same instant with a
		/// different DateTimeKind counts as no change and raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShangCaiShiJian", DbType="DateTime NOT NULL")]
		public System.DateTime ShangCaiShiJian
		{
			get
			{
				return this._ShangCaiShiJian;
			}
			set
			{
				if ((this._ShangCaiShiJian != value))
				{
					this.OnShangCaiShiJianChanging(value);
					this.SendPropertyChanging();
					this._ShangCaiShiJian = value;
					this.SendPropertyChanged("ShangCaiShiJian");
					this.OnShangCaiShiJianChanged();
				}
			}
		}
		
		/// <summary>
		/// A bit column kept independently of HuaCaiNum; setting one does not set the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsHuaCai", DbType="Bit NOT NULL")]
		public bool IsHuaCai
		{
			get
			{
				return this._IsHuaCai;
			}
			set
			{
				if ((this._IsHuaCai != value))
				{
					this.OnIsHuaCaiChanging(value);
					this.SendPropertyChanging();
					this._IsHuaCai = value;
					this.SendPropertyChanged("IsHuaCai");
					this.OnIsHuaCaiChanged();
				}
			}
		}
		
		/// <summary>
		/// A reference type with no CanBeNull setting is treated as nullable, matching the column
		/// declared without NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HuaCaiNum", DbType="VarChar(10)")]
		public string HuaCaiNum
		{
			get
			{
				return this._HuaCaiNum;
			}
			set
			{
				if ((this._HuaCaiNum != value))
				{
					this.OnHuaCaiNumChanging(value);
					this.SendPropertyChanging();
					this._HuaCaiNum = value;
					this.SendPropertyChanged("HuaCaiNum");
					this.OnHuaCaiNumChanged();
				}
			}
		}
		
		/// <summary>
		/// A bit column; new objects save false unless it is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTemp", DbType="Bit NOT NULL")]
		public bool IsTemp
		{
			get
			{
				return this._IsTemp;
			}
			set
			{
				if ((this._IsTemp != value))
				{
					this.OnIsTempChanging(value);
					this.SendPropertyChanging();
					this._IsTemp = value;
					this.SendPropertyChanged("IsTemp");
					this.OnIsTempChanged();
				}
			}
		}
		
		/// <summary>
		/// ZuoFaIDs and ZuoFaNames are separate 500-character columns, and this class keeps no link
		/// between their contents.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZuoFaIDs", DbType="VarChar(500) NOT NULL", CanBeNull=false)]
		public string ZuoFaIDs
		{
			get
			{
				return this._ZuoFaIDs;
			}
			set
			{
				if ((this._ZuoFaIDs != value))
				{
					this.OnZuoFaIDsChanging(value);
					this.SendPropertyChanging();
					this._ZuoFaIDs = value;
					this.SendPropertyChanged("ZuoFaIDs");
					this.OnZuoFaIDsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZuoFaNames", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string ZuoFaNames
		{
			get
			{
				return this._ZuoFaNames;
			}
			set
			{
				if ((this._ZuoFaNames != value))
				{
					this.OnZuoFaNamesChanging(value);
					this.SendPropertyChanging();
					this._ZuoFaNames = value;
					this.SendPropertyChanged("ZuoFaNames");
					this.OnZuoFaNamesChanged();
				}
			}
		}
		
		/// <summary>
		/// A non-Unicode column, unlike KouWeiNames, so only characters the database code page
		/// holds are kept.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KouWeiIDS", DbType="VarChar(500) NOT NULL", CanBeNull=false)]
		public string KouWeiIDS
		{
			get
			{
				return this._KouWeiIDS;
			}
			set
			{
				if ((this._KouWeiIDS != value))
				{
					this.OnKouWeiIDSChanging(value);
					this.SendPropertyChanging();
					this._KouWeiIDS = value;
					this.SendPropertyChanged("KouWeiIDS");
					this.OnKouWeiIDSChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KouWeiNames", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string KouWeiNames
		{
			get
			{
				return this._KouWeiNames;
			}
			set
			{
				if ((this._KouWeiNames != value))
				{
					this.OnKouWeiNamesChanging(value);
					this.SendPropertyChanging();
					this._KouWeiNames = value;
					this.SendPropertyChanged("KouWeiNames");
					this.OnKouWeiNamesChanged();
				}
			}
		}
		
		/// <summary>
		/// Memo1 and Memo2 are NOT NULL and must be assigned before insert, whereas Memo3 to Memo6
		/// accept null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo1", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string Memo1
		{
			get
			{
				return this._Memo1;
			}
			set
			{
				if ((this._Memo1 != value))
				{
					this.OnMemo1Changing(value);
					this.SendPropertyChanging();
					this._Memo1 = value;
					this.SendPropertyChanged("Memo1");
					this.OnMemo1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo2", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string Memo2
		{
			get
			{
				return this._Memo2;
			}
			set
			{
				if ((this._Memo2 != value))
				{
					this.OnMemo2Changing(value);
					this.SendPropertyChanging();
					this._Memo2 = value;
					this.SendPropertyChanged("Memo2");
					this.OnMemo2Changed();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so an unassigned Memo3 is saved as NULL rather than failing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo3", DbType="NVarChar(500)")]
		public string Memo3
		{
			get
			{
				return this._Memo3;
			}
			set
			{
				if ((this._Memo3 != value))
				{
					this.OnMemo3Changing(value);
					this.SendPropertyChanging();
					this._Memo3 = value;
					this.SendPropertyChanged("Memo3");
					this.OnMemo3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo4", DbType="NVarChar(500)")]
		public string Memo4
		{
			get
			{
				return this._Memo4;
			}
			set
			{
				if ((this._Memo4 != value))
				{
					this.OnMemo4Changing(value);
					this.SendPropertyChanging();
					this._Memo4 = value;
					this.SendPropertyChanged("Memo4");
					this.OnMemo4Changed();
				}
			}
		}

		/// <summary>
		/// Not filled in automatically; the caller must assign it before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddUser", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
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
					this.OnAddUserChanging(value);
					this.SendPropertyChanging();
					this._AddUser = value;
					this.SendPropertyChanged("AddUser");
					this.OnAddUserChanged();
				}
			}
		}
		
		/// <summary>
		/// Must be assigned before insert, for the DateTime range reason given at the fields.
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
					this.OnAddTimeChanging(value);
					this.SendPropertyChanging();
					this._AddTime = value;
					this.SendPropertyChanged("AddTime");
					this.OnAddTimeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdateUser", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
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
					this.OnUpdateUserChanging(value);
					this.SendPropertyChanging();
					this._UpdateUser = value;
					this.SendPropertyChanged("UpdateUser");
					this.OnUpdateUserChanged();
				}
			}
		}
		
		/// <summary>
		/// Nothing here refreshes UpdateTime when other properties change; callers set it
		/// themselves.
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
					this.OnUpdateTimeChanging(value);
					this.SendPropertyChanging();
					this._UpdateTime = value;
					this.SendPropertyChanged("UpdateTime");
					this.OnUpdateTimeChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable and limited to 40 Unicode characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SongDanUserName", DbType="NVarChar(40)")]
		public string SongDanUserName
		{
			get
			{
				return this._SongDanUserName;
			}
			set
			{
				if ((this._SongDanUserName != value))
				{
					this.OnSongDanUserNameChanging(value);
					this.SendPropertyChanging();
					this._SongDanUserName = value;
					this.SendPropertyChanged("SongDanUserName");
					this.OnSongDanUserNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Null here means the column holds NULL; the setter accepts it like any other value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SongDanTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> SongDanTime
		{
			get
			{
				return this._SongDanTime;
			}
			set
			{
				// Lifted != treats two nulls as equal, so setting null over null does nothing,
				// while null to a value, or a value to null, raises both events.
				if ((this._SongDanTime != value))
				{
					this.OnSongDanTimeChanging(value);
					this.SendPropertyChanging();
					this._SongDanTime = value;
					this.SendPropertyChanged("SongDanTime");
					this.OnSongDanTimeChanged();
				}
			}
		}

        		/// <summary>
        		/// A nullable money column; null and 0 are different values here, so changing one
        		/// to the other raises events.
        		/// </summary>
        		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishTiChengMoney", DbType="Money")]
		public System.Nullable<decimal> DishTiChengMoney
		{
			get
			{
				return this._DishTiChengMoney;
			}
			set
			{
				if ((this._DishTiChengMoney != value))
				{
					this.OnDishTiChengMoneyChanging(value);
					this.SendPropertyChanging();
					this._DishTiChengMoney = value;
					this.SendPropertyChanged("DishTiChengMoney");
					this.OnDishTiChengMoneyChanged();
				}
			}
		}
		
		/// <summary>
		/// A bit column set independently of the price properties.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTeJia", DbType="Bit NOT NULL")]
		public bool IsTeJia
		{
			get
			{
				return this._IsTeJia;
			}
			set
			{
				if ((this._IsTeJia != value))
				{
					this.OnIsTeJiaChanging(value);
					this.SendPropertyChanging();
					this._IsTeJia = value;
					this.SendPropertyChanged("IsTeJia");
					this.OnIsTeJiaChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable; null is stored as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo5", DbType="NVarChar(500)")]
		public string Memo5
		{
			get
			{
				return this._Memo5;
			}
			set
			{
				if ((this._Memo5 != value))
				{
					this.OnMemo5Changing(value);
					this.SendPropertyChanging();
					this._Memo5 = value;
					this.SendPropertyChanged("Memo5");
					this.OnMemo5Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Memo6", DbType="NVarChar(500)")]
		public string Memo6
		{
			get
			{
				return this._Memo6;
			}
			set
			{
				if ((this._Memo6 != value))
				{
					this.OnMemo6Changing(value);
					this.SendPropertyChanging();
					this._Memo6 = value;
					this.SendPropertyChanged("Memo6");
					this.OnMemo6Changed();
				}
			}
		}
		
		/// <summary>
		/// Kept apart from DishPrice; neither setter updates the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FenTanDishPrice", DbType="Money NOT NULL")]
		public decimal FenTanDishPrice
		{
			get
			{
				return this._FenTanDishPrice;
			}
			set
			{
				if ((this._FenTanDishPrice != value))
				{
					this.OnFenTanDishPriceChanging(value);
					this.SendPropertyChanging();
					this._FenTanDishPrice = value;
					this.SendPropertyChanged("FenTanDishPrice");
					this.OnFenTanDishPriceChanged();
				}
			}
		}
		
		/// <summary>
		/// Kept apart from DishPaidMoney; this class derives neither from the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FenTanDishPaidMoney", DbType="Money NOT NULL")]
		public decimal FenTanDishPaidMoney
		{
			get
			{
				return this._FenTanDishPaidMoney;
			}
			set
			{
				if ((this._FenTanDishPaidMoney != value))
				{
					this.OnFenTanDishPaidMoneyChanging(value);
					this.SendPropertyChanging();
					this._FenTanDishPaidMoney = value;
					this.SendPropertyChanged("FenTanDishPaidMoney");
					this.OnFenTanDishPaidMoneyChanged();
				}
			}
		}

        /// <summary>
        /// Mapped as a plain nullable column with no association attribute, so LINQ to SQL offers
        /// no navigation property for it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ParentID", DbType = "VarChar(50)")]
        public string ParentID
        {
            get
            {
                return this._ParentID;
            }
            set
            {
                if ((this._ParentID != value))
                {
                    this.OnParentIDChanging(value);
                    this.SendPropertyChanging();
                    this._ParentID = value;
                    this.SendPropertyChanged("ParentID");
                    this.OnParentIDChanged();
                }
            }
        }
		
		/// <summary>
		/// The DataContext subscribes to this event for change tracking; extra handlers run on
		/// every effective assignment.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each effective assignment with the property name, for bindings and other
		/// listeners.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Protected and virtual so a derived class can add behavior, but an override must still
		/// raise the event or change tracking misses the update.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers the call is skipped, which is the case for objects the
			// DataContext does not track.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this builds new event args on each call, because the args
		/// carry the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Handlers run synchronously inside the setter, before the Changed hook.
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
