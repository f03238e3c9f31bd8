using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 菜品单位转换表
    /// </summary>
    public class SysUnitTrans : Entity
    {

        /// <summary>
        /// 
        /// (外键,门店基本配置表关联)
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 门店群组别（同门店群组表GroupID)
        /// </summary>
        public int GroupID { get; set; }

        /// <summary>
        /// 
        /// 门店ID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 基本单位1编码
        /// </summary>
        public string UnitID1 { get; set; }

        /// <summary>
        /// 
        /// 基本单位1名称
        /// </summary>
        public string UnitName1 { get; set; }

        /// <summary>
        /// 
        /// 转换单位2编码
        /// </summary>
        public string UnitID2 { get; set; }

        /// <summary>
        /// 
        /// 基本单位2名称
        /// </summary>
        public string UnitName2 { get; set; }

        /// <summary>
        /// 
        /// 转换率（1号单位等于N个2号单位）
        /// </summary>
        public decimal TransRate { get; set; }

        /// <summary>
        /// 
        /// 创建人
        /// </summary>
        public string AddUser { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
