using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Dalvedex.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HisOrderPackageDishDetail")]
	public class HisOrderPackageDishDetail : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _UID;
		
		private string _OrderID;
		
		private int _StoreID;
		
		private string _OrderZhuoTaiDishID;
		
		private string _PackageID;
		
		private string _OrderZhuoTaiID;
		
		private string _DishID;
		
		private string _DishName;
		
		private string _DishTypeID;
		
		private string _DishTypeName;
		
		private string _UnitID;
		
		private string _UnitName;
		
		private decimal _DishNum;
		
		private bool _IsSelect;
		
		private decimal _DishTuiCaiNum;
		
		private decimal _DishZengSongNum;
		
		private bool _DishNumOK;
		
		private decimal _DishTZS;
		
		private decimal _DishPrice;
		
		private decimal _DishVIPPrice;
		
		private decimal _DishWebPrice;
		
		private decimal _DishTotalMoney;
		
		private decimal _DishZheKouMoney;
		
		private decimal _DishPaidMoney;
		
		private decimal _DishCostMoney;
		
		private string _DishStatusDesc;
		
		private byte _DishStatusID;
		
		private string _WaiterID;
		
		private string _WaiterName;
		
		private int _DishDisplayOrder;
		
		private System.DateTime _ShangCaiShiJian;
		
		private bool _IfHuaCai;
		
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
		
		private System.Nullable<System.DateTime> _SongDanTime;
		
		private System.Nullable<decimal> _DishTiChengMoney;
		
		private bool _IsTeJia;
		
		private string _Memo5;
		
		private string _Memo6;
		
		private decimal _FenTanDishPrice;
		
		private decimal _FenTanDishPaidMoney;
		
		public HisOrderPackageDishDetail()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UID", DbType="VarChar(32) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string UID
		{
			get
			{
				return this._UID;
			}
			set
			{
				if ((this._UID != value))
				{
					this.SendPropertyChanging();
					this._UID = value;
					this.SendPropertyChanged("UID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderID", DbType="VarChar(40) NOT NULL", CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._OrderID = value;
					this.SendPropertyChanged("OrderID");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderZhuoTaiDishID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string OrderZhuoTaiDishID
		{
			get
			{
				return this._OrderZhuoTaiDishID;
			}
			set
			{
				if ((this._OrderZhuoTaiDishID != value))
				{
					this.SendPropertyChanging();
					this._OrderZhuoTaiDishID = value;
					this.SendPropertyChanged("OrderZhuoTaiDishID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackageID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string PackageID
		{
			get
			{
				return this._PackageID;
			}
			set
			{
				if ((this._PackageID != value))
				{
					this.SendPropertyChanging();
					this._PackageID = value;
					this.SendPropertyChanged("PackageID");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._OrderZhuoTaiID = value;
					this.SendPropertyChanged("OrderZhuoTaiID");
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
					this.SendPropertyChanging();
					this._DishID = value;
					this.SendPropertyChanged("DishID");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishName = value;
					this.SendPropertyChanged("DishName");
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
					this.SendPropertyChanging();
					this._DishTypeID = value;
					this.SendPropertyChanged("DishTypeID");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishTypeName = value;
					this.SendPropertyChanged("DishTypeName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._UnitID = value;
					this.SendPropertyChanged("UnitID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitName", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._UnitName = value;
					this.SendPropertyChanged("UnitName");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishNum = value;
					this.SendPropertyChanged("DishNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSelect", DbType="Bit NOT NULL")]
		public bool IsSelect
		{
			get
			{
				return this._IsSelect;
			}
			set
			{
				if ((this._IsSelect != value))
				{
					this.SendPropertyChanging();
					this._IsSelect = value;
					this.SendPropertyChanged("IsSelect");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishTuiCaiNum = value;
					this.SendPropertyChanged("DishTuiCaiNum");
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
					this.SendPropertyChanging();
					this._DishZengSongNum = value;
					this.SendPropertyChanged("DishZengSongNum");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishNumOK = value;
					this.SendPropertyChanged("DishNumOK");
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
					this.SendPropertyChanging();
					this._DishTZS = value;
					this.SendPropertyChanged("DishTZS");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishPrice = value;
					this.SendPropertyChanged("DishPrice");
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
					this.SendPropertyChanging();
					this._DishVIPPrice = value;
					this.SendPropertyChanged("DishVIPPrice");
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
					this.SendPropertyChanging();
					this._DishWebPrice = value;
					this.SendPropertyChanged("DishWebPrice");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishTotalMoney = value;
					this.SendPropertyChanged("DishTotalMoney");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishZheKouMoney = value;
					this.SendPropertyChanged("DishZheKouMoney");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishPaidMoney = value;
					this.SendPropertyChanged("DishPaidMoney");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishCostMoney = value;
					this.SendPropertyChanged("DishCostMoney");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishStatusDesc = value;
					this.SendPropertyChanged("DishStatusDesc");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishStatusID = value;
					this.SendPropertyChanged("DishStatusID");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._WaiterID = value;
					this.SendPropertyChanged("WaiterID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaiterName", DbType="NVarChar(15) NOT NULL", CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._WaiterName = value;
					this.SendPropertyChanged("WaiterName");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishDisplayOrder = value;
					this.SendPropertyChanged("DishDisplayOrder");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._ShangCaiShiJian = value;
					this.SendPropertyChanged("ShangCaiShiJian");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IfHuaCai", DbType="Bit NOT NULL")]
		public bool IfHuaCai
		{
			get
			{
				return this._IfHuaCai;
			}
			set
			{
				if ((this._IfHuaCai != value))
				{
					this.SendPropertyChanging();
					this._IfHuaCai = value;
					this.SendPropertyChanged("IfHuaCai");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._HuaCaiNum = value;
					this.SendPropertyChanged("HuaCaiNum");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._IsTemp = value;
					this.SendPropertyChanged("IsTemp");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._ZuoFaIDs = value;
					this.SendPropertyChanged("ZuoFaIDs");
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
					this.SendPropertyChanging();
					this._ZuoFaNames = value;
					this.SendPropertyChanged("ZuoFaNames");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._KouWeiIDS = value;
					this.SendPropertyChanged("KouWeiIDS");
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
					this.SendPropertyChanging();
					this._KouWeiNames = value;
					this.SendPropertyChanged("KouWeiNames");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._Memo1 = value;
					this.SendPropertyChanged("Memo1");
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
					this.SendPropertyChanging();
					this._Memo2 = value;
					this.SendPropertyChanged("Memo2");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._Memo3 = value;
					this.SendPropertyChanged("Memo3");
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
					this.SendPropertyChanging();
					this._Memo4 = value;
					this.SendPropertyChanged("Memo4");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._AddUser = value;
					this.SendPropertyChanged("AddUser");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._UpdateUser = value;
					this.SendPropertyChanged("UpdateUser");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._SongDanUserName = value;
					this.SendPropertyChanged("SongDanUserName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SongDanTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> SongDanTime
		{
			get
			{
				return this._SongDanTime;
			}
			set
			{
				if ((this._SongDanTime != value))
				{
					this.SendPropertyChanging();
					this._SongDanTime = value;
					this.SendPropertyChanged("SongDanTime");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._DishTiChengMoney = value;
					this.SendPropertyChanged("DishTiChengMoney");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._IsTeJia = value;
					this.SendPropertyChanged("IsTeJia");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._Memo5 = value;
					this.SendPropertyChanged("Memo5");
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
					this.SendPropertyChanging();
					this._Memo6 = value;
					this.SendPropertyChanged("Memo6");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._FenTanDishPrice = value;
					this.SendPropertyChanged("FenTanDishPrice");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._FenTanDishPaidMoney = value;
					this.SendPropertyChanged("FenTanDishPaidMoney");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
