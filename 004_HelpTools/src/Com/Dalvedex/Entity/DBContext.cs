/*
 * Maps two database tables to LINQ to SQL entity classes through Table and Column attributes, so a
 * DataContext can query, insert and update their rows. Each mapped property wraps a private field
 * named in its Column Storage setting, which lets LINQ to SQL fill the field directly when it
 * loads a row, without going through the setter and without raising events. A setter changes its
 * field only when the new value differs. It raises PropertyChanging before the write and
 * PropertyChanged after it, so a change tracker can capture the old state before it is
 * overwritten. The two classes share no state: each has its own static argument object and its own
 * pair of events.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace Com.Dalvedex.Entity
{
    /// <summary>
    /// 被拒绝的外卖订单
    /// </summary>
    [Table(Name = "dbo.HisRefusedWaiMaiOrder")]
    public class HisRefusedWaiMaiOrder : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Static, so it is shared by all instances and reused for every PropertyChanging raise,
        /// and setters allocate no argument object for it; a listener learns which object is about
        /// to change, but not which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Raised just before a field is overwritten; a DataContext tracking this entity can use it
        /// to keep a copy of the original values before the first edit.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Raised after the field already holds the new value, with the property's name, for
        /// bindings or other listeners.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string _UID;
        private string _OrderId;
        private string _Code;
        /// <summary>
        /// An int with no meaning attached in this mapping; new instances start at 0, and 0 is
        /// written if the value is never set.
        /// </summary>
        private int _Source;
        private string _MemberId;
        private decimal _OrderShiJiMoney;
        private string _Address;
        private string _LinkName;
        private string _LinkTel;
        /// <summary>
        /// Kept as text rather than DateTime, so any string of up to 25 characters is accepted and
        /// no date parsing happens here.
        /// </summary>
        private string _ArriveTime;
        private string _Sender;
        private bool _HasSend;
        private bool _HasPay;
        private bool _HasAccept;
        private bool _HasRefused;
        private string _Bak1;
        private string _Bak2;
        private string _Bak3;
        /// <summary>
        /// Left unset, it holds DateTime.MinValue, which is below the earliest value the SQL
        /// DateTime type accepts, so it needs a real value before the row is inserted.
        /// </summary>
        private DateTime _AddTime;
        private string _AddUser;
        private string _OrderDetail;

        /// <summary>
        /// All string fields start as null, even those mapped to NOT NULL columns, so callers must
        /// fill them before submitting, or the database rejects the insert.
        /// </summary>
        public HisRefusedWaiMaiOrder()
        {
        }

        /// <summary>
        /// IsPrimaryKey makes UID the identity LINQ to SQL uses to match loaded rows in its
        /// identity cache and to build the WHERE clause of updates and deletes; VarChar(32) caps it
        /// at 32 characters.
        /// </summary>
        [Column(Storage = "_UID", DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UID
        {
            get
            {
                return this._UID;
            }
            set
            {
                // For strings, != compares contents rather than references, so assigning an equal
                // string raises no events and leaves the entity unchanged in tracking; assigning
                // null over null is skipped the same way.
                if ((this._UID != value))
                {
                    // Must come before the assignment, because a listener that copies original
                    // values would otherwise see the new value.
                    this.SendPropertyChanging();
                    this._UID = value;
                    // The name string must match the property name exactly, since listeners match
                    // on it; renaming the property without this string breaks them silently.
                    this.SendPropertyChanged("UID");
                }
            }
        }

        [Column(Storage = "_OrderId", DbType = "VarChar(32) NOT NULL", CanBeNull = false)]
        public string OrderId
        {
            get
            {
                return this._OrderId;
            }
            set
            {
                if ((this._OrderId != value))
                {
                    this.SendPropertyChanging();
                    this._OrderId = value;
                    this.SendPropertyChanged("OrderId");
                }
            }
        }

        [Column(Storage = "_Code", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        /// <summary>
        /// Value-type columns such as this one carry no CanBeNull flag because an int cannot hold
        /// null; whatever default the field has is stored.
        /// </summary>
        [Column(Storage = "_Source", DbType = "Int NOT NULL")]
        public int Source
        {
            get
            {
                return this._Source;
            }
            set
            {
                // For value types, != compares values, so setting Source from 2 to 2 raises
                // nothing.
                if ((this._Source != value))
                {
                    this.SendPropertyChanging();
                    this._Source = value;
                    this.SendPropertyChanged("Source");
                }
            }
        }

        [Column(Storage = "_MemberId", DbType = "VarChar(32) NOT NULL", CanBeNull = false)]
        public string MemberId
        {
            get
            {
                return this._MemberId;
            }
            set
            {
                if ((this._MemberId != value))
                {
                    this.SendPropertyChanging();
                    this._MemberId = value;
                    this.SendPropertyChanged("MemberId");
                }
            }
        }

        /// <summary>
        /// The SQL Money type keeps four decimal places, so digits of the decimal past the fourth
        /// are not kept in the column.
        /// </summary>
        [Column(Storage = "_OrderShiJiMoney", DbType = "Money NOT NULL")]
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

        /// <summary>
        /// NVarChar stores Unicode text, unlike the VarChar columns, whose non-ASCII characters
        /// depend on the database code page; 150 characters is the cap.
        /// </summary>
        [Column(Storage = "_Address", DbType = "NVarChar(150) NOT NULL", CanBeNull = false)]
        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                if ((this._Address != value))
                {
                    this.SendPropertyChanging();
                    this._Address = value;
                    this.SendPropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Unicode like Address, capped at 50 characters.
        /// </summary>
        [Column(Storage = "_LinkName", DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
        public string LinkName
        {
            get
            {
                return this._LinkName;
            }
            set
            {
                if ((this._LinkName != value))
                {
                    this.SendPropertyChanging();
                    this._LinkName = value;
                    this.SendPropertyChanged("LinkName");
                }
            }
        }

        /// <summary>
        /// Plain VarChar with a 25-character cap; no format check is made on the value.
        /// </summary>
        [Column(Storage = "_LinkTel", DbType = "VarChar(25) NOT NULL", CanBeNull = false)]
        public string LinkTel
        {
            get
            {
                return this._LinkTel;
            }
            set
            {
                if ((this._LinkTel != value))
                {
                    this.SendPropertyChanging();
                    this._LinkTel = value;
                    this.SendPropertyChanged("LinkTel");
                }
            }
        }

        [Column(Storage = "_ArriveTime", DbType = "VarChar(25) NOT NULL", CanBeNull = false)]
        public string ArriveTime
        {
            get
            {
                return this._ArriveTime;
            }
            set
            {
                if ((this._ArriveTime != value))
                {
                    this.SendPropertyChanging();
                    this._ArriveTime = value;
                    this.SendPropertyChanged("ArriveTime");
                }
            }
        }

        /// <summary>
        /// Neither NOT NULL nor CanBeNull = false, so null is allowed here and is stored as NULL.
        /// </summary>
        [Column(Storage = "_Sender", DbType = "NVarChar(50)")]
        public string Sender
        {
            get
            {
                return this._Sender;
            }
            set
            {
                if ((this._Sender != value))
                {
                    this.SendPropertyChanging();
                    this._Sender = value;
                    this.SendPropertyChanged("Sender");
                }
            }
        }

        /// <summary>
        /// Bit NOT NULL maps to a non-nullable bool, so a new instance starts at false for this
        /// flag and the three that follow.
        /// </summary>
        [Column(Storage = "_HasSend", DbType = "Bit NOT NULL")]
        public bool HasSend
        {
            get
            {
                return this._HasSend;
            }
            set
            {
                if ((this._HasSend != value))
                {
                    this.SendPropertyChanging();
                    this._HasSend = value;
                    this.SendPropertyChanged("HasSend");
                }
            }
        }

        [Column(Storage = "_HasPay", DbType = "Bit NOT NULL")]
        public bool HasPay
        {
            get
            {
                return this._HasPay;
            }
            set
            {
                if ((this._HasPay != value))
                {
                    this.SendPropertyChanging();
                    this._HasPay = value;
                    this.SendPropertyChanged("HasPay");
                }
            }
        }

        [Column(Storage = "_HasAccept", DbType = "Bit NOT NULL")]
        public bool HasAccept
        {
            get
            {
                return this._HasAccept;
            }
            set
            {
                if ((this._HasAccept != value))
                {
                    this.SendPropertyChanging();
                    this._HasAccept = value;
                    this.SendPropertyChanged("HasAccept");
                }
            }
        }

        [Column(Storage = "_HasRefused", DbType = "Bit NOT NULL")]
        public bool HasRefused
        {
            get
            {
                return this._HasRefused;
            }
            set
            {
                if ((this._HasRefused != value))
                {
                    this.SendPropertyChanging();
                    this._HasRefused = value;
                    this.SendPropertyChanged("HasRefused");
                }
            }
        }

        /// <summary>
        /// Bak1 through Bak3 are nullable VarChar(50) columns, so null is stored as NULL for each
        /// of them.
        /// </summary>
        [Column(Storage = "_Bak1", DbType = "VarChar(50)")]
        public string Bak1
        {
            get
            {
                return this._Bak1;
            }
            set
            {
                if ((this._Bak1 != value))
                {
                    this.SendPropertyChanging();
                    this._Bak1 = value;
                    this.SendPropertyChanged("Bak1");
                }
            }
        }

        [Column(Storage = "_Bak2", DbType = "VarChar(50)")]
        public string Bak2
        {
            get
            {
                return this._Bak2;
            }
            set
            {
                if ((this._Bak2 != value))
                {
                    this.SendPropertyChanging();
                    this._Bak2 = value;
                    this.SendPropertyChanged("Bak2");
                }
            }
        }

        [Column(Storage = "_Bak3", DbType = "VarChar(50)")]
        public string Bak3
        {
            get
            {
                return this._Bak3;
            }
            set
            {
                if ((this._Bak3 != value))
                {
                    this.SendPropertyChanging();
                    this._Bak3 = value;
                    this.SendPropertyChanged("Bak3");
                }
            }
        }

        /// <summary>
        /// Needs a value before insert, for the same DateTime.MinValue reason as its backing field.
        /// </summary>
        [Column(Storage = "_AddTime", DbType = "DateTime NOT NULL")]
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

        [Column(Storage = "_AddUser", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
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
        /// VarChar(MAX) has no fixed length cap, but it is not a Unicode type, unlike the NVarChar
        /// columns above.
        /// </summary>
        [Column(Storage = "_OrderDetail", DbType = "VarChar(MAX) NOT NULL", CanBeNull = false)]
        public string OrderDetail
        {
            get
            {
                return this._OrderDetail;
            }
            set
            {
                if ((this._OrderDetail != value))
                {
                    this.SendPropertyChanging();
                    this._OrderDetail = value;
                    this.SendPropertyChanged("OrderDetail");
                }
            }
        }

        /// <summary>
        /// Sends the shared argument from the static field instead of a property name, so no object
        /// is allocated on this path.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // With no subscriber the event field is null, and invoking it would throw a
            // NullReferenceException; the check skips the raise in that case.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike the changing event, this allocates a new argument on each call so that it can
        /// carry the property name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // Runs only after the field is written, so handlers reading the property see the
                // new value.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 菜品估清记录
    /// </summary>
    [Table(Name = "dbo.HisOrderGuQing")]
    public class HisOrderGuQing : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Same role as in the first class: one static argument is reused for every
        /// PropertyChanging raise on any instance.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _UID;

        private int _StoreID;

        private string _DishID;

        /// <summary>
        /// Paired with a Decimal(18,2) column, which keeps two decimal places, so a value such as
        /// 3.456 is not stored exactly.
        /// </summary>
        private decimal _DishNumber;

        /// <summary>
        /// Both range times are NOT NULL DateTime fields and start at DateTime.MinValue, so each
        /// must be set before insert, as with AddTime.
        /// </summary>
        private System.DateTime _GQStartTime;

        private System.DateTime _GQEndTime;

        /// <summary>
        /// An int whose values are not interpreted anywhere in this mapping.
        /// </summary>
        private int _GQType;

        private string _CanBieID;

        private string _AddUser;

        private System.DateTime _AddTime;

        private string _UpdateUser;

        private System.DateTime _UpdateTime;

        private string _Memo;

        public HisOrderGuQing()
        {
        }

        /// <summary>
        /// Primary key, as in the first class, and it works the same way for row identity, updates
        /// and deletes.
        /// </summary>
        [Column(Storage = "_UID", DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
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

        [Column(Storage = "_StoreID", DbType = "Int NOT NULL")]
        public int StoreID
        {
            get
            {
                return this._StoreID;
            }
            set
            {
                // Compares ints by value, so assigning the same store number raises neither event.
                if ((this._StoreID != value))
                {
                    this.SendPropertyChanging();
                    this._StoreID = value;
                    this.SendPropertyChanged("StoreID");
                }
            }
        }

        [Column(Storage = "_DishID", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_DishNumber", DbType = "Decimal(18,2) NOT NULL")]
        public decimal DishNumber
        {
            get
            {
                return this._DishNumber;
            }
            set
            {
                // Decimal equality compares numeric value and ignores scale, so changing 2.0 to
                // 2.00 counts as no change.
                if ((this._DishNumber != value))
                {
                    this.SendPropertyChanging();
                    this._DishNumber = value;
                    this.SendPropertyChanged("DishNumber");
                }
            }
        }

        [Column(Storage = "_GQStartTime", DbType = "DateTime NOT NULL")]
        public System.DateTime GQStartTime
        {
            get
            {
                return this._GQStartTime;
            }
            set
            {
                // DateTime equality compares ticks, so a value that differs only in Kind counts as
                // no change and raises nothing.
                if ((this._GQStartTime != value))
                {
                    this.SendPropertyChanging();
                    this._GQStartTime = value;
                    this.SendPropertyChanged("GQStartTime");
                }
            }
        }

        [Column(Storage = "_GQEndTime", DbType = "DateTime NOT NULL")]
        public System.DateTime GQEndTime
        {
            get
            {
                return this._GQEndTime;
            }
            set
            {
                if ((this._GQEndTime != value))
                {
                    this.SendPropertyChanging();
                    this._GQEndTime = value;
                    this.SendPropertyChanged("GQEndTime");
                }
            }
        }

        [Column(Storage = "_GQType", DbType = "Int NOT NULL")]
        public int GQType
        {
            get
            {
                return this._GQType;
            }
            set
            {
                if ((this._GQType != value))
                {
                    this.SendPropertyChanging();
                    this._GQType = value;
                    this.SendPropertyChanged("GQType");
                }
            }
        }

        /// <summary>
        /// NOT NULL with CanBeNull = false, so it must be given a string before insert, even if no
        /// other code reads it.
        /// </summary>
        [Column(Storage = "_CanBieID", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
        public string CanBieID
        {
            get
            {
                return this._CanBieID;
            }
            set
            {
                if ((this._CanBieID != value))
                {
                    this.SendPropertyChanging();
                    this._CanBieID = value;
                    this.SendPropertyChanged("CanBieID");
                }
            }
        }

        [Column(Storage = "_AddUser", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_AddTime", DbType = "DateTime NOT NULL")]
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
        /// Although named for updates, the column is NOT NULL, so it must already be filled when
        /// the row is first inserted.
        /// </summary>
        [Column(Storage = "_UpdateUser", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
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
        /// Must also be set on the first insert, because DateTime.MinValue falls below the SQL
        /// DateTime range.
        /// </summary>
        [Column(Storage = "_UpdateTime", DbType = "DateTime NOT NULL")]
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
        /// NOT NULL, so a record with no memo still needs a non-null string of up to 50 characters.
        /// </summary>
        [Column(Storage = "_Memo", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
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

        /// <summary>
        /// Declared after the properties here, but it has the same contract as in the first class:
        /// raised before each field write.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises with the shared static argument; overriding it changes what every setter in this
        /// class does before writing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // Skips the raise when nothing is subscribed, because invoking a null event would
            // throw.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Builds a new argument with the given name on each call; the setters pass their own
        /// property names as literals.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Same null guard as the changing event, for the same reason.
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
