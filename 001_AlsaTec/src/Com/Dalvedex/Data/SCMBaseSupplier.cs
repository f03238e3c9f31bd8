/*
 * Holds one supplier master record as get/set properties on an Entity subclass, with no logic. It
 * carries codes and names, tax and bank details, payment terms, address and contact fields, order
 * and enable flags, and fields about a central source.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMBaseSupplier : Entity
    {
        public string UID { get; set; }
        /// <summary>
        /// SupplierID is kept apart from UID, so a row has two string identifiers and the class
        /// does not tie them to each other.
        /// </summary>
        public string SupplierID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string SupplierNo { get; set; }
        public string SupplierName { get; set; }
        public string FullName { get; set; }
        public string QuickCode { get; set; }
        public string LegalPerson { get; set; }
        public string TaxNo { get; set; }
        /// <summary>
        /// IsToAllStore, PaymentDay and TaxRate are strings, not bool or number types, so any text
        /// including null is accepted. Code that needs them as flags or numbers must parse them.
        /// </summary>
        public string IsToAllStore { get; set; }
        public string InovoiceTitle { get; set; }
        public string AccountName { get; set; }
        public string Banks { get; set; }
        public string AccountNo { get; set; }
        public string PaymentDay { get; set; }
        public string TaxRate { get; set; }
        /// <summary>
        /// PaymentMethod is a bare int with no enum, so any int value can be stored.
        /// </summary>
        public int PaymentMethod { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string ContactName { get; set; }
        public string ContactTel { get; set; }
        public string ContactEmail { get; set; }
        public string ContactFax { get; set; }
        public string ContactMobile { get; set; }
        public string PostCode { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsEnable { get; set; }
        public string Memo { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public bool IsFromCenter { get; set; }
        public string CenterID { get; set; }
        public string SysSupplierLogID { get; set; }
        public bool IsDeliverCenter { get; set; }
    }
}
