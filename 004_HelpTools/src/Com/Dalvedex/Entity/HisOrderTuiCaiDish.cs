using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Dalvedex.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HisOrderTuiCaiDish")]
	public class HisOrderTuiCaiDish : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _UID;
		
		private string _OrderID;
		
		private int _StoreID;
		
		private string _OrderZhuoTaiID;
		
		private string _OrderZhuoTaiDishID;
		
		private bool _IsPackage;
		
		private string _PackageDishDetailID;
		
		private string _TuiCaiDesc;
		
		private decimal _DishPrice;
		
		private decimal _DishNum;
		
		private decimal _TZSNum;
		
		private System.DateTime _AddTime;
		
		private string _AddUser;
		
		public HisOrderTuiCaiDish()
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
					this.SendPropertyChanging();
					this._IsPackage = value;
					this.SendPropertyChanged("IsPackage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackageDishDetailID", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string PackageDishDetailID
		{
			get
			{
				return this._PackageDishDetailID;
			}
			set
			{
				if ((this._PackageDishDetailID != value))
				{
					this.SendPropertyChanging();
					this._PackageDishDetailID = value;
					this.SendPropertyChanged("PackageDishDetailID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TuiCaiDesc", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string TuiCaiDesc
		{
			get
			{
				return this._TuiCaiDesc;
			}
			set
			{
				if ((this._TuiCaiDesc != value))
				{
					this.SendPropertyChanging();
					this._TuiCaiDesc = value;
					this.SendPropertyChanged("TuiCaiDesc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DishPrice", DbType="Decimal(18,2) NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TZSNum", DbType="Decimal(18,2) NOT NULL")]
		public decimal TZSNum
		{
			get
			{
				return this._TZSNum;
			}
			set
			{
				if ((this._TZSNum != value))
				{
					this.SendPropertyChanging();
					this._TZSNum = value;
					this.SendPropertyChanged("TZSNum");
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
