/*
 * Holds one goods master record as get/set properties on an Entity subclass, with no logic. It
 * carries type and variety codes and names, lookup codes, units, storage and timing settings,
 * prices, a picture, and flags about source and delivery.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMBaseGoods : Entity
    {
        public string UID { get; set; }
        public string GlobalID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string GoodsTypeID { get; set; }
        public string GoodsTypeNo { get; set; }
        public string GoodsTypeName { get; set; }
        public string GoodsVarietiesID { get; set; }
        public string GoodsVarietiesNo { get; set; }
        public string GoodsVarietiesName { get; set; }
        public string GoodsNo { get; set; }
        public string GoodsName { get; set; }
        public string BarCode { get; set; }
        public string GoodsQuickCode { get; set; }
        public string PinYin { get; set; }
        public string WarehouseUnitID { get; set; }
        public string CostUnitID { get; set; }
        public string Spec { get; set; }
        /// <summary>
        /// Valumes is a double, while the money and rate fields are decimal, so values here can
        /// show binary rounding. For example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double Valumes { get; set; }
        public string StoreCondition { get; set; }
        public string ABCCatalog { get; set; }
        public int ShelfLife { get; set; }
        public int PriceDay { get; set; }
        public int PurchaseDay { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsEnable { get; set; }
        public bool IfByPieces { get; set; }
        public int PriceType { get; set; }
        public string Memo { get; set; }
        public decimal Rate { get; set; }
        /// <summary>
        /// Pic stays null until assigned. The auto-property keeps the array reference it is given,
        /// so later changes to that array show through this property.
        /// </summary>
        public byte[] Pic { get; set; }
        public string URL { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public bool IsFromCenter { get; set; }
        public string CenterID { get; set; }
        public string DeliveryDeptID { get; set; }
        public decimal SalePrice { get; set; }
        public bool IsSelfDelivery { get; set; }
        public int PurchaseType { get; set; }
        public string TaxRateID { get; set; }
        /// <summary>
        /// marketing and standardPrice start with a lower-case letter, unlike the other properties,
        /// so callers must use this exact case-sensitive spelling.
        /// </summary>
        public string marketing { get; set; }
        public string PSDeptID { get; set; }
        public string DistributionTypeID { get; set; }
        public decimal standardPrice { get; set; }
        public bool IsEWMGoods { get; set; }
        public decimal PiecesRate { get; set; }
        public bool IsSendDown { get; set; }
    }
}
